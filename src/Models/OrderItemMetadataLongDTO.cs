/*
 * Transfer copy of the long metadata row. It keeps the type reference and leaves out the OrderItem
 * back-reference.
 */
namespace JallaZo.Models
{
    public class OrderItemMetadataLongDTO
    {
        public int Id { get; set; }
        public int OrderItemId { get; set; }
        public int OrderItemMetadataTypeId { get; set; }
        public long Value { get; set; }

        public virtual OrderItemMetadataTypeDTO OrderItemMetadataType { get; set; }
    }
}
