/*
 * Stores invoice address lines (name, street, city and post code) with an optional link to a
 * Country.
 */
namespace JallaZo.Models
{
    using System;
    
    public class InvoiceDetail
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string PostCode { get; set; }
        /// <summary>
        /// Null means no country is set for this invoice detail.
        /// </summary>
        public Nullable<int> CountryId { get; set; }
    
        public virtual Country Country { get; set; }
    }
}
