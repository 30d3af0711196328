/*
 * Pairs an internal CategoryId with a MagentoCategoryId, with a Category navigation.
 */
namespace JallaZo.Models
{
    public class MagentoCategoryMapping
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public int MagentoCategoryId { get; set; }
    
        public virtual Category Category { get; set; }
    }
}
