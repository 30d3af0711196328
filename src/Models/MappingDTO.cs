/*
 * Links a product to a supplier product from one supplier, by ids and optionally by the attached
 * ProductDTO, SupplierDTO and SupplierProductDTO.
 */
namespace JallaZo.Models {
    public class MappingDTO {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int SupplierProductId { get; set; }
        public int SupplierId { get; set; }

        public virtual ProductDTO Product { get; set; }
        public virtual SupplierDTO Supplier { get; set; }
        public virtual SupplierProductDTO SupplierProduct { get; set; }
    }

  
}
