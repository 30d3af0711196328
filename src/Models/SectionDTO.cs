/*
 * Transfer shape of a section: display Name plus InternalName.
 */
using System.Web;

namespace JallaZo.Models
{
    public class SectionDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string InternalName { get; set; }
    }
}
