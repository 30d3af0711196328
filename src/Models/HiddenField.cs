/*
 * Marks one field as hidden by its FieldId, with the Field navigation.
 */
namespace JallaZo.Models
{
    public class HiddenField
    {
        public int Id { get; set; }
        public int FieldId { get; set; }
    
        public virtual Field Field { get; set; }
    }
}
