/*
 * Records the integer Value a product has for a category field. It has navigation properties to
 * that field and to the product.
 */
using System.Web;

namespace JallaZo.Models
{
    public partial class ProductFieldSelectableValue
    {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int ProductId { get; set; }
        public int Value { get; set; }
    
        public virtual CategoryField CategoryField { get; set; }
        public virtual Product Product { get; set; }
    }
}
