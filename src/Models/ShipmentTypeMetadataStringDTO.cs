/*
 * A string setting of a ShipmentType, with Name, InternalName, Value, Obligatory and Displayable
 * flags, and a nullable MaxLength.
 */
namespace JallaZo.Models
{
    public class ShipmentTypeMetadataStringDTO
    {
        public int Id { get; set; }
        public int ShipmentTypeId { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public bool Obligatory { get; set; }
        public bool Displayable { get; set; }
        public string InternalName { get; set; }
        public int? MaxLength { get; set; }
    }
}
