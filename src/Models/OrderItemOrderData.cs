/*
 * Records how much of an order item is ordered, with which supplier, status and supplier order.
 * SupplierId and SupplierOrderId are nullable, so a row can have no supplier or supplier order.
 * StatusId always holds a value.
 */
namespace JallaZo.Models
{
    public class OrderItemOrderData
    {
        public int Id { get; set; }
        public int OrderItemId { get; set; }
        public int Qty { get; set; }
        public int? SupplierId { get; set; }
        public int StatusId { get; set; }
        public string SupplierProductCode { get; set; }
        public string OrderNumber { get; set; }
        public int? SupplierOrderId { get; set; }
        public virtual OrderItem OrderItem { get; set; }
        public virtual OrderItemStatus OrderItemStatus { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual SupplierOrder SupplierOrder { get; set; }
    }
}
