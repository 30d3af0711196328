/*
 * Transfer copy of a payment with the same plain fields and with its metadata collections as DTOs.
 * It carries the type and status only as ids and has no Order reference, so mapping never leads
 * back to the order.
 */
using System;
using System.Collections.Generic;


namespace JallaZo.Models
{
    public class PaymentDTO
    {
        public int Id { get; set; }
        public int PaymentTypeId { get; set; }
        public int OrderId { get; set; }
        public decimal Amount { get; set; }
        public int PaymentStatusId { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ModifiedDate { get; set; }

        public virtual ICollection<PaymentMetadataLongDTO> PaymentMetadataLongs { get; set; }
        public virtual ICollection<PaymentMetadataStringDTO> PaymentMetadataStrings { get; set; }
     }
}
