/*
 * Registers only the Section to SectionDTO direction for AutoMapper.
 */
using AutoMapper;
using System.Web;

namespace JallaZo.Models
{
    public class SectionProfile : Profile
    {
        public SectionProfile()
        {
            CreateMap<Section, SectionDTO>();
        }
    }
}
