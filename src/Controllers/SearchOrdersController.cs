/*
 * Exposes a Web API GET endpoint that searches orders and returns them as mapped DTOs, newest
 * first. A non-empty parcel number takes a separate path that finds one order by a fragment of its
 * tracking number within a date window. Otherwise the orders are filtered by creation date and a
 * search term. Orders that share a group are merged into that group's main order, so each group
 * appears once in the result. The controller owns one database context for its lifetime and
 * disposes it with the controller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using JallaZo.Models;
using System.Data.Entity;
using AutoMapper;
using NLog;

namespace JallaZo.Controllers
{
    public class SearchOrdersController : ApiController
    {
        /// <summary>
        /// Shared by every query in the request, and disposed in Dispose.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();


        private Logger logger = LogManager.GetLogger("SearchController");

        /// <summary>
        /// Sets a 180-second command timeout and switches off change detection, lazy loading and
        /// proxies, so related data is present only where a query asks for it with Include.
        /// </summary>
        public SearchOrdersController()
        {
            ((System.Data.Entity.Infrastructure.IObjectContextAdapter)this.db).ObjectContext.CommandTimeout = 180;
            this.db.Configuration.AutoDetectChangesEnabled = false;
            this.db.Configuration.LazyLoadingEnabled = false;
            this.db.Configuration.ProxyCreationEnabled = false;
        }

        [HttpGet]
        public IEnumerable<OrderDTO> GetSearchOrders(string q = "", string from = "", string parcelNumber = "", int parcelType = 2)
        {
            IQueryable<Order> orders = null;

            // Parcel lookup: filters in the database by shipment type and date, then matches the
            // tracking number in memory, and ignores the search term.
            if (parcelNumber != "")
            {
                orders = db.Orders
                .Include(o => o.SalesDocuments.Select(sd => sd.SalesDocumentType))
                .Include(o => o.Shipment);

                var dt = DateTime.Now;
                // Without a from value, the window starts 31 days before the current local time;
                // an unparsable from value makes DateTime.Parse throw.
                DateTime fromDate = dt.Subtract(TimeSpan.FromDays(31));
                if (from != string.Empty)
                {
                    fromDate = DateTime.Parse(from);
                }
                foreach (var o in orders.Where(o => o.Shipment.ShipmentTypeId == parcelType && o.CreatedDate >= fromDate).ToList())
                {
                    // Substring match, so a fragment of a tracking number is enough; the first
                    // match is returned as a one-element list.
                    if (o.Shipment.TrackNumber.IndexOf(parcelNumber) != -1)
                    {
                        return Mapper.Map<List<Order>, List<OrderDTO>>(
                             new List<Order>() { o }
                        );
                    }
                }


                // When nothing matches, the response body is null, not an empty list.
                return null;
            }

            orders = db.Orders
                .Include(o => o.OrderItems.Select(x => x.Product))
                .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldStrings))
                .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldImages))
                .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldBools))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataInts))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataLongs))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataStrings))
                .Include(o => o.Group)
                .Include(o => o.User)
                .Include(o => o.User.UserMetadatas)
                .Include(o => o.Payments)
                .Include(o => o.Shipment);
            if (from != string.Empty)
            {
                DateTime fromDate = DateTime.Parse(from);
                orders = orders.Where(o => o.CreatedDate >= fromDate);
            }

                           

            if (q != string.Empty)
            {
                // An order matches when a product name on any item contains q, or the user's Name,
                // Name2, Email or any metadata value contains q, or the shipment's tracking number
                // equals q ignoring case.
                orders = orders.Where(o => o.OrderItems.Any() && o.OrderItems.Any(i => i.Product.Name.ToLower().Contains(q))
                || o.User != null && (o.User.Name.ToLower().Contains(q) || o.User.UserMetadatas.Any() && o.User.UserMetadatas.Any(m => m.Value.ToLower().Contains(q)) || o.User.Name2.ToLower().Contains(q) || o.User.Email.ToLower().Contains(q))
                || o.Shipment != null && o.Shipment.TrackNumber.ToLower() == q.ToLower()
                );
            }

            // The query runs here; the grouping below works on this in-memory list.
            var pendingOrdersSelect = orders.ToList();

            var resultOrderList = new List<Order>();

            // Orders outside any group go to the result as they are.
            resultOrderList.AddRange(pendingOrdersSelect.Where(o => o.GroupId == null));

            // Each distinct group is handled once, however many of its orders matched.
            foreach (var groupId in pendingOrdersSelect.Where(o => o.GroupId != null).Select(o => o.GroupId).Distinct())
            {
                // Loads every member of the group, matched or not, and checks below whether each
                // one is already among the search results.
                var pendingOrdersByGroup = db.Orders.Include(o => o.Group).Where(o => o.GroupId == groupId).ToList();
                var ids = pendingOrdersSelect.Select(lo => lo.Id);
                bool add = true;
                foreach (var po in pendingOrdersByGroup)
                {
                    if (!ids.Contains(po.Id))
                    {
                        add = false;
                        break;
                    }
                }
                // When a member of the group was not among the search results, the group is
                // reloaded with its items, products, user, payments and shipment included.
                // Example: orders 5 and 7 of a group match but order 9 does not, so all three are
                // fetched again.
                if (!add) {
                    pendingOrdersByGroup = db.Orders
                        .Include(o => o.OrderItems.Select(x => x.Product))
                        .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldStrings))
                        .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldImages))
                        .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataInts))
                        .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataLongs))
                        .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataStrings))
                        .Include(o => o.Group)
                        .Include(o => o.User)
                        .Include(o => o.User.UserMetadatas)
                        .Include(o => o.Payments)
                        .Include(o => o.Shipment)
                        .Where(o => o.GroupId == groupId).ToList();
                }

                // Single throws unless exactly one loaded member is the order the group names as
                // its main order.
                var mainOrderInGroup = pendingOrdersByGroup.Single(g => g.Group.MainOrderId == g.Id);
                var ordersInGroup = pendingOrdersByGroup.Where(g => g.Id != mainOrderInGroup.Id);


                // Empty collections are created as needed, so the main order can receive the other
                // members' entries.
                if (mainOrderInGroup.Payments == null)
                {
                    mainOrderInGroup.Payments = new List<Payment>();
                }
                if (mainOrderInGroup.OrderComments == null)
                {
                    mainOrderInGroup.OrderComments = new List<OrderComment>();
                }
                if (mainOrderInGroup.OrderItems == null)
                {
                    mainOrderInGroup.OrderItems = new List<OrderItem>();
                }
                if (mainOrderInGroup.SalesDocuments == null)
                {
                    mainOrderInGroup.SalesDocuments = new List<SalesDocument>();
                }

                // Appends each other member's payments, comments and items to the main order; only
                // the main order goes to the result, carrying the whole group's data.
                foreach (Order groupOrder in ordersInGroup)
                {
                    if (groupOrder.Payments != null)
                    {
                        foreach (var payment in groupOrder.Payments)
                        {
                            mainOrderInGroup.Payments.Add(payment);
                        }
                    }
                    if (groupOrder.OrderComments != null)
                    {
                        foreach (var comment in groupOrder.OrderComments)
                        {
                            mainOrderInGroup.OrderComments.Add(comment);
                        }
                    }
                    if (groupOrder.OrderItems != null)
                    {
                        foreach (var orderItem in groupOrder.OrderItems)
                        {
                            mainOrderInGroup.OrderItems.Add(orderItem);
                        }
                    }
                }

                resultOrderList.Add(mainOrderInGroup);
            }

            // Mapping happens after merging, so each DTO reflects the combined group; the sort is
            // by the DTO's CreatedDate.
            var result =  Mapper.Map<List<Order>, List<OrderDTO>>(resultOrderList)
                .OrderByDescending(o => o.CreatedDate);
            // First throws if no payment status named "Finished" or no payment type named "Cash On
            // Delivery" exists.
            int paymentStatusFinishedId = db.PaymentStatuses.First(s => s.Name == "Finished").Id;

            int paymentCodTypeId = db.PaymentTypes.First(t => t.Name == "Cash On Delivery").Id;
            foreach (var resultOrder in result)
            {
                if (resultOrder.Payments != null && resultOrder.Payments.Any() && !resultOrder.Payments.Any(p => p.PaymentTypeId == paymentCodTypeId && p.Amount == resultOrder.GetTotal()))
                {
                    decimal paid = 0;
                    foreach (var p in resultOrder.Payments.Where(p => p.PaymentStatusId == paymentStatusFinishedId))
                    {
                        paid += p.Amount;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The context is disposed only on an explicit dispose, not when called from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
