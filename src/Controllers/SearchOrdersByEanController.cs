/*
 * Finds orders in one section whose products carry a given EAN value and returns them as DTOs,
 * newest first. A first query loads every order in the date window with its product string fields,
 * and the EAN test runs in memory. The matching ids drive a second query that loads the full order
 * graph. Orders that belong to a group are then folded into the group's main order. The merged
 * list is mapped with AutoMapper, and each DTO's ReadyToProcess flag is set from its payments.
 * Every query goes through the one context field, which is released in Dispose.
 */
using JallaZo.Models;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.OData;
using System.Web.Http.OData.Routing;
using System.Data.Entity.Infrastructure;
using NLog;

namespace JallaZo.Controllers
{
    public class SearchOrdersByEanController : ApiController
    {

        /// <summary>
        /// One context serves every query in a request, so Entity Framework hands back the same
        /// tracked Order instance for a key each time it is loaded again.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();
        private NLog.Logger logger = NLog.LogManager.GetLogger("SearchEanController");

        /// <summary>
        /// Raises the command timeout to 180 seconds for every command on this context, since the
        /// queries below pull large include graphs.
        /// </summary>
        public SearchOrdersByEanController()
        {
            ((IObjectContextAdapter)db).ObjectContext.CommandTimeout = 180;
        }

        /// <summary>
        /// An empty ean returns null. An empty from means the last 31 days. Otherwise from is read
        /// with DateTime.Parse, which uses the current culture and throws on text it cannot parse.
        /// </summary>
        [HttpGet]
        public IEnumerable<OrderDTO> GetSearchOrdersByEan(String ean="", string from="", Int32 sectionId = 0)
        {
            if (!String.Empty.Equals(ean))
            {
                var allOrders = db.Orders
            .Include(o => o.OrderItems.Select(x => x.Product))
            .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldStrings));

                DateTime now = DateTime.Now;
                // The default window uses local time: run now, it covers orders created in the 31
                // days before this moment.
                DateTime fromDate = now.Subtract(new TimeSpan(31, 0, 0, 0));

                if (from != String.Empty)
                {
                    fromDate = DateTime.Parse(from);
                }

                // ToList runs the query here, so all section orders in the window are materialized
                // before the EAN is checked on the client.
                var orders = allOrders.Where(o => o.SectionId == sectionId && o.CreatedDate >= fromDate).ToList();
                var orderIds = new List<int>();
                foreach (var o in orders)
                {
                    foreach (var oi in o.OrderItems)
                    {
                        // Only product string fields with CategoryFieldId 5 are compared. The
                        // break adds each order id at most once, even when several items match.
                        if (oi.Product.ProductFieldStrings.Any(pfs => pfs.Value == ean && pfs.CategoryFieldId == 5))
                        {
                            orderIds.Add(o.Id);
                            break;
                        }
                    }
                }
                // Contains becomes an IN list of the matched ids. This pass loads comments,
                // payments, user, shipment and item metadata for each match.
                var fetchedOrders = db.Orders
                    .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldStrings))
                    .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldImages))
                    .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldBools))
                    .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataInts))
                    .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataLongs))
                    .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataStrings))
                    .Include(o => o.OrderItems.Select(x => x.OrderItemOrderDatas))
                    .Include(o => o.OrderComments)
                    .Include(o => o.Group)
                    .Include(o => o.User)
                    .Include(o => o.User.Country)
                    .Include(o => o.User.UserMetadatas)
                    .Include(o => o.Payments)
                    .Include(o => o.Shipment).Where(o => orderIds.Contains(o.Id)).ToList();

                List<Order> finalResults = new List<Order>();
                // Ungrouped matches are returned unchanged.
                finalResults.AddRange(fetchedOrders.Where(o => o.GroupId == null));
                // Distinct keeps a group to one pass even when several of its orders matched.
                foreach (var groupId in fetchedOrders.Where(o => o.GroupId != null).Select(o => o.GroupId).Distinct())
                {
                    List<Order> orderInGroup = db.Orders.Include(o => o.Group)
                        .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldStrings))
                        .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldImages))
                        .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldBools)).Where(o => o.GroupId == groupId).ToList();

                    var fetchedOrderIds = fetchedOrders.Select(lo => lo.Id);
                    // If every order in the group was among the matches, it already has its full
                    // graph through the shared context. If any order is missing, the whole group
                    // is reloaded below.
                    var fullGroupFetched = true;
                    foreach (Order groupOrder in orderInGroup)
                    {
                        if (!fetchedOrderIds.Contains(groupOrder.Id))
                        {
                            fullGroupFetched = false;
                            break;
                        }
                    }

                    if (!fullGroupFetched)
                    {
                        orderInGroup = db.Orders
                            .Include(o => o.OrderItems.Select(x => x.Product))
                            .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldStrings))
                            .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldImages))
                            .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldBools))
                            .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataInts))
                            .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataLongs))
                            .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataStrings))
                            .Include(o => o.OrderItems.Select(x => x.OrderItemOrderDatas))
                            .Include(o => o.OrderComments)
                            .Include(o => o.Group)
                            .Include(o => o.User)
                            .Include(o => o.User.UserMetadatas)
                            .Include(o => o.Shipment)
                            .Include(o => o.Payments).Where(o => o.GroupId == groupId).ToList();
                    }

                    // Single throws unless exactly one order in the group is the group's main
                    // order.
                    Order mainOrderInGroup = orderInGroup.Single(g => g.Group.MainOrderId == g.Id);
                    var subordinatedOrderInGroup = orderInGroup.Where(g => g.Id != mainOrderInGroup.Id);
                    // These collections are created when null so the merge below can append to
                    // them.
                    if (mainOrderInGroup.Payments == null)
                        mainOrderInGroup.Payments = new List<Payment>();
                    if (mainOrderInGroup.OrderComments == null)
                        mainOrderInGroup.OrderComments = new List<OrderComment>();
                    if (mainOrderInGroup.OrderItems == null)
                        mainOrderInGroup.OrderItems = new List<OrderItem>();
                    if (mainOrderInGroup.SalesDocuments == null)
                        mainOrderInGroup.SalesDocuments = new List<SalesDocument>();
                    // Payments, comments and items from the other orders are appended to the main
                    // order, and only the main order is returned. For example, main order 10 and
                    // order 11 with two items each give one result holding four items.
                    foreach (var subordinatedOrder in subordinatedOrderInGroup)
                    {
                        if (subordinatedOrder.Payments != null)
                        {
                            foreach (Payment p in subordinatedOrder.Payments)
                            {
                                mainOrderInGroup.Payments.Add(p);
                            }
                        }
                        if (subordinatedOrder.OrderComments != null)
                        {
                            foreach (OrderComment c in subordinatedOrder.OrderComments)
                            {
                                mainOrderInGroup.OrderComments.Add(c);
                            }
                        }
                        if (subordinatedOrder.OrderItems != null)
                        {
                            foreach (OrderItem oi in subordinatedOrder.OrderItems)
                            {
                                mainOrderInGroup.OrderItems.Add(oi);
                            }
                        }
                    }
                    finalResults.Add(mainOrderInGroup);
                }
                // Mapping runs after the merge, so each DTO carries the combined collections.
                var results = Mapper.Map<List<Order>, List<OrderDTO>>(finalResults);

                // Both ids are looked up by name. First throws if no row has that name.
                int paymentStatusFinishedId = db.PaymentStatuses.First(s => s.Name == "Finished").Id;
                int paymentCodTypeId = db.PaymentTypes.First(t => t.Name == "Cash On Delivery").Id;
                foreach (OrderDTO resultOrder in results)
                {
                    if (resultOrder.Payments != null && resultOrder.Payments.Any())
                    {
                        // A Cash On Delivery payment that equals the order total marks the order
                        // ready, whatever its status.
                        if (resultOrder.Payments.Any(p => p.PaymentTypeId == paymentCodTypeId && p.Amount == resultOrder.GetTotal()))
                        {
                            resultOrder.ReadyToProcess = true;
                        }
                        else 
                        {
                            decimal orderTotal = resultOrder.GetTotal();
                            decimal payed = 0;
                            // Otherwise only Finished payments are summed. With a total of 100,
                            // payments of 60 and 40 that are both Finished make the order ready.
                            // If the 40 is not Finished, the order is not ready.
                            foreach (var p in resultOrder.Payments.Where(p => p.PaymentStatusId == paymentStatusFinishedId))
                            {
                                payed += p.Amount;
                            }
                            if (payed >= orderTotal)
                                resultOrder.ReadyToProcess = true;
                        }
                    }
                }

                // The ordering is deferred and runs when the caller enumerates the result.
                return results.OrderByDescending(o => o.CreatedDate);
            }
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            // The context is disposed only on an explicit dispose, never on the finalizer path.
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
