/*
 * Image record whose Name is tied to a ProductId.
 */
namespace JallaZo.Models {
    public class ImageDTO {
        public int Id { get; set; }
        public int ProductId { get; set; }

        public string Name { get; set; }
    }
}
