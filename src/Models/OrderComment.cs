/*
 * Holds one free-text comment attached to an Order through OrderId.
 */
namespace JallaZo.Models
{
    
    public class OrderComment
    {
        public int Id { get; set; }
        public int OrderId { get; set; }
        public string Comment { get; set; }
    
        public virtual Order Order { get; set; }
    }
}
