/*
 * Entity for an image name tied to one required product through ProductId.
 */
namespace JallaZo.Models
{
    public partial class Image
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string Name { get; set; }
    
        public virtual Product Product { get; set; }
    }
}
