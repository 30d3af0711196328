/*
 * Attaches a MappingValueSetId to a ShopeeFieldId within a ShopeeCategoryId; served as the
 * ShopeeMappingValueSets OData set.
 */
namespace JallaZo.Models
{
    public class ShopeeMappingValueSetDTO
    {
        public int Id { get; set; }
        public int ShopeeFieldId { get; set; }
        public int ShopeeCategoryId { get; set; }
        public int MappingValueSetId { get; set; }
    }
}
