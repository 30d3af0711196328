/*
 * Counterpart of AllegroCategoryField without the navigation, exposed as the AllegroCategoryFields
 * OData set.
 */
namespace JallaZo.Models
{
    public class AllegroCategoryFieldDTO
    {
        public int Id { get; set; }
        public int AllegroFieldId { get; set; }
        public int AllegroCategoryId { get; set; }
        public int CategoryFieldId { get; set; }
    }
}
