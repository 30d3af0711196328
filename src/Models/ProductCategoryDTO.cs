/*
 * Links a ProductId to a CategoryId, by ids only.
 */
namespace JallaZo.Models
{
    public class ProductCategoryDTO
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int CategoryId { get; set; }
    }
}
