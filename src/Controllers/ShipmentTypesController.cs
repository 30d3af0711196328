/*
 * Serves ShipmentType over OData. The collection read is projected to ShipmentTypeDTO with
 * AutoMapper's ProjectTo, while single reads, writes and navigation reads use the ShipmentType
 * entity directly. PUT and PATCH both apply a delta to the tracked entity and save it; POST adds
 * the bound entity without mapping. A concurrency failure on save turns into 404 when the row no
 * longer exists and is rethrown otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.OData;
using JallaZo.Models;
using AutoMapper.QueryableExtensions;


namespace JallaZo.Controllers
{
    public class ShipmentTypesController : ODataController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/ShipmentTypes
        [EnableQuery]
        public IQueryable<ShipmentTypeDTO> GetShipmentTypes()
        {
            // ProjectTo turns the mapping into the SQL select, so only DTO members are fetched.
            // Query options such as $filter therefore apply to the DTO's shape.
            return db.ShipmentTypes.ProjectTo<ShipmentTypeDTO>();
        }

        // GET: odata/ShipmentTypes(5)
        [EnableQuery]
        public SingleResult<ShipmentType> GetShipmentType([FromODataUri] int key)
        {
            // Unlike the collection read, this returns the entity type rather than the DTO.
            return SingleResult.Create(db.ShipmentTypes.Where(shipmentType => shipmentType.Id == key));
        }

        // PUT: odata/ShipmentTypes(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ShipmentType> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShipmentType shipmentType = await db.ShipmentTypes.FindAsync(key);
            if (shipmentType == null)
            {
                return NotFound();
            }

            // Put overwrites every property, resetting the ones missing from the body to defaults.
            patch.Put(shipmentType);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ShipmentTypeExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(shipmentType);
        }

        // POST: odata/ShipmentTypes
        public async Task<IHttpActionResult> Post(ShipmentType shipmentType)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Add marks the bound object as new, and any new objects reachable through its
            // navigation properties too, so one request can insert related rows.
            db.ShipmentTypes.Add(shipmentType);
            await db.SaveChangesAsync();

            // The key generated on save is already set on the entity, so the response carries it.
            return Created(shipmentType);
        }

        // PATCH: odata/ShipmentTypes(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ShipmentType> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShipmentType shipmentType = await db.ShipmentTypes.FindAsync(key);
            if (shipmentType == null)
            {
                return NotFound();
            }

            // Patch copies only the properties sent in the request, so the others keep their
            // stored values.
            patch.Patch(shipmentType);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ShipmentTypeExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(shipmentType);
        }

        // DELETE: odata/ShipmentTypes(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            ShipmentType shipmentType = await db.ShipmentTypes.FindAsync(key);
            if (shipmentType == null)
            {
                return NotFound();
            }

            db.ShipmentTypes.Remove(shipmentType);
            await db.SaveChangesAsync();

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        // GET: odata/ShipmentTypes(5)/Shipments
        [EnableQuery]
        public IQueryable<Shipment> GetShipments([FromODataUri] int key)
        {
            // With an unknown key, Where matches nothing and SelectMany yields an empty collection
            // rather than 404.
            return db.ShipmentTypes.Where(m => m.Id == key).SelectMany(m => m.Shipments);
        }

        // GET: odata/ShipmentTypes(5)/ShipmentTypeMetadataStrings
        [EnableQuery]
        public IQueryable<ShipmentTypeMetadataString> GetShipmentTypeMetadataStrings([FromODataUri] int key)
        {
            return db.ShipmentTypes.Where(m => m.Id == key).SelectMany(m => m.ShipmentTypeMetadataStrings);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ShipmentTypeExists(int key)
        {
            // Queries the database directly, not the context's tracked entities, so the answer
            // reflects deletes made elsewhere.
            return db.ShipmentTypes.Count(e => e.Id == key) > 0;
        }
    }
}
