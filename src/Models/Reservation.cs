/*
 * Holds how many units of one product are reserved, linked to that product.
 */
using System.Web;

namespace JallaZo.Models
{
    public partial class Reservation
    {
        public int ProductId { get; set; }
        public int ReservedQty { get; set; }

        public virtual Product Product { get; set; }
    }
}
