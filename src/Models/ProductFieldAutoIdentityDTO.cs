/*
 * Transfer copy of that link, keeping only the three ids.
 */
namespace JallaZo.Models
{
    public class ProductFieldAutoIdentityDTO
    {

        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int ProductId { get; set; }
    }
}
