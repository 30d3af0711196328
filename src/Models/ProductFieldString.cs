/*
 * Stores a Product's value for one CategoryField as a string Value, linking field and product by
 * id.
 */
namespace JallaZo.Models
{
    
    public class ProductFieldString
    {
        public int Id { get; set; }
        public int CategoryFieldId { get; set; }
        public int ProductId { get; set; }
        public string Value { get; set; }
    
        public virtual CategoryField CategoryField { get; set; }
        public virtual Product Product { get; set; }
    }
}
