/*
 * Serves the ShopeeCategoryMappings table as an OData entity set, with CRUD actions and a
 * navigation read of each mapping's Category. Listing, POST and PATCH go through
 * ShopeeCategoryMappingDTO, mapped to and from the entity with AutoMapper. Lookup by key and PUT
 * work on the ShopeeCategoryMapping entity. One context per controller carries every action and is
 * disposed along with it.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.OData;
using JallaZo.Models;
using AutoMapper;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class ShopeeCategoryMappingsController : ODataController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/ShopeeCategoryMappings
        [EnableQuery]
        public IQueryable<ShopeeCategoryMappingDTO> GetShopeeCategoryMappings()
        {
            // The DTO projection runs inside the database query, and EnableQuery's options run
            // against DTO properties on top of it.
            return db.ShopeeCategoryMappings.ProjectTo<ShopeeCategoryMappingDTO>();
        }

        // GET: odata/ShopeeCategoryMappings(5)
        [EnableQuery]
        public SingleResult<ShopeeCategoryMapping> GetShopeeCategoryMapping([FromODataUri] int key)
        {
            // The key filter leaves at most one row; when none matches, the response is 404.
            return SingleResult.Create(db.ShopeeCategoryMappings.Where(shopeeCategoryMapping => shopeeCategoryMapping.Id == key));
        }

        // PUT: odata/ShopeeCategoryMappings(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ShopeeCategoryMapping> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShopeeCategoryMapping shopeeCategoryMapping = await db.ShopeeCategoryMappings.FindAsync(key);
            if (shopeeCategoryMapping == null)
            {
                return NotFound();
            }

            // Every property on the loaded entity is overwritten, and properties left out of the
            // body become defaults.
            patch.Put(shopeeCategoryMapping);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // After a concurrency failure, a row that is gone gives 404, while a conflict on a
                // row that still exists is rethrown.
                if (!ShopeeCategoryMappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(shopeeCategoryMapping);
        }

        public async Task<IHttpActionResult> Post(ShopeeCategoryMappingDTO shopeeCategoryMapping)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShopeeCategoryMapping dbMappingValue = Mapper.Map<ShopeeCategoryMapping>(shopeeCategoryMapping);

            db.ShopeeCategoryMappings.Add(dbMappingValue);
            await db.SaveChangesAsync();

            // Set after the save so the 201 body reports the Id the inserted row received.
            shopeeCategoryMapping.Id = dbMappingValue.Id;
            return Created(shopeeCategoryMapping);
        }

        // PATCH: odata/ShopeeCategoryMappings(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ShopeeCategoryMappingDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShopeeCategoryMapping shopeeCategoryMapping = await db.ShopeeCategoryMappings.FindAsync(key);
            ShopeeCategoryMappingDTO m = null;
            if (shopeeCategoryMapping == null)
            {
                return NotFound();
            }

            try
            {
                // The delta cannot be applied to the entity directly because it is typed on the
                // DTO. The entity is mapped to a DTO, the delta sets only the properties in the
                // request, and the DTO is mapped back onto the tracked entity.
                m = Mapper.Map<ShopeeCategoryMappingDTO>(shopeeCategoryMapping);
                patch.Patch(m);
                Mapper.Map(m, shopeeCategoryMapping);

                // Once the entity is marked Modified, the save writes every column of the row.
                db.Entry(shopeeCategoryMapping).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ShopeeCategoryMappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(shopeeCategoryMapping);
        }

        // DELETE: odata/ShopeeCategoryMappings(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            ShopeeCategoryMapping shopeeCategoryMapping = await db.ShopeeCategoryMappings.FindAsync(key);
            if (shopeeCategoryMapping == null)
            {
                return NotFound();
            }

            db.ShopeeCategoryMappings.Remove(shopeeCategoryMapping);
            // The delete reaches the database here, and the action then answers 204 with an empty
            // body.
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/ShopeeCategoryMappings(5)/Category
        [EnableQuery]
        public SingleResult<Category> GetCategory([FromODataUri] int key)
        {
            // The Category is projected inside the query, so the key filter and the navigation are
            // resolved in one query.
            return SingleResult.Create(db.ShopeeCategoryMappings.Where(m => m.Id == key).Select(m => m.Category));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The shared context is disposed only on an explicit dispose, so its connection is
                // not left open after the controller finishes.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ShopeeCategoryMappingExists(int key)
        {
            return db.ShopeeCategoryMappings.Count(e => e.Id == key) > 0;
        }
    }
}
