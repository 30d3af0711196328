/*
 * Serves Shipment over OData. GET actions return queries that EnableQuery runs with the client's
 * options, including navigation reads for orders, shipment type and metadata rows. POST and PATCH
 * go through ShipmentDTO with AutoMapper, while PUT applies its delta straight to the entity.
 * PATCH also logs any failure that is not a concurrency conflict and answers 500. The Entity
 * Framework context belongs to the controller instance and is released in Dispose.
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
    public class ShipmentsController : ODataController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();
        /// <summary>
        /// Used only by Patch to record unexpected failures.
        /// </summary>
        private NLog.Logger logger = NLog.LogManager.GetLogger("ShipmentsController");

        // GET: odata/Shipments
        [EnableQuery]
        public IQueryable<Shipment> GetShipments()
        {
            return db.Shipments;
        }

        // GET: odata/Shipments(5)
        [EnableQuery]
        public SingleResult<Shipment> GetShipment([FromODataUri] int key)
        {
            // SingleResult lets EnableQuery apply $select and $expand to the one matching row.
            return SingleResult.Create(db.Shipments.Where(shipment => shipment.Id == key));
        }

        // PUT: odata/Shipments(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<Shipment> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            Shipment shipment = await db.Shipments.FindAsync(key);
            if (shipment == null)
            {
                return NotFound();
            }

            // Put sets every property, and those missing from the body go back to their defaults.
            patch.Put(shipment);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure on a row that no longer exists is answered 404; if the row
                // still exists, the conflict is rethrown.
                if (!ShipmentExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(shipment);
        }

        // POST: odata/Shipments
        public async Task<IHttpActionResult> Post(ShipmentDTO shipment)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The DTO is mapped onto a new entity, so only mapped members reach the database.
            var dbShipment = AutoMapper.Mapper.Map<Shipment>(shipment);
            db.Shipments.Add(dbShipment);
            await db.SaveChangesAsync();

            // Without this copy the returned DTO would keep whatever Id the client sent, e.g. 0,
            // instead of the generated key.
            shipment.Id = dbShipment.Id;

            return Created(shipment);
        }

        // PATCH: odata/Shipments(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ShipmentDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            Shipment m = await db.Shipments.FindAsync(key);

            if (m == null)
            {
                return NotFound();
            }

            ShipmentDTO shipmentDto;

            try
            {
                // Starting from the stored values means properties absent from the patch are
                // preserved when the DTO is mapped back.
                shipmentDto = AutoMapper.Mapper.Map<ShipmentDTO>(m);

                patch.Patch(shipmentDto);

                // Mapping to the original object is neccessary to perform in two steps to update OneToMany and ManyToOne relationships correctly
                AutoMapper.Mapper.Map(shipmentDto, m);

                // Forces an update of every scalar column, whether or not change detection saw a
                // difference.
                db.Entry(m).State = System.Data.Entity.EntityState.Modified;

                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ShipmentExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }
            catch(Exception ex)
            {
                // The full exception text goes only to the log; the client receives a bare 500
                // with no body.
                logger.Error(ex, ex.ToString());
                return StatusCode(System.Net.HttpStatusCode.InternalServerError);
            }

            // Returns the DTO after the patch was applied, not the entity.
            return Updated(shipmentDto);
        }

        // DELETE: odata/Shipments(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            Shipment shipment = await db.Shipments.FindAsync(key);
            if (shipment == null)
            {
                return NotFound();
            }

            db.Shipments.Remove(shipment);
            // Remove deletes only this row, and the response has no body.
            await db.SaveChangesAsync();

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        // GET: odata/Shipments(5)/Orders
        [EnableQuery]
        public IQueryable<Order> GetOrders([FromODataUri] int key)
        {
            // An unknown key gives an empty collection, not 404.
            return db.Shipments.Where(m => m.Id == key).SelectMany(m => m.Orders);
        }

        // GET: odata/Shipments(5)/ShipmentType
        [EnableQuery]
        public SingleResult<ShipmentType> GetShipmentType([FromODataUri] int key)
        {
            // Select on the navigation property gives a null result when the shipment has no type,
            // and an empty query for an unknown key.
            return SingleResult.Create(db.Shipments.Where(m => m.Id == key).Select(m => m.ShipmentType));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ShipmentExists(int key)
        {
            // Runs a COUNT query against the database, so it does not depend on what the context
            // has cached.
            return db.Shipments.Count(e => e.Id == key) > 0;
        }

        // GET: odata/Shipments(5)/ShipmentMetadataStrings
        [EnableQuery]
        public IQueryable<ShipmentMetadataString> GetShipmentMetadataStrings([FromODataUri] int key)
        {
            // Like the other collection navigation reads, this is composed by EnableQuery before
            // it runs.
            return db.Shipments.Where(m => m.Id == key).SelectMany(m => m.ShipmentMetadataStrings);
        }

        // GET: odata/Shipments(5)/ShipmentMetadataInts
        [EnableQuery]
        public IQueryable<ShipmentMetadataInt> GetShipmentMetadataInts([FromODataUri] int key)
        {
            return db.Shipments.Where(m => m.Id == key).SelectMany(m => m.ShipmentMetadataInts);
        }
    }
}
