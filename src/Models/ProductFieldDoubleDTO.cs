/*
 * Transfer copy of a double field row without its navigation references.
 */
namespace JallaZo.Models
{
    public class ProductFieldDoubleDTO
    {

        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int ProductId { get; set; }
        public double Value { get; set; }
    }
}
