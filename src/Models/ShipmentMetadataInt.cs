/*
 * One integer metadata value on a shipment. ShipmentTypeMetadataIntId identifies its type-level
 * definition, which is reachable as ShipmentTypeMetadataInt1.
 */
using System.Web;

namespace JallaZo.Models
{
    public partial class ShipmentMetadataInt
    {
        public int Id { get; set; }
        public int ShipmentId { get; set; }
        public int Value { get; set; }
        public int ShipmentTypeMetadataIntId { get; set; }
    
        public virtual Shipment Shipment { get; set; }
        public virtual ShipmentTypeMetadataInt ShipmentTypeMetadataInt1 { get; set; }
    }
}
