/*
 * Named metadata type shared by the integer, long and string order-item value rows, so one type
 * can be used by all three kinds. The constructor starts each back-collection as an empty HashSet,
 * so a new type can be enumerated or filled at once.
 */
namespace JallaZo.Models
{
    using System.Collections.Generic;
    
    public class OrderItemMetadataType
    {
        public OrderItemMetadataType()
        {
            this.OrderItemMetadataInts = new HashSet<OrderItemMetadataInt>();
            this.OrderItemMetadataLongs = new HashSet<OrderItemMetadataLong>();
            this.OrderItemMetadataStrings = new HashSet<OrderItemMetadataString>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }

        public virtual ICollection<OrderItemMetadataInt> OrderItemMetadataInts { get; set; }
        public virtual ICollection<OrderItemMetadataLong> OrderItemMetadataLongs { get; set; }
        public virtual ICollection<OrderItemMetadataString> OrderItemMetadataStrings { get; set; }
    }
}
