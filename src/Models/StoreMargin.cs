/*
 * Holds one store's margin for one supplier as a double, with navigation properties to both.
 */
using System.Web;

namespace JallaZo.Models
{
    public partial class StoreMargin
    {
        public int Id { get; set; }
        public int StoreId { get; set; }
        public int SupplierId { get; set; }
        public double Margin { get; set; }

        public virtual Store Store { get; set; }
        public virtual Supplier Supplier { get; set; }
    }
}
