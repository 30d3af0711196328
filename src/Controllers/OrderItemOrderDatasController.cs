/*
 * Serves OrderItemOrderData rows over OData, with SupplierOrder loaded alongside each row on
 * reads. PUT copies an entity Delta straight onto the loaded row. POST and PATCH instead go
 * through OrderItemOrderDataDTO with AutoMapper, and both turn a null or empty OrderNumber into an
 * empty string before saving. If a save raises a concurrency exception, the code checks whether
 * the row still exists to choose between 404 and rethrowing. One context lives with each
 * controller instance, and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.OData;
using System.Web.Http.OData.Routing;
using JallaZo;
using JallaZo.Models;
using AutoMapper;
using NLog;

namespace JallaZo.Controllers
{
    public class OrderItemOrderDatasController : ODataController
    {
        /// <summary>
        /// Every action in this controller shares this one context.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();
        private Logger logger = LogManager.GetLogger("OrderItemOrderDatasController");

        public OrderItemOrderDatasController()
        {
            // With automatic change detection off, the update actions mark their entries Modified
            // themselves rather than relying on SaveChanges to find the edits.
            db.Configuration.AutoDetectChangesEnabled = false;
        }

        // GET: odata/OrderItemOrderDatas
        [EnableQuery]
        public IQueryable<OrderItemOrderData> GetOrderItemOrderDatas()
        {
          
            // EnableQuery applies the client's query options, such as $filter or $top, to this
            // IQueryable before it runs.
            return db.OrderItemOrderDatas.Include(od => od.SupplierOrder);
        }

        // GET: odata/OrderItemOrderDatas(5)
        [EnableQuery]
        public SingleResult<OrderItemOrderData> GetOrderItemOrderData([FromODataUri] int key)
        {
            // SingleResult wraps a query that should yield zero or one row. When no row has this
            // Id, the OData layer answers 404.
            return SingleResult.Create(db.OrderItemOrderDatas.Include(od => od.SupplierOrder).Where(orderItemOrderData => orderItemOrderData.Id == key));
        }

        // PUT: odata/OrderItemOrderDatas(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<OrderItemOrderData> patch)
        {
            // Runs data-annotation validation on the entity behind the Delta, so a bad body
            // returns 400 before any database read.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            OrderItemOrderData orderItemOrderData = await db.OrderItemOrderDatas.FindAsync(key);
            if (orderItemOrderData == null)
            {
                return NotFound();
            }

            // Put overwrites every property, so any property the client left out is reset to its
            // default value rather than kept.
            patch.Put(orderItemOrderData);
            // Setting the state to Modified is required here because change detection is off. It
            // also makes the update write all columns.
            db.Entry(orderItemOrderData).State = System.Data.Entity.EntityState.Modified;

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure for a row that no longer exists becomes 404. Any other
                // conflict is rethrown to the caller.
                if (!OrderItemOrderDataExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(orderItemOrderData);
        }

        // POST: odata/OrderItemOrderDatas
        public async Task<IHttpActionResult> Post(OrderItemOrderDataDTO orderItemOrderData)
        {

            if(!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }
            // Maps the DTO onto a new entity, which Add then tracks for insertion.
            var dbOrderItemOrderData = Mapper.Map<OrderItemOrderData>(orderItemOrderData);
            // Keeps OrderNumber non-null on insert. For example, a body without OrderNumber is
            // stored with "".
            if (string.IsNullOrEmpty(dbOrderItemOrderData.OrderNumber))
                dbOrderItemOrderData.OrderNumber = string.Empty;
            db.OrderItemOrderDatas.Add(dbOrderItemOrderData);
            await db.SaveChangesAsync();

            // Maps back after the save so the response includes values set during it, such as a
            // generated key.
            var m = Mapper.Map<OrderItemOrderDataDTO>(dbOrderItemOrderData);
            return Created(m);
        }

        // PATCH: odata/OrderItemOrderDatas(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<OrderItemOrderDataDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            
            var dbOrderItemOrderData = await db.OrderItemOrderDatas.SingleOrDefaultAsync(o => o.Id == key);
            if(dbOrderItemOrderData == null)
            {
                return NotFound();
            }
            // Converts the stored row into a DTO, applies only the properties the client sent,
            // then maps the DTO back onto the tracked entity. Properties the client did not send
            // keep the values that made the round trip.
            var orderItemDataDTO = Mapper.Map<OrderItemOrderDataDTO>(dbOrderItemOrderData);            

            patch.Patch(orderItemDataDTO);
            Mapper.Map(orderItemDataDTO, dbOrderItemOrderData);
            // Same normalization as Post, so a PATCH that clears OrderNumber stores "" instead of
            // null.
            if (string.IsNullOrEmpty(dbOrderItemOrderData.OrderNumber))
                dbOrderItemOrderData.OrderNumber = string.Empty;

            // Marked Modified by hand because change detection is off. Without this, the mapped
            // values would not be saved.
            db.Entry(dbOrderItemOrderData).State = System.Data.Entity.EntityState.Modified;  
            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!OrderItemOrderDataExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The response body is the patched DTO, not the entity.
            return Updated(orderItemDataDTO);
        }

        // DELETE: odata/OrderItemOrderDatas(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            // An unknown key gives 404. Otherwise the row is removed and the response is 204 with
            // no body.
            OrderItemOrderData orderItemOrderData = await db.OrderItemOrderDatas.FindAsync(key);
            if (orderItemOrderData == null)
            {
                return NotFound();
            }

            db.OrderItemOrderDatas.Remove(orderItemOrderData);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/OrderItemOrderDatas(5)/OrderItem
        [EnableQuery]
        public SingleResult<OrderItem> GetOrderItem([FromODataUri] int key)
        {
            // Filters to the key, then projects the linked OrderItem, so the result holds at most
            // one item.
            return SingleResult.Create(db.OrderItemOrderDatas.Include(od => od.SupplierOrder).Where(m => m.Id == key).Select(m => m.OrderItem));
        }

        // GET: odata/OrderItemOrderDatas(5)/OrderItemStatus
        [EnableQuery]
        public SingleResult<OrderItemStatus> GetOrderItemStatus([FromODataUri] int key)
        {
            // Same pattern as GetOrderItem, returning the linked OrderItemStatus.
            return SingleResult.Create(db.OrderItemOrderDatas.Include(od => od.SupplierOrder).Where(m => m.Id == key).Select(m => m.OrderItemStatus));
        }

        // GET: odata/OrderItemOrderDatas(5)/Supplier
        [EnableQuery]
        public SingleResult<Supplier> GetSupplier([FromODataUri] int key)
        {
            // Same pattern, returning the linked Supplier.
            return SingleResult.Create(db.OrderItemOrderDatas.Include(od => od.SupplierOrder).Where(m => m.Id == key).Select(m => m.Supplier));
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the shared context when the controller is disposed.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool OrderItemOrderDataExists(int key)
        {
            // Runs a COUNT against the database, so the check sees rows that another request
            // deleted.
            return db.OrderItemOrderDatas.Count(e => e.Id == key) > 0;
        }
    }
}
