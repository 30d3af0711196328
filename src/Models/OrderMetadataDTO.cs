/*
 * Mirrors OrderMetadata's fields, without the Order navigation property.
 */
namespace JallaZo.Models
{
    public class OrderMetadataDTO
    {
        public int Id { get; set; }
        public int OrderId { get; set; }
        public int TypeId { get; set; }
        public string Value { get; set; }
    }
}
