/*
 * Boolean default for one category field, held in that field's CategoryFieldDefaultValueBools
 * collection through CategoryFieldId.
 */
namespace JallaZo.Models
{
    public class CategoryFieldDefaultValueBool
    {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public bool Value { get; set; }

        public virtual CategoryField CategoryField { get; set; }
    }
}
