/*
 * Flat transfer copy of ShipmentMetadataInt, matched to it by property name.
 */
using System.Web;

namespace JallaZo.Models
{
    public class ShipmentMetadataIntDTO
    {
        public int Id { get; set; }
        public int ShipmentId { get; set; }
        public int ShipmentTypeMetadataIntId { get; set; }
        public int Value { get; set; }
    }
}
