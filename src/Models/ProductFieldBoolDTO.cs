/*
 * Transfer copy of a bool field row without its navigation references.
 */
namespace JallaZo.Models
{
    public class ProductFieldBoolDTO
    {

        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int ProductId { get; set; }
        public bool Value { get; set; }
    }
}
