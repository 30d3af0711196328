/*
 * Registers two-way maps for stores and, in the same profile, for categories.
 */
using AutoMapper;
using System.Web;

namespace JallaZo.Models
{
    public class StoreProfile : Profile
    {
        public StoreProfile()
        {
            CreateMap<Store, StoreDTO>();
            CreateMap<StoreDTO, Store>();
            CreateMap<Category, CategoryDTO>();
            CreateMap<CategoryDTO, Category>();
        }
    }
}
