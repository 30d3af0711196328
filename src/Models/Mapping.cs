/*
 * Ties a Product to a SupplierProduct and its Supplier; each of the three ids has a matching
 * navigation property.
 */
namespace JallaZo.Models
{
    
    public class Mapping
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public int SupplierProductId { get; set; }
        public int SupplierId { get; set; }
    
        public virtual Product Product { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual SupplierProduct SupplierProduct { get; set; }
    }
}
