/*
 * Links an internal CategoryId to an AllegroCategoryId, and can carry the matching CategoryDTO.
 */
namespace JallaZo.Models
{
    public class AllegroCategoryMappingDTO
    {
        public int Id { get; set; }
        public int CategoryId { get; set; }
        public int AllegroCategoryId { get; set; }
        
        public virtual CategoryDTO Category { get; set; }
    }
}
