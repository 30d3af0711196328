/*
 * Registers two-way AutoMapper maps for shipments, shipment types and both kinds of metadata. The
 * nested collections in ShipmentDTO and ShipmentTypeDTO map element by element through the element
 * maps registered here.
 */
using AutoMapper;
using System.Web;

namespace JallaZo.Models
{
    public class ShipmentTypeProfile : Profile
    {
        public ShipmentTypeProfile()
        {
            // ShipmentDTO lacks Orders, the dates and ShipmentMetadataStrings1, so the DTO to
            // entity map leaves those members as the destination already had them.
            CreateMap<Shipment, ShipmentDTO>();
            CreateMap<ShipmentDTO, Shipment>();
            CreateMap<ShipmentType, ShipmentTypeDTO>();
            CreateMap<ShipmentTypeDTO, ShipmentType>();
            CreateMap<ShipmentTypeMetadataString, ShipmentTypeMetadataStringDTO>();
            CreateMap<ShipmentTypeMetadataStringDTO, ShipmentTypeMetadataString>();
            CreateMap<ShipmentMetadataString, ShipmentMetadataStringDTO>();
            CreateMap<ShipmentMetadataStringDTO, ShipmentMetadataString>();
            CreateMap<ShipmentTypeMetadataInt, ShipmentTypeMetadataIntDTO>();
            CreateMap<ShipmentTypeMetadataIntDTO, ShipmentTypeMetadataInt>();
            CreateMap<ShipmentMetadataInt, ShipmentMetadataIntDTO>();
            CreateMap<ShipmentMetadataIntDTO, ShipmentMetadataInt>();
        }
    }
}
