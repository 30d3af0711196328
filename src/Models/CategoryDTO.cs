/*
 * Category data whose ParentCategoryId is null when the category has no parent.
 */
namespace JallaZo.Models {
    public class CategoryDTO {
        public int Id { get; set; }
        public string InternalName { get; set; }
        public string Name { get; set; }
        public int? ParentCategoryId { get; set; }
    }
}
