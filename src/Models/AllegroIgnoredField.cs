/*
 * Marks one AllegroFieldId as ignored within one AllegroCategoryId.
 */
namespace JallaZo.Models
{
    public class AllegroIgnoredField
    {
        public int Id { get; set; }
        public int AllegroFieldId { get; set; }
        public int AllegroCategoryId { get; set; }
    }
}
