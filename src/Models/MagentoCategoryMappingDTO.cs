/*
 * Category to Magento category mapping, as ids only.
 */
namespace JallaZo.Models
{
    public class MagentoCategoryMappingDTO
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public int MagentoCategoryId { get; set; }
     }
}
