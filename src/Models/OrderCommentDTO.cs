/*
 * Mirrors OrderComment's fields, leaving out the Order navigation property.
 */
namespace JallaZo.Models
{
    public class OrderCommentDTO
    {
        public int Id { get; set; }
        public int OrderId { get; set; }
        public string Comment { get; set; }
    }
}
