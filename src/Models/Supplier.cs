/*
 * Entity Framework entity classes for suppliers, supplier products and supplier orders, with DTOs
 * that carry a subset of their scalar fields. Constructors start each collection navigation as an
 * empty HashSet, so a new object can be added to without null checks. The navigations are virtual,
 * following the Entity Framework convention that lets proxies load them lazily.
 */
namespace JallaZo.Models
{
    using System;
    using System.Collections.Generic;
    public class Supplier
    {
        public Supplier()
        {
            this.Mappings = new HashSet<Mapping>();
            this.StoreMargins = new HashSet<StoreMargin>();
            this.SupplierProducts = new HashSet<SupplierProduct>();
            this.OrderItemOrderDatas = new HashSet<OrderItemOrderData>();
            this.SupplierOrders = new HashSet<SupplierOrder>();
        }
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// This is the stock threshold in the IsAccurate and IsAvailable tests. A supplier product
        /// needs at least this Qty, plus the product's ReservedQty when AllowReservation is true.
        /// </summary>
        public int AvailableWhenMinimumQty { get; set; }
        public bool UsePriceListHash { get; set; }
        /// <summary>
        /// When this is false, the availability tests ignore a product's reservation instead of
        /// adding it to the threshold.
        /// </summary>
        public bool AllowReservation { get; set; }
        public int MaximumQty { get; set; }
        public bool Prioritaire { get; set; }
        public int DeliveryTimeInHours { get; set; }
        public decimal PercentageDiscount { get; set; }
        public virtual ICollection<Mapping> Mappings { get; set; }
        public virtual ICollection<StoreMargin> StoreMargins { get; set; }
        public virtual ICollection<SupplierProduct> SupplierProducts { get; set; }
        public virtual ICollection<OrderItemOrderData> OrderItemOrderDatas { get; set; }
        public virtual ICollection<SupplierOrder> SupplierOrders { get; set; }
    }
    /// <summary>
    /// Carries only identity, name, priority and discount, while the stock and availability
    /// settings stay on the entity.
    /// </summary>
    public class SupplierDTO
    {
		public int Id { get; set; }
		public string Name { get; set; }
        public bool Prioritaire { get; set; }
		public decimal PercentageDiscount { get; set; }
    }
	public class SupplierManufacturerMappingDTO
	{
		public int Id { get; set; }
		public int SupplierId { get; set; }
		public int ManufacturerId { get; set; }
		public string SupplierManufacturerName { get; set; }

	}
    public class SupplierOrder
    {
        public SupplierOrder()
        {
            this.OrderItemOrderDatas = new HashSet<OrderItemOrderData>();
        }

        public int Id { get; set; }
        public string OrderNumber { get; set; }
        /// <summary>
        /// Nullable, so an order can be stored without a supplier.
        /// </summary>
        public Nullable<int> SupplierId { get; set; }
        public string InvoiceNumber { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public string CompanyName { get; set; }
        public Nullable<System.DateTime> DateOfInvoice { get; set; }
        public virtual ICollection<OrderItemOrderData> OrderItemOrderDatas { get; set; }
        public virtual Supplier Supplier { get; set; }
    }

    public class SupplierProduct
    {
        public SupplierProduct()
        {
            this.Mappings = new HashSet<Mapping>();
        }

        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        /// <summary>
        /// For a mapping to count as available, Qty must be above zero and reach the supplier's
        /// threshold, and Available and Enabled must both be true.
        /// </summary>
        public int Qty { get; set; }
        public bool Available { get; set; }
        public string Url { get; set; }
        public int SupplierId { get; set; }
        public bool Enabled { get; set; }
        public bool AllowUpdatePrice { get; set; }
        public string ImageUrl { get; set; }
        public string EAN { get; set; }
        public virtual ICollection<Mapping> Mappings { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual SupplierProductPrioritaire SupplierProductPrioritaire { get; set; }
    }
    public class SupplierOrderDTO
    {
        public int Id { get; set; }

        public string OrderNumber { get; set; }
        public Nullable<int> SupplierId { get; set; }
        public string InvoiceNumber { get; set; }
        public string CompanyName { get; set; }
        public Nullable<System.DateTime> DateOfInvoice { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
    }
    /// <summary>
    /// Holds only a supplier product's id and its navigation, with no other data.
    /// </summary>
    public class SupplierProductPrioritaire
    {
        public int SupplierProductId { get; set; }

        public virtual SupplierProduct SupplierProduct { get; set; }
    }

}
