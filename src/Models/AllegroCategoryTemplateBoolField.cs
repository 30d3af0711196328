/*
 * Ties a category field to a template field within an AllegroCategoryId, with separate TrueValue
 * and FalseValue strings for the field's two states.
 */
namespace JallaZo.Models
{
    public class AllegroCategoryTemplateBoolField
    {
        public int Id { get; set; }
        public int AllegroCategoryId { get; set; }
        public int CategoryFieldId { get; set; }
        public int AllegroCategoryTemplateFieldId { get; set; }
        public string TrueValue { get; set; }
        public string FalseValue { get; set; }

        public virtual CategoryField CategoryField { get; set; }
    }
}
