/*
 * Id-only form of ShopeeCategoryMapping, served as the ShopeeCategoryMappings OData set.
 */
namespace JallaZo.Models
{
    public class ShopeeCategoryMappingDTO
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public int ShopeeCategoryId { get; set; }
    }
}
