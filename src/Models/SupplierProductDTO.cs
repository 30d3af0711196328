/*
 * Describes one product as a Supplier lists it: code, name, price, quantity, availability, link,
 * image and EAN, plus Enabled and AllowUpdatePrice flags.
 */
namespace JallaZo.Models
{
    public class SupplierProductDTO
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public int Qty { get; set; }
        public bool Available { get; set; }
        public string Url { get; set; }
        public int SupplierId { get; set; }
        public bool Enabled { get; set; }
        public bool AllowUpdatePrice { get; set; }
        public string ImageUrl { get; set; }
        public string EAN { get; set; }
    }
}
