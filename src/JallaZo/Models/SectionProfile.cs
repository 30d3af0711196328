using AutoMapper;
using System.Web;

namespace JallaZo.Models
{
    public class SectionProfile : Profile
    {
        protected override void Configure()
        {
            CreateMap<Section, SectionDTO>();
        }
    }
}
