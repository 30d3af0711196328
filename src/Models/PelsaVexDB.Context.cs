/*
 * Entity Framework 6 context that exposes one DbSet per mapped entity. These cover orders and
 * their items, payments, shipments, users, stores, suppliers, products with typed field values,
 * categories, and the Allegro, Magento and Shopee mapping tables. Its model comes from designer
 * metadata named in the connection string, not from code. Because lazy loading is off, queries
 * return only the related data they ask for. Each instance holds a connection and tracked
 * entities, so use one per unit of work, dispose it afterwards, and do not share it between
 * threads.
 */
namespace JallaZo.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class PelsaVexDBEntities : DbContext
    {
        /// <summary>
        /// The name= form makes EF look up a connection string called PelsaVexDBEntities in the
        /// application configuration. EF throws if that entry is missing, instead of treating the
        /// text as a database name.
        /// </summary>
        public PelsaVexDBEntities()
            : base("name=PelsaVexDBEntities")
        {
            // Navigation properties are not loaded on first access. Callers must use Include or
            // explicit loading, otherwise related references stay null and the entities' HashSet
            // collections stay empty. Turning this on would bring back a query per access, and
            // such accesses after disposal would throw.
            this.Configuration.LazyLoadingEnabled = false;
        }
    
        /// <summary>
        /// EF calls this only when it builds the model from code, which happens when the connection
        /// string lacks designer metadata. The throw turns that misconfiguration into an immediate
        /// error instead of a model guessed from these classes.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// The sets are virtual, so a derived context or test double can override them. Their order
        /// does not affect the model.
        /// </summary>
        public virtual DbSet<Order> Orders { get; set; }
        public virtual DbSet<OrderItem> OrderItems { get; set; }
        public virtual DbSet<Product> Products { get; set; }
        public virtual DbSet<User> Users { get; set; }
        public virtual DbSet<Country> Countries { get; set; }
        public virtual DbSet<OrderComment> OrderComments { get; set; }
        public virtual DbSet<Payment> Payments { get; set; }
        public virtual DbSet<PaymentStatus> PaymentStatuses { get; set; }
        public virtual DbSet<PaymentType> PaymentTypes { get; set; }
        public virtual DbSet<Store> Stores { get; set; }
        public virtual DbSet<StoreMargin> StoreMargins { get; set; }
        public virtual DbSet<Mapping> Mappings { get; set; }
        public virtual DbSet<Supplier> Suppliers { get; set; }
        public virtual DbSet<SupplierProduct> SupplierProducts { get; set; }
        public virtual DbSet<Reservation> Reservations { get; set; }
        public virtual DbSet<ProductStore> ProductStores { get; set; }
        public virtual DbSet<SupplierProductPrioritaire> SupplierProductPrioritaires { get; set; }
        public virtual DbSet<ShippingAddress> ShippingAddresses { get; set; }
        public virtual DbSet<InvoiceDetail> InvoiceDetails { get; set; }
        public virtual DbSet<Shipment> Shipments { get; set; }
        public virtual DbSet<ShipmentMetadataString> ShipmentMetadataStrings { get; set; }
        public virtual DbSet<ShipmentType> ShipmentTypes { get; set; }
        public virtual DbSet<ShipmentTypeMetadataString> ShipmentTypeMetadataStrings { get; set; }
        public virtual DbSet<ShipmentMetadataInt> ShipmentMetadataInts { get; set; }
        public virtual DbSet<ShipmentTypeMetadataInt> ShipmentTypeMetadataInts { get; set; }
        public virtual DbSet<Group> Groups { get; set; }
        public virtual DbSet<OrderItemOrderData> OrderItemOrderDatas { get; set; }
        public virtual DbSet<OrderItemStatus> OrderItemStatuses { get; set; }
        public virtual DbSet<SalesDocument> SalesDocuments { get; set; }
        public virtual DbSet<SalesDocumentType> SalesDocumentTypes { get; set; }
        public virtual DbSet<OrderItemMetadataInt> OrderItemMetadataInts { get; set; }
        public virtual DbSet<OrderItemMetadataLong> OrderItemMetadataLongs { get; set; }
        public virtual DbSet<OrderItemMetadataString> OrderItemMetadataStrings { get; set; }
        public virtual DbSet<OrderItemMetadataType> OrderItemMetadataTypes { get; set; }
        public virtual DbSet<PaymentMetadataLong> PaymentMetadataLongs { get; set; }
        public virtual DbSet<PaymentMetadataType> PaymentMetadataTypes { get; set; }
        public virtual DbSet<UserMetadata> UserMetadatas { get; set; }
        public virtual DbSet<FieldType> FieldTypes { get; set; }
        public virtual DbSet<Field> Fields { get; set; }
        public virtual DbSet<CategoryField> CategoryFields { get; set; }
        /// <summary>
        /// Category field defaults are split into one set per value type: string, int, bool,
        /// double, selectable value and key value. Each row is keyed by CategoryFieldId, as in the
        /// matching DTOs.
        /// </summary>
        public virtual DbSet<CategoryFieldDefaultValueString> CategoryFieldDefaultValueStrings { get; set; }
        public virtual DbSet<ProductCategory> ProductCategories { get; set; }
        public virtual DbSet<ProductFieldString> ProductFieldStrings { get; set; }
        public virtual DbSet<Category> Categories { get; set; }
        public virtual DbSet<ProductFieldAutoIdentity> ProductFieldAutoIdentities { get; set; }
        public virtual DbSet<SelectableValue> SelectableValues { get; set; }
        public virtual DbSet<SelectableValueSet> SelectableValueSets { get; set; }
        public virtual DbSet<CategoryFieldDefaultSelectableValue> CategoryFieldDefaultSelectableValues { get; set; }
        public virtual DbSet<ProductFieldSelectableValue> ProductFieldSelectableValues { get; set; }
        public virtual DbSet<CategoryFieldDefaultValueInt> CategoryFieldDefaultValueInts { get; set; }
        public virtual DbSet<ProductFieldInt> ProductFieldInts { get; set; }
        public virtual DbSet<CategoryFieldDefaultValueBool> CategoryFieldDefaultValueBools { get; set; }
        public virtual DbSet<ProductFieldBool> ProductFieldBools { get; set; }
        public virtual DbSet<CategoryFieldDefaultValueDouble> CategoryFieldDefaultValueDoubles { get; set; }
        public virtual DbSet<ProductFieldDouble> ProductFieldDoubles { get; set; }
        public virtual DbSet<ProductFieldImage> ProductFieldImages { get; set; }
        public virtual DbSet<CategoryFieldDefaultKeyValue> CategoryFieldDefaultKeyValues { get; set; }
        public virtual DbSet<ProductFieldKeyValue> ProductFieldKeyValues { get; set; }
        public virtual DbSet<KeyValue> KeyValues { get; set; }
        public virtual DbSet<KeyValueSet> KeyValueSets { get; set; }
        /// <summary>
        /// MappingValueSets group MappingValues, each pairing a SelectableValue with a KeyValue.
        /// The Allegro and Shopee mapping-value-set tables link those groups onward.
        /// </summary>
        public virtual DbSet<MappingValueSet> MappingValueSets { get; set; }
        /// <summary>
        /// Allegro rows are keyed by AllegroCategoryId. Template field, bool field and store field
        /// rows all attach to an AllegroCategoryTemplateFieldId within that category.
        /// </summary>
        public virtual DbSet<AllegroCategoryMapping> AllegroCategoryMappings { get; set; }
        public virtual DbSet<AllegroIgnoredField> AllegroIgnoredFields { get; set; }
        public virtual DbSet<AllegroCategoryField> AllegroCategoryFields { get; set; }
        public virtual DbSet<AllegroMappingValueSet> AllegroMappingValueSets { get; set; }
        public virtual DbSet<HiddenField> HiddenFields { get; set; }
        public virtual DbSet<AllegroCategoryTemplate> AllegroCategoryTemplates { get; set; }
        public virtual DbSet<MappingValue> MappingValues { get; set; }
        public virtual DbSet<AllegroCategoryTemplateField> AllegroCategoryTemplateFields { get; set; }
        public virtual DbSet<AllegroCategoryTemplateBoolField> AllegroCategoryTemplateBoolFields { get; set; }
        public virtual DbSet<AllegroCategoryTemplateStoreField> AllegroCategoryTemplateStoreFields { get; set; }
        /// <summary>
        /// These tables tie internal categories and fields to Magento category, attribute set and
        /// attribute ids.
        /// </summary>
        public virtual DbSet<MagentoCategoryMapping> MagentoCategoryMappings { get; set; }
        public virtual DbSet<MagentoAttributeSet> MagentoAttributeSets { get; set; }
        public virtual DbSet<MagentoAttributeSetField> MagentoAttributeSetFields { get; set; }
        public virtual DbSet<MagentoAttributeSetMapping> MagentoAttributeSetMappings { get; set; }
        public virtual DbSet<PaymentMetadataString> PaymentMetadataStrings { get; set; }
        public virtual DbSet<OrderMetadata> OrderMetadatas { get; set; }
        public virtual DbSet<Section> Sections { get; set; }
        public virtual DbSet<ShopeeCategoryMapping> ShopeeCategoryMappings { get; set; }
        public virtual DbSet<ShopeeCategoryField> ShopeeCategoryFields { get; set; }
        public virtual DbSet<ShopeeMappingValueSet> ShopeeMappingValueSets { get; set; }
        public virtual DbSet<SupplierOrder> SupplierOrders { get; set; }
        public virtual DbSet<AllegroLoginData> AllegroLoginDatas { get; set; }
        public virtual DbSet<MagentoProductMapping> MagentoProductMappings { get; set; }
        public virtual DbSet<SupplierManufacturerMapping> SupplierManufacturerMappings { get; set; }
    }
}
