/*
 * Serves the AllegroCategoryFields table as an OData entity set. It supports query, read by key,
 * PUT, POST, PATCH, DELETE and navigation to a row's CategoryField. The collection query, POST and
 * PATCH work through AllegroCategoryFieldDTO, and AutoMapper converts between the DTO and the
 * entity. Read by key and PUT use the entity directly. All actions share one database context,
 * which Dispose releases.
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
    public class AllegroCategoryFieldsController : ODataController
    {
        /// <summary>
        /// Each controller instance creates its own context, and every action queries and saves
        /// through it.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/AllegroCategoryFields
        [EnableQuery]
        public IQueryable<AllegroCategoryFieldDTO> GetAllegroCategoryFields()
        {
            // ProjectTo puts the DTO mapping into the query itself, so EnableQuery's filter, sort
            // and paging options are translated to SQL against DTO properties.
            return db.AllegroCategoryFields.ProjectTo<AllegroCategoryFieldDTO>();
        }

        // GET: odata/AllegroCategoryFields(5)
        [EnableQuery]
        public SingleResult<AllegroCategoryField> GetAllegroCategoryField([FromODataUri] int key)
        {
            // Returns the entity, not the DTO; a key matching no row leaves the query empty, which
            // SingleResult and EnableQuery answer with 404.
            return SingleResult.Create(db.AllegroCategoryFields.Where(allegroCategoryField => allegroCategoryField.Id == key));
        }

        // PUT: odata/AllegroCategoryFields(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<AllegroCategoryField> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryField allegroCategoryField = await db.AllegroCategoryFields.FindAsync(key);
            if (allegroCategoryField == null)
            {
                return NotFound();
            }

            // Put overwrites the tracked entity with the request's values, so a property missing
            // from the body is reset to its default instead of keeping the stored value.
            patch.Put(allegroCategoryField);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure is turned into 404 only when the row no longer exists; any
                // other conflict is rethrown.
                if (!AllegroCategoryFieldExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroCategoryField);
        }

        // POST: odata/AllegroCategoryFields
        public async Task<IHttpActionResult> Post(AllegroCategoryFieldDTO allegroCategoryField)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryField dbAllegroCategoryField = Mapper.Map<AllegroCategoryField>(allegroCategoryField);

            db.AllegroCategoryFields.Add(dbAllegroCategoryField);
            await db.SaveChangesAsync();

            // The Id is read from the entity after SaveChangesAsync, so a key the database assigns
            // on insert reaches the DTO returned with 201.
            allegroCategoryField.Id = dbAllegroCategoryField.Id;
            return Created(allegroCategoryField);
        }

        // PATCH: odata/AllegroCategoryFields(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<AllegroCategoryFieldDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryField allegroCategoryField = await db.AllegroCategoryFields.FindAsync(key);
            AllegroCategoryFieldDTO m = null;
            if (allegroCategoryField == null)
            {
                return NotFound();
            }

            try
            {
                // The patch is applied to a DTO copy: the stored entity is mapped to a DTO, the
                // delta overwrites only the properties the request sent, and the result is mapped
                // back onto the tracked entity. Properties the request did not send keep their
                // stored values.
                m = Mapper.Map<AllegroCategoryFieldDTO>(allegroCategoryField);
                patch.Patch(m);
                Mapper.Map(m, allegroCategoryField);

                db.Entry(allegroCategoryField).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!AllegroCategoryFieldExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroCategoryField);
        }

        // DELETE: odata/AllegroCategoryFields(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            AllegroCategoryField allegroCategoryField = await db.AllegroCategoryFields.FindAsync(key);
            if (allegroCategoryField == null)
            {
                return NotFound();
            }

            db.AllegroCategoryFields.Remove(allegroCategoryField);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/AllegroCategoryFields(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            return SingleResult.Create(db.AllegroCategoryFields.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool AllegroCategoryFieldExists(int key)
        {
            // This makes a fresh COUNT query to the database, so it sees deletions made by other
            // requests.
            return db.AllegroCategoryFields.Count(e => e.Id == key) > 0;
        }
    }
}
