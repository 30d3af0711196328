/*
 * Flat copy of ProductFieldSelectableValue without navigation properties; ProductProfile maps the
 * pair by name.
 */
using System.Web;

namespace JallaZo.Models
{
    public class ProductFieldSelectableValueDTO
    {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int ProductId { get; set; }
        public int Value { get; set; }
    }
}
