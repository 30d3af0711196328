/*
 * Serves OrderItems over OData. Reads return entities with the client's query options applied. PUT
 * copies an entity Delta onto the row, while POST and PATCH go through OrderItemDTO mapped with
 * AutoMapper. DELETE loads the item together with its order data and its int, long and string
 * metadata collections, marks them all for removal, and commits everything in one save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.OData;
using System.Web.Http.OData.Routing;
using JallaZo;
using JallaZo.Models;
using AutoMapper;

namespace JallaZo.Controllers
{
    public class OrderItemsController : ODataController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/OrderItems
        [EnableQuery]
        public IQueryable<OrderItem> GetOrderItems()
        {
            // Returns the whole set; EnableQuery applies filtering and paging.
            return db.OrderItems;
        }

        // GET: odata/OrderItems(5)
        [EnableQuery]
        public SingleResult<OrderItem> GetOrderItem([FromODataUri] int key)
        {
            return SingleResult.Create(db.OrderItems.Where(orderItem => orderItem.Id == key));
        }

        // PUT: odata/OrderItems(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<OrderItem> patch)
        {
            // Validates the entity the Delta carries before the row is loaded.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            OrderItem orderItem = await db.OrderItems.FindAsync(key);
            if (orderItem == null)
            {
                return NotFound();
            }

            // Put resets any properties the client did not send. This controller leaves change
            // detection on, so SaveChangesAsync picks up the edits without an explicit state
            // change.
            patch.Put(orderItem);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!OrderItemExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(orderItem);
        }

        // POST: odata/OrderItems
        public async Task<IHttpActionResult> Post(OrderItemDTO orderItem)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Builds a new entity from the DTO, which Add then tracks for insertion.
            var dbOrderItem = Mapper.Map<OrderItem>(orderItem);

            db.OrderItems.Add(dbOrderItem);
            await db.SaveChangesAsync();
            // Copies the key generated by the save back into the DTO so the Created response
            // carries it.
            orderItem.Id = dbOrderItem.Id;

            return Created(orderItem);
        }

        // PATCH: odata/OrderItems(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<OrderItemDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }


            // FindAsync returns an already tracked entity if there is one, and queries the
            // database only if not.
            var dbOrderItem = await db.OrderItems.FindAsync(key);
            if (dbOrderItem == null)
            {
                return NotFound();
            }

            OrderItemDTO orderItemDto;
            // The mapping and the save share one try block, so only a concurrency exception is
            // caught. Mapping errors propagate unchanged.
            try
            {
                // Converts to a DTO, applies the sent properties, and maps back onto the tracked
                // entity. This lets Patch work against the DTO shape.
                orderItemDto = Mapper.Map<OrderItemDTO>(dbOrderItem);
                patch.Patch(orderItemDto);
                Mapper.Map(orderItemDto, dbOrderItem);
                // Marking the entity Modified makes the update write all columns, not only the
                // patched ones.
                db.Entry(dbOrderItem).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!OrderItemExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // Responds with the patched DTO.
            return Updated(orderItemDto);
        }


        // DELETE: odata/OrderItems(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            // Loads the four dependent collections in the same query so they can be deleted
            // explicitly together with the item.
            OrderItem orderItem = await db.OrderItems
                .Include(oi => oi.OrderItemOrderDatas)
                .Include(oi => oi.OrderItemMetadataInts)
                .Include(oi => oi.OrderItemMetadataLongs)
                .Include(oi => oi.OrderItemMetadataStrings)
                .SingleOrDefaultAsync(oi => oi.Id == key);
            if (orderItem == null)
            {
                return NotFound();
            }

            // Each collection is removed only when it is loaded and non-empty. All removals and
            // the item's own deletion are committed by the single SaveChangesAsync below.
            if (orderItem.OrderItemOrderDatas != null && orderItem.OrderItemOrderDatas.Any())
            {
                db.OrderItemOrderDatas.RemoveRange(orderItem.OrderItemOrderDatas);
            }
            if (orderItem.OrderItemMetadataInts != null && orderItem.OrderItemMetadataInts.Any())
            {
                db.OrderItemMetadataInts.RemoveRange(orderItem.OrderItemMetadataInts);
            }
            if (orderItem.OrderItemMetadataLongs != null && orderItem.OrderItemMetadataLongs.Any())
            {
                db.OrderItemMetadataLongs.RemoveRange(orderItem.OrderItemMetadataLongs);
            }
            if (orderItem.OrderItemMetadataStrings != null && orderItem.OrderItemMetadataStrings.Any())
            {
                db.OrderItemMetadataStrings.RemoveRange(orderItem.OrderItemMetadataStrings);
            }
            // The item is marked deleted after its dependents, and all of them go to the database
            // in one SaveChanges call.
            db.OrderItems.Remove(orderItem);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/OrderItems(5)/Order
        [EnableQuery]
        public SingleResult<Order> GetOrder([FromODataUri] int key)
        {
            // Filters to the key and projects the related Order, giving zero or one result.
            return SingleResult.Create(db.OrderItems.Where(m => m.Id == key).Select(m => m.Order));
        }

        // GET: odata/OrderItems(5)/Product
        [EnableQuery]
        public SingleResult<Product> GetProduct([FromODataUri] int key)
        {
            // Same pattern, returning the related Product.
            return SingleResult.Create(db.OrderItems.Where(m => m.Id == key).Select(m => m.Product));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the context along with the controller.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool OrderItemExists(int key)
        {
            // Runs a database COUNT so the check reflects rows deleted by another request.
            return db.OrderItems.Count(e => e.Id == key) > 0;
        }
    }
}
