/*
 * Mirrors KeyValue's scalar fields, without the KeyValueSet navigation property.
 */
namespace JallaZo.Models
{
    public class KeyValueDTO
    {
        public int Id { get; set; }
        public int KeyValueSetId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
