/*
 * Holds a numbered document issued for an Order, typed through DocumentTypeId and its
 * SalesDocumentType navigation.
 */
namespace JallaZo.Models
{
    using System;
    
    public class SalesDocument
    {
        public int Id { get; set; }
        public int OrderId { get; set; }
        public string DocumentNumber { get; set; }
        public int DocumentTypeId { get; set; }
        /// <summary>
        /// This is nullable, so a document can exist with no payment date.
        /// </summary>
        public Nullable<System.DateTime> PaymentDate { get; set; }
    
        public virtual Order Order { get; set; }
        public virtual SalesDocumentType SalesDocumentType { get; set; }
    }
}
