/*
 * Default Key and Value strings for one category field.
 */
namespace JallaZo.Models {
    public class CategoryFieldDefaultKeyValueDTO {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
