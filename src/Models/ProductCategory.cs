/*
 * Links one product to one category by their ids, with navigation properties to both rows.
 */
namespace JallaZo.Models
{
    
    public class ProductCategory
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int CategoryId { get; set; }
    
        public virtual Product Product { get; set; }
        public virtual Category Category { get; set; }
    }
}
