/*
 * Exposes AllegroMappingValueSet rows as an OData entity set, all actions sharing one Entity
 * Framework context that Dispose releases. The list read and POST go through AutoMapper DTOs,
 * while the single-item and navigation reads return entities. PUT applies a Delta of the entity
 * straight onto the tracked row; PATCH and MERGE apply a Delta of the DTO to a copy mapped from
 * the row and map it back. An update conflict becomes 404 when the row is gone and is rethrown
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.OData;
using System.Web.Http.OData.Routing;
using JallaZo.Models;
using AutoMapper;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class AllegroMappingValueSetsController : ODataController
    {
        /// <summary>
        /// Created with the controller and used by every action, so entities loaded in one request
        /// stay tracked until Dispose.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/AllegroMappingValueSets
        [EnableQuery]
        public IQueryable<AllegroMappingValueSetDTO> GetAllegroMappingValueSets()
        {
            // ProjectTo turns the configured map into a Select expression, so the result stays an
            // IQueryable and the query options EnableQuery applies run in the database.
            return db.AllegroMappingValueSets.ProjectTo<AllegroMappingValueSetDTO>();
        }

        // GET: odata/AllegroMappingValueSets(5)
        [EnableQuery]
        public SingleResult<AllegroMappingValueSet> GetAllegroMappingValueSet([FromODataUri] int key)
        {
            // The element type here is the entity, not the DTO; SingleResult lets EnableQuery
            // apply $select and $expand to the one-row query.
            return SingleResult.Create(db.AllegroMappingValueSets.Where(allegroMappingValueSet => allegroMappingValueSet.Id == key));
        }

        // PUT: odata/AllegroMappingValueSets(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<AllegroMappingValueSet> patch)
        {
            // GetEntity returns the object the Delta wrote the request values into; any attribute
            // errors are added to ModelState, checked next.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // FindAsync returns an instance the context already tracks, otherwise it loads and
            // tracks the row.
            AllegroMappingValueSet allegroMappingValueSet = await db.AllegroMappingValueSets.FindAsync(key);
            if (allegroMappingValueSet == null)
            {
                return NotFound();
            }

            // Put copies every property onto the tracked row, so properties absent from the
            // request are reset to their defaults instead of keeping stored values.
            patch.Put(allegroMappingValueSet);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // The save matched no row; if the key is gone the row was deleted meanwhile and
                // the client gets 404, any other cause is rethrown.
                if (!AllegroMappingValueSetExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroMappingValueSet);
        }

        // POST: odata/AllegroMappingValueSets
        public async Task<IHttpActionResult> Post(AllegroMappingValueSetDTO allegroMappingValueSet)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var dbAllegroMappingValueSet = Mapper.Map<AllegroMappingValueSet>(allegroMappingValueSet);
            db.AllegroMappingValueSets.Add(dbAllegroMappingValueSet);
            await db.SaveChangesAsync();

            // The entity holds the key EF set during the save; copying it lets Created return the
            // stored key.
            allegroMappingValueSet.Id = dbAllegroMappingValueSet.Id;

            return Created(allegroMappingValueSet);
        }

        // PATCH: odata/AllegroMappingValueSets(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<AllegroMappingValueSetDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroMappingValueSet allegroMappingValueSet = await db.AllegroMappingValueSets.FindAsync(key);
            if (allegroMappingValueSet == null)
            {
                return NotFound();
            }

            try
            {
                // Patch touches only the properties the client sent, so they are applied to a DTO
                // filled from the current row and the rest keep their stored values when mapped
                // back.
                var dtoAllegroMappingValueSet = Mapper.Map<AllegroMappingValueSetDTO>(allegroMappingValueSet);
                patch.Patch(dtoAllegroMappingValueSet);

                Mapper.Map(dtoAllegroMappingValueSet, allegroMappingValueSet);

                // Marking the entry Modified makes the UPDATE write every mapped column, not only
                // those change tracking detected.
                db.Entry(allegroMappingValueSet).State = EntityState.Modified;

                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!AllegroMappingValueSetExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroMappingValueSet);
        }

        // DELETE: odata/AllegroMappingValueSets(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {   
          AllegroMappingValueSet allegroMappingValueSet = await db.AllegroMappingValueSets.FindAsync(key);
            if (allegroMappingValueSet == null)
            {
                return NotFound();
            }

            db.AllegroMappingValueSets.Remove(allegroMappingValueSet);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/AllegroMappingValueSets(5)/MappingValueSet
        [EnableQuery]
        public SingleResult<MappingValueSet> GetMappingValueSet([FromODataUri] int key)
        {
            return SingleResult.Create(db.AllegroMappingValueSets.Where(m => m.Id == key).Select(m => m.MappingValueSet));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool AllegroMappingValueSetExists(int key)
        {
            // Queries the database count each time rather than the context's tracked entities.
            return db.AllegroMappingValueSets.Count(e => e.Id == key) > 0;
        }
    }
}
