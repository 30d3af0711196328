/*
 * Transfer shape of a shipping method with its metadata definitions as DTO collections. It has no
 * Shipments list, so mapping a type does not carry its shipments.
 */
using System.Collections.Generic;
using System.Web;

namespace JallaZo.Models
{
    public class ShipmentTypeDTO
    {
        public int Id { get; set; }
        public string ShipmentCode { get; set; }
        public string ShipmentName { get; set; }
        public virtual ICollection<ShipmentTypeMetadataStringDTO> ShipmentTypeMetadataStrings { get; set; }
        public virtual ICollection<ShipmentTypeMetadataIntDTO> ShipmentTypeMetadataInts { get; set; }
    }
}
