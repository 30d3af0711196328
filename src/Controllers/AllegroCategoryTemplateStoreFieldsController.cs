/*
 * Serves the AllegroCategoryTemplateStoreFields table over OData with list, single read, full
 * replace, partial update, create, delete, and a route to the related Store. The list is returned
 * as a DTO query built by AutoMapper, so client query options are translated against the DTO
 * shape. PUT applies an entity delta directly to the tracked row. PATCH applies a DTO delta: it
 * goes from the stored row into a DTO, takes the client's changes, and is mapped back onto the row
 * before saving. All actions share the controller's context, which is disposed when the controller
 * is.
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
    public class AllegroCategoryTemplateStoreFieldsController : ODataController
    {
        /// <summary>
        /// Shared by all actions of this controller. Entities loaded through it stay tracked until
        /// disposal, which is what lets PUT save changes without re-attaching.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/AllegroCategoryTemplateStoreFields
        [EnableQuery]
        public IQueryable<AllegroCategoryTemplateStoreFieldDTO> GetAllegroCategoryTemplateStoreFields()
        {
            // The projection stays an IQueryable, so EnableQuery's filtering, sorting and paging
            // become part of the SQL sent to the database.
            return db.AllegroCategoryTemplateStoreFields.ProjectTo<AllegroCategoryTemplateStoreFieldDTO>();
        }

        // GET: odata/AllegroCategoryTemplateStoreFields(5)
        [EnableQuery]
        public SingleResult<AllegroCategoryTemplateStoreField> GetAllegroCategoryTemplateStoreField([FromODataUri] int key)
        {
            // Kept as a query rather than a loaded entity, so EnableQuery can still apply $expand
            // and $select before it runs.
            return SingleResult.Create(db.AllegroCategoryTemplateStoreFields.Where(allegroCategoryTemplateStoreField => allegroCategoryTemplateStoreField.Id == key));
        }

        // PUT: odata/AllegroCategoryTemplateStoreFields(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<AllegroCategoryTemplateStoreField> patch)
        {
            // Runs data-annotation validation on the entity inside the delta; failures end up in
            // ModelState and stop the request before any lookup.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryTemplateStoreField allegroCategoryTemplateStoreField = await db.AllegroCategoryTemplateStoreFields.FindAsync(key);
            if (allegroCategoryTemplateStoreField == null)
            {
                return NotFound();
            }

            // Replaces all updatable properties of the found row with the delta's values, so
            // fields missing from the request body end up with the delta object's values, not the
            // stored ones.
            patch.Put(allegroCategoryTemplateStoreField);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // If the row was deleted between the load and the save, the client gets 404. If
                // the row still exists, the concurrency error is rethrown.
                if (!AllegroCategoryTemplateStoreFieldExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroCategoryTemplateStoreField);
        }

        // POST: odata/AllegroCategoryTemplateStoreFields
        public async Task<IHttpActionResult> Post(AllegroCategoryTemplateStoreFieldDTO allegroCategoryTemplateStoreField)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // !dodanie odpowiedniego mapowania DTO do encji z bazy
            AllegroCategoryTemplateStoreField dbAllegroCategoryTemplateStoreField = Mapper.Map<AllegroCategoryTemplateStoreField>(allegroCategoryTemplateStoreField);

            // The mapped entity is only tracked as Added here. The INSERT happens in the save that
            // follows, after which the entity holds its stored key.
            db.AllegroCategoryTemplateStoreFields.Add(dbAllegroCategoryTemplateStoreField);
            await db.SaveChangesAsync();

            // !ustawienie odpowiedniego klucza głównego w DTO (umożliwi to w kontrolerze WebApi podczas zapisu pobranie IDka nowo utworzonej encji)
            allegroCategoryTemplateStoreField.Id = dbAllegroCategoryTemplateStoreField.Id;

            // Returns 201 with the DTO, which by now carries the key copied from the saved entity.
            return Created(allegroCategoryTemplateStoreField);
        }

        // PATCH: odata/AllegroCategoryTemplateStoreFields(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<AllegroCategoryTemplateStoreFieldDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryTemplateStoreField allegroCategoryTemplateStoreField = await db.AllegroCategoryTemplateStoreFields.FindAsync(key);
            AllegroCategoryTemplateStoreFieldDTO allegroCategoryTemplateStoreFieldDTO = null;
            if (allegroCategoryTemplateStoreField == null)
            {
                return NotFound();
            }
		
            try
            {
                // The order matters. The DTO starts as a full copy of the stored row, the delta
                // overwrites only the properties the client sent, and the result is written back.
                // Skipping the first step would send defaults for every property that was not
                // sent.
                allegroCategoryTemplateStoreFieldDTO = Mapper.Map<AllegroCategoryTemplateStoreFieldDTO>(allegroCategoryTemplateStoreField);
                patch.Patch(allegroCategoryTemplateStoreFieldDTO);
                // Writes onto the same tracked instance rather than a new one, so the context
                // still knows which row to update.
                Mapper.Map(allegroCategoryTemplateStoreFieldDTO, allegroCategoryTemplateStoreField);
                // Setting Modified forces an UPDATE of all mapped columns, even when the values
                // are unchanged.
                db.Entry(allegroCategoryTemplateStoreField).State = System.Data.Entity.EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!AllegroCategoryTemplateStoreFieldExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // Responds with the entity type, although the request body was shaped as the DTO.
            return Updated(allegroCategoryTemplateStoreField);
        }

        // DELETE: odata/AllegroCategoryTemplateStoreFields(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            AllegroCategoryTemplateStoreField allegroCategoryTemplateStoreField = await db.AllegroCategoryTemplateStoreFields.FindAsync(key);
            if (allegroCategoryTemplateStoreField == null)
            {
                return NotFound();
            }

            db.AllegroCategoryTemplateStoreFields.Remove(allegroCategoryTemplateStoreField);
            // The removal is applied at SaveChangesAsync. The action then answers 204 with no
            // content.
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        [EnableQuery]
        public SingleResult<Store> GetStore([FromODataUri] int key)
        {
            // Navigation route for the Store of one record. The key filter and the Select run as
            // one database query, and the result is empty when the key is unknown or no Store is
            // linked.
            return SingleResult.Create(db.AllegroCategoryTemplateStoreFields.Where(m => m.Id == key).Select(m => m.Store));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the context and the tracked entities it holds together with the
                // controller.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool AllegroCategoryTemplateStoreFieldExists(int key)
        {
            // Asks the database directly with COUNT, so the answer reflects rows deleted by other
            // requests.
            return db.AllegroCategoryTemplateStoreFields.Count(e => e.Id == key) > 0;
        }
    }
}
