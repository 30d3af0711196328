/*
 * Links a local category field, through CategoryFieldId and its navigation, to an AllegroFieldId
 * within an AllegroCategoryId.
 */
namespace JallaZo.Models
{
    public class AllegroCategoryField
    {
        public int Id { get; set; }
        public int AllegroFieldId { get; set; }
        public int AllegroCategoryId { get; set; }
        public int CategoryFieldId { get; set; }

        public virtual CategoryField CategoryField { get; set; }
    }
}
