/*
 * Transfer copy of an order item status without its order data rows.
 */
namespace JallaZo.Models
{
    public class OrderItemStatusDTO
    {
        public int Id { get; set; }
        public string Status { get; set; }
        public string InternalName { get; set; }
    }
}
