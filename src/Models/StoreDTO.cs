/*
 * Transfer shape of a store: only its id and name.
 */
using System.Web;

namespace JallaZo.Models
{
    public class StoreDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
