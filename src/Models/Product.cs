/*
 * Product entity with its code, name, EAN, availability flag and bid count. It links to order
 * items, mappings, store entries, categories and a single Reservation. Field values are split by
 * kind into separate collections (string, auto identity, selectable value, int, bool, double,
 * image and key-value). The constructor starts every collection as an empty HashSet, so on a
 * product built here OrderProfile's ProductFieldImages.Any() check, used for an order item's
 * ImageUrl, finds an empty set rather than null.
 */
namespace JallaZo.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Product
    {
        public Product()
        {
            this.OrderItems = new HashSet<OrderItem>();
            this.Mappings = new HashSet<Mapping>();
            this.ProductStores = new HashSet<ProductStore>();
            this.ProductCategories = new HashSet<ProductCategory>();
            this.ProductFieldStrings = new HashSet<ProductFieldString>();
            this.ProductFieldAutoIdentities = new HashSet<ProductFieldAutoIdentity>();
            this.ProductFieldSelectableValues = new HashSet<ProductFieldSelectableValue>();
            this.ProductFieldInts = new HashSet<ProductFieldInt>();
            this.ProductFieldBools = new HashSet<ProductFieldBool>();
            this.ProductFieldDoubles = new HashSet<ProductFieldDouble>();
            this.ProductFieldImages = new HashSet<ProductFieldImage>();
            this.ProductFieldKeyValues = new HashSet<ProductFieldKeyValue>();
        }
    
        /// <summary>
        /// Code, Name, EAN and AllegroId are plain strings with no format checks here. BidCount is
        /// an int that starts at zero on a new product.
        /// </summary>
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ModifiedDate { get; set; }
        public int ProductTypeId { get; set; }
        public int BidCount { get; set; }
        public string AllegroId { get; set; }
        public string EAN { get; set; }
        public bool Available { get; set; }
    
        public virtual ICollection<OrderItem> OrderItems { get; set; }
        public virtual ICollection<Mapping> Mappings { get; set; }
        /// <summary>
        /// Reservation is a single reference, not a collection, so a product points to at most one.
        /// </summary>
        public virtual Reservation Reservation { get; set; }
        public virtual ICollection<ProductStore> ProductStores { get; set; }
        public virtual ICollection<ProductCategory> ProductCategories { get; set; }
        public virtual ICollection<ProductFieldString> ProductFieldStrings { get; set; }
        public virtual ICollection<ProductFieldAutoIdentity> ProductFieldAutoIdentities { get; set; }
        public virtual ICollection<ProductFieldSelectableValue> ProductFieldSelectableValues { get; set; }
        public virtual ICollection<ProductFieldInt> ProductFieldInts { get; set; }
        public virtual ICollection<ProductFieldBool> ProductFieldBools { get; set; }
        public virtual ICollection<ProductFieldDouble> ProductFieldDoubles { get; set; }
        public virtual ICollection<ProductFieldImage> ProductFieldImages { get; set; }
        public virtual ICollection<ProductFieldKeyValue> ProductFieldKeyValues { get; set; }
    }
}
