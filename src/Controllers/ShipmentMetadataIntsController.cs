/*
 * Offers OData create, read, replace, patch and delete over ShipmentMetadataInts rows, plus
 * navigation to a row's Shipment and its ShipmentTypeMetadataInt1. A single database context per
 * controller instance is shared by all actions and disposed with the controller. Reads and PUT
 * work on entities directly, while POST and PATCH accept DTOs and translate them with AutoMapper.
 * After a concurrency failure on save, PUT and PATCH use ShipmentMetadataIntExists to decide
 * between 404 and rethrowing.
 */
using JallaZo.Models;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using NLog;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.OData;
using System.Web.Http.OData.Routing;

namespace JallaZo.Controllers
{
    public class ShipmentMetadataIntsController : ODataController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

		// GET: odata/ShipmentMetadataInts
		[EnableQuery]
        public IQueryable<ShipmentMetadataInt> GetShipmentMetadataInts()
        {
            // The DbSet is returned as a query, so EnableQuery's options are applied to it in the
            // database before anything loads.
            return db.ShipmentMetadataInts;
        }

        // GET: odata/ShipmentMetadataInts(5)
        [EnableQuery]
        public SingleResult<ShipmentMetadataInt> GetShipmentMetadataInt([FromODataUri] int key)
        {
            // Only rows with this Id are queried; when none match, the OData query layer answers
            // not found.
            return SingleResult.Create(db.ShipmentMetadataInts.Where(shipmentMetadataInt => shipmentMetadataInt.Id == key));
        }

        // PUT: odata/ShipmentMetadataInts(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ShipmentMetadataInt> patch)
        {
            // The body is checked as an entity before the row is fetched, so bad input never
            // reaches the database.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShipmentMetadataInt shipmentMetadataInt = await db.ShipmentMetadataInts.FindAsync(key);
            if (shipmentMetadataInt == null)
            {
                return NotFound();
            }

            // Put overwrites all properties from the request; any property not supplied is reset
            // to its default.
            patch.Put(shipmentMetadataInt);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // If the save failed because the row has since been removed, the result is 404;
                // otherwise the exception is thrown again.
                if (!ShipmentMetadataIntExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(shipmentMetadataInt);
        }

        // POST: odata/ShipmentMetadataInts
        public async Task<IHttpActionResult> Post(ShipmentMetadataIntDTO shipmentMetadataInt)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

			// The DTO is mapped to a new entity, and after saving, its generated Id is written
			// back to the DTO for the Created response.
			var dbShipmentMetadataInt = Mapper.Map<ShipmentMetadataInt>(shipmentMetadataInt);
            db.ShipmentMetadataInts.Add(dbShipmentMetadataInt);
            await db.SaveChangesAsync();

			shipmentMetadataInt.Id = dbShipmentMetadataInt.Id;
            return Created(shipmentMetadataInt);
        }

        // PATCH: odata/ShipmentMetadataInts(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ShipmentMetadataIntDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShipmentMetadataInt shipmentMetadataInt = await db.ShipmentMetadataInts.FindAsync(key);
            if (shipmentMetadataInt == null)
            {
                return NotFound();
            }

			// The entity is mapped to a DTO, the request's changes are applied to that DTO, and
			// the DTO is mapped back onto the tracked entity. Properties the client did not send
			// are left unchanged.
			ShipmentMetadataIntDTO shipmentMetadataIntDto;
			try
			{
				shipmentMetadataIntDto = Mapper.Map<ShipmentMetadataIntDTO> (shipmentMetadataInt);
				patch.Patch(shipmentMetadataIntDto);
				Mapper.Map(shipmentMetadataIntDto, shipmentMetadataInt);
				// With the state forced to Modified, the save updates every column of the row.
				db.Entry(shipmentMetadataInt).State = System.Data.Entity.EntityState.Modified;

				await db.SaveChangesAsync();
			}
            catch (DbUpdateConcurrencyException)
            {
                if (!ShipmentMetadataIntExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The client receives the patched DTO rather than the entity.
            return Updated(shipmentMetadataIntDto);
        }

        // DELETE: odata/ShipmentMetadataInts(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            ShipmentMetadataInt shipmentMetadataInt = await db.ShipmentMetadataInts.FindAsync(key);
            if (shipmentMetadataInt == null)
            {
                return NotFound();
            }

            db.ShipmentMetadataInts.Remove(shipmentMetadataInt);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/ShipmentMetadataInts(5)/Shipment
        [EnableQuery]
        public SingleResult<Shipment> GetShipment([FromODataUri] int key)
        {
            // Follows the row's Shipment reference; an unknown key gives an empty result.
            return SingleResult.Create(db.ShipmentMetadataInts.Where(m => m.Id == key).Select(m => m.Shipment));
        }

        // GET: odata/ShipmentMetadataInts(5)/ShipmentTypeMetadataInt1
        [EnableQuery]
        public SingleResult<ShipmentTypeMetadataInt> GetShipmentTypeMetadataInt1([FromODataUri] int key)
        {
            // Same navigation for the ShipmentTypeMetadataInt1 reference of the row with this key.
            return SingleResult.Create(db.ShipmentMetadataInts.Where(m => m.Id == key).Select(m => m.ShipmentTypeMetadataInt1));
        }

        /// <summary>
        /// The shared context is disposed only on an explicit Dispose call, not when called from a
        /// finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ShipmentMetadataIntExists(int key)
        {
            // The existence check is a fresh database count, so it sees deletions made by other
            // requests.
            return db.ShipmentMetadataInts.Count(e => e.Id == key) > 0;
        }
    }
}
