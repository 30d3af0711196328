/*
 * Transfer copy of the string metadata row. Like the other metadata DTOs, it carries the type but
 * not the order item.
 */
namespace JallaZo.Models
{
    public class OrderItemMetadataStringDTO
    {
        public int Id { get; set; }
        public int OrderItemId { get; set; }
        public int OrderItemMetadataTypeId { get; set; }
        public string Value { get; set; }

        public virtual OrderItemMetadataTypeDTO OrderItemMetadataType { get; set; }
    }
}
