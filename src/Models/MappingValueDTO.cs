/*
 * Mapping value entry as the set, selectable value and key value ids, without navigations.
 */
namespace JallaZo.Models {
    public class MappingValueDTO {
        public int Id { get; set; }
        public int MappingValueSetId { get; set; }
        public int SelectableValueId { get; set; }
        public int KeyValueId { get; set; }
    }

  
}
