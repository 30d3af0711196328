/*
 * Maps a local category, by CategoryId and its Category navigation, to one AllegroCategoryId.
 */
namespace JallaZo.Models
{
    public class AllegroCategoryMapping
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public int AllegroCategoryId { get; set; }

        public virtual Category Category { get; set; }
    }
}
