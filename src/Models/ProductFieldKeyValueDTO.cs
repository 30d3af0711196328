/*
 * Mirrors ProductFieldKeyValue's fields without its two navigation properties.
 */
namespace JallaZo.Models
{
    public class ProductFieldKeyValueDTO
    {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int ProductId { get; set; }
        public int Value { get; set; }
    }
}
