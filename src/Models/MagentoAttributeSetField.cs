/*
 * Ties a MagentoAttributeId within a MagentoAttributeSetId to an internal FieldId, with
 * navigations to the Field and to the attribute set.
 */
namespace JallaZo.Models
{
    public class MagentoAttributeSetField
    {
        public int Id { get; set; }
        public int MagentoAttributeId { get; set; }
        public int MagentoAttributeSetId { get; set; }
        public int FieldId { get; set; }
    
        public virtual Field Field { get; set; }
        public virtual MagentoAttributeSet MagentoAttributeSet { get; set; }
    }
}
