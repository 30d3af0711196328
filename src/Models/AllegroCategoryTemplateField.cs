/*
 * Ties a local category field to an AllegroCategoryTemplateFieldId within an AllegroCategoryId;
 * CategoryField is the navigation for the linked field.
 */
namespace JallaZo.Models
{
    public class AllegroCategoryTemplateField
    {
        public int Id { get; set; }
        public int AllegroCategoryId { get; set; }
        public int CategoryFieldId { get; set; }
        public int AllegroCategoryTemplateFieldId { get; set; }

        public virtual CategoryField CategoryField { get; set; }
    }
}
