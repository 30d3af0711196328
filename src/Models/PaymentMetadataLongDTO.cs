/*
 * Transfer copy of the long payment metadata row, with the type but no Payment reference.
 */
namespace JallaZo.Models
{
    public class PaymentMetadataLongDTO
    {

        public int Id { get; set; }
        public int PaymentId { get; set; }
        public long Value { get; set; }
        public int TypeId { get; set; }
        public virtual PaymentMetadataTypeDTO PaymentMetadataType { get; set; }
    }
}
