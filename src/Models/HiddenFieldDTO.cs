/*
 * Hidden-field row as a FieldId only, with no Field navigation.
 */
namespace JallaZo.Models {
    public class HiddenFieldDTO {
        public int Id { get; set; }
        public int FieldId { get; set; }
    }
}
