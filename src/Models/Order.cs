/*
 * Order entity: plain fields with nullable keys for user, shipment, shipping address, invoice
 * detail and group, plus navigation properties for the related objects and child collections. The
 * constructor gives every collection an empty HashSet, so a new order can be enumerated or filled
 * without a null check. OrderProfile copies it to and from OrderDTO by matching property names.
 */
namespace JallaZo.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Order
    {
        public Order()
        {
            this.OrderItems = new HashSet<OrderItem>();
            this.OrderComments = new HashSet<OrderComment>();
            this.Payments = new HashSet<Payment>();
            this.Groups = new HashSet<Group>();
            this.SalesDocuments = new HashSet<SalesDocument>();
            this.OrderMetadatas = new HashSet<OrderMetadata>();
        }
    
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so an order can exist without a user. The shipment, address, invoice detail
        /// and group keys below are nullable too, while SectionId always holds a value.
        /// </summary>
        public Nullable<int> UserId { get; set; }
        public bool NeedInvoice { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ModifiedDate { get; set; }
        public Nullable<int> ShipmentId { get; set; }
        public Nullable<int> ShippingAddressId { get; set; }
        public Nullable<int> InvoiceDetailId { get; set; }
        public Nullable<int> GroupId { get; set; }
        public bool Cancelled { get; set; }
        public int SectionId { get; set; }
    
        public virtual ICollection<OrderItem> OrderItems { get; set; }
        public virtual User User { get; set; }
        public virtual ICollection<OrderComment> OrderComments { get; set; }
        public virtual ICollection<Payment> Payments { get; set; }
        public virtual Shipment Shipment { get; set; }
        public virtual ShippingAddress ShippingAddress { get; set; }
        public virtual InvoiceDetail InvoiceDetail { get; set; }
        /// <summary>
        /// Groups is a collection separate from the single Group reference next to GroupId.
        /// OrderDTO has no Groups member, so this collection is not carried over when mapping.
        /// </summary>
        public virtual ICollection<Group> Groups { get; set; }
        public virtual Group Group { get; set; }
        public virtual ICollection<SalesDocument> SalesDocuments { get; set; }
        public virtual ICollection<OrderMetadata> OrderMetadatas { get; set; }
        public virtual Section Section { get; set; }
    }
}
