/*
 * Inserts fixture rows straight into the database through Service.Row. Each helper fills the
 * required columns with fixed values and returns the new Id. Helpers take other rows' Ids as
 * parameters, so a test builds its section, order, items and shipment in dependency order.
 */
namespace JallaZo.Tests
{
    /// <summary>Rows that no job creates, inserted as the tests need them.</summary>
    public static class Rows
    {
        public static int Section()
        {
            return Service.Row("Section", new { Name = "Shop", InternalName = "shop" });
        }

        public static int Store()
        {
            return Service.Row("Store", new { Name = "Store" });
        }

        /// <summary>A customer with every field set, as orders' users are written.</summary>
        public static int User(string name, string email = "jan@example.com")
        {
            return Service.Row("User", new { Name = name, Name2 = "Kowalski", Company = "Firma", City = "Warszawa", Phone = "123", Email = email });
        }

        public static int Supplier(bool enabled = true, bool allowReservation = false, int availableWhenMinimumQty = 1)
        {
            return Service.Row("Supplier", new
            {
                Name = "Supplier", Enabled = enabled, AvailableWhenMinimumQty = availableWhenMinimumQty, UsePriceListHash = false,
                AllowReservation = allowReservation, MaximumQty = 100, Prioritaire = false, DeliveryTimeInHours = 24, PercentageDiscount = 0m
            });
        }

        /// <summary>
        /// CreatedDate defaults to now. Tests pass an older date to put an order outside date-based
        /// filters and searches.
        /// </summary>
        public static int Order(int section, int? user = null, int? shipment = null, bool cancelled = false, System.DateTime? created = null)
        {
            return Service.Row("Order", new
            {
                UserId = user, NeedInvoice = false, CreatedDate = created ?? System.DateTime.Now, Cancelled = cancelled, SectionId = section, ShipmentId = shipment
            });
        }

        /// <summary>A group of orders whose main order is the first.</summary>
        public static int Group(params int[] orders)
        {
            // The group row is inserted first so that its Id can be written to each order, and the
            // main order gets the GroupId too. An empty list throws at orders[0].
            int group = Service.Row("Group", new { MainOrderId = orders[0] });
            // The Ids are plain ints joined into the SQL text, for example IN (7, 8).
            Service.Execute("UPDATE \"Order\" SET \"GroupId\" = " + group + " WHERE \"Id\" IN (" + string.Join(", ", orders) + ")");
            return group;
        }

        public static int OrderItem(int order, int product, int qty, decimal price)
        {
            return Service.Row("OrderItem", new { OrderId = order, ProductId = product, Qty = qty, Price = price });
        }

        public static int ShipmentType()
        {
            return Service.Row("ShipmentType", new { ShipmentCode = "DPD", ShipmentName = "DPD" });
        }

        public static int Shipment(decimal amount, string trackNumber, int? type = null)
        {
            // Without a type, a new ShipmentType row is made for each shipment.
            return Service.Row("Shipment", new { Amount = amount, ShipmentTypeId = type ?? ShipmentType(), TrackNumber = trackNumber, CreatedDate = System.DateTime.Now });
        }

        public static int MappingValueSet()
        {
            // Both sets are created first so that their Ids can be given to the mapping value set.
            int selectable = Service.Row("SelectableValueSet", new { InternalName = "colors", Name = "Colors" });
            int keyValues = Service.Row("KeyValueSet", new { InternalName = "colors", Name = "Colors" });
            return Service.Row("MappingValueSet", new { Name = "Colors", InternalName = "colors", SelectableValueSetId = selectable, KeyValueSetId = keyValues });
        }
    }
}
