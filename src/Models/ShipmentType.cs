/*
 * A shipping method identified by ShipmentCode and shown by ShipmentName. It groups the shipments
 * sent with it and the string and integer metadata definitions that belong to the type.
 */
using System.Collections.Generic;
using System.Web;

namespace JallaZo.Models
{
    public partial class ShipmentType
    {
        /// <summary>
        /// All three collections start empty, so a new type can take shipments and definitions
        /// without creating sets first.
        /// </summary>
        public ShipmentType()
        {
            this.Shipments = new HashSet<Shipment>();
            this.ShipmentTypeMetadataStrings = new HashSet<ShipmentTypeMetadataString>();
            this.ShipmentTypeMetadataInts = new HashSet<ShipmentTypeMetadataInt>();
        }
    
        public int Id { get; set; }
        public string ShipmentCode { get; set; }
        public string ShipmentName { get; set; }
    
        public virtual ICollection<Shipment> Shipments { get; set; }
        public virtual ICollection<ShipmentTypeMetadataString> ShipmentTypeMetadataStrings { get; set; }
        public virtual ICollection<ShipmentTypeMetadataInt> ShipmentTypeMetadataInts { get; set; }
    }
}
