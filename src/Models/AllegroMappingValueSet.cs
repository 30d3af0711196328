/*
 * Attaches a mapping value set to an AllegroFieldId within an AllegroCategoryId, with
 * MappingValueSet as the navigation for MappingValueSetId.
 */
namespace JallaZo.Models
{
    public class AllegroMappingValueSet
    {
        public int Id { get; set; }
        public int AllegroFieldId { get; set; }
        public int AllegroCategoryId { get; set; }
        public int MappingValueSetId { get; set; }

        public virtual MappingValueSet MappingValueSet { get; set; }
    }
}
