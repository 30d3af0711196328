/*
 * A payment status row made of just an integer Id and a Name.
 */
namespace JallaZo.Models
{
    
    public class PaymentStatus
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
