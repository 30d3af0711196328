/*
 * Transfer shape of a sales document type without its documents.
 */
using System;
using System.Web;

namespace JallaZo.Models
{
    public class SalesDocumentTypeDTO
    {
        public int Id { get; set; }
        public string Type { get; set; }
    }
}
