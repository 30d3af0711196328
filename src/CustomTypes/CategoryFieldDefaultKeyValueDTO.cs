namespace JallaZo.Models {
    public class CategoryFieldDefaultKeyValueDTO {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int Key { get; set; }
        public int Value { get; set; }
    }
}
