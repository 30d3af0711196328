/*
 * Default int Value for one category field, keyed by CategoryFieldId.
 */
namespace JallaZo.Models {
    public class CategoryFieldDefaultValueIntDTO {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int Value { get; set; }
    }
}
