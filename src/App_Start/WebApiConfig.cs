/*
 * Builds the OData entity data model from the DTO classes and sets up every HTTP route the service
 * answers: attribute routes, a batch endpoint, the conventional api/{controller}/{id} route and
 * the OData endpoint. Each EntitySet call pairs a set name with its DTO type. A few ComplexType
 * calls trim properties from entity classes. GetEdmModel at the end turns all of this into one
 * model. Routes are matched in the order they are added, so the batch route sits ahead of the
 * default route. Register runs once at startup from Global.asax.
 */
using System.Web.Http;
using System.Web.Http.OData.Builder;
using System.Web.Http.OData.Extensions;
using JallaZo.Models;

namespace JallaZo
{
    public static class WebApiConfig
    {
        /// <summary>
        /// Called through GlobalConfiguration.Configure, which finishes initialising the
        /// configuration after this method returns; the attribute routes mapped below are collected
        /// from the controllers at that point.
        /// </summary>
        public static void Register(HttpConfiguration config)
        {
            // The convention builder infers each type's key and properties from its public
            // members. Nothing is fixed until GetEdmModel runs at the end, so every set and type
            // has to be configured before that line.
            ODataConventionModelBuilder builder = new ODataConventionModelBuilder();

            // The string is the set name used in URLs, so this set is read at odata/Orders and, by
            // OData routing convention, served by a controller named OrdersController; renaming
            // the set changes both.
            builder.EntitySet<OrderDTO>("Orders");
            builder.EntitySet<OrderItemDTO>("OrderItems");
            builder.EntitySet<OrderItemStatusDTO>("OrderItemStatuses");
            builder.EntitySet<OrderItemOrderDataDTO>("OrderItemOrderDatas");
            builder.EntitySet<UserDTO>("Users");
            builder.EntitySet<CountryDTO>("Countries");
            builder.EntitySet<OrderCommentDTO>("OrderComments");
            builder.EntitySet<PaymentDTO>("Payments");
            builder.EntitySet<PaymentStatusDTO>("PaymentStatuses");
            builder.EntitySet<PaymentTypeDTO>("PaymentTypes");
            builder.EntitySet<ProductDTO>("Products");
            builder.EntitySet<StoreDTO>("Stores");
            builder.EntitySet<ShipmentTypeDTO>("ShipmentTypes");
            // Metadata is split into one set per value type, such as ShipmentTypeMetadataStrings
            // and ShipmentTypeMetadataInts, each with its own DTO.
            builder.EntitySet<ShipmentTypeMetadataStringDTO>("ShipmentTypeMetadataStrings");
            builder.EntitySet<ShipmentTypeMetadataIntDTO>("ShipmentTypeMetadataInts");
            builder.EntitySet<PriceInStoreDTO>("PriceInStores");
            builder.EntitySet<SupplierProductDTO>("SupplierProducts");
            builder.EntitySet<SupplierOrderDTO>("SupplierOrders");
            builder.EntitySet<ShippingAddressDTO>("ShippingAddresses");
            builder.EntitySet<InvoiceDetailDTO>("InvoiceDetails");
            builder.EntitySet<ShipmentDTO>("Shipments");
            builder.EntitySet<MappingDTO>("Mappings");
            builder.EntitySet<SupplierDTO>("Suppliers");
            builder.EntitySet<ShipmentMetadataStringDTO>("ShipmentMetadataStrings");
            builder.EntitySet<ShipmentMetadataIntDTO>("ShipmentMetadataInts");
            builder.EntitySet<GroupDTO>("Groups");
            builder.EntitySet<AllegroLoginDataDTO>("AllegroLoginDatas");
            builder.EntitySet<AllegroItemDTO>("AllegroItems");
            builder.EntitySet<SupplierManufacturerMappingDTO>("SupplierManufacturerMappings");
            builder.EntitySet<SalesDocumentDTO>("SalesDocuments");
            builder.EntitySet<SalesDocumentTypeDTO>("SalesDocumentTypes");
            builder.EntitySet<OrderMetadataDTO>("OrderMetadatas");
            builder.EntitySet<OrderItemMetadataTypeDTO>("OrderItemMetadataTypes");
            builder.EntitySet<OrderItemMetadataIntDTO>("OrderItemMetadataInts");
            builder.EntitySet<OrderItemMetadataLongDTO>("OrderItemMetadataLongs");
            builder.EntitySet<OrderItemMetadataStringDTO>("OrderItemMetadataStrings");
            builder.EntitySet<PaymentMetadataLongDTO>("PaymentMetadataLongs");
            builder.EntitySet<PaymentMetadataStringDTO>("PaymentMetadataStrings");
            builder.EntitySet<PaymentMetadataTypeDTO>("PaymentMetadataTypes");
            builder.EntitySet<UserMetadataTypeDTO>("UserMetadataTypes");
            builder.EntitySet<UserMetadataDTO>("UserMetadatas");
            builder.EntitySet<ImageDTO>("Images");

            // Category, an entity class rather than a DTO, is declared as a complex type with its
            // Category2 reference and Category1 collection left out. Both are of type Category, so
            // keeping them would make the type contain itself. Both calls configure the same
            // Category type.
            builder.ComplexType<Category>().Ignore(c => c.Category2);
            builder.ComplexType<Category>().Ignore(c => c.Category1);

            // Leaves ProductCategory's Category property out of the model;
            // Category.ProductCategories holds ProductCategory items, so ProductCategory also
            // becomes part of the Category complex type.
            builder.ComplexType<ProductCategory>().Ignore(c => c.Category);

            // Each typed category default and product value gets its own set, such as
            // CategoryFieldDefaultValueInts beside ProductFieldInts.
            builder.EntitySet<CategoryDTO>("Categories");
            builder.EntitySet<FieldTypeDTO>("FieldTypes");
            builder.EntitySet<FieldDTO>("Fields");
            builder.EntitySet<CategoryFieldDTO>("CategoryFields");
            builder.EntitySet<CategoryFieldDefaultValueStringDTO>("CategoryFieldDefaultValueStrings");
            builder.EntitySet<CategoryFieldDefaultValueIntDTO>("CategoryFieldDefaultValueInts");
            builder.EntitySet<CategoryFieldDefaultValueBoolDTO>("CategoryFieldDefaultValueBools");
            builder.EntitySet<CategoryFieldDefaultValueDoubleDTO>("CategoryFieldDefaultValueDoubles");
            builder.EntitySet<CategoryFieldDefaultKeyValueDTO>("CategoryFieldDefaultKeyValues");
            builder.EntitySet<ProductCategoryDTO>("ProductCategories");
            builder.EntitySet<ProductFieldStringDTO>("ProductFieldStrings");
            builder.EntitySet<ProductFieldIntDTO>("ProductFieldInts");
            builder.EntitySet<ProductFieldBoolDTO>("ProductFieldBools");
            builder.EntitySet<ProductFieldDoubleDTO>("ProductFieldDoubles");
            builder.EntitySet<ProductFieldKeyValueDTO>("ProductFieldKeyValues");
            builder.EntitySet<ProductFieldImageDTO>("ProductFieldImages");
            builder.EntitySet<ProductFieldAutoIdentityDTO>("ProductFieldAutoIdentities");
            builder.EntitySet<ProductFieldSelectableValueDTO>("ProductFieldSelectableValues");
            builder.EntitySet<SelectableValueSetDTO>("SelectableValueSets");
            builder.EntitySet<SelectableValueDTO>("SelectableValues");
            builder.EntitySet<CategoryFieldDefaultSelectableValueDTO>("CategoryFieldDefaultSelectableValues");
            builder.EntitySet<KeyValueDTO>("KeyValues");
            builder.EntitySet<KeyValueSetDTO>("KeyValueSets");
            builder.EntitySet<MappingValueSetDTO>("MappingValueSets");
            builder.EntitySet<MappingValueDTO>("MappingValues");
            builder.EntitySet<AllegroCategoryMappingDTO>("AllegroCategoryMappings");
            builder.EntitySet<ShopeeCategoryMappingDTO>("ShopeeCategoryMappings");
            builder.EntitySet<MagentoCategoryMappingDTO>("MagentoCategoryMappings");
            builder.EntitySet<MagentoAttributeSetDTO>("MagentoAttributeSets");
            builder.EntitySet<MagentoAttributeSetFieldDTO>("MagentoAttributeSetFields");
            builder.EntitySet<MagentoAttributeSetMappingDTO>("MagentoAttributeSetMappings");
            builder.EntitySet<MagentoProductMappingDTO>("MagentoProductMappings");
            builder.EntitySet<AllegroIgnoredFieldDTO>("AllegroIgnoredFields");
            builder.EntitySet<AllegroCategoryFieldDTO>("AllegroCategoryFields");
            builder.EntitySet<ShopeeCategoryFieldDTO>("ShopeeCategoryFields");
            builder.EntitySet<AllegroMappingValueSetDTO>("AllegroMappingValueSets");
            builder.EntitySet<ShopeeMappingValueSetDTO>("ShopeeMappingValueSets");
            builder.EntitySet<HiddenFieldDTO>("HiddenFields");
            builder.EntitySet<ProductStoreDTO>("ProductStores");
            builder.EntitySet<AllegroCategoryTemplateDTO>("AllegroCategoryTemplates");
            builder.EntitySet<AllegroCategoryTemplateFieldDTO>("AllegroCategoryTemplateFields");
            builder.EntitySet<AllegroCategoryTemplateBoolFieldDTO>("AllegroCategoryTemplateBoolFields");
            builder.EntitySet<AllegroCategoryTemplateStoreFieldDTO>("AllegroCategoryTemplateStoreFields");

            // Web API routes
            config.MapHttpAttributeRoutes();

            // Sub-requests inside a post to api/$batch are dispatched through
            // GlobalConfiguration.DefaultServer, the full Web API pipeline. This route must stay
            // ahead of DefaultApi, because api/$batch also fits api/{controller}/{id} with $batch
            // as the controller name.
            config.Routes.MapHttpBatchRoute("WebApiBatch", "api/$batch", new System.Web.Http.Batch.DefaultHttpBatchHandler(GlobalConfiguration.DefaultServer));

            // With id optional, both api/Orders and api/Orders/5 match; both give controller
            // Orders, and the second also gives id 5.
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = System.Web.Http.RouteParameter.Optional }
            );

            // Builds the model from all the configuration above and serves it under the odata
            // prefix, for example odata/Orders and odata/$metadata; the other routes use the api
            // prefix, so the two do not overlap.
            config.Routes.MapODataServiceRoute("odata", "odata", builder.GetEdmModel());
        }
    }
}
