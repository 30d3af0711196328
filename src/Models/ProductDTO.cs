/*
 * Transfer shape of a product that carries only string and bool field values, an ImageUrl,
 * per-store prices, supplier products and an AvailableQty count. Its lists are not initialized
 * here, so they stay null until assigned.
 */
using System.Collections.Generic;
using JallaZo.Models;

namespace JallaZo.Models
{
    public class ProductDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string ImageUrl { get; set; }
        public List<PriceInStoreDTO> PriceInStores { get; set; }
        public List<ProductFieldStringDTO> ProductFieldStrings { get; set; }
        public List<ProductFieldBoolDTO> ProductFieldBools { get; set; }
        public string Name { get; set; }
        public int AvailableQty { get; set; }
        public int ProductTypeId { get; set; }        
        public List<SupplierProductDTO> SupplierProducts { get; set; }
    }
}
