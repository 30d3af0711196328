/*
 * Entity served by the MagentoProductMappings controller, whose Product endpoint returns the
 * Product navigation below.
 */
namespace JallaZo.Models
{
    public partial class MagentoProductMapping
    {
        public int Id { get; set; }
        public int MagentoProductId { get; set; }
        public int ProductId { get; set; }
        public int Qty { get; set; }
        public decimal Price { get; set; }
        public string ImageFilename { get; set; }
    
        public virtual Product Product { get; set; }
        public virtual Product Product1 { get; set; }
    }
}
