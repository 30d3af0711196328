/*
 * Links a local category field, through CategoryFieldId and its navigation, to a ShopeeFieldId
 * within a ShopeeCategoryId.
 */
namespace JallaZo.Models
{
    public class ShopeeCategoryField
    {
        public int Id { get; set; }
        public int ShopeeFieldId { get; set; }
        public int ShopeeCategoryId { get; set; }
        public int CategoryFieldId { get; set; }

        public virtual CategoryField CategoryField { get; set; }
    }
}
