/*
 * Ties one Shopee field in one Shopee category to a MappingValueSet; only the set has a navigation
 * property.
 */
using System.Web;

namespace JallaZo.Models
{
    public partial class ShopeeMappingValueSet
    {
        public int Id { get; set; }
        public int ShopeeFieldId { get; set; }
        public int ShopeeCategoryId { get; set; }
        public int MappingValueSetId { get; set; }

        public virtual MappingValueSet MappingValueSet { get; set; }
    }
}
