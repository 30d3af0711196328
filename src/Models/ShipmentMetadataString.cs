/*
 * One text metadata value on a shipment, tied to its type-level definition by
 * ShipmentTypeMetadataStringId.
 */
using System.Web;

namespace JallaZo.Models
{
    public partial class ShipmentMetadataString
    {
        public int Id { get; set; }
        public int ShipmentId { get; set; }
        public int ShipmentTypeMetadataStringId { get; set; }
        public string Value { get; set; }
    
        public virtual Shipment Shipment { get; set; }
        public virtual ShipmentTypeMetadataString ShipmentTypeMetadataString { get; set; }
        /// <summary>
        /// Besides Shipment, a second shipment reference exists; Shipment has two matching string
        /// collections.
        /// </summary>
        public virtual Shipment Shipment1 { get; set; }
    }
}
