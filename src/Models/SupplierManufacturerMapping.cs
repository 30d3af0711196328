/*
 * Entity linking a required supplier id and manufacturer id to a supplier-side name.
 */
namespace JallaZo.Models
{
    public partial class SupplierManufacturerMapping
    {
        public int Id { get; set; }
        public int SupplierId { get; set; }
        public int ManufacturerId { get; set; }
        public string SupplierManufacturerName { get; set; }
    
        public virtual Supplier Supplier { get; set; }
    }
}
