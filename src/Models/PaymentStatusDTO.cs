/*
 * Transfer shape of a payment status: an Id with a Name.
 */
namespace JallaZo.Models
{
    public class PaymentStatusDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
