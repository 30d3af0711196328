/*
 * Serves the AllegroCategoryTemplateBoolFields table through OData. It handles listing, lookup by
 * key, full replacement, creation, partial update and deletion, plus navigation to the linked
 * CategoryField. Request and response bodies for listing, POST and PATCH use
 * AllegroCategoryTemplateBoolFieldDTO. The other actions use the entity directly, and AutoMapper
 * copies values between DTO and entity. All actions go through one context owned by the
 * controller.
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
    public class AllegroCategoryTemplateBoolFieldsController : ODataController
    {
        /// <summary>
        /// Owned by this controller and released in Dispose; all tracked changes pass through it.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/AllegroCategoryTemplateBoolFields
        [EnableQuery]
        public IQueryable<AllegroCategoryTemplateBoolFieldDTO> GetAllegroCategoryTemplateBoolFields()
        {
            // The projection stays an IQueryable, so OData query options from the URL are added to
            // the same database query.
            return db.AllegroCategoryTemplateBoolFields.ProjectTo<AllegroCategoryTemplateBoolFieldDTO>();
        }

        // GET: odata/AllegroCategoryTemplateBoolFields(5)
        [EnableQuery]
        public SingleResult<AllegroCategoryTemplateBoolField> GetAllegroCategoryTemplateBoolField([FromODataUri] int key)
        {
            // SingleResult tells EnableQuery that at most one item is expected; an empty result
            // becomes 404.
            return SingleResult.Create(db.AllegroCategoryTemplateBoolFields.Where(allegroCategoryTemplateBoolField => allegroCategoryTemplateBoolField.Id == key));
        }

        // PUT: odata/AllegroCategoryTemplateBoolFields(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<AllegroCategoryTemplateBoolField> patch)
        {
            // ModelState picks up errors from the entity the delta holds; they are checked before
            // the database lookup.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryTemplateBoolField allegroCategoryTemplateBoolField = await db.AllegroCategoryTemplateBoolFields.FindAsync(key);
            if (allegroCategoryTemplateBoolField == null)
            {
                return NotFound();
            }

            // Put assigns every property of the delta's type to the stored entity. Values absent
            // from the request end up as defaults, not as the old data.
            patch.Put(allegroCategoryTemplateBoolField);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A conflict on save leads to a second lookup. A missing row gives 404, and a row
                // that is still present lets the exception propagate.
                if (!AllegroCategoryTemplateBoolFieldExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroCategoryTemplateBoolField);
        }

        // POST: odata/AllegroCategoryTemplateBoolFields
        public async Task<IHttpActionResult> Post(AllegroCategoryTemplateBoolFieldDTO allegroCategoryTemplateBoolField)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // POST converts the incoming DTO to a new entity, so the DTO never needs to be
            // attached to the context.
            AllegroCategoryTemplateBoolField dbAllegroCategoryTemplateBoolField = Mapper.Map<AllegroCategoryTemplateBoolField>(allegroCategoryTemplateBoolField);

            db.AllegroCategoryTemplateBoolFields.Add(dbAllegroCategoryTemplateBoolField);
            await db.SaveChangesAsync();

            // The key is copied back only after SaveChangesAsync, which is when the database has
            // filled in the new Id.
            allegroCategoryTemplateBoolField.Id = dbAllegroCategoryTemplateBoolField.Id;
            return Created(allegroCategoryTemplateBoolField);
        }

        // PATCH: odata/AllegroCategoryTemplateBoolFields(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<AllegroCategoryTemplateBoolFieldDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryTemplateBoolField allegroCategoryTemplateBoolField = await db.AllegroCategoryTemplateBoolFields.FindAsync(key);
            AllegroCategoryTemplateBoolFieldDTO m = null;
            if (allegroCategoryTemplateBoolField == null)
            {
                return NotFound();
            }

            try
            {
                // Three steps merge the patch: the stored row is mapped to a DTO, the delta
                // overwrites only the fields sent, and the DTO is mapped back onto the tracked
                // entity. Fields absent from the request therefore keep their old values.
                m = Mapper.Map<AllegroCategoryTemplateBoolFieldDTO>(allegroCategoryTemplateBoolField);
                patch.Patch(m);
                Mapper.Map(m, allegroCategoryTemplateBoolField);

                // Forcing the Modified state writes all columns on save, whether or not the merged
                // values differ from the stored ones.
                db.Entry(allegroCategoryTemplateBoolField).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!AllegroCategoryTemplateBoolFieldExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The body returned is the entity after the merge, not the DTO.
            return Updated(allegroCategoryTemplateBoolField);
        }

        // DELETE: odata/AllegroCategoryTemplateBoolFields(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            AllegroCategoryTemplateBoolField allegroCategoryTemplateBoolField = await db.AllegroCategoryTemplateBoolFields.FindAsync(key);
            if (allegroCategoryTemplateBoolField == null)
            {
                return NotFound();
            }

            // Remove stages the delete, which SaveChangesAsync carries out before the 204 reply.
            db.AllegroCategoryTemplateBoolFields.Remove(allegroCategoryTemplateBoolField);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/AllegroCategoryTemplateBoolFields(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // Filters by key and selects the CategoryField navigation in one query. No match
            // yields an empty result and 404.
            return SingleResult.Create(db.AllegroCategoryTemplateBoolFields.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only an explicit dispose call, not finalization, releases the context.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool AllegroCategoryTemplateBoolFieldExists(int key)
        {
            // Issues a new COUNT query, so the check sees the current state of the database rather
            // than the entities this context tracks.
            return db.AllegroCategoryTemplateBoolFields.Count(e => e.Id == key) > 0;
        }
    }
}
