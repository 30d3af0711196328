/*
 * An integer setting of a ShipmentType, with Name, InternalName, Value, Obligatory and Displayable
 * flags, and an optional MaxValue.
 */
namespace JallaZo.Models
{
    public class ShipmentTypeMetadataIntDTO
    {
        public int Id { get; set; }
        public int ShipmentTypeId { get; set; }
        public string Name { get; set; }
        public int Value { get; set; }
        public bool Obligatory { get; set; }
        public bool Displayable { get; set; }
        public string InternalName { get; set; }
        public int? MaxValue { get; set; }
    }
}
