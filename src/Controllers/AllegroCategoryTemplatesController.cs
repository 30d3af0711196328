/*
 * Offers CRUD over the AllegroCategoryTemplates table as an OData endpoint. Reading the collection
 * returns an AutoMapper projection to DTOs that stays a database query. Reading by key, PUT, and
 * the PATCH response return the entity. Creation and partial update convert between DTO and
 * entity: POST maps the incoming DTO to a new row, and PATCH round-trips the stored row through a
 * DTO so that only the sent properties change. The controller owns one context for its lifetime
 * and disposes it on teardown.
 */
using System;
using System.Collections.Generic;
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
using AutoMapper;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class AllegroCategoryTemplatesController : ODataController
    {
        /// <summary>
        /// The only context in the controller. Lookups, edits and saves in one action all use it,
        /// so change tracking spans the whole action.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/AllegroCategoryTemplates
        [EnableQuery]
        public IQueryable<AllegroCategoryTemplateDTO> GetAllegroCategoryTemplates()
        {
            // Because ProjectTo returns a query, the OData options added by EnableQuery are
            // applied in SQL against the projected DTO columns.
            return db.AllegroCategoryTemplates.ProjectTo<AllegroCategoryTemplateDTO>();
        }

        // GET: odata/AllegroCategoryTemplates(5)
        [EnableQuery]
        public SingleResult<AllegroCategoryTemplate> GetAllegroCategoryTemplate([FromODataUri] int key)
        {
            // A key-filtered query wrapped as a single result, so EnableQuery can still reshape it
            // with $select or $expand.
            return SingleResult.Create(db.AllegroCategoryTemplates.Where(allegroCategoryTemplate => allegroCategoryTemplate.Id == key));
        }

        // PUT: odata/AllegroCategoryTemplates(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<AllegroCategoryTemplate> patch)
        {
            // Checks the delta's underlying object against its validation attributes and records
            // failures in ModelState.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryTemplate allegroCategoryTemplate = await db.AllegroCategoryTemplates.FindAsync(key);
            if (allegroCategoryTemplate == null)
            {
                return NotFound();
            }

            // Every updatable property of the tracked row is set from the delta, whether or not
            // the request sent it.
            patch.Put(allegroCategoryTemplate);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // Distinguishes a row deleted in the meantime, which yields 404, from any other
                // concurrency conflict, which is rethrown.
                if (!AllegroCategoryTemplateExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroCategoryTemplate);
        }

        // POST: odata/AllegroCategoryTemplates
        public async Task<IHttpActionResult> Post(AllegroCategoryTemplateDTO allegroCategoryTemplate)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // !dodanie odpowiedniego mapowania DTO do encji z bazy
            AllegroCategoryTemplate dbAllegroCategoryTemplate = Mapper.Map<AllegroCategoryTemplate>(allegroCategoryTemplate);

            db.AllegroCategoryTemplates.Add(dbAllegroCategoryTemplate);
            // Saving inserts the mapped row and leaves its stored key on the entity, which the
            // next line copies back.
            await db.SaveChangesAsync();

            // !ustawienie odpowiedniego klucza głównego w DTO (umożliwi to w kontrolerze WebApi podczas zapisu pobranie IDka nowo utworzonej encji)
            allegroCategoryTemplate.Id = dbAllegroCategoryTemplate.Id;

            return Created(allegroCategoryTemplate);
        }

        // PATCH: odata/AllegroCategoryTemplates(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<AllegroCategoryTemplateDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryTemplate allegroCategoryTemplate = await db.AllegroCategoryTemplates.FindAsync(key);
            AllegroCategoryTemplateDTO allegroCategoryTemplateDTO = null;
            if (allegroCategoryTemplate == null)
            {
                return NotFound();
            }
		
            try
            {
                // Starting from the stored values means that, when the DTO is mapped back,
                // properties the client did not send are rewritten with what they already held.
                allegroCategoryTemplateDTO = Mapper.Map<AllegroCategoryTemplateDTO>(allegroCategoryTemplate);
                patch.Patch(allegroCategoryTemplateDTO);
                // Updates the tracked instance in place instead of mapping to a new one.
                Mapper.Map(allegroCategoryTemplateDTO, allegroCategoryTemplate);
                // Flags the whole entity as changed, so the UPDATE includes every mapped column.
                db.Entry(allegroCategoryTemplate).State = System.Data.Entity.EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!AllegroCategoryTemplateExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The client receives the entity, not the DTO the delta was applied to.
            return Updated(allegroCategoryTemplate);
        }

        // DELETE: odata/AllegroCategoryTemplates(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            AllegroCategoryTemplate allegroCategoryTemplate = await db.AllegroCategoryTemplates.FindAsync(key);
            if (allegroCategoryTemplate == null)
            {
                return NotFound();
            }

            db.AllegroCategoryTemplates.Remove(allegroCategoryTemplate);
            // The row is deleted when the context saves. A successful delete returns 204 without a
            // body.
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the context together with the controller ends its tracking and
                // releases its resources.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool AllegroCategoryTemplateExists(int key)
        {
            // A fresh COUNT query against the database decides whether the key still exists after
            // a failed save.
            return db.AllegroCategoryTemplates.Count(e => e.Id == key) > 0;
        }


    }
}
