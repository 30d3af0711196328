/*
 * A named Magento attribute set, holding its field rows and its category mapping rows.
 */
namespace JallaZo.Models
{
    using System.Collections.Generic;
    
    public class MagentoAttributeSet
    {
        /// <summary>
        /// Both collections start as empty HashSets, so new instances can take items without null
        /// checks.
        /// </summary>
        public MagentoAttributeSet()
        {
            this.MagentoAttributeSetFields = new HashSet<MagentoAttributeSetField>();
            this.MagentoAttributeSetMappings = new HashSet<MagentoAttributeSetMapping>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
    
        public virtual ICollection<MagentoAttributeSetField> MagentoAttributeSetFields { get; set; }
        public virtual ICollection<MagentoAttributeSetMapping> MagentoAttributeSetMappings { get; set; }
    }
}
