/*
 * Integer default for one category field, held in that field's CategoryFieldDefaultValueInts
 * collection through CategoryFieldId.
 */
namespace JallaZo.Models
{
    public class CategoryFieldDefaultValueInt
    {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int Value { get; set; }

        public virtual CategoryField CategoryField { get; set; }
    }
}
