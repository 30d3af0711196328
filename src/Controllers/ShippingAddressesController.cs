/*
 * Serves ShippingAddress over OData. Reads return queries that EnableQuery combines with the
 * client's options; navigation reads reach the address's country and orders. POST maps a
 * ShippingAddressDTO onto a new entity, while PUT and PATCH apply a delta directly to the tracked
 * entity. A concurrency failure on save is answered 404 if the row is gone and rethrown otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.OData;
using System.Web.Http.OData.Routing;
using JallaZo.Models;

namespace JallaZo.Controllers
{
    public class ShippingAddressesController : ODataController
    {
        /// <summary>
        /// Each action on this instance shares one context, which Dispose releases.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/ShippingAddresses
        [EnableQuery]
        public IQueryable<ShippingAddress> GetShippingAddresses()
        {
            return db.ShippingAddresses;
        }

        // GET: odata/ShippingAddresses(5)
        [EnableQuery]
        public SingleResult<ShippingAddress> GetShippingAddress([FromODataUri] int key)
        {
            return SingleResult.Create(db.ShippingAddresses.Where(shippingAddress => shippingAddress.Id == key));
        }

        // PUT: odata/ShippingAddresses(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ShippingAddress> patch)
        {
            // The entity built from the body is validated before the stored row is loaded, so
            // invalid input never touches the database.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShippingAddress shippingAddress = await db.ShippingAddresses.FindAsync(key);
            if (shippingAddress == null)
            {
                return NotFound();
            }

            // Put replaces all properties; those not in the body are reset to defaults.
            patch.Put(shippingAddress);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // Telling a deleted row apart from a real conflict needs a fresh database check.
                if (!ShippingAddressExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(shippingAddress);
        }

        // POST: odata/ShippingAddresses
        public async Task<IHttpActionResult> Post(ShippingAddressDTO shippingAddress)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Only members mapped from the DTO reach the new entity.
            var dbShippingAddress = AutoMapper.Mapper.Map<ShippingAddress>(shippingAddress);
            db.ShippingAddresses.Add(dbShippingAddress);
            await db.SaveChangesAsync();

            // Carries the database-generated key into the response, e.g. an insert assigned Id 7
            // is returned with Id 7.
            shippingAddress.Id = dbShippingAddress.Id;

            return Created(shippingAddress);
        }

        // PATCH: odata/ShippingAddresses(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ShippingAddress> patch)
        {
            // Unlike POST, PATCH binds a delta of the entity itself, so no DTO mapping happens
            // here.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShippingAddress shippingAddress = await db.ShippingAddresses.FindAsync(key);
            if (shippingAddress == null)
            {
                return NotFound();
            }

            // Only the properties present in the request are copied; change tracking detects them
            // when SaveChanges runs.
            patch.Patch(shippingAddress);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ShippingAddressExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The response body is the tracked entity with the patch applied.
            return Updated(shippingAddress);
        }

        // DELETE: odata/ShippingAddresses(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            ShippingAddress shippingAddress = await db.ShippingAddresses.FindAsync(key);
            if (shippingAddress == null)
            {
                return NotFound();
            }

            db.ShippingAddresses.Remove(shippingAddress);
            await db.SaveChangesAsync();

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        // GET: odata/ShippingAddresses(5)/Country
        [EnableQuery]
        public SingleResult<Country> GetCountry([FromODataUri] int key)
        {
            // Yields null when the address has no country.
            return SingleResult.Create(db.ShippingAddresses.Where(m => m.Id == key).Select(m => m.Country));
        }

        // GET: odata/ShippingAddresses(5)/Orders
        [EnableQuery]
        public IQueryable<Order> GetOrders([FromODataUri] int key)
        {
            // An unknown key gives an empty collection, not 404.
            return db.ShippingAddresses.Where(m => m.Id == key).SelectMany(m => m.Orders);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ShippingAddressExists(int key)
        {
            // Count runs against the database, so it reflects the stored state after a failed
            // save.
            return db.ShippingAddresses.Count(e => e.Id == key) > 0;
        }
    }
}
