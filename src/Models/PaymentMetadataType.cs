/*
 * Metadata type for payment values, with a Name and an InternalName. The constructor starts both
 * value collections empty, so long and string rows of one type can be added at once.
 */
namespace JallaZo.Models
{
    using System.Collections.Generic;
    
    public class PaymentMetadataType
    {
        public PaymentMetadataType()
        {
            this.PaymentMetadataLongs = new HashSet<PaymentMetadataLong>();
            this.PaymentMetadataStrings = new HashSet<PaymentMetadataString>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public string InternalName { get; set; }
    
        public virtual ICollection<PaymentMetadataLong> PaymentMetadataLongs { get; set; }
        public virtual ICollection<PaymentMetadataString> PaymentMetadataStrings { get; set; }
    }
}
