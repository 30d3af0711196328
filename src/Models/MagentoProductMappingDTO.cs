/*
 * Links a MagentoProductId to a ProductId and carries a quantity, a decimal price and an image
 * file name with them.
 */
namespace JallaZo.Models
{
    public class MagentoProductMappingDTO
    {
        public int Id { get; set; }
        public int MagentoProductId { get; set; }
        public int ProductId { get; set; }
        public int Qty { get; set; }
        public decimal Price { get; set; }
        public string ImageFilename { get; set; }
    }
}
