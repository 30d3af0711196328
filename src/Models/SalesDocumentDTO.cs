/*
 * Transfer shape for a document attached to an order, carrying its number, its type id and a
 * nested type description.
 */
using System;
using System.Web;

namespace JallaZo.Models
{
    public class SalesDocumentDTO
    {
        public int Id { get; set; }
        public int OrderId { get; set; }
        public string DocumentNumber { get; set; }
        public int DocumentTypeId { get; set; }
        /// <summary>
        /// Nullable, so a document can carry no payment date.
        /// </summary>
        public DateTime? PaymentDate { get; set; }

        public virtual SalesDocumentTypeDTO SalesDocumentType { get; set; }
    }
}
