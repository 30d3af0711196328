/*
 * Transfer copy of a metadata type with only Id and Name, without the value collections.
 */
namespace JallaZo.Models
{
    public class OrderItemMetadataTypeDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
