/*
 * Decides whether a single product-supplier mapping can currently be offered, from the supplier's
 * settings, the supplier product's flags and stock, and the product's reservation.
 */
using JallaZo.Models;

namespace JallaZo.Extensions
{
    public static class MappingExtension
    {
        public static bool IsAccurate(this Mapping m)
        {
           // With AvailableWhenMinimumQty 5 and ReservedQty 3, a Qty of 7 passes when the supplier
           // disallows reservations (7 >= 5). It fails when reservations are allowed (7 < 8). With
           // no reservation, a Qty of 5 suffices.
           return m.Supplier.Enabled
                    && m.SupplierProduct.Available
                    && m.SupplierProduct.Enabled
                    && (m.SupplierProduct.Qty>0)
                    && ( 
                        (
                            m.Product.Reservation == null 
                            && m.SupplierProduct.Qty >= m.Supplier.AvailableWhenMinimumQty 
                        )
                    || 
                        (
                        (m.Product.Reservation != null) && (m.Supplier.AllowReservation)
                        &&
                        m.SupplierProduct.Qty >= m.Supplier.AvailableWhenMinimumQty + m.Product.Reservation.ReservedQty
                        )
                    || (m.Product.Reservation != null && (!m.Supplier.AllowReservation)
                        && m.SupplierProduct.Qty >= m.Supplier.AvailableWhenMinimumQty)
                   )
                   ;
        }
    }
}
