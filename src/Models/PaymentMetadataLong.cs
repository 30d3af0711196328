/*
 * Holds one 64-bit value for a payment under a metadata type whose key is kept in TypeId.
 */
namespace JallaZo.Models
{
    public class PaymentMetadataLong
    {
        public int Id { get; set; }
        public int PaymentId { get; set; }
        public long Value { get; set; }
        public int TypeId { get; set; }
    
        public virtual Payment Payment { get; set; }
        public virtual PaymentMetadataType PaymentMetadataType { get; set; }
    }
}
