/*
 * Transfer copy of the order data row. It keeps the SupplierOrder object but drops the item,
 * status and supplier references, leaving only their ids.
 */
namespace JallaZo.Models
{
    public class OrderItemOrderDataDTO
    {

        public int Id { get; set; }
        public int OrderItemId { get; set; }
        public int Qty { get; set; }
        public int? SupplierId { get; set; }
        public int StatusId { get; set; }
        public string SupplierProductCode { get; set; }
        public string OrderNumber { get; set; }
        public int? SupplierOrderId { get; set; }

        public SupplierOrderDTO SupplierOrder { get; set; }
    }
}
