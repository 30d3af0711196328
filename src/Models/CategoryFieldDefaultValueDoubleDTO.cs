/*
 * Default double Value for one category field, keyed by CategoryFieldId.
 */
namespace JallaZo.Models {
    public class CategoryFieldDefaultValueDoubleDTO {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public double Value { get; set; }
    }
}
