/*
 * Maps a bool category field onto an Allegro template field within one Allegro category, holding a
 * TrueValue and a FalseValue string for the two states.
 */
using System.Web;

namespace JallaZo.Models
{
    public class AllegroCategoryTemplateBoolFieldDTO
    {
        public int Id { get; set; }
        public int AllegroCategoryId { get; set; }
        public int CategoryFieldId { get; set; }
        public int AllegroCategoryTemplateFieldId { get; set; }
        public string TrueValue { get; set; }
        public string FalseValue { get; set; }
    }


}
