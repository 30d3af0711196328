/*
 * Checks the rules that decide whether a supplier's offer counts, without the running service.
 * Offer builds one in-memory Product–Mapping–Supplier–SupplierProduct graph. Each case asserts
 * that the mapping's IsAccurate and its product's IsAvailable both give the expected answer. The
 * last test shows that a product becomes available once any one of its mappings is accurate.
 */
using JallaZo.Extensions;
using JallaZo.Models;
using Xunit;

namespace JallaZo.Tests
{
    /// <summary>When a supplier's offer makes a product available.</summary>
    public class ExtensionTests
    {
        private static Mapping Offer(bool enabled, bool available, bool offerEnabled, int qty, int minimumQty, bool allowReservation, int? reserved)
        {
            // A null reserved count leaves the product with no Reservation at all, rather than one
            // that reserves zero.
            var product = new Product { Reservation = reserved.HasValue ? new Reservation { ReservedQty = reserved.Value } : null };
            var mapping = new Mapping
            {
                Product = product,
                Supplier = new Supplier { Enabled = enabled, AvailableWhenMinimumQty = minimumQty, AllowReservation = allowReservation },
                SupplierProduct = new SupplierProduct { Available = available, Enabled = offerEnabled, Qty = qty }
            };
            // The mapping has to be in its product's Mappings, or IsAvailable cannot see it.
            product.Mappings.Add(mapping);
            return mapping;
        }

        /// <summary>
        /// The rows expect the supplier, the offer's Available flag and the offer's Enabled flag
        /// all to be true, and Qty to reach the minimum: 5 against 5 passes and 4 fails. Qty 0
        /// fails even with minimum 0. With AllowReservation, the reserved 3 is taken off first, so
        /// 5−3=2 meets 2 and 4−3=1 does not. Without AllowReservation the reservation is ignored,
        /// so 2 meets 2.
        /// </summary>
        [Theory]
        [InlineData(true, true, true, 5, 5, false, null, true)]
        [InlineData(true, true, true, 4, 5, false, null, false)]
        [InlineData(false, true, true, 5, 1, false, null, false)]
        [InlineData(true, false, true, 5, 1, false, null, false)]
        [InlineData(true, true, false, 5, 1, false, null, false)]
        [InlineData(true, true, true, 0, 0, false, null, false)]
        [InlineData(true, true, true, 5, 2, true, 3, true)]
        [InlineData(true, true, true, 4, 2, true, 3, false)]
        [InlineData(true, true, true, 2, 2, false, 3, true)]
        [InlineData(true, true, true, 1, 2, false, 3, false)]
        public void IsAccurateAndIsAvailableFollowTheSuppliersOffer(bool enabled, bool available, bool offerEnabled, int qty, int minimumQty,
            bool allowReservation, int? reserved, bool expected)
        {
            var mapping = Offer(enabled, available, offerEnabled, qty, minimumQty, allowReservation, reserved);
            Assert.Equal(expected, mapping.IsAccurate());
            Assert.Equal(expected, mapping.Product.IsAvailable());
        }

        [Fact]
        public void IsAvailableWantsOneAccurateOffer()
        {
            var product = Offer(true, false, true, 5, 1, false, null).Product;
            Assert.False(product.IsAvailable());
            // The added mapping was built with a Product of its own; here only its place in this
            // product's Mappings counts.
            product.Mappings.Add(Offer(true, true, true, 5, 1, false, null));
            Assert.True(product.IsAvailable());
        }
    }
}
