/*
 * Provides a plain Web API CRUD endpoint for OrderItemStatus on a per-controller context. The list
 * action projects entities to OrderItemStatusDTO inside the query. The single-item and write
 * actions read and return the entity type itself.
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
using System.Web.Http.Description;
using JallaZo.Models;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class OrderItemStatusController : ApiController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: api/OrderItemStatus
        public IQueryable<OrderItemStatusDTO> GetOrderItemStatuses()
        {
            // ProjectTo turns the DTO mapping into the SQL select, so only mapped columns are
            // read. The query runs when the response is serialized, before Dispose releases the
            // context.
            return db.OrderItemStatuses.ProjectTo<OrderItemStatusDTO>();
        }

        // GET: api/OrderItemStatus/5
        [ResponseType(typeof(OrderItemStatus))]
        public async Task<IHttpActionResult> GetOrderItemStatus(int id)
        {
            OrderItemStatus orderItemStatus = await db.OrderItemStatuses.FindAsync(id);
            if (orderItemStatus == null)
            {
                return NotFound();
            }

            return Ok(orderItemStatus);
        }

        // PUT: api/OrderItemStatus/5
        [ResponseType(typeof(void))]
        public async Task<IHttpActionResult> PutOrderItemStatus(int id, OrderItemStatus orderItemStatus)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The route id must match the Id in the body. A mismatch returns 400 without model
            // errors.
            if (id != orderItemStatus.Id)
            {
                return BadRequest();
            }

            // Attaches the entity from the request as Modified without loading it first, so every
            // column is written from the body.
            db.Entry(orderItemStatus).State = EntityState.Modified;

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A conflicting save on a row that is gone returns 404. Any other conflict is
                // rethrown.
                if (!OrderItemStatusExists(id))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return StatusCode(HttpStatusCode.NoContent);
        }

        // POST: api/OrderItemStatus
        [ResponseType(typeof(OrderItemStatus))]
        public async Task<IHttpActionResult> PostOrderItemStatus(OrderItemStatus orderItemStatus)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            db.OrderItemStatuses.Add(orderItemStatus);
            await db.SaveChangesAsync();

            // SaveChangesAsync has filled the new Id by this point, and the "DefaultApi" route
            // uses it to build the Location header.
            return CreatedAtRoute("DefaultApi", new { id = orderItemStatus.Id }, orderItemStatus);
        }

        // DELETE: api/OrderItemStatus/5
        [ResponseType(typeof(OrderItemStatus))]
        public async Task<IHttpActionResult> DeleteOrderItemStatus(int id)
        {
            OrderItemStatus orderItemStatus = await db.OrderItemStatuses.FindAsync(id);
            if (orderItemStatus == null)
            {
                return NotFound();
            }

            db.OrderItemStatuses.Remove(orderItemStatus);
            await db.SaveChangesAsync();

            // Unlike the OData controllers, this returns the deleted entity in a 200 body.
            return Ok(orderItemStatus);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool OrderItemStatusExists(int id)
        {
            // Queries the database directly rather than the tracked entities.
            return db.OrderItemStatuses.Count(e => e.Id == id) > 0;
        }
    }
}
