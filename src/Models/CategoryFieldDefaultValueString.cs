/*
 * String default for one category field, held in that field's CategoryFieldDefaultValueStrings
 * collection through CategoryFieldId.
 */
namespace JallaZo.Models
{
    public class CategoryFieldDefaultValueString
    {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public string Value { get; set; }

        public virtual CategoryField CategoryField { get; set; }
    }
}
