/*
 * Payment entity that ties an amount, a payment type and a status to one order through the
 * required OrderId. Extra data lives in the long and string metadata collections, which the
 * constructor starts as empty HashSets. Payments have no integer metadata kind, unlike order
 * items.
 */
namespace JallaZo.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Payment
    {
        public Payment()
        {
            this.PaymentMetadataLongs = new HashSet<PaymentMetadataLong>();
            this.PaymentMetadataStrings = new HashSet<PaymentMetadataString>();
        }
    
        public int Id { get; set; }
        public int PaymentTypeId { get; set; }
        public int OrderId { get; set; }
        public decimal Amount { get; set; }
        public int PaymentStatusId { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ModifiedDate { get; set; }

        public virtual Order Order { get; set; }
        public virtual PaymentStatus PaymentStatus { get; set; }
        public virtual PaymentType PaymentType { get; set; }
        public virtual ICollection<PaymentMetadataLong> PaymentMetadataLongs { get; set; }
        public virtual ICollection<PaymentMetadataString> PaymentMetadataStrings { get; set; }
    }
}
