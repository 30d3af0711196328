/*
 * Exposes Magento category mappings as an OData entity set with reads, create, full and partial
 * update, delete, and a read of each mapping's Category. Reads of the collection, creation and
 * partial updates go through MagentoCategoryMappingDTO with AutoMapper. Single reads and Put
 * return or alter the entity itself. One context per controller instance is shared by all these
 * actions and disposed with the controller.
 */
using System;
using System.Data;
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
    public class MagentoCategoryMappingsController : ODataController
    {
        /// <summary>
        /// The shared context for this controller's lifetime; every read and save goes through it.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        /// <summary>
        /// The DTO projection stays an IQueryable, so the request's $filter, $orderby and paging
        /// are applied before any row is read.
        /// </summary>
        [EnableQuery]
        public IQueryable<MagentoCategoryMappingDTO> GetMagentoCategoryMappings()
        {
            return db.MagentoCategoryMappings.ProjectTo<MagentoCategoryMappingDTO>();
        }

        [EnableQuery]
        public SingleResult<MagentoCategoryMapping> GetMagentoCategoryMapping([FromODataUri] int key)
        {
            return SingleResult.Create(db.MagentoCategoryMappings.Where(magentoCategoryMapping => magentoCategoryMapping.Id == key));
        }

        /// <summary>
        /// Delta.Put replaces all values of the found row, so any property missing from the body is
        /// reset to its default. Validation runs first, so an invalid body returns 400 without a
        /// database read.
        /// </summary>
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<MagentoCategoryMapping> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            MagentoCategoryMapping magentoCategoryMapping = await db.MagentoCategoryMappings.FindAsync(key);
            if (magentoCategoryMapping == null)
            {
                return NotFound();
            }

            patch.Put(magentoCategoryMapping);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // After a failed save, the row's existence decides between a 404 and rethrowing
                // the conflict.
                if (!MagentoCategoryMappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(magentoCategoryMapping);
        }

        public async Task<IHttpActionResult> Post(MagentoCategoryMappingDTO magentoCategoryMapping)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The mapped entity gets its database-generated Id only when the save completes.
            // Copying it to the DTO afterwards lets Created return the stored key.
            MagentoCategoryMapping dbMappingValue = Mapper.Map<MagentoCategoryMapping>(magentoCategoryMapping);

            db.MagentoCategoryMappings.Add(dbMappingValue);
            await db.SaveChangesAsync();

            magentoCategoryMapping.Id = dbMappingValue.Id;
            return Created(magentoCategoryMapping);
        }

        /// <summary>
        /// The delta is applied to a DTO copy of the row rather than to the entity. AutoMapper then
        /// writes that DTO back onto the tracked entity. Unchanged DTO fields carry their current
        /// values, so they are written back as they were.
        /// </summary>
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<MagentoCategoryMappingDTO> patch)
        {
            Validate(patch.GetEntity());
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            MagentoCategoryMapping magentoCategoryMapping = await db.MagentoCategoryMappings.FindAsync(key);
            MagentoCategoryMappingDTO m = null;

            if (magentoCategoryMapping == null)
            {
                return NotFound();
            }
            try {

                m = Mapper.Map<MagentoCategoryMappingDTO>(magentoCategoryMapping);
                patch.Patch(m);

                Mapper.Map(m, magentoCategoryMapping);
                // With the state set to Modified, the save issues an UPDATE of all columns, even
                // if the mapping changed no value.
                db.Entry(magentoCategoryMapping).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!MagentoCategoryMappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(magentoCategoryMapping);
        }

        /// <summary>
        /// Finds the row first so a missing key gives 404. Otherwise it removes and saves, then
        /// returns 204.
        /// </summary>
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            MagentoCategoryMapping magentoCategoryMapping = await db.MagentoCategoryMappings.FindAsync(key);
            if (magentoCategoryMapping == null)
            {
                return NotFound();
            }

            db.MagentoCategoryMappings.Remove(magentoCategoryMapping);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Follows the mapping's Category navigation. The result is empty when no mapping has the
        /// key.
        /// </summary>
        [EnableQuery]
        public SingleResult<Category> GetCategory([FromODataUri] int key)
        {
            return SingleResult.Create(db.MagentoCategoryMappings.Where(m => m.Id == key).Select(m => m.Category));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A COUNT query against the table, used only to decide the outcome of a concurrency
        /// failure.
        /// </summary>
        private bool MagentoCategoryMappingExists(int key)
        {
            return db.MagentoCategoryMappings.Count(e => e.Id == key) > 0;
        }
    }
}
