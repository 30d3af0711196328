/*
 * Mirrors ProductStore's fields without the Product and Store navigation properties.
 */
namespace JallaZo.Models
{
    public class ProductStoreDTO
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int StoreId { get; set; }
        public decimal Price { get; set; }
    }
}
