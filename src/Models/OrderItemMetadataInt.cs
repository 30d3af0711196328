/*
 * Stores one integer value for an order item under a metadata type, linked through OrderItemId and
 * OrderItemMetadataTypeId to the two navigation properties.
 */
namespace JallaZo.Models
{
    public class OrderItemMetadataInt
    {
        public int Id { get; set; }
        public int OrderItemId { get; set; }
        public int OrderItemMetadataTypeId { get; set; }
        public int Value { get; set; }
    
        public virtual OrderItem OrderItem { get; set; }
        public virtual OrderItemMetadataType OrderItemMetadataType { get; set; }
    }
}
