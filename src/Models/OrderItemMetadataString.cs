/*
 * Same layout as the integer metadata row with a string Value. Nothing here limits its length or
 * rejects null.
 */
namespace JallaZo.Models
{
    public class OrderItemMetadataString
    {
        public int Id { get; set; }
        public int OrderItemId { get; set; }
        public int OrderItemMetadataTypeId { get; set; }
        public string Value { get; set; }
    
        public virtual OrderItem OrderItem { get; set; }
        public virtual OrderItemMetadataType OrderItemMetadataType { get; set; }
    }
}
