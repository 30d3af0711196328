/*
 * A shipment with its cost, shipping type and tracking number, grouping the orders sent in it and
 * its string and integer metadata values. Each metadata value fills in a definition that belongs
 * to the shipment's type.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace JallaZo.Models
{
    public partial class Shipment
    {
        /// <summary>
        /// All four collections start empty on a new instance.
        /// </summary>
        public Shipment()
        {
            this.Orders = new HashSet<Order>();
            this.ShipmentMetadataStrings = new HashSet<ShipmentMetadataString>();
            this.ShipmentMetadataInts = new HashSet<ShipmentMetadataInt>();
            this.ShipmentMetadataStrings1 = new HashSet<ShipmentMetadataString>();
        }
    
        public int Id { get; set; }
        public decimal Amount { get; set; }
        public int ShipmentTypeId { get; set; }
        public string TrackNumber { get; set; }
        /// <summary>
        /// Both dates are nullable, and ShipmentDTO has no date members, so mapping to the DTO
        /// drops them.
        /// </summary>
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ModifiedDate { get; set; }
    
        public virtual ICollection<Order> Orders { get; set; }
        public virtual ShipmentType ShipmentType { get; set; }
        public virtual ICollection<ShipmentMetadataString> ShipmentMetadataStrings { get; set; }
        public virtual ICollection<ShipmentMetadataInt> ShipmentMetadataInts { get; set; }
        /// <summary>
        /// Holds the same row type as ShipmentMetadataStrings; ShipmentMetadataString likewise
        /// carries two references, Shipment and Shipment1.
        /// </summary>
        public virtual ICollection<ShipmentMetadataString> ShipmentMetadataStrings1 { get; set; }
    }
}
