/*
 * Country entity with a Name and an ISO3166_1_alfa_2 code, plus the users, shipping addresses and
 * invoice details linked to it.
 */
namespace JallaZo.Models
{
    using System.Collections.Generic;
    
    public class Country
    {
        /// <summary>
        /// The empty HashSets keep every collection non-null on a new instance, so items can be
        /// added at once.
        /// </summary>
        public Country()
        {
            this.Users = new HashSet<User>();
            this.ShippingAddresses = new HashSet<ShippingAddress>();
            this.InvoiceDetails = new HashSet<InvoiceDetail>();    
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public string ISO3166_1_alfa_2 { get; set; }
    
        public virtual ICollection<User> Users { get; set; }
        public virtual ICollection<ShippingAddress> ShippingAddresses { get; set; }
        public virtual ICollection<InvoiceDetail> InvoiceDetails { get; set; }
    }
}
