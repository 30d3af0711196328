/*
 * Transfer shape of a shipment with its type and metadata nested as DTOs. It has no Orders, dates
 * or ShipmentMetadataStrings1, so mapping leaves those out.
 */
using System.Collections.Generic;
using System.Web;

namespace JallaZo.Models
{
    public class ShipmentDTO
    {
        public int Id { get; set; }
        public decimal Amount { get; set; }
        public int ShipmentTypeId { get; set; }
        /// <summary>
        /// Filled through the ShipmentType map registered in ShipmentTypeProfile.
        /// </summary>
        public ShipmentTypeDTO ShipmentType { get; set; }
        public string TrackNumber { get; set; }
        public virtual ICollection<ShipmentMetadataStringDTO> ShipmentMetadataStrings { get; set; }
        public virtual ICollection<ShipmentMetadataIntDTO> ShipmentMetadataInts { get; set; }
    }
}
