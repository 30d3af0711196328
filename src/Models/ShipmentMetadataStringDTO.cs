/*
 * Flat transfer copy of ShipmentMetadataString, matched to it by property name.
 */
using System.Web;

namespace JallaZo.Models
{
    public class ShipmentMetadataStringDTO
    {
        public int Id { get; set; }
        public int ShipmentId { get; set; }
        public int ShipmentTypeMetadataStringId { get; set; }
        public string Value { get; set; }
    }
}
