/*
 * Configures AutoMapper conversions between the entity classes and their DTOs, almost all by
 * matching property names in both directions. Only the Product to ProductDTO direction has member
 * rules: it derives an image URL from the product's image fields, and it keeps store prices out of
 * query projections unless they are requested. The maps take effect once AutoMapper adds this
 * profile to its configuration, and later Map or ProjectTo calls for these pairs look them up
 * there.
 */
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace JallaZo.Models
{
    public class ProductProfile : Profile
    {
        /// <summary>
        /// AutoMapper runs this constructor when the profile is added. Each CreateMap call
        /// registers a single direction, so a pair needs two calls, or ReverseMap, to map both
        /// ways.
        /// </summary>
        public ProductProfile()
        {
            // The DTO to entity direction has no member rules, so the ImageUrl and PriceInStores
            // rules below do not apply here. Values move only by property name.
            CreateMap<ProductDTO, Product>();
            // ImageUrl takes the Value of the first entry in ProductFieldImages in collection
            // order, or an empty string when there are none. For example, a product whose images
            // have the Values a.jpg and then b.jpg gets a.jpg. PriceInStores is mapped to a new
            // empty list and marked ExplicitExpansion, so ProjectTo leaves it out unless the
            // caller names it among the members to expand. Even then, this map supplies no prices.
            CreateMap<Product, ProductDTO>()
                .ForMember(dest => dest.ImageUrl,
                           opt => opt.MapFrom(src => src.ProductFieldImages.Any() ? src.ProductFieldImages.FirstOrDefault().Value : string.Empty))
                .ForMember(dest => dest.PriceInStores,
                           opt => { opt.MapFrom(src => new List<PriceInStoreDTO> { }); opt.ExplicitExpansion(); });
            
            // From here on, each entity and its DTO get one plain map per direction with no member
            // rules. Renaming a property on only one side stops that property from being copied.
            CreateMap<SupplierDTO, Supplier>();
            CreateMap<Supplier, SupplierDTO>();
            CreateMap<SupplierProductDTO, SupplierProduct>();
            CreateMap<SupplierProduct, SupplierProductDTO>();
            CreateMap<SupplierOrderDTO, SupplierOrder>();
            CreateMap<SupplierOrder, SupplierOrderDTO>();
            CreateMap<MappingDTO, Mapping>();
            CreateMap<Mapping, MappingDTO>();
            CreateMap<OrderItemStatusDTO, OrderItemStatus>();
            CreateMap<OrderItemStatus, OrderItemStatusDTO>();
            CreateMap<OrderItemOrderDataDTO, OrderItemOrderData>();
            CreateMap<OrderItemOrderData, OrderItemOrderDataDTO>();
            CreateMap<FieldTypeDTO, FieldType>();
            CreateMap<FieldType, FieldTypeDTO>();
            CreateMap<FieldDTO, Field>();
            CreateMap<Field, FieldDTO>();
            CreateMap<CategoryFieldDTO, CategoryField>();
            CreateMap<CategoryField, CategoryFieldDTO>();
            CreateMap<CategoryFieldDefaultValueStringDTO, CategoryFieldDefaultValueString>();
            CreateMap<CategoryFieldDefaultValueString, CategoryFieldDefaultValueStringDTO>();
            CreateMap<CategoryFieldDefaultValueIntDTO, CategoryFieldDefaultValueInt>();
            CreateMap<CategoryFieldDefaultValueInt, CategoryFieldDefaultValueIntDTO>();
            CreateMap<CategoryFieldDefaultKeyValueDTO, CategoryFieldDefaultKeyValue>();
            CreateMap<CategoryFieldDefaultKeyValue, CategoryFieldDefaultKeyValueDTO>();
            CreateMap<CategoryFieldDefaultValueBoolDTO, CategoryFieldDefaultValueBool>();
            CreateMap<CategoryFieldDefaultValueBool, CategoryFieldDefaultValueBoolDTO>();
            CreateMap<CategoryFieldDefaultValueDoubleDTO, CategoryFieldDefaultValueDouble>();
            CreateMap<CategoryFieldDefaultValueDouble, CategoryFieldDefaultValueDoubleDTO>();
            CreateMap<CategoryFieldDefaultSelectableValueDTO, CategoryFieldDefaultSelectableValue>();
            CreateMap<CategoryFieldDefaultSelectableValue, CategoryFieldDefaultSelectableValueDTO>();
            CreateMap<ProductCategoryDTO, ProductCategory>();
            CreateMap<ProductCategory, ProductCategoryDTO>();
            CreateMap<ProductFieldStringDTO, ProductFieldString>();
            CreateMap<ProductFieldString, ProductFieldStringDTO>();
            CreateMap<ProductFieldIntDTO, ProductFieldInt>();
            CreateMap<ProductFieldInt, ProductFieldIntDTO>();
            CreateMap<ProductFieldKeyValueDTO, ProductFieldKeyValue>();
            CreateMap<ProductFieldKeyValue, ProductFieldKeyValueDTO>();
            CreateMap<ProductFieldBoolDTO, ProductFieldBool>();
            CreateMap<ProductFieldBool, ProductFieldBoolDTO>();
            CreateMap<ProductFieldDoubleDTO, ProductFieldDouble>();
            CreateMap<ProductFieldDouble, ProductFieldDoubleDTO>();
            CreateMap<ProductFieldAutoIdentityDTO, ProductFieldAutoIdentity>();
            CreateMap<ProductFieldAutoIdentity, ProductFieldAutoIdentityDTO>();
            // The image field pair maps by name like the others. The ImageUrl rule above reads the
            // same Value property on the entity side.
            CreateMap<ProductFieldImageDTO, ProductFieldImage>();
            CreateMap<ProductFieldImage, ProductFieldImageDTO>();
            CreateMap<SelectableValueSetDTO, SelectableValueSet>();
            CreateMap<SelectableValueSet, SelectableValueSetDTO>();
            CreateMap<SelectableValueDTO, SelectableValue>();
            CreateMap<SelectableValue, SelectableValueDTO>();
            CreateMap<ProductFieldSelectableValueDTO, ProductFieldSelectableValue>();
            CreateMap<ProductFieldSelectableValue, ProductFieldSelectableValueDTO>();
            CreateMap<KeyValueDTO, KeyValue>();
            CreateMap<KeyValue, KeyValueDTO>();
            CreateMap<KeyValueSetDTO, KeyValueSet>();
            CreateMap<KeyValueSet, KeyValueSetDTO>();
            CreateMap<MappingValueSetDTO, MappingValueSet>();
            CreateMap<MappingValueSet, MappingValueSetDTO>();
            CreateMap<MappingValueDTO, MappingValue>();
            CreateMap<MappingValue, MappingValueDTO>();
            CreateMap<AllegroCategoryMappingDTO, AllegroCategoryMapping>();
            CreateMap<AllegroCategoryMapping, AllegroCategoryMappingDTO>();
            CreateMap<ShopeeCategoryMappingDTO, ShopeeCategoryMapping>();
            CreateMap<ShopeeCategoryMapping, ShopeeCategoryMappingDTO>();
            CreateMap<MagentoCategoryMappingDTO, MagentoCategoryMapping>();
            CreateMap<MagentoCategoryMapping, MagentoCategoryMappingDTO>();
            CreateMap<AllegroIgnoredFieldDTO, AllegroIgnoredField>();
            CreateMap<AllegroIgnoredField, AllegroIgnoredFieldDTO>();
            // From here some pairs are written entity first. The order of the two calls does not
            // matter, because each call registers its own direction.
            CreateMap<AllegroCategoryField, AllegroCategoryFieldDTO>();
            CreateMap<AllegroCategoryFieldDTO, AllegroCategoryField>();
            CreateMap<ShopeeCategoryField, ShopeeCategoryFieldDTO>();
            CreateMap<ShopeeCategoryFieldDTO, ShopeeCategoryField>();
            CreateMap<AllegroMappingValueSet, AllegroMappingValueSetDTO>();
            CreateMap<AllegroMappingValueSetDTO, AllegroMappingValueSet>();
            CreateMap<ShopeeMappingValueSet, ShopeeMappingValueSetDTO>();
            CreateMap<ShopeeMappingValueSetDTO, ShopeeMappingValueSet>();
            CreateMap<HiddenField, HiddenFieldDTO>();
            CreateMap<HiddenFieldDTO, HiddenField>();
            CreateMap<ProductStore, ProductStoreDTO>();
            CreateMap<ProductStoreDTO, ProductStore>();
            CreateMap<AllegroCategoryTemplate, AllegroCategoryTemplateDTO>();
            CreateMap<AllegroCategoryTemplateDTO, AllegroCategoryTemplate>();
            // On the remaining lines, ReverseMap registers the opposite direction in the same
            // statement, in place of a second CreateMap call.
            CreateMap<AllegroCategoryTemplateFieldDTO, AllegroCategoryTemplateField>().ReverseMap();
            CreateMap<AllegroCategoryTemplateBoolFieldDTO, AllegroCategoryTemplateBoolField>().ReverseMap();
            CreateMap<AllegroCategoryTemplateStoreFieldDTO, AllegroCategoryTemplateStoreField>().ReverseMap();
            CreateMap<MagentoAttributeSetDTO, MagentoAttributeSet>().ReverseMap();
            CreateMap<MagentoAttributeSetFieldDTO, MagentoAttributeSetField>().ReverseMap();
            CreateMap<MagentoAttributeSetMappingDTO, MagentoAttributeSetMapping>().ReverseMap();
            CreateMap<MagentoProductMappingDTO, MagentoProductMapping>().ReverseMap();
            CreateMap<AllegroLoginDataDTO, AllegroLoginData>().ReverseMap();
            CreateMap<SupplierManufacturerMappingDTO, SupplierManufacturerMapping>().ReverseMap();
        }
    }
}
