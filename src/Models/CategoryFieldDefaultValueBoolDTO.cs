/*
 * Default bool Value for one category field, keyed by CategoryFieldId.
 */
namespace JallaZo.Models {
    public class CategoryFieldDefaultValueBoolDTO {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public bool Value { get; set; }
    }
}
