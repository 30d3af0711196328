/*
 * Exercises the order endpoints of the running service end to end. Rows the API cannot create are
 * inserted through Rows and Service.Row, then OData and api routes are called over HTTP and their
 * JSON answers are checked. Most tests work in a section of their own or with a unique token, so
 * rows left in the shared database by other tests do not change the results. Filtered and Ids turn
 * an Orders $filter query into a sorted list of Ids for comparison.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace JallaZo.Tests
{
    /// <summary>The order jobs and the rules they rest on: filters, search, grouped orders and ReadyToProcess.</summary>
    public class OrderJobTests
    {
        /// <summary>
        /// These rows are inserted once, when the class is first used. Each test run therefore adds
        /// new PaymentType and PaymentStatus rows, and their Ids mark transfer and pending payments
        /// in the tests below.
        /// </summary>
        private static readonly int Transfer = Service.Row("PaymentType", new { Name = "Transfer" });
        private static readonly int Pending = Service.Row("PaymentStatus", new { Name = "Pending" });

        private static string Token()
        {
            // A "t" followed by ten hex digits of a new Guid, so that searching for it finds only
            // the rows the current test tagged with it.
            return "t" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        private static JToken[] Filtered(string filter)
        {
            // The filter is URI-escaped because it holds spaces and quotes. The OData answer wraps
            // the list in "value".
            return Service.Get("odata/Orders?$filter=" + Uri.EscapeDataString(filter))["value"].ToArray();
        }

        private static int[] Ids(System.Collections.Generic.IEnumerable<JToken> orders)
        {
            // Sorting the Ids makes each comparison independent of the order in which the service
            // returns rows.
            return orders.Select(o => (int)o["Id"]).OrderBy(i => i).ToArray();
        }

        [Fact]
        public void Orders()
        {
            int section = Rows.Section();
            int order = Service.Crud("Orders", new { SectionId = section, NeedInvoice = true }, new { Cancelled = true }, "OrderItems");
            // Crud ends with a DELETE, so filtering by its Id must find nothing afterwards.
            Assert.Empty(Filtered("Id eq " + order));
            // This is a deep insert: items and payments are posted inside the order and must be
            // read back with it. The item's Name comes from its product.
            var created = Service.Send(HttpMethod.Post, "odata/Orders", new
            {
                SectionId = section,
                OrderItems = new[] { new { ProductId = Service.Product("Bike"), Qty = 2, Price = 5m } },
                Payments = new[] { new { PaymentTypeId = 1, Amount = 10m, PaymentStatusId = 1 } }
            }, HttpStatusCode.Created);
            var read = Service.Get("odata/Orders(" + (int)created["Id"] + ")");
            Assert.Equal("Bike", (string)Assert.Single(read["OrderItems"])["Name"]);
            Assert.Equal(10m, (decimal)Assert.Single(read["Payments"])["Amount"]);
            // A nested user whose Id matches no row must make the whole post fail with 400.
            Service.Send(HttpMethod.Post, "odata/Orders", new { SectionId = section, User = new { Id = int.MaxValue } }, HttpStatusCode.BadRequest);
        }

        [Fact]
        public void OrderItems()
        {
            int order = Rows.Order(Rows.Section());
            // Crud also checks that the Order and Product navigations lead to the posted OrderId
            // and ProductId.
            Service.Crud("OrderItems", new { OrderId = order, ProductId = Service.Product("Bike"), Qty = 1, Price = 10m }, new { Qty = 3 }, "Order", "Product");
        }

        [Fact]
        public void OrderItemsDeleteTakesTheItemsDataAndMetadataAlong()
        {
            int item = Rows.OrderItem(Rows.Order(Rows.Section()), Service.Product("Bike"), 1, 10m);
            int status = Service.Row("OrderItemStatus", new { Status = "Ordered", InternalName = "ordered" });
            int data = Service.Row("OrderItemOrderData", new { OrderItemId = item, Qty = 1, StatusId = status, OrderNumber = "" });
            int type = Service.Row("OrderItemMetadataType", new { Name = "Line" });
            Service.Row("OrderItemMetadataInt", new { OrderItemId = item, OrderItemMetadataTypeId = type, Value = 1 });
            // The delete has to succeed while an order-data row and a metadata row point at the
            // item, and the order-data row must be gone afterwards.
            Service.Send(HttpMethod.Delete, "odata/OrderItems(" + item + ")", null, HttpStatusCode.NoContent);
            Service.Get("odata/OrderItemOrderDatas(" + data + ")", HttpStatusCode.NotFound);
        }

        [Fact]
        public void OrderItemOrderDatasWriteAnEmptyOrderNumberForNone()
        {
            int item = Rows.OrderItem(Rows.Order(Rows.Section()), Service.Product("Bike"), 1, 10m);
            int status = Service.Row("OrderItemStatus", new { Status = "Ordered", InternalName = "ordered" });
            int supplier = Rows.Supplier();
            Service.Crud("OrderItemOrderDatas", new { OrderItemId = item, Qty = 1, SupplierId = supplier, StatusId = status, SupplierProductCode = "S1", OrderNumber = "A-1" },
                new { Qty = 2, SupplierProductCode = "S2", OrderNumber = "A-2" }, "OrderItem", "OrderItemStatus", "Supplier");
            // Posting without an OrderNumber must store an empty string, and so must a PATCH that
            // sets it to null.
            int kept = (int)Service.Send(HttpMethod.Post, "odata/OrderItemOrderDatas", new { OrderItemId = item, Qty = 1, StatusId = status }, HttpStatusCode.Created)["Id"];
            Assert.Equal("", (string)Service.Get("odata/OrderItemOrderDatas(" + kept + ")")["OrderNumber"]);
            Service.Send(new HttpMethod("PATCH"), "odata/OrderItemOrderDatas(" + kept + ")", new { OrderNumber = (string)null }, HttpStatusCode.NoContent);
            Assert.Equal("", (string)Service.Get("odata/OrderItemOrderDatas(" + kept + ")")["OrderNumber"]);
        }

        [Fact]
        public void OrderItemStatus()
        {
            // This status set lives under api, not odata. Its PUT needs the Id in the body as
            // well, and its DELETE answers 200 rather than 204.
            var created = Service.Send(HttpMethod.Post, "api/OrderItemStatus", new { Status = "Ordered", InternalName = "ordered" }, HttpStatusCode.Created);
            int id = (int)created["Id"];
            Assert.Contains(Service.Get("api/OrderItemStatus"), s => (int)s["Id"] == id);
            Service.Send(HttpMethod.Put, "api/OrderItemStatus/" + id, new { Id = id, Status = "Sent", InternalName = "sent" }, HttpStatusCode.NoContent);
            Assert.Equal("Sent", (string)Service.Get("api/OrderItemStatus/" + id)["Status"]);
            Service.Send(HttpMethod.Delete, "api/OrderItemStatus/" + id, null, HttpStatusCode.OK);
            Service.Get("api/OrderItemStatus/" + id, HttpStatusCode.NotFound);
        }

        [Fact]
        public void Stores()
        {
            int store = Rows.Store();
            Assert.Contains(Service.Get("api/Stores"), s => (int)s["Id"] == store);
            Assert.Equal("Store", (string)Service.Get("api/Stores/" + store)["Name"]);
        }

        [Fact]
        public void GetOrdersFiltersBySectionIdGroupAndCreatedDate()
        {
            int section = Rows.Section(), other = Rows.Section();
            // This order is created in 2001, so the CreatedDate filter below drops it while the
            // SectionId filter keeps it.
            int old = Rows.Order(section, created: new DateTime(2001, 1, 1));
            int recent = Rows.Order(section);
            // This order is in another section, which the section filters must leave out.
            Rows.Order(other);
            Assert.Equal(new[] { old, recent }, Ids(Filtered("SectionId eq " + section)));
            Assert.Equal(new[] { recent }, Ids(Filtered("Id eq " + recent)));
            Assert.Equal(new[] { recent }, Ids(Filtered("SectionId eq " + section + " and CreatedDate ge datetime'2020-01-01T00:00:00'")));
            int main = Rows.Order(other), member = Rows.Order(other);
            int group = Rows.Group(main, member);
            // Only the main order comes back for a group; the member is folded into it.
            Assert.Equal(new[] { main }, Ids(Filtered("GroupId eq " + group)));
        }

        [Fact]
        public void GetOrdersSearchTermMatchesProductsUsersMetadataAndTrackNumbers()
        {
            string token = Token();
            int section = Rows.Section();
            int byProduct = Rows.Order(section);
            // The token is stored upper-case here and in the track number, but searched
            // lower-case, so the match must ignore case.
            Rows.OrderItem(byProduct, Service.Product("Bike " + token.ToUpper()), 1, 1m);
            int byUser = Rows.Order(section, Rows.User("Jan", token + "@example.com"));
            int metadataUser = Rows.User("Ewa");
            // Here the token appears only in the user's metadata, not in the name or the email.
            Service.Row("UserMetadata", new { UserId = metadataUser, Value = "login " + token, TypeId = 1 });
            int byMetadata = Rows.Order(section, metadataUser);
            int byTrackNumber = Rows.Order(section, shipment: Rows.Shipment(1m, token.ToUpper()));
            // Two orders that must not match: one belongs to a user with every field set, the
            // other to a user with only Name and Email, so that user's other columns are null.
            Rows.Order(section, Rows.User("Nobody"));
            Rows.Order(section, Service.Row("User", new { Name = "Nobody", Email = "nobody@example.com" }));
            var found = Filtered("MatchedToSearchTerm eq '" + token + "'");
            Assert.Equal(new[] { byProduct, byUser, byMetadata, byTrackNumber }, Ids(found));
            // Each hit echoes the search term exactly as it was given: lower-case here, upper-case
            // in the second query.
            Assert.All(found, o => Assert.Equal(token, (string)o["MatchedToSearchTerm"]));
            found = Filtered("MatchedToSearchTerm eq '" + token.ToUpper() + "' and SectionId eq " + section);
            Assert.Equal(new[] { byProduct, byUser, byMetadata, byTrackNumber }, Ids(found));
            Assert.All(found, o => Assert.Equal(token.ToUpper(), (string)o["MatchedToSearchTerm"]));
        }

        [Fact]
        public void GetOrdersFoldsAGroupIntoItsMainOrder()
        {
            int section = Rows.Section();
            int main = Rows.Order(section), member = Rows.Order(section);
            int product = Service.Product("Bike");
            Rows.OrderItem(main, product, 1, 10m);
            Rows.OrderItem(member, product, 2, 20m);
            // The payment sits on the member order, and after folding the main order carries it.
            // The totals are 1×10 + 2×20 = 50, which the 50 payment covers, so ReadyToProcess
            // comes out true.
            Service.Row("Payment", new { PaymentTypeId = Transfer, OrderId = member, Amount = 50m, PaymentStatusId = 1 });
            Rows.Group(main, member);
            var orders = Filtered("SectionId eq " + section);
            // Main and member share the section, yet only one order comes back: the main one,
            // holding both items and the member's payment.
            var folded = Assert.Single(orders);
            Assert.Equal(main, (int)folded["Id"]);
            Assert.Equal(2, folded["OrderItems"].Count());
            Assert.Single(folded["Payments"]);
            Assert.True((bool)folded["ReadyToProcess"]);
        }

        [Fact]
        public void GetOrdersReadyToProcessComesFromPayments()
        {
            int section = Rows.Section();
            int product = Service.Product("Bike");
            Func<bool, int> order = isCancelled =>
            {
                // Each order totals 2×50 plus the 10 shipment, which is 110; the payments below
                // are weighed against that.
                int id = Rows.Order(section, shipment: Rows.Shipment(10m, "T"), cancelled: isCancelled);
                Rows.OrderItem(id, product, 2, 50m);
                return id;
            };
            int cashOnDelivery = order(false), paid = order(false), underpaid = order(false), cancelled = order(true), unpaid = order(false);
            // The type-1 payment counts even though it is still Pending. Transfer payments count
            // only with status 1, so paid reaches 60+50=110 while underpaid reaches only 60. The
            // cancelled order is not ready despite a full payment, and neither is the order
            // without payments.
            Service.Row("Payment", new { PaymentTypeId = 1, OrderId = cashOnDelivery, Amount = 110m, PaymentStatusId = Pending });
            Service.Row("Payment", new { PaymentTypeId = Transfer, OrderId = paid, Amount = 60m, PaymentStatusId = 1 });
            Service.Row("Payment", new { PaymentTypeId = Transfer, OrderId = paid, Amount = 50m, PaymentStatusId = 1 });
            Service.Row("Payment", new { PaymentTypeId = Transfer, OrderId = underpaid, Amount = 60m, PaymentStatusId = 1 });
            Service.Row("Payment", new { PaymentTypeId = Transfer, OrderId = underpaid, Amount = 50m, PaymentStatusId = Pending });
            Service.Row("Payment", new { PaymentTypeId = 1, OrderId = cancelled, Amount = 110m, PaymentStatusId = 1 });
            var ready = Filtered("SectionId eq " + section).ToDictionary(o => (int)o["Id"], o => (bool)o["ReadyToProcess"]);
            Assert.True(ready[cashOnDelivery]);
            Assert.True(ready[paid]);
            Assert.False(ready[underpaid]);
            Assert.False(ready[cancelled]);
            Assert.False(ready[unpaid]);
        }

        [Fact]
        public void SearchOrdersByEanFindsTheSectionsRecentOrdersWithTheProduct()
        {
            string ean = Token();
            int section = Rows.Section();
            int product = Service.Product("Bike"), other = Service.Product("Car");
            // The token is stored as the product's string value for category field 5, which is
            // where the EAN search finds it.
            Service.Row("ProductFieldString", new { CategoryFieldId = 5, ProductId = product, Value = ean });
            int found = Rows.Order(section), main = Rows.Order(section), member = Rows.Order(section);
            Rows.OrderItem(found, product, 1, 10m);
            Rows.OrderItem(member, product, 1, 10m);
            Rows.OrderItem(main, other, 1, 10m);
            // Only the member holds the product, yet the group makes the main order come back,
            // carrying both orders' items.
            Rows.Group(main, member);
            Service.Row("Payment", new { PaymentTypeId = 1, OrderId = found, Amount = 10m, PaymentStatusId = Pending });
            // Three orders that must not match: one 40 days old, one in another section, and one
            // without the product.
            Rows.OrderItem(Rows.Order(section, created: DateTime.Now.AddDays(-40)), product, 1, 10m);
            Rows.OrderItem(Rows.Order(Rows.Section()), product, 1, 10m);
            Rows.OrderItem(Rows.Order(section), other, 1, 10m);
            var orders = Service.Get("api/SearchOrdersByEan?ean=" + ean + "&sectionId=" + section);
            Assert.Equal(new[] { found, main }, Ids(orders));
            Assert.Equal(2, orders.Single(o => (int)o["Id"] == main)["OrderItems"].Count());
            // found totals 1×10 = 10, which its Pending type-1 payment covers.
            Assert.True((bool)orders.Single(o => (int)o["Id"] == found)["ReadyToProcess"]);
        }

        [Fact]
        public void SearchOrdersFindsByTextAndByParcelNumber()
        {
            string token = Token();
            int section = Rows.Section();
            int byProduct = Rows.Order(section);
            Rows.OrderItem(byProduct, Service.Product("Bike " + token), 1, 1m);
            int byEmail = Rows.Order(section, Rows.User("Jan", token + "@example.com"));
            Assert.Equal(new[] { byProduct, byEmail }, Ids(Service.Get("api/SearchOrders?q=" + token)));
            int type = Rows.ShipmentType();
            // The track number only contains the token between PL and X, so the parcel search must
            // match part of it, within the given shipment type.
            int parcel = Rows.Order(section, shipment: Rows.Shipment(1m, "PL" + token + "X", type));
            Assert.Equal(new[] { parcel }, Ids(Service.Get("api/SearchOrders?parcelNumber=" + token + "&parcelType=" + type)));
            // The free-text search also matches track numbers regardless of case: lower-case pl
            // and x match the stored PL and X.
            Assert.Equal(new[] { parcel }, Ids(Service.Get("api/SearchOrders?q=pl" + token + "x")));
            // An unknown parcel number is answered with a JSON null rather than an empty list.
            Assert.Equal(JTokenType.Null, Service.Get("api/SearchOrders?parcelNumber=" + Token() + "&parcelType=" + type).Type);
        }

        [Fact]
        public void SearchProductsWantsEveryWordOfTheQuery()
        {
            string token = Token();
            // Only this name holds both words of the query "Bike <token>", though in a different
            // order than typed. The Car product has the token but not Bike.
            int both = Service.Product("Red " + token + " Bike");
            Service.Product("Red " + token + " Car");
            var products = Service.Get("api/SearchProducts?q=" + Uri.EscapeDataString("Bike " + token));
            Assert.Equal(both, (int)Assert.Single(products)["Id"]);
            Assert.Equal("Red " + token + " Bike", (string)products[0]["Name"]);
            // A product with no store prices is answered with an empty PriceInStores list.
            Assert.Empty((JArray)products[0]["PriceInStores"]);
            // Without q the search still lists products, including this one.
            Assert.Contains(Service.Get("api/SearchProducts"), p => (int)p["Id"] == both);
        }
    }
}
