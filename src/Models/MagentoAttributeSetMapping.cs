/*
 * Assigns a MagentoAttributeSetId to a CategoryId, with Category and MagentoAttributeSet
 * navigations.
 */
namespace JallaZo.Models
{
    public class MagentoAttributeSetMapping
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public int MagentoAttributeSetId { get; set; }
    
        public virtual Category Category { get; set; }
        public virtual MagentoAttributeSet MagentoAttributeSet { get; set; }
    }
}
