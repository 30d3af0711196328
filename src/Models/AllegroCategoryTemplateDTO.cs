/*
 * Holds one Template string per row, tied to an AllegroCategoryId.
 */
using System.Web;

namespace JallaZo.Models
{
    public class AllegroCategoryTemplateDTO
    {
        public int Id { get; set; }
        public int AllegroCategoryId { get; set; }
        public string Template { get; set; }
    }


}
