using System.Web;

namespace JallaZo.Models
{
    public class SelectableValueDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The owning set travels as an id only, with no nested set object.
        /// </summary>
        public int ValueSetId { get; set; }
    }
}
