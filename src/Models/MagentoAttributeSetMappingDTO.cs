/*
 * Category to attribute set mapping, as ids only.
 */
namespace JallaZo.Models
{
    public class MagentoAttributeSetMappingDTO
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public int MagentoAttributeSetId { get; set; }    
    }
}
