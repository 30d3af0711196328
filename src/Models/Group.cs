/*
 * An order group with a MainOrderId, an Order navigation and an Orders collection that the
 * constructor starts empty.
 */
namespace JallaZo.Models
{
    using System.Collections.Generic;
    
    public class Group
    {
        public Group()
        {
            this.Orders = new HashSet<Order>();
        }
    
        public int Id { get; set; }
        public int MainOrderId { get; set; }
    
        public virtual Order Order { get; set; }
        public virtual ICollection<Order> Orders { get; set; }
    }
}
