/*
 * Status lookup that holds two strings, Status and InternalName, plus the order data rows that
 * refer to it. The constructor starts that collection empty.
 */
namespace JallaZo.Models
{
    using System.Collections.Generic;
    
    public class OrderItemStatus
    {
        public OrderItemStatus()
        {
            this.OrderItemOrderDatas = new HashSet<OrderItemOrderData>();
        }
    
        public int Id { get; set; }
        public string Status { get; set; }
        public string InternalName { get; set; }

        public virtual ICollection<OrderItemOrderData> OrderItemOrderDatas { get; set; }
    }
}
