/*
 * Gives a Name and InternalName, and points at one SelectableValueSet and one KeyValueSet by id.
 */
namespace JallaZo.Models
{
    public class MappingValueSetDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string InternalName { get; set; }
        public int SelectableValueSetId { get; set; }
        public int KeyValueSetId { get; set; }
    }
}
