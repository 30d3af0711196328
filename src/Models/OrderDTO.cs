/*
 * Transfer shape of an order that holds nested DTOs instead of entities. It adds ReadyToProcess
 * and MatchedToSearchTerm, which have no counterpart in Order, so mapping from Order leaves them
 * at their defaults. GetTotal works out the order value from the items and the shipment.
 */
using System.Collections.Generic;
using System;

namespace JallaZo.Models
{
    public class OrderDTO
    {
        public int Id { get; set; }
        public int SectionId { get; set; }
        public bool NeedInvoice { get; set; }
        public bool Cancelled { get; set; }
        public virtual ICollection<PaymentDTO> Payments { get; set; }
        public int? UserId { get; set; }
        public virtual UserDTO User { get; set; }
        public virtual ICollection<OrderItemDTO> OrderItems { get; set; }
        public virtual ICollection<OrderCommentDTO> OrderComments { get; set; }
        public virtual ICollection<SalesDocumentDTO> SalesDocuments { get; set; }
        public virtual ICollection<OrderMetadataDTO> OrderMetadatas { get; set; }
        public int? ShippingAddressId { get; set; }
        public virtual ShippingAddressDTO ShippingAddress { get; set; }
        public int? InvoiceDetailId { get; set; }
        public virtual InvoiceDetailDTO InvoiceDetail { get; set; }
        public int? ShipmentId { get; set; }
        public virtual ShipmentDTO Shipment { get; set; }
        public int? GroupId { get; set; }
        public virtual GroupDTO Group { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public bool ReadyToProcess { get; set; }
        public string MatchedToSearchTerm { get; set; }

        /// <summary>
        /// Adds Qty times Price for each entry in OrderItems, then adds Shipment.Amount. A null
        /// OrderItems or Shipment adds nothing, and Payments and Cancelled are not read. Example:
        /// items 2 × 10.50 and 1 × 5.00 with a 12.00 shipment give 21.00 + 5.00 + 12.00 = 38.00.
        /// </summary>
        public decimal GetTotal()
        {
            decimal result = 0;
            if (OrderItems != null)
            {
                foreach (var item in OrderItems)
                {
                    result += item.Qty * item.Price;
                }
            }
            if (Shipment != null)
            {
                result += Shipment.Amount;
            }
            return result;
        }
    }
}
