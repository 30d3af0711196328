/*
 * Exposes Magento attribute sets as an OData entity set with list and single reads, create, full
 * and partial update, and delete. List reads, Post and Patch pass through MagentoAttributeSetDTO
 * via AutoMapper, while the single read and Put use the entity type. All actions share one context
 * that lives as long as the controller.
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
    public class MagentoAttributeSetsController : ODataController
    {
        /// <summary>
        /// One context per controller instance; Dispose releases it together with its tracked
        /// entities.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        /// <summary>
        /// The projection is built into the query, so EnableQuery's filtering and paging run
        /// against DTO columns.
        /// </summary>
        [EnableQuery]
        public IQueryable<MagentoAttributeSetDTO> GetMagentoAttributeSets()
        {
            return db.MagentoAttributeSets.ProjectTo<MagentoAttributeSetDTO>();
        }

        [EnableQuery]
        public SingleResult<MagentoAttributeSet> GetMagentoAttributeSet([FromODataUri] int key)
        {
            return SingleResult.Create(db.MagentoAttributeSets.Where(magentoAttributeSet => magentoAttributeSet.Id == key));
        }

        /// <summary>
        /// Put resets every property not present in the body to its default before saving. No
        /// Modified flag is needed, because the row is already tracked from FindAsync.
        /// </summary>
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<MagentoAttributeSet> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            MagentoAttributeSet magentoAttributeSet = await db.MagentoAttributeSets.FindAsync(key);
            if (magentoAttributeSet == null)
            {
                return NotFound();
            }

            patch.Put(magentoAttributeSet);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // The key is re-checked after a conflict: 404 if the row has been deleted,
                // otherwise the exception propagates.
                if (!MagentoAttributeSetExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(magentoAttributeSet);
        }

        public async Task<IHttpActionResult> Post(MagentoAttributeSetDTO magentoAttributeSet)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            MagentoAttributeSet dbValue = Mapper.Map<MagentoAttributeSet>(magentoAttributeSet);

            db.MagentoAttributeSets.Add(dbValue);
            await db.SaveChangesAsync();
            // The Id exists only after the insert is saved, so it is copied back to the DTO here
            // for the Created response.
            magentoAttributeSet.Id = dbValue.Id;
            return Created(magentoAttributeSet);
        }

        /// <summary>
        /// Partial update through the DTO: the entity is mapped out, patched, and mapped back onto
        /// the same tracked object. Mapper exceptions escape, since only concurrency failures are
        /// caught.
        /// </summary>
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<MagentoAttributeSetDTO> patch)
        {
            Validate(patch.GetEntity());
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            MagentoAttributeSet magentoAttributeSet = await db.MagentoAttributeSets.FindAsync(key);
            MagentoAttributeSetDTO magentoAttributeSetDTO = null;

            if (magentoAttributeSet == null)
            {
                return NotFound();
            }
            try { 
                magentoAttributeSetDTO = Mapper.Map<MagentoAttributeSetDTO>(magentoAttributeSet);
                patch.Patch(magentoAttributeSetDTO);

                Mapper.Map(magentoAttributeSetDTO, magentoAttributeSet);
                // Forces every column into the UPDATE statement, not only the ones change tracking
                // detected.
                db.Entry(magentoAttributeSet).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!MagentoAttributeSetExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(magentoAttributeSet);
        }

        /// <summary>
        /// Delete: 404 if the key is absent; otherwise the row is removed and 204 is returned with
        /// no body.
        /// </summary>
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            MagentoAttributeSet magentoAttributeSet = await db.MagentoAttributeSets.FindAsync(key);
            if (magentoAttributeSet == null)
            {
                return NotFound();
            }

            db.MagentoAttributeSets.Remove(magentoAttributeSet);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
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
        /// A COUNT query, so the answer comes from the database rather than this context's cache.
        /// </summary>
        private bool MagentoAttributeSetExists(int key)
        {
            return db.MagentoAttributeSets.Count(e => e.Id == key) > 0;
        }
    }
}
