/*
 * Holds one string value for a payment under a metadata type whose key is kept in TypeId.
 */
namespace JallaZo.Models
{
    public class PaymentMetadataString
    {
        public int Id { get; set; }
        public int PaymentId { get; set; }
        public int TypeId { get; set; }
        public string Value { get; set; }
    
        public virtual Payment Payment { get; set; }
        public virtual PaymentMetadataType PaymentMetadataType { get; set; }
    }
}
