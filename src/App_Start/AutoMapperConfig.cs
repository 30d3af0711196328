/*
 * Registers the order, section, store, product and shipment type AutoMapper profiles in the static
 * Mapper when the application starts, so static Mapper calls made afterwards can find their maps.
 */
using JallaZo.Models;
using AutoMapper;

namespace JallaZo
{
    /// <summary>
    /// Provides auto mapper configuration
    /// </summary>
    public static class AutoMapperConfig
    {
        public static MapperConfiguration MapperConfiguration;

        public static void RegisterMappings()
        {
            Mapper.Initialize(cfg =>
            {
                cfg.AddProfile<OrderProfile>();
                cfg.AddProfile<SectionProfile>();
                cfg.AddProfile<StoreProfile>();
                cfg.AddProfile<ProductProfile>();
                cfg.AddProfile<ShipmentTypeProfile>();
            });
        }
    }
}
