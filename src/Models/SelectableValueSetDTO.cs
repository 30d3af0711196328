/*
 * Transfer shape of an option list without its fields or options.
 */
using System.Web;

namespace JallaZo.Models
{
    public class SelectableValueSetDTO
    {
        public int Id { get; set; }
        public string InternalName { get; set; }
        public string Name { get; set; }
    }
}
