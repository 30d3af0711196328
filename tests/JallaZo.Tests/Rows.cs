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

        public static int Supplier(bool enabled = true, bool allowReservation = false, int availableWhenMinimumQty = 1)
        {
            return Service.Row("Supplier", new
            {
                Name = "Supplier", Enabled = enabled, AvailableWhenMinimumQty = availableWhenMinimumQty, UsePriceListHash = false,
                AllowReservation = allowReservation, MaximumQty = 100, Prioritaire = false, DeliveryTimeInHours = 24, PercentageDiscount = 0m
            });
        }

        public static int Order(int section, int? group = null, int? shipment = null, bool cancelled = false)
        {
            return Service.Row("Order", new
            {
                NeedInvoice = false, CreatedDate = System.DateTime.Now, Cancelled = cancelled, SectionId = section, GroupId = group, ShipmentId = shipment
            });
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
            return Service.Row("Shipment", new { Amount = amount, ShipmentTypeId = type ?? ShipmentType(), TrackNumber = trackNumber, CreatedDate = System.DateTime.Now });
        }

        public static int MappingValueSet()
        {
            int selectable = Service.Row("SelectableValueSet", new { InternalName = "colors", Name = "Colors" });
            int keyValues = Service.Row("KeyValueSet", new { InternalName = "colors", Name = "Colors" });
            return Service.Row("MappingValueSet", new { Name = "Colors", InternalName = "colors", SelectableValueSetId = selectable, KeyValueSetId = keyValues });
        }
    }
}
