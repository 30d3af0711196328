/*
 * Default for one category field, given as a SelectableValueId reference.
 */
namespace JallaZo.Models {
    public class CategoryFieldDefaultSelectableValueDTO {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int SelectableValueId { get; set; }
    }
}
