/*
 * Exposes ShopeeMappingValueSets as an OData entity set backed by one Entity Framework context
 * tied to the controller's lifetime. The list endpoint projects rows to ShopeeMappingValueSetDTO.
 * The by-key read, the MappingValueSet navigation and the PUT and PATCH responses use the entity
 * type. Each write finds the row, changes it and saves. A concurrency exception yields 404 if
 * ShopeeMappingValueSetExists finds no row and is rethrown if it does.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.OData;
using System.Web.Http.OData.Routing;
using JallaZo.Models;
using System.IO;
using AutoMapper;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class ShopeeMappingValueSetsController : ODataController
    {
        /// <summary>
        /// The context is created per controller instance, so each request works on its own change
        /// tracker, and Dispose below releases it.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/ShopeeMappingValueSets
        [EnableQuery]
        public IQueryable<ShopeeMappingValueSetDTO> GetShopeeMappingValueSets()
        {
            return db.ShopeeMappingValueSets.ProjectTo<ShopeeMappingValueSetDTO>();
        }

        // GET: odata/ShopeeMappingValueSets(5)
        [EnableQuery]
        public SingleResult<ShopeeMappingValueSet> GetShopeeMappingValueSet([FromODataUri] int key)
        {
            return SingleResult.Create(db.ShopeeMappingValueSets.Where(shopeeMappingValueSet => shopeeMappingValueSet.Id == key));
        }

        // PUT: odata/ShopeeMappingValueSets(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ShopeeMappingValueSet> patch)
        {
            // Without this call, ModelState would hold only binding errors and not the validation
            // result of the delta's entity.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShopeeMappingValueSet shopeeMappingValueSet = await db.ShopeeMappingValueSets.FindAsync(key);
            if (shopeeMappingValueSet == null)
            {
                return NotFound();
            }

            // Every property of the delta is written onto the found entity, so a PUT that omits a
            // field clears it to its default.
            patch.Put(shopeeMappingValueSet);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // Existence is checked again only after a failed save, which tells a deleted row
                // (404) apart from a real conflict (rethrown).
                if (!ShopeeMappingValueSetExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(shopeeMappingValueSet);
        }

        // POST: odata/ShopeeMappingValueSets
        public async Task<IHttpActionResult> Post(ShopeeMappingValueSetDTO shopeeMappingValueSet)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // AutoMapper builds the new entity from the DTO, and SaveChangesAsync then sets its
            // key, which is copied back so the Created body carries it.
            var dbShopeeMappingValueSet = Mapper.Map<ShopeeMappingValueSet>(shopeeMappingValueSet);
            db.ShopeeMappingValueSets.Add(dbShopeeMappingValueSet);
            await db.SaveChangesAsync();
            //adding id of object..
            shopeeMappingValueSet.Id = dbShopeeMappingValueSet.Id;
            return Created(shopeeMappingValueSet);
        }

        // PATCH: odata/ShopeeMappingValueSets(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ShopeeMappingValueSetDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShopeeMappingValueSet shopeeMappingValueSet = await db.ShopeeMappingValueSets.FindAsync(key);
            ShopeeMappingValueSetDTO m = null;
            if (shopeeMappingValueSet == null)
            {
                return NotFound();
            }
            try
            {
                // The stored entity is first mapped to a DTO so the delta can be applied to the
                // type the client sent. Fields absent from the request keep their stored values
                // when the DTO is mapped back.
                m = Mapper.Map<ShopeeMappingValueSetDTO>(shopeeMappingValueSet);
                patch.Patch(m);

                Mapper.Map(m, shopeeMappingValueSet);
                // Setting the state to Modified puts all columns into the UPDATE, not only those
                // AutoMapper changed.
                db.Entry(shopeeMappingValueSet).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ShopeeMappingValueSetExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(shopeeMappingValueSet);
        }

        // DELETE: odata/ShopeeMappingValueSets(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            ShopeeMappingValueSet m = await db.ShopeeMappingValueSets.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            db.ShopeeMappingValueSets.Remove(m);
            // The row is removed only when FindAsync found it, so a second DELETE of the same key
            // returns 404 instead of failing.
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/ShopeeMappingValueSets(5)/MappingValueSet
        [EnableQuery]
        public SingleResult<MappingValueSet> GetMappingValueSet([FromODataUri] int key)
        {
            // This follows the MappingValueSet navigation from the matching row, and EnableQuery
            // applies the request's options to that related entity.
            return SingleResult.Create(db.ShopeeMappingValueSets.Where(m => m.Id == key).Select(m => m.MappingValueSet));
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ShopeeMappingValueSetExists(int key)
        {
            return db.ShopeeMappingValueSets.Count(e => e.Id == key) > 0;
        }
	}
}
