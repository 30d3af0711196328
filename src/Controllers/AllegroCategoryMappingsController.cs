/*
 * Serves the AllegroCategoryMappings table over OData with CRUD actions and navigation from a
 * mapping to its Category. Collection queries and POST and PATCH bodies use
 * AllegroCategoryMappingDTO. Single reads, PUT and the PATCH response use the
 * AllegroCategoryMapping entity. AutoMapper converts between the two types in both directions. A
 * single context field serves every action and is disposed with the controller.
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
    public class AllegroCategoryMappingsController : ODataController
    {
        /// <summary>
        /// This context is shared by all actions of this controller instance, and the same context
        /// is used for the concurrency check.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/AllegroCategoryMappings
        [EnableQuery]
        public IQueryable<AllegroCategoryMappingDTO> GetAllegroCategoryMappings()
        {
            return db.AllegroCategoryMappings.ProjectTo<AllegroCategoryMappingDTO>();
        }

        // GET: odata/AllegroCategoryMappings(5)
        [EnableQuery]
        public SingleResult<AllegroCategoryMapping> GetAllegroCategoryMapping([FromODataUri] int key)
        {
            // If no row has this key, the query comes back empty and the response is 404.
            return SingleResult.Create(db.AllegroCategoryMappings.Where(allegroCategoryMapping => allegroCategoryMapping.Id == key));
        }

        // PUT: odata/AllegroCategoryMappings(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<AllegroCategoryMapping> patch)
        {
            // The body is validated before the row is loaded, so invalid input returns 400 without
            // touching the database.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryMapping allegroCategoryMapping = await db.AllegroCategoryMappings.FindAsync(key);
            if (allegroCategoryMapping == null)
            {
                return NotFound();
            }

            // Put replaces every property, including ones the client omitted, which fall back to
            // their type defaults; the save then writes those values.
            patch.Put(allegroCategoryMapping);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!AllegroCategoryMappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroCategoryMapping);
        }

        public async Task<IHttpActionResult> Post(AllegroCategoryMappingDTO allegroCategoryMapping)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Only the mapped entity is added to the context; the incoming DTO stays untracked and
            // is reused for the response.
            AllegroCategoryMapping dbMappingValue = Mapper.Map<AllegroCategoryMapping>(allegroCategoryMapping);

            db.AllegroCategoryMappings.Add(dbMappingValue);
            await db.SaveChangesAsync();

            // Copied after the save so the 201 body carries the key the new row received.
            allegroCategoryMapping.Id = dbMappingValue.Id;
            return Created(allegroCategoryMapping);
        }

        // PATCH: odata/AllegroCategoryMappings(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<AllegroCategoryMappingDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryMapping allegroCategoryMapping = await db.AllegroCategoryMappings.FindAsync(key);
            AllegroCategoryMappingDTO m = null;
            if (allegroCategoryMapping == null)
            {
                return NotFound();
            }

            try
            {
                // The entity is mapped to a DTO, the delta sets only the sent properties on it,
                // and the merged DTO is mapped back onto the entity. The delta is typed on the
                // DTO, so only DTO properties can be patched.
                m = Mapper.Map<AllegroCategoryMappingDTO>(allegroCategoryMapping);
                patch.Patch(m);
                Mapper.Map(m, allegroCategoryMapping);

                // Setting the state to Modified makes SaveChangesAsync update every mapped column
                // of the row, not only the ones that changed.
                db.Entry(allegroCategoryMapping).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!AllegroCategoryMappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroCategoryMapping);
        }

        // DELETE: odata/AllegroCategoryMappings(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            AllegroCategoryMapping allegroCategoryMapping = await db.AllegroCategoryMappings.FindAsync(key);
            if (allegroCategoryMapping == null)
            {
                return NotFound();
            }

            // Remove only marks the entity; the row is deleted when SaveChangesAsync runs, and
            // success answers 204 with no body.
            db.AllegroCategoryMappings.Remove(allegroCategoryMapping);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/AllegroCategoryMappings(5)/Category
        [EnableQuery]
        public SingleResult<Category> GetCategory([FromODataUri] int key)
        {
            // The navigation is selected inside the query, so the Category is loaded from the
            // database in the same query as the mapping.
            return SingleResult.Create(db.AllegroCategoryMappings.Where(m => m.Id == key).Select(m => m.Category));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool AllegroCategoryMappingExists(int key)
        {
            return db.AllegroCategoryMappings.Count(e => e.Id == key) > 0;
        }
    }
}
