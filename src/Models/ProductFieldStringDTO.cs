/*
 * Transfer shape for a product's text field value; ProductProfile maps it to and from
 * ProductFieldString.
 */
using System.Web;

namespace JallaZo.Models
{
    public class ProductFieldStringDTO
    {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int ProductId { get; set; }
        public string Value { get; set; }
    }
}
