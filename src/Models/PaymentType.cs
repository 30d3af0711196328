/*
 * A payment type row made of just an integer Id and a Name.
 */
namespace JallaZo.Models
{
    
    public class PaymentType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
