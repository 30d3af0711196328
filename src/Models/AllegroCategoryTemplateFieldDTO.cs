/*
 * Links a CategoryFieldId to an AllegroCategoryTemplateFieldId within one AllegroCategoryId, with
 * no value of its own.
 */
using System.Web;

namespace JallaZo.Models
{
    public class AllegroCategoryTemplateFieldDTO
    {
        public int Id { get; set; }
        public int AllegroCategoryId { get; set; }
        public int CategoryFieldId { get; set; }
        public int AllegroCategoryTemplateFieldId { get; set; }
    }


}
