/*
 * Double default for one category field, held in that field's CategoryFieldDefaultValueDoubles
 * collection through CategoryFieldId.
 */
namespace JallaZo.Models
{
    public class CategoryFieldDefaultValueDouble
    {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public double Value { get; set; }

        public virtual CategoryField CategoryField { get; set; }
    }
}
