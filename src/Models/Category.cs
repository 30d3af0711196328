/*
 * Category record with two names, InternalName and Name, and an optional ParentCategoryId. It
 * holds its category fields, product links and mappings to external category ids. Category1 is a
 * collection of Category and Category2 a single Category; WebApiConfig leaves both out of its
 * Category complex type.
 */
using System.Collections.Generic;

namespace JallaZo.Models
{
    public class Category
    {
        /// <summary>
        /// Starts every collection as an empty HashSet, so a new Category can be enumerated or
        /// added to without null checks; Category2 is a single reference and stays null.
        /// </summary>
        public Category()
        {
            CategoryFields = new HashSet<CategoryField>();
            ProductCategories = new HashSet<ProductCategory>();
            Category1 = new HashSet<Category>();
            AllegroCategoryMappings = new HashSet<AllegroCategoryMapping>();
            MagentoCategoryMappings = new HashSet<MagentoCategoryMapping>();
            MagentoAttributeSetMappings = new HashSet<MagentoAttributeSetMapping>();
            ShopeeCategoryMappings = new HashSet<ShopeeCategoryMapping>();
        }

        public int Id { get; set; }
        public string InternalName { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nullable, so a category may have no parent id.
        /// </summary>
        public int? ParentCategoryId { get; set; }

        public virtual ICollection<CategoryField> CategoryFields { get; set; }
        public virtual ICollection<ProductCategory> ProductCategories { get; set; }
        public virtual ICollection<Category> Category1 { get; set; }
        public virtual Category Category2 { get; set; }
        public virtual ICollection<AllegroCategoryMapping> AllegroCategoryMappings { get; set; }
        public virtual ICollection<MagentoCategoryMapping> MagentoCategoryMappings { get; set; }
        public virtual ICollection<MagentoAttributeSetMapping> MagentoAttributeSetMappings { get; set; }
        public virtual ICollection<ShopeeCategoryMapping> ShopeeCategoryMappings { get; set; }
    }
}
