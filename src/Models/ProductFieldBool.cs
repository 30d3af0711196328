/*
 * Stores one true-or-false value for a product under a category field, linked through ProductId
 * and CategoryFieldId.
 */
namespace JallaZo.Models
{
    public class ProductFieldBool
    {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int ProductId { get; set; }
        public bool Value { get; set; }
    
        public virtual CategoryField CategoryField { get; set; }
        public virtual Product Product { get; set; }
    }
}
