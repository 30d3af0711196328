/*
 * Attaches a FieldId to a CategoryId, with an IsObligatory flag and a nullable Order.
 */
namespace JallaZo.Models {
    public class CategoryFieldDTO {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public int FieldId { get; set; }
        public bool IsObligatory { get; set; }
        public int? Order { get; set; }
    }

  
}
