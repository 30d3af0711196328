/*
 * AutoMapper profile that registers the maps between the order-related entities and their DTOs,
 * and every pair listed is registered in both directions. AutoMapper copies members with the same
 * name. Nested objects and collections need a registered map for their own types, so mapping Order
 * to OrderDTO depends on the user, payment, address, invoice, group, sales document and metadata
 * maps below. The profile takes effect once it is added to a mapper configuration.
 */
using AutoMapper;
using JallaZo;
using System.Linq;

namespace JallaZo.Models
{
    public class OrderProfile : Profile
    {
        public OrderProfile()
        {
            CreateMap<OrderDTO, Order>();
            CreateMap<OrderItemDTO, OrderItem>();
            CreateMap<Order, OrderDTO>();
            // Name comes from the item's product. ImageUrl is the Value of the first entry that
            // the product's ProductFieldImages yields, or an empty string when there is none. The
            // reverse map registered above has no such member rules.
            CreateMap<OrderItem, OrderItemDTO>().ForMember(dest => dest.Name,
                opt => opt.MapFrom(src => src.Product.Name))
            .ForMember(dest => dest.ImageUrl, opt => opt.MapFrom(src => src.Product.ProductFieldImages.Any() ? src.Product.ProductFieldImages.FirstOrDefault().Value : string.Empty));
            CreateMap<User, UserDTO>();
            CreateMap<UserDTO, User>();
            CreateMap<Country, CountryDTO>();
            CreateMap<CountryDTO, Country>();
            CreateMap<OrderComment, OrderCommentDTO>();
            CreateMap<OrderCommentDTO, OrderComment>();
            CreateMap<Payment, PaymentDTO>();
            CreateMap<PaymentDTO, Payment>();
            CreateMap<PaymentStatus, PaymentStatusDTO>();
            CreateMap<PaymentStatusDTO, PaymentStatus>();
            CreateMap<PaymentType, PaymentTypeDTO>();
            CreateMap<PaymentTypeDTO, PaymentType>();
            CreateMap<ShippingAddress, ShippingAddressDTO>();
            CreateMap<ShippingAddressDTO, ShippingAddress>();
            CreateMap<InvoiceDetail, InvoiceDetailDTO>();
            CreateMap<InvoiceDetailDTO, InvoiceDetail>();
            CreateMap<GroupDTO, Group>();
            CreateMap<Group, GroupDTO>();
            CreateMap<SalesDocument, SalesDocumentDTO>();
            CreateMap<SalesDocumentDTO, SalesDocument>();
            CreateMap<SalesDocumentType, SalesDocumentTypeDTO>();
            CreateMap<SalesDocumentTypeDTO, SalesDocumentType>();
            // Metadata maps for order items, payments, users and orders. The order-item and
            // payment metadata DTOs leave out the reference to their owner, so mapping them does
            // not lead back up to the owning object.
            CreateMap<OrderItemMetadataType, OrderItemMetadataTypeDTO>();
            CreateMap<OrderItemMetadataTypeDTO, OrderItemMetadataType>();
            CreateMap<OrderItemMetadataInt, OrderItemMetadataIntDTO>();
            CreateMap<OrderItemMetadataIntDTO, OrderItemMetadataInt>();
            CreateMap<OrderItemMetadataLong, OrderItemMetadataLongDTO>();
            CreateMap<OrderItemMetadataLongDTO, OrderItemMetadataLong>();
            CreateMap<OrderItemMetadataString, OrderItemMetadataStringDTO>();
            CreateMap<OrderItemMetadataStringDTO, OrderItemMetadataString>();
            CreateMap<PaymentMetadataLong, PaymentMetadataLongDTO>();
            CreateMap<PaymentMetadataLongDTO, PaymentMetadataLong>();
            CreateMap<PaymentMetadataString, PaymentMetadataStringDTO>();
            CreateMap<PaymentMetadataStringDTO, PaymentMetadataString>();
            CreateMap<PaymentMetadataType, PaymentMetadataTypeDTO>();
            CreateMap<PaymentMetadataTypeDTO, PaymentMetadataType>();
            CreateMap<UserMetadataDTO, UserMetadata>();
            CreateMap<UserMetadata, UserMetadataDTO>();
            CreateMap<OrderMetadataDTO, OrderMetadata>();
            CreateMap<OrderMetadata, OrderMetadataDTO>();
        }
    }
}
