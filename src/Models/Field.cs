/*
 * A field definition with names, a required FieldTypeId and a nullable ValueSetId. It also has
 * navigations to its type, its selectable value set, the category links, hidden-field rows and
 * Magento attribute set rows.
 */
namespace JallaZo.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Field
    {
        /// <summary>
        /// Collections start empty rather than null. The context turns lazy loading off, so they
        /// fill only when a query loads them explicitly.
        /// </summary>
        public Field()
        {
            this.CategoryFields = new HashSet<CategoryField>();
            this.HiddenFields = new HashSet<HiddenField>();
            this.MagentoAttributeSetFields = new HashSet<MagentoAttributeSetField>();
        }
    
        public int Id { get; set; }
        public string InternalName { get; set; }
        public string Name { get; set; }
        public int FieldTypeId { get; set; }
        public Nullable<int> ValueSetId { get; set; }
    
        public virtual FieldType FieldType { get; set; }
        public virtual ICollection<CategoryField> CategoryFields { get; set; }
        public virtual SelectableValueSet SelectableValueSet { get; set; }
        public virtual ICollection<HiddenField> HiddenFields { get; set; }
        public virtual ICollection<MagentoAttributeSetField> MagentoAttributeSetFields { get; set; }
    }
}
