/*
 * Serves orders over an OData Web API endpoint, backed by one Entity Framework context per
 * controller instance that the constructor configures and Dispose releases. The list action pulls
 * a free-text search term out of the raw $filter and turns a few filter clauses into database-side
 * conditions. It then collapses each order group into its main order by appending the other
 * members' payments, comments and items, and works out a ready-to-process flag from payments. The
 * single-order action folds sibling group orders into the returned DTO the same way. Put and Patch
 * map the stored entity to a DTO, apply the Delta, map it back and mark the entity modified before
 * saving; Post and Delete add or remove rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.OData;
using System.Web.Http.OData.Query;
using System.Web.Http.OData.Routing;
using JallaZo.Models;
using AutoMapper;
using NLog;
using Microsoft.Data.OData.Query.SemanticAst;
using JallaZo.Helpers;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.EntityClient;

namespace JallaZo.Controllers
{
    /// <summary>
    /// Every action reads and writes through the shared context field, so the context configuration
    /// below decides what data the actions see and what SaveChanges writes.
    /// </summary>
    public class OrdersController : ODataController
    {
        /// <summary>
        /// Created with the controller and disposed in Dispose, so tracked entities live only for
        /// the one request this instance handles.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();
        /// <summary>
        /// Only the error paths of Put, Patch and Post write to this logger.
        /// </summary>
        Logger logger = LogManager.GetLogger("OrdersController");

        public OrdersController()
        {
            // EF6 counts this timeout in seconds, so each command may run for up to three minutes,
            // which leaves room for the wide Include queries below.
            db.Database.CommandTimeout = 180;
            // With change detection off, SaveChanges does not notice property edits on tracked
            // entities by itself. That is why Put and Patch set the entry state to Modified by
            // hand after mapping the DTO back.
            db.Configuration.AutoDetectChangesEnabled = false;
            // With lazy loading off, navigation properties stay null unless they are named in an
            // Include or loaded explicitly. This is why every query carries long Include chains
            // and Get(key) loads the shipment metadata collections itself.
            db.Configuration.LazyLoadingEnabled = false;
            // Entities are materialized as the plain model classes, not runtime-generated
            // subclasses.
            db.Configuration.ProxyCreationEnabled = false;
        }

        /// <summary>
        /// Runs in stages: extract a search term from the raw filter, build an eager-loading query,
        /// narrow it by recognised filter clauses and the term, run it, merge grouped orders, map
        /// to DTOs, set ReadyToProcess, and sort. EnableQuery then applies the request's query
        /// options to the returned DTOs in memory.
        /// </summary>
        [EnableQuery(MaxExpansionDepth = 4)]
        public IEnumerable<OrderDTO> GetOrders(ODataQueryOptions<OrderDTO> options)
        {
            // Both terms stay empty unless the raw filter mentions MatchedToSearchTerm, and an
            // empty searchedTerm skips the text search below.
            string searchedTerm = string.Empty, matchedTerm = string.Empty;

            if (options.Filter != null)
            {
                if (!string.IsNullOrEmpty(options.Filter.RawValue))
                {
                    string filterString = options.Filter.RawValue;
                    // Lowercasing makes the property-name lookup case-insensitive. Example:
                    // "SectionId eq 3 and MatchedToSearchTerm eq 'Smith'" is cut to
                    // "MatchedToSearchTerm eq 'Smith'", then to " 'Smith'" after the first "eq".
                    // The second quote sits at index 7, leaving " 'Smith", which the trims reduce
                    // to "Smith"; searchedTerm becomes "smith".
                    int matchPosition = filterString.ToLower().IndexOf("matchedtosearchterm");
                    if (matchPosition != -1)
                    {
                        filterString = filterString.Substring(matchPosition);
                        // Takes the first "eq" after the property name as the operator. This
                        // search is case-sensitive, unlike the name lookup above.
                        int operatorPosition = filterString.IndexOf("eq");
                        filterString = filterString.Substring(operatorPosition + "eq".Length);
                        // Looks for the second single quote, which closes the literal. If the
                        // remainder has fewer than two quotes, nothing is cut and the whole
                        // remainder of the filter is kept.
                        int closingQuotePosition = filterString.IndexOf('\'', filterString.IndexOf('\'') + 1);
                        if(closingQuotePosition != -1)
                            filterString = filterString.Substring(0, closingQuotePosition);
                        filterString = filterString.Trim();
                        // Removes the opening quote that is still there after cutting just before
                        // the closing quote.
                        filterString = filterString.Trim(new char[] { '\'' });
                        matchedTerm = filterString.Trim();
                        // The lowercased copy drives the case-insensitive comparisons. The
                        // original casing in matchedTerm is what gets echoed onto every DTO.
                        searchedTerm = matchedTerm.ToLower();
                    }
                }
            }

            // Eager-loads the graph that the DTO mapping reads, since lazy loading is off. Nothing
            // runs against the database until ToList below.
            var ordersQ =  db.Orders.Include(o => o.OrderItems.Select(x => x.Product.ProductFieldStrings))
                .Include(o=>o.OrderItems.Select(x=>x.Product.ProductFieldImages))
                .Include(o=>o.OrderItems.Select(x=>x.Product.ProductFieldBools))
                .Include(o => o.OrderItems.Select(x => x.Product))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataInts))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataLongs))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataStrings))
                .Include(o => o.OrderItems.Select(x => x.OrderItemOrderDatas.Select(oid=>oid.SupplierOrder)))                 
                .Include(o=>o.OrderMetadatas)
                .Include(o => o.OrderComments)
                .Include(o => o.Group)
                .Include(o=>o.User)
                .Include(o=>o.User.Country)
                .Include(o=>o.User.UserMetadatas)
                .Include(o=>o.Payments)
                .Include(o=>o.Shipment);
            
            // The visitor walks the parsed filter tree and collects field, operator and value
            // entries. Only the four combinations checked below become database-side Where
            // clauses; every other clause is left to EnableQuery on the returned DTOs.
            if (options.Filter != null && options.Filter.FilterClause != null)
            {
                var filterVisitor = new FilterValueVisitor<object>();
                options.Filter.FilterClause.Expression.Accept<object>(filterVisitor);

                // Each matching entry chains another Where, so several entries combine with AND.
                // int.Parse and DateTime.Parse throw if a value does not parse.
                foreach (var filterValue in filterVisitor.FilterValueList)
                {
                    if (filterValue.FieldName == "SectionId" && filterValue.ComparisonOperator == "Equal")
                    {
                        var sectionId = int.Parse(filterValue.Value);
                        ordersQ = ordersQ.Where(m => m.SectionId == sectionId);
                    }
                    if (filterValue.FieldName == "Id" && filterValue.ComparisonOperator == "Equal")
                    {
                        var orderId = int.Parse(filterValue.Value);
                        ordersQ = ordersQ.Where(m => m.Id == orderId);
                    }
                    if (filterValue.FieldName == "GroupId" && filterValue.ComparisonOperator == "Equal")
                    {
                        var groupId = int.Parse(filterValue.Value);
                        ordersQ = ordersQ.Where(m => m.GroupId == groupId);
                    }
                    if (filterValue.FieldName == "CreatedDate" && filterValue.ComparisonOperator == "GreaterThanOrEqual")
                    {
                        // The value text can carry a datetime prefix and quotes around the
                        // literal, so both are removed before it is parsed.
                        var dt = DateTime.Parse(filterValue.Value.Replace("datetime", "").Replace("'", ""));
                        ordersQ = ordersQ.Where(m => m.CreatedDate >= dt);
                    }
                }
                
            }

            // Since && binds tighter than ||, an order matches if any item's product name contains
            // the term, or it has a user whose name, metadata value, Name2, company, city, phone
            // or email contains it, or it has a shipment whose track number contains it. The
            // lowercasing and Contains run inside the SQL query.
            if (!string.IsNullOrEmpty(searchedTerm))
            {
                ordersQ = ordersQ.Where(o => o.OrderItems.Any() && o.OrderItems.Any(i => i.Product.Name.ToLower().Contains(searchedTerm)) ||
                    o.User != null &&
                    (o.User.Name.ToLower().Contains(searchedTerm) ||
                    (o.User.UserMetadatas.Any() && o.User.UserMetadatas.Any(m => m.Value.ToLower().Contains(searchedTerm))) ||
                    o.User.Name2.ToLower().Contains(searchedTerm) ||
                    o.User.Company.ToLower().Contains(searchedTerm) ||
                    o.User.City.ToLower().Contains(searchedTerm) ||
                    o.User.Phone.ToLower().Contains(searchedTerm) ||
                    o.User.Email.ToLower().Contains(searchedTerm)) ||
                    o.Shipment != null && o.Shipment.TrackNumber.ToLower().Contains(searchedTerm));

            }

            // The query executes here; all grouping and merging below work on these materialized,
            // tracked entities.
            var orders = ordersQ.ToList();

            // The output collects ungrouped orders as they are, plus one merged main order per
            // distinct group id.
            var GroupsData = new List<Order>();

            GroupsData.AddRange(orders.Where(o=>!o.GroupId.HasValue));

            var ordersInGroup = orders.Where(o=>o.GroupId.HasValue);

            // Example: if only order 11 of a group holding orders 10 (the main order) and 11
            // passes the filter, the group is still reloaded, and main order 10 is what appears in
            // the output.
            foreach(var groupId in ordersInGroup.Select(o=>o.GroupId).Distinct())
            {
                // Loads every member of the group, including members the filter excluded. Members
                // already loaded by the first query come back as the same tracked instances, so
                // the navigation data loaded earlier is kept.
                var fullGroup = db.Orders.Include(o => o.OrderItems.Select(x => x.Product.ProductFieldStrings))
                .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldBools))
                .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldImages))
                .Include(o => o.Group).Where(o => o.GroupId == groupId).ToList();

                // Checks whether every group member is among the orders the filtered query
                // returned. If one is missing, the group is reloaded with the wider graph below so
                // the missing member's payments, comments and items are loaded before merging.
                var fullGroupContainsCurrentOrder = true;

                // Holds the ids of every filtered order, not only this group's, and is evaluated
                // again on each Contains call.
                var allIdsInGroup = orders.Select(lo => lo.Id);

                foreach(var o in fullGroup)
                {
                    if(!allIdsInGroup.Contains(o.Id))
                    {
                        fullGroupContainsCurrentOrder = false;
                        break;
                    }
                }

                if (!fullGroupContainsCurrentOrder)
                {
                    fullGroup = db.Orders.Include(o => o.OrderItems.Select(x => x.Product))
                        .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldImages))
                        .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataInts))
                        .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataLongs))
                        .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataStrings))
                        .Include(o => o.OrderItems.Select(x => x.OrderItemOrderDatas.Select(oid=>oid.SupplierOrder)))
                        .Include(o => o.OrderMetadatas)
                        .Include(o => o.OrderComments)
                        .Include(o => o.Group)
                        .Include(o => o.User)
                        .Include(o => o.User.UserMetadatas)
                        .Where(o => o.GroupId == groupId)
                        .Include(o => o.Payments)
                        .Include(o => o.Shipment).ToList();
                }

                // Single throws if no member, or more than one, is named as the group's main
                // order. Both group queries include Group so that MainOrderId can be read here.
                var mainOrderInGroup = fullGroup.Single(g=>g.Group.MainOrderId == g.Id);

                var locals = fullGroup.Where(g => g.Id != mainOrderInGroup.Id);

                // The main order's collections are given empty lists where null, so the appends
                // below have a target.
                if (mainOrderInGroup.Payments == null)
                    mainOrderInGroup.Payments = new List<Payment>();
                if (mainOrderInGroup.OrderComments == null)
                    mainOrderInGroup.OrderComments = new List<OrderComment>();
                if (mainOrderInGroup.OrderItems == null)
                    mainOrderInGroup.OrderItems = new List<OrderItem>();
                if (mainOrderInGroup.SalesDocuments == null)
                    mainOrderInGroup.SalesDocuments = new List<SalesDocument>();

                // Appends each other member's payments, comments and items onto the main order, so
                // the DTO for the main order reports the whole group's contents.
                foreach (var localOrder in locals)
                {
                    if (localOrder.Payments != null)
                        foreach (var localOrderPayment in localOrder.Payments)
                        {
                            mainOrderInGroup.Payments.Add(localOrderPayment);
                        }
                    if (localOrder.OrderComments != null)
                        foreach (var localOrderComment in localOrder.OrderComments)
                        {
                            mainOrderInGroup.OrderComments.Add(localOrderComment);
                        }
                    if (localOrder.OrderItems != null)
                        foreach (var localOrderItem in localOrder.OrderItems)
                        {
                            mainOrderInGroup.OrderItems.Add(localOrderItem);
                        }
                }
                // Only the main order stands for the group in the output; the other members are
                // not added on their own.
                GroupsData.Add(mainOrderInGroup);
            }


            // ReadyToProcess and MatchedToSearchTerm are set on these DTOs after mapping, not on
            // the entities.
            var results = Mapper.Map<List<Order>, List<OrderDTO>>(GroupsData);

            // First throws if no status named "Finished" or no type named "Cash On Delivery"
            // exists.
            var paymentStatusFinishedId = db.PaymentStatuses.First(s => s.Name == "Finished").Id;
            var paymentCodTypeId = db.PaymentTypes.First(t => t.Name == "Cash On Delivery").Id;
            foreach (var resultOrder in results)
            {
                // Orders without payments keep whatever ReadyToProcess value the mapping gave
                // them.
                if (resultOrder.Payments != null && resultOrder.Payments.Any())
                {
                    // A cash-on-delivery payment equal to the total makes the order ready,
                    // whatever its status. Otherwise only finished payments count. Example: total
                    // 100 with finished payments of 60 and 40 gives paid 100 >= 100, so the flag
                    // is true unless the order is cancelled, in which case it is false.
                    if (resultOrder.Payments.Any(p => p.PaymentTypeId == paymentCodTypeId && p.Amount == resultOrder.GetTotal()))
                    {
                        resultOrder.ReadyToProcess = !resultOrder.Cancelled;
                    }
                    else
                    {
                        var total = resultOrder.GetTotal();
                        decimal paid = 0;

                        foreach (var p in resultOrder.Payments.Where(p => p.PaymentStatusId == paymentStatusFinishedId))
                        {
                            paid += p.Amount;
                        }
                        if (paid >= total)
                            resultOrder.ReadyToProcess = !resultOrder.Cancelled;
                    }
                }
            }

            // Setting the extracted term on every result lets a MatchedToSearchTerm clause in the
            // $filter, which EnableQuery also evaluates against these DTOs, compare equal instead
            // of dropping them.
            results.ForEach( o => o.MatchedToSearchTerm = matchedTerm);

            // Newest first; EnableQuery applies the remaining query options after this ordering.
            return results.OrderByDescending(o => o.CreatedDate);
        }

        [EnableQuery(MaxExpansionDepth = 4)]
        public IEnumerable<OrderDTO> Get([FromODataUri] string term)
        {
            return null;
        }

        /// <summary>
        /// Returns one order with its full graph, including invoice detail, shipping address and
        /// payment details. For a grouped order it also folds in the payments, comments and items
        /// of every other order in the group, whether or not this order is the group's main order.
        /// </summary>
        [EnableQuery(MaxExpansionDepth = 4)]
        public OrderDTO Get([FromODataUri] int key)
        {
            var results = db.Orders.Include(o=>o.InvoiceDetail)
                .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldStrings))
                .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldImages))
                .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldBools))
                .Include(o => o.OrderItems.Select(x => x.Product))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataInts))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataLongs))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataStrings))
                .Include(o => o.OrderItems.Select(x => x.OrderItemOrderDatas.Select(oid=>oid.SupplierOrder)))
                .Include(o => o.OrderMetadatas)
                .Include(o => o.OrderComments)
                .Include(o => o.User)
                .Include(o => o.User.Country)
                .Include(o => o.Payments)
                .Include(o => o.Payments.Select(x => x.PaymentStatus))
                .Include(o => o.Payments.Select(x => x.PaymentType))
                .Include(o => o.Payments.Select(x => x.PaymentMetadataLongs))
                .Include(o => o.Payments.Select(x => x.PaymentMetadataStrings))
                .Include(o => o.InvoiceDetail.Country)
                .Include(o => o.Shipment)
                .Include(o => o.Shipment.ShipmentType)
                .Include(o => o.SalesDocuments.Select(x=>x.SalesDocumentType))
                .Include(o => o.ShippingAddress)
                .Include(o=>o.ShippingAddress.Country)
                .Where(o => o.Id == key).ToList();

            // When no order has this key, the action returns null instead of a DTO.
            if (results == null || results.Count == 0)
            {
                return null;
            }
            // Shipment and shipment-type metadata are not part of the Include chain, so they are
            // loaded per entry here before mapping.
            foreach (var result in results)
            {
                if (result.Shipment != null)
                {
                    db.Entry(result.Shipment).Collection(s => s.ShipmentMetadataInts).Load();
                    db.Entry(result.Shipment).Collection(s => s.ShipmentMetadataStrings).Load();
                    db.Entry(result.Shipment.ShipmentType).Collection(s => s.ShipmentTypeMetadataInts).Load();
                    db.Entry(result.Shipment.ShipmentType).Collection(s => s.ShipmentTypeMetadataStrings).Load();
                }
            }
            var genericResults = Mapper.Map<List<OrderDTO>>(results);

            // The key filter matches at most one row, and the empty case has already returned, so
            // Single gets exactly one DTO.
            var resultOrder = genericResults.Single();

            if (resultOrder.GroupId.HasValue)
            {
                // Empty lists are set where the mapped collections are null, so the sibling
                // contents below can be appended.
                if (resultOrder.Payments == null)
                    resultOrder.Payments = new List<PaymentDTO>();
                if (resultOrder.OrderComments == null)
                    resultOrder.OrderComments = new List<OrderCommentDTO>();
                if (resultOrder.OrderItems == null)
                    resultOrder.OrderItems = new List<OrderItemDTO>();
                // Sibling orders are loaded with their own graphs and mapped to DTOs before their
                // collections are copied onto this order's DTO.
                foreach (var localResult in Mapper.Map<List<OrderDTO>>(db.Orders.Include(o => o.OrderItems.Select(x => x.Product))
                .Include(o => o.OrderItems.Select(x => x.Product.ProductFieldBools))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataInts))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataLongs))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataStrings))
                .Include(o => o.OrderItems.Select(x => x.OrderItemOrderDatas.Select(oid=>oid.SupplierOrder)))
                .Include(o => o.OrderMetadatas)
                .Include(o => o.OrderComments)
                .Include(o => o.SalesDocuments.Select(x => x.SalesDocumentType))
                .Include(o => o.User)
                .Include(o => o.User.Country)                
                .Include(o => o.InvoiceDetail)
                .Include(o => o.InvoiceDetail.Country)
                .Include(o => o.Payments)
                .Include(o => o.Payments.Select(x => x.PaymentStatus))
                .Include(o => o.Payments.Select(x => x.PaymentType))
                .Include(o => o.Payments.Select(x => x.PaymentMetadataLongs))
                .Include(o => o.Payments.Select(x => x.PaymentMetadataStrings))
                .Include(o => o.Shipment)
                .Include(o => o.Shipment.ShipmentType)                
                .Include(o => o.ShippingAddress)
                .Include(o => o.ShippingAddress.Country)
                .Where(o => o.GroupId == resultOrder.GroupId && o.Id != resultOrder.Id).ToList()))
                {
                    if (localResult.Payments != null)
                        foreach (var localResultPayment in localResult.Payments)
                        {
                            resultOrder.Payments.Add(localResultPayment);
                        }
                    if (localResult.OrderComments != null)
                        foreach (var localResultOrderComment in localResult.OrderComments)
                        {
                            resultOrder.OrderComments.Add(localResultOrderComment);
                        }
                    if (localResult.OrderItems != null)
                        foreach (var localResultOrderItem in localResult.OrderItems)
                        {
                            resultOrder.OrderItems.Add(localResultOrderItem);
                        }
                }

            }

            return resultOrder;
        }

        /// <summary>
        /// Despite the PUT verb, Delta.Patch copies only the properties the client sent. Every
        /// other property keeps the value mapped from the stored order.
        /// </summary>
        [AcceptVerbs("PUT")]
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<OrderDTO> patch)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Loads the order with its related data so the entity-to-DTO mapping starts from
            // complete current values.
            var order = await db.Orders
                .Include(o => o.OrderItems.Select(x => x.Product))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataInts))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataLongs))
                .Include(o => o.OrderItems.Select(x => x.OrderItemMetadataStrings))
                .Include(o => o.OrderItems.Select(x => x.OrderItemOrderDatas.Select(oid=>oid.SupplierOrder)))
                .Include(o => o.OrderMetadatas)
                .Include(o => o.Group)
                .Include(o => o.OrderComments)
                .Include(o => o.Payments)
                .Include(o => o.Payments.Select(x => x.PaymentStatus))
                .Include(o => o.Payments.Select(x => x.PaymentType))
                .Include(o => o.Payments.Select(x => x.PaymentMetadataLongs))
                .Include(o => o.Payments.Select(x => x.PaymentMetadataStrings))
                .Include(o => o.Shipment)
                .Include(o => o.Shipment.ShipmentType)
                .Include(o => o.SalesDocuments.Select(x=>x.SalesDocumentType))
                .FirstOrDefaultAsync(o => o.Id == key);

            if (order == null)
            {
                return NotFound();
            }

            OrderDTO orderDto;
            try
            {
                // The order matters: mapping the entity first fills the DTO with current values,
                // the patch then overwrites only the changed fields, and mapping back copies the
                // result onto the tracked entity.
                orderDto = Mapper.Map<OrderDTO>(order);
                patch.Patch(orderDto);

                Mapper.Map(orderDto, order);

               
                // Needed because change detection is off. This marks the order entry itself as
                // Modified, so SaveChanges writes its columns.
                db.Entry(order).State = EntityState.Modified;

                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException ex)
            {
                // After a concurrency failure, a missing row means the order was deleted, which
                // gives 404; any other conflict is rethrown.
                if (!OrderExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                // All other failures are logged in full and turned into a 500 response instead of
                // being thrown.
                logger.Error(ex, ex.ToString());
                return StatusCode(HttpStatusCode.InternalServerError);
            }


            return Updated(orderDto);
        }

        /// <summary>
        /// When the posted order names an existing user id, that user must exist or the request
        /// gets 400. Otherwise the order graph is mapped from the DTO and marked Added.
        /// </summary>
        public async Task<IHttpActionResult> Post(OrderDTO order)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            Order dbOrder;
            if (order.User != null && order.User.Id != 0)
            {
                var user = await db.Users.FindAsync(order.User.Id);
                if (user == null)
                {
                    return BadRequest();
                }
                var mappedUser = Mapper.Map<User, UserDTO>(user);
                // Sets the user row just loaded back to Unchanged after it has been mapped for
                // comparison.
                db.Entry(user).State = EntityState.Unchanged;

                // Equality here is UserDTO.Equals between the stored user, mapped to a DTO, and
                // the posted user. Only when they are equal is the order's mapped user entry
                // marked Modified.
                if (mappedUser.Equals(order.User))
                {
                    dbOrder = Mapper.Map<Order>(order);
                    db.Entry(dbOrder).State = EntityState.Added;
                    db.Entry(dbOrder.User).State = EntityState.Modified;
                }
                else
                {
                    dbOrder = Mapper.Map<Order>(order);
                    db.Entry(dbOrder).State = EntityState.Added;
                }
            }
            else
            {
                dbOrder = Mapper.Map<Order>(order);
                db.Entry(dbOrder).State = EntityState.Added;
            }

            // Payments that carry both a status and a type have those two entries set to Modified,
            // so SaveChanges writes them as updates instead of treating them as new rows in the
            // added graph.
            if (dbOrder.Payments != null)
            {
                foreach (var p in dbOrder.Payments)
                {
                    if (p.PaymentStatus != null && p.PaymentType != null)
                    {
                        db.Entry(p.PaymentStatus).State = EntityState.Modified;
                        db.Entry(p.PaymentType).State = EntityState.Modified;
                    }
                }
            }


            try
            {
                await db.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                // Unlike Put and Patch, a save failure here is logged and rethrown.
                logger.Error(ex, ex.Message);
                throw;
            }



            // Mapping after the save lets values set during SaveChanges, such as store-generated
            // keys, appear in the response.
            OrderDTO result = Mapper.Map<OrderDTO>(dbOrder);

            return Created(result);
        }

        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<OrderDTO> patch)
        {
            // Validates the Delta's underlying DTO, which holds only the properties the client
            // sent.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Loads a smaller graph than Put: user with country, comments, sales documents and
            // group. The patch flow that follows is the same.
            var order = await db.Orders
                .Include(o => o.User)
                .Include(o => o.User.Country)
                .Include(o => o.OrderComments)
                .Include(o => o.SalesDocuments.Select(x=>x.SalesDocumentType))
                .Include(o => o.Group)
                .SingleOrDefaultAsync(o => o.Id == key);
            if (order == null)
            {
                return NotFound();
            }

            OrderDTO orderDto;
            try
            {
                orderDto = Mapper.Map<OrderDTO>(order);
                patch.Patch(orderDto);

                Mapper.Map(orderDto, order);


                // Needed because change detection is off; without it SaveChanges would write
                // nothing for the mapped edits.
                db.Entry(order).State = EntityState.Modified;

                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException ex)
            {
                if (!OrderExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, ex.ToString());
                return StatusCode(HttpStatusCode.InternalServerError);
            }

            return Updated(orderDto);
        }

        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            // FindAsync looks for the order in the context before querying the database.
            Order order = await db.Orders.FindAsync(key);
            if (order == null)
            {
                return NotFound();
            }

            db.Orders.Remove(order);
            await db.SaveChangesAsync();

            // A successful delete returns 204 with no body.
            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Returns an unexecuted query, so EnableQuery applies the request options inside the
        /// database query. An unknown key yields an empty result, not 404.
        /// </summary>
        [EnableQuery]
        public IQueryable<OrderItem> GetOrderItems([FromODataUri] int key)
        {
            return db.Orders.Where(m => m.Id == key).SelectMany(m => m.OrderItems);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the context also ends its change tracking for this controller
                // instance.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Used only after a concurrency failure, to tell a deleted order apart from a conflicting
        /// update.
        /// </summary>
        private bool OrderExists(int key)
        {
            return db.Orders.Count(e => e.Id == key) > 0;
        }
    }
}
