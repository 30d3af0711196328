/*
 * Serves the attribute-set mapping rows of the Entity Framework context as an OData entity set,
 * with list and single reads, create, full and partial update, delete, and reads of each mapping's
 * Category and MagentoAttributeSet. The list read, Post and Patch work through
 * MagentoAttributeSetMappingDTO and AutoMapper. The single read, Put and the navigation reads use
 * the entity directly. One context per controller instance carries every action's change tracking
 * and is disposed with the controller.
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
    public class MagentoAttributeSetMappingsController : ODataController
    {
        /// <summary>
        /// Every action of this controller instance shares this context and its change tracker;
        /// Dispose releases it.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        /// <summary>
        /// ProjectTo adds a Select to the query, so nothing is loaded until EnableQuery has applied
        /// the request's query options and the result is enumerated.
        /// </summary>
        [EnableQuery]
        public IQueryable<MagentoAttributeSetMappingDTO> GetMagentoAttributeSetMappings()
        {
            return db.MagentoAttributeSetMappings.ProjectTo<MagentoAttributeSetMappingDTO>();
        }

        [EnableQuery]
        public SingleResult<MagentoAttributeSetMapping> GetMagentoAttributeSetMapping([FromODataUri] int key)
        {
            return SingleResult.Create(db.MagentoAttributeSetMappings.Where(magentoAttributeSetMapping => magentoAttributeSetMapping.Id == key));
        }

        /// <summary>
        /// Delta.Put overwrites every property of the tracked row, and properties the body left out
        /// fall back to their defaults. Change tracking alone then finds the edits to save.
        /// </summary>
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<MagentoAttributeSetMapping> patch)
        {
            // Validation failures land in ModelState, and the check below turns them into a 400
            // before the database is touched.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            MagentoAttributeSetMapping magentoAttributeSetMapping = await db.MagentoAttributeSetMappings.FindAsync(key);
            if (magentoAttributeSetMapping == null)
            {
                return NotFound();
            }

            patch.Put(magentoAttributeSetMapping);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure becomes 404 only if the row no longer exists. Any other
                // conflict is rethrown.
                if (!MagentoAttributeSetMappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(magentoAttributeSetMapping);
        }

        public async Task<IHttpActionResult> Post(MagentoAttributeSetMappingDTO magentoAttributeSetMapping)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The database generates the key, so the Id is read back onto the DTO only after
            // SaveChangesAsync. That lets the Created response carry it.
            MagentoAttributeSetMapping dbMagentoAttributeSetMapping = Mapper.Map<MagentoAttributeSetMapping>(magentoAttributeSetMapping);

            db.MagentoAttributeSetMappings.Add(dbMagentoAttributeSetMapping);
            await db.SaveChangesAsync();
            magentoAttributeSetMapping.Id = dbMagentoAttributeSetMapping.Id;

            return Created(magentoAttributeSetMapping);
        }

        /// <summary>
        /// The tracked row is mapped to a DTO, the delta sets only the properties present in the
        /// request, and AutoMapper copies the DTO back onto the same tracked instance.
        /// </summary>
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<MagentoAttributeSetMappingDTO> patch)
        {
            Validate(patch.GetEntity());
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            MagentoAttributeSetMapping magentoAttributeSetMapping = await db.MagentoAttributeSetMappings.FindAsync(key);
            MagentoAttributeSetMappingDTO magentoAttributeSetMappingDTO = null;
            

            if (magentoAttributeSetMapping == null)
            {
                return NotFound();
            }
            try {
                magentoAttributeSetMappingDTO = Mapper.Map<MagentoAttributeSetMappingDTO>(magentoAttributeSetMapping);
                patch.Patch(magentoAttributeSetMappingDTO);

                Mapper.Map(magentoAttributeSetMappingDTO, magentoAttributeSetMapping);
                // Setting Modified makes the save write every column, whether or not change
                // tracking saw it change.
                db.Entry(magentoAttributeSetMapping).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!MagentoAttributeSetMappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(magentoAttributeSetMapping);
        }

        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            MagentoAttributeSetMapping magentoAttributeSetMapping = await db.MagentoAttributeSetMappings.FindAsync(key);
            if (magentoAttributeSetMapping == null)
            {
                return NotFound();
            }

            db.MagentoAttributeSetMappings.Remove(magentoAttributeSetMapping);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Navigation read: selects the Category of the mapping with this key. It is empty when no
        /// mapping has that key.
        /// </summary>
        [EnableQuery]
        public SingleResult<Category> GetCategory([FromODataUri] int key)
        {
            return SingleResult.Create(db.MagentoAttributeSetMappings.Where(m => m.Id == key).Select(m => m.Category));
        }

        [EnableQuery]
        public SingleResult<MagentoAttributeSet> GetMagentoAttributeSet([FromODataUri] int key)
        {
            // Same pattern as GetCategory, but it follows the MagentoAttributeSet navigation.
            return SingleResult.Create(db.MagentoAttributeSetMappings.Where(m => m.Id == key).Select(m => m.MagentoAttributeSet));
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
        /// This issues a COUNT against the database, so it reflects deletions that other contexts
        /// made after this one loaded the row.
        /// </summary>
        private bool MagentoAttributeSetMappingExists(int key)
        {
            return db.MagentoAttributeSetMappings.Count(e => e.Id == key) > 0;
        }
        
    }
}
