/*
 * Pairs a store id with a price in that store, as listed in ProductDTO.PriceInStores.
 */
namespace JallaZo.Models
{
    public class PriceInStoreDTO
    {
        public int StoreId { get; set; }
        public decimal Price { get; set; }
    }
}
