/*
 * Gives a StoreValue string for a template field, per store and AllegroCategoryId; Store is the
 * navigation behind StoreId.
 */
namespace JallaZo.Models
{
    public class AllegroCategoryTemplateStoreField
    {
        public int Id { get; set; }
        public int AllegroCategoryId { get; set; }
        public int AllegroCategoryTemplateFieldId { get; set; }
        public int StoreId { get; set; }
        public string StoreValue { get; set; }

        public virtual Store Store { get; set; }
    }
}
