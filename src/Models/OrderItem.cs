/*
 * Models one line of an Order: a Product, a quantity and a decimal price. Four collections hang
 * off the line: int, long and string metadata rows, plus order data rows.
 */
namespace JallaZo.Models
{
    using System.Collections.Generic;
    
    public class OrderItem
    {
        /// <summary>
        /// Starts all four collections as empty HashSets, so a new item can take added rows without
        /// a null check.
        /// </summary>
        public OrderItem()
        {
            this.OrderItemMetadataInts = new HashSet<OrderItemMetadataInt>();
            this.OrderItemMetadataLongs = new HashSet<OrderItemMetadataLong>();
            this.OrderItemMetadataStrings = new HashSet<OrderItemMetadataString>();
            this.OrderItemOrderDatas = new HashSet<OrderItemOrderData>();
        }
    
        public int Id { get; set; }
        public int OrderId { get; set; }
        public int ProductId { get; set; }
        public int Qty { get; set; }
        public decimal Price { get; set; }
    
        public virtual Order Order { get; set; }
        public virtual Product Product { get; set; }
        /// <summary>
        /// Metadata values are split by type into the Int, Long and String collections instead of
        /// sharing one column type.
        /// </summary>
        public virtual ICollection<OrderItemMetadataInt> OrderItemMetadataInts { get; set; }
        public virtual ICollection<OrderItemMetadataLong> OrderItemMetadataLongs { get; set; }
        public virtual ICollection<OrderItemMetadataString> OrderItemMetadataStrings { get; set; }
        public virtual ICollection<OrderItemOrderData> OrderItemOrderDatas { get; set; }
    }
}
