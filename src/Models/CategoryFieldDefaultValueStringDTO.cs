/*
 * Default string Value for one category field, and that Value may be null.
 */
namespace JallaZo.Models {
    public class CategoryFieldDefaultValueStringDTO {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public string Value { get; set; }
    }
}
