/*
 * Transfer copy of the string payment metadata row. It carries the type and leaves out the Payment
 * reference.
 */
namespace JallaZo.Models
{
    public class PaymentMetadataStringDTO
    {
        public int Id { get; set; }
        public int PaymentId { get; set; }
        public string Value { get; set; }
        public int TypeId { get; set; }

        public virtual PaymentMetadataTypeDTO PaymentMetadataType { get; set; }
    }
}
