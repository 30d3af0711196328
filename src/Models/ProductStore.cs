/*
 * Gives a Product its own decimal Price in one Store; ProductId and StoreId link the pair.
 */
namespace JallaZo.Models
{
    
    public class ProductStore
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int StoreId { get; set; }
        public decimal Price { get; set; }
    
        public virtual Product Product { get; set; }
        public virtual Store Store { get; set; }
    }
}
