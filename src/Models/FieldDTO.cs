/*
 * Pairs an integer Id with two strings, Name and InternalName.
 */
namespace JallaZo.Models {
    public class FieldDTO {
        public int Id { get; set; }
        
        public string Name { get; set; }
        public string InternalName { get; set; }
        
    }
}
