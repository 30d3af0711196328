/*
 * Reports a product as available when at least one of its mappings passes the same supplier, flag,
 * stock and reservation test as IsAccurate. A product with no mappings is unavailable.
 */
using JallaZo.Models;
using System.Linq;

namespace JallaZo.Extensions
{
    public static class ProductExtension
    {
        public static bool IsAvailable(this Product pc) {
            // && binds tighter than ||, so the last alternative groups as a reservation present,
            // reservations disallowed and Qty at least the minimum, matching IsAccurate.
            return pc.Mappings.Any(m =>
                    m.Supplier.Enabled
                    && m.SupplierProduct.Available
                    && m.SupplierProduct.Enabled
                    && (m.SupplierProduct.Qty > 0)
                    && ((m.Product.Reservation == null
                      && m.SupplierProduct.Qty >= m.Supplier.AvailableWhenMinimumQty)
                    || ((m.Product.Reservation != null) && (m.Supplier.AllowReservation)
                    && m.SupplierProduct.Qty >= m.Supplier.AvailableWhenMinimumQty + m.Product.Reservation.ReservedQty
                    ) || m.Product.Reservation != null && (!m.Supplier.AllowReservation)
                    && m.SupplierProduct.Qty >= m.Supplier.AvailableWhenMinimumQty)
                   );
        }


    }
}
