/*
 * Names one kind of sales document and collects every document of that kind.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace JallaZo.Models
{
    public partial class SalesDocumentType
    {
        public SalesDocumentType()
        {
            // Starts with an empty set, so SalesDocuments is not null right after construction.
            this.SalesDocuments = new HashSet<SalesDocument>();
        }
    
        public int Id { get; set; }
        public string Type { get; set; }
    
        public virtual ICollection<SalesDocument> SalesDocuments { get; set; }
    }
}
