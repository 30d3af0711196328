/*
 * Transfer copy of the integer metadata row. It keeps the type but drops the OrderItem reference,
 * so mapping does not lead back to the item.
 */
namespace JallaZo.Models
{
    public class OrderItemMetadataIntDTO
    {
        public int Id { get; set; }
        public int OrderItemId { get; set; }
        public int OrderItemMetadataTypeId { get; set; }
        public int Value { get; set; }

        public virtual OrderItemMetadataTypeDTO OrderItemMetadataType { get; set; }
    }
}
