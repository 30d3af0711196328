/*
 * Attribute-set field row with its three ids and no navigations.
 */
namespace JallaZo.Models
{
    public class MagentoAttributeSetFieldDTO
    {
        public int Id { get; set; }
        public int MagentoAttributeId { get; set; }
        public int MagentoAttributeSetId { get; set; }
        public int FieldId { get; set; }
    
    }
}
