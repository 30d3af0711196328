/*
 * Maps a local category, by CategoryId and its Category navigation, to one ShopeeCategoryId.
 */
namespace JallaZo.Models
{
    public class ShopeeCategoryMapping
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public int ShopeeCategoryId { get; set; }
    
        public virtual Category Category { get; set; }
    }
}
