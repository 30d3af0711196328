/*
 * Places one Field in one Category, with an IsObligatory flag and an optional Order. It is the hub
 * for everything tied to that pair: typed default values, typed product values, and the
 * AllegroCategoryField, Allegro template and ShopeeCategoryField links. The default and link
 * classes in this code point back to it through CategoryFieldId and a CategoryField navigation.
 */
using System.Collections.Generic;

namespace JallaZo.Models
{
    public class CategoryField
    {
        /// <summary>
        /// Creates all 18 collections as empty HashSets so they can be added to at once; the Field
        /// and Category references are not set here and start null.
        /// </summary>
        public CategoryField()
        {
            CategoryFieldDefaultValueStrings = new HashSet<CategoryFieldDefaultValueString>();
            ProductFieldStrings = new HashSet<ProductFieldString>();
            ProductFieldAutoIdentities = new HashSet<ProductFieldAutoIdentity>();
            CategoryFieldDefaultSelectableValues = new HashSet<CategoryFieldDefaultSelectableValue>();
            ProductFieldSelectableValues = new HashSet<ProductFieldSelectableValue>();
            CategoryFieldDefaultValueInts = new HashSet<CategoryFieldDefaultValueInt>();
            ProductFieldInts = new HashSet<ProductFieldInt>();
            CategoryFieldDefaultValueBools = new HashSet<CategoryFieldDefaultValueBool>();
            ProductFieldBools = new HashSet<ProductFieldBool>();
            CategoryFieldDefaultValueDoubles = new HashSet<CategoryFieldDefaultValueDouble>();
            ProductFieldDoubles = new HashSet<ProductFieldDouble>();
            ProductFieldImages = new HashSet<ProductFieldImage>();
            CategoryFieldDefaultKeyValues = new HashSet<CategoryFieldDefaultKeyValue>();
            ProductFieldKeyValues = new HashSet<ProductFieldKeyValue>();
            AllegroCategoryFields = new HashSet<AllegroCategoryField>();
            AllegroCategoryTemplateFields = new HashSet<AllegroCategoryTemplateField>();
            AllegroCategoryTemplateBoolFields = new HashSet<AllegroCategoryTemplateBoolField>();
            ShopeeCategoryFields = new HashSet<ShopeeCategoryField>();
        }

        public int Id { get; set; }
        public int CategoryId { get; set; }
        public int FieldId { get; set; }
        public bool IsObligatory { get; set; }
        /// <summary>
        /// Null means no Order value is set; nothing here supplies a default position.
        /// </summary>
        public int? Order { get; set; }

        public virtual Field Field { get; set; }
        /// <summary>
        /// Value collections come in pairs, a category default and a product value, for strings,
        /// ints, bools, doubles, key-values and selectable values. Images and auto identities have
        /// only a product collection, so a category field carries no default for them.
        /// </summary>
        public virtual ICollection<CategoryFieldDefaultValueString> CategoryFieldDefaultValueStrings { get; set; }
        public virtual ICollection<ProductFieldString> ProductFieldStrings { get; set; }
        public virtual Category Category { get; set; }
        public virtual ICollection<ProductFieldAutoIdentity> ProductFieldAutoIdentities { get; set; }
        public virtual ICollection<CategoryFieldDefaultSelectableValue> CategoryFieldDefaultSelectableValues { get; set; }
        public virtual ICollection<ProductFieldSelectableValue> ProductFieldSelectableValues { get; set; }
        public virtual ICollection<CategoryFieldDefaultValueInt> CategoryFieldDefaultValueInts { get; set; }
        public virtual ICollection<ProductFieldInt> ProductFieldInts { get; set; }
        public virtual ICollection<CategoryFieldDefaultValueBool> CategoryFieldDefaultValueBools { get; set; }
        public virtual ICollection<ProductFieldBool> ProductFieldBools { get; set; }
        public virtual ICollection<CategoryFieldDefaultValueDouble> CategoryFieldDefaultValueDoubles { get; set; }
        public virtual ICollection<ProductFieldDouble> ProductFieldDoubles { get; set; }
        public virtual ICollection<ProductFieldImage> ProductFieldImages { get; set; }
        public virtual ICollection<CategoryFieldDefaultKeyValue> CategoryFieldDefaultKeyValues { get; set; }
        public virtual ICollection<ProductFieldKeyValue> ProductFieldKeyValues { get; set; }
        /// <summary>
        /// Links from this field to external field ids: AllegroCategoryField,
        /// AllegroCategoryTemplateField, AllegroCategoryTemplateBoolField and ShopeeCategoryField,
        /// each keyed back by CategoryFieldId.
        /// </summary>
        public virtual ICollection<AllegroCategoryField> AllegroCategoryFields { get; set; }
        public virtual ICollection<AllegroCategoryTemplateField> AllegroCategoryTemplateFields { get; set; }
        public virtual ICollection<AllegroCategoryTemplateBoolField> AllegroCategoryTemplateBoolFields { get; set; }
        public virtual ICollection<ShopeeCategoryField> ShopeeCategoryFields { get; set; }
    }
}
