/*
 * Models an address that orders can ship to: name, street, city, post code and an optional
 * Country, together with the Orders using it.
 */
namespace JallaZo.Models
{
    using System;
    using System.Collections.Generic;
    
    public class ShippingAddress
    {
        /// <summary>
        /// Orders starts as an empty HashSet, so a new address never has a null collection.
        /// </summary>
        public ShippingAddress()
        {
            this.Orders = new HashSet<Order>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string PostCode { get; set; }
        public Nullable<int> CountryId { get; set; }
    
        public virtual Country Country { get; set; }
        public virtual ICollection<Order> Orders { get; set; }
    }
}
