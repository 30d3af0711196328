/*
 * Exposes ShipmentMetadataString rows as an OData entity set through one Entity Framework context
 * per controller instance. GET actions return unexecuted queries, which EnableQuery combines with
 * the client's query options before they run. Write actions load the row by key, apply the request
 * to it and save. POST and PATCH go through ShipmentMetadataStringDTO with AutoMapper, while PUT
 * applies its delta straight to the entity. A concurrency failure on save becomes 404 if the row
 * is gone and is rethrown otherwise.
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

namespace JallaZo.Controllers
{
    public class ShipmentMetadataStringsController : ODataController
    {
        /// <summary>
        /// Shared by every action on this instance and released only in Dispose.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/ShipmentMetadataStrings1
        [EnableQuery]
        public IQueryable<ShipmentMetadataString> GetShipmentMetadataStrings()
        {
            return db.ShipmentMetadataStrings;
        }

        // GET: odata/ShipmentMetadataStrings1(5)
        [EnableQuery]
        public SingleResult<ShipmentMetadataString> GetShipmentMetadataString([FromODataUri] int key)
        {
            // Wrapping the single-row query in SingleResult lets EnableQuery apply $select and
            // $expand to that one entity instead of to a collection.
            return SingleResult.Create(db.ShipmentMetadataStrings.Where(shipmentMetadataString => shipmentMetadataString.Id == key));
        }

        // PUT: odata/ShipmentMetadataStrings1(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ShipmentMetadataString> patch)
        {
            // Validation runs on the entity built from the request body before any database
            // access, so an invalid body returns 400 without a lookup.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // FindAsync looks among entities the context already tracks first, and queries by
            // primary key only if none matches.
            ShipmentMetadataString shipmentMetadataString = await db.ShipmentMetadataStrings.FindAsync(key);
            if (shipmentMetadataString == null)
            {
                return NotFound();
            }

            // Put sets every property: those in the body get the sent values and the rest go back
            // to their defaults. The loaded entity is tracked, so SaveChanges writes whatever
            // changed.
            patch.Put(shipmentMetadataString);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure can mean the row was deleted after it was loaded; a fresh
                // existence check tells that case apart from a real conflict.
                if (!ShipmentMetadataStringExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(shipmentMetadataString);
        }

        // POST: odata/ShipmentMetadataStrings1
        public async Task<IHttpActionResult> Post(ShipmentMetadataStringDTO shipmentMetadataString)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The DTO is mapped onto a new entity so the database can generate its key on insert.
            var dbShipmentMetadataString = AutoMapper.Mapper.Map<ShipmentMetadataString>(shipmentMetadataString);
            db.ShipmentMetadataStrings.Add(dbShipmentMetadataString);
            await db.SaveChangesAsync();

            // Copies the generated key back, e.g. an insert that receives Id 12 gives the returned
            // DTO Id 12 instead of 0.
            shipmentMetadataString.Id = dbShipmentMetadataString.Id;

            return Created(shipmentMetadataString);
        }

        // PATCH: odata/ShipmentMetadataStrings1(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ShipmentMetadataStringDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShipmentMetadataString m = await db.ShipmentMetadataStrings.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            ShipmentMetadataStringDTO shipmentMetadataStringDto;

            try
            {
                // The stored entity is mapped to a DTO first, so properties absent from the patch
                // keep their stored values when it is mapped back.
                shipmentMetadataStringDto = AutoMapper.Mapper.Map<ShipmentMetadataStringDTO>(m);

                patch.Patch(shipmentMetadataStringDto);

                // Mapping to the original object is neccessary to perform in two steps to update OneToMany and ManyToOne relationships correctly
                AutoMapper.Mapper.Map(shipmentMetadataStringDto, m);

                // Marking the entity Modified flags all its scalar properties, so the update
                // writes every column, not only those change detection noticed.
                db.Entry(m).State = System.Data.Entity.EntityState.Modified;

                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ShipmentMetadataStringExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }
            
            // The response body is the patched DTO, not the entity.
            return Updated(shipmentMetadataStringDto);
        }

        // DELETE: odata/ShipmentMetadataStrings1(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            ShipmentMetadataString shipmentMetadataString = await db.ShipmentMetadataStrings.FindAsync(key);
            if (shipmentMetadataString == null)
            {
                return NotFound();
            }

            db.ShipmentMetadataStrings.Remove(shipmentMetadataString);
            await db.SaveChangesAsync();

            return StatusCode(System.Net.HttpStatusCode.NoContent);
        }

        // GET: odata/ShipmentMetadataStrings1(5)/Shipment
        [EnableQuery]
        public SingleResult<Shipment> GetShipment([FromODataUri] int key)
        {
            return SingleResult.Create(db.ShipmentMetadataStrings.Where(m => m.Id == key).Select(m => m.Shipment));
        }

        // GET: odata/ShipmentMetadataStrings1(5)/ShipmentTypeMetadataString
        [EnableQuery]
        public SingleResult<ShipmentTypeMetadataString> GetShipmentTypeMetadataString([FromODataUri] int key)
        {
            return SingleResult.Create(db.ShipmentMetadataStrings.Where(m => m.Id == key).Select(m => m.ShipmentTypeMetadataString));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ShipmentMetadataStringExists(int key)
        {
            // Count runs against the database, not the context's cache, so it shows the stored
            // state after a failed save.
            return db.ShipmentMetadataStrings.Count(e => e.Id == key) > 0;
        }
    }
}
