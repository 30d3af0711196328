/*
 * Handles OData requests for ProductFieldDouble rows backed by Entity Framework, covering queries,
 * single and navigation reads, creation, replacement, partial update and deletion. A context field
 * created with the controller serves every action and is disposed with it. Reads of the collection
 * and the bodies of POST and PATCH go through ProductFieldDoubleDTO via AutoMapper, while PUT and
 * the single reads use the entity. Write actions return 400 on invalid ModelState. They return 404
 * when the key has no row, whether this is found before saving or after a concurrency conflict.
 */
using JallaZo.Models;
using AutoMapper.QueryableExtensions;
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.OData;

namespace JallaZo.Controllers
{
    public class ProductFieldDoublesController : ODataController
    {
        /// <summary>
        /// Shared by all actions of this instance; entities found by one call stay tracked until
        /// the context is disposed.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/ProductFieldDoubles
        [EnableQuery]
        public IQueryable<ProductFieldDoubleDTO> GetProductFieldDoubles()
        {
            return db.ProductFieldDoubles.ProjectTo<ProductFieldDoubleDTO>();
        }

        // GET: odata/ProductFieldDoubles(5)
        [EnableQuery]
        public SingleResult<ProductFieldDouble> GetProductFieldDouble([FromODataUri] int key)
        {
            // Yields zero or one row; SingleResult lets EnableQuery apply $select and $expand and
            // answer 404 if nothing matches.
            return SingleResult.Create(db.ProductFieldDoubles.Where(productFieldDouble => productFieldDouble.Id == key));
        }

        // PUT: odata/ProductFieldDoubles(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ProductFieldDouble> patch)
        {
            // GetEntity returns the instance built from the body, and its validation errors go
            // into ModelState, which is checked before any database access.
            Validate(patch.GetEntity());
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ProductFieldDouble productFieldDouble = await db.ProductFieldDoubles.FindAsync(key);
            if (productFieldDouble == null)
            {
                return NotFound();
            }

            patch.Put(productFieldDouble);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // Re-querying by key separates a row deleted by another request since FindAsync
                // from any other conflict.
                if (!ProductFieldDoubleExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(productFieldDouble);
        }

        // POST: odata/ProductFieldDoubles
        public async Task<IHttpActionResult> Post(ProductFieldDoubleDTO productFieldDouble)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // AutoMapper builds a new, untracked entity from the DTO, and Add makes the context
            // insert it on save.
            var dbProductFieldDouble = AutoMapper.Mapper.Map<ProductFieldDouble>(productFieldDouble);

            db.ProductFieldDoubles.Add(dbProductFieldDouble);
            await db.SaveChangesAsync();
            productFieldDouble.Id = dbProductFieldDouble.Id;

            return Created(productFieldDouble);
        }

        // PATCH: odata/ProductFieldDoubles(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ProductFieldDoubleDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ProductFieldDouble productFieldDouble = await db.ProductFieldDoubles.FindAsync(key);
            ProductFieldDoubleDTO m = null;
            if (productFieldDouble == null)
            {
                return NotFound();
            }

            try
            {
                // Patching happens on a DTO mapped from the row, and the DTO is then mapped back
                // onto the same tracked entity, so only properties covered by the mapping can
                // change.
                m = AutoMapper.Mapper.Map<ProductFieldDoubleDTO>(productFieldDouble);
                patch.Patch(m);
                AutoMapper.Mapper.Map(m, productFieldDouble);
                // Marking the entity Modified makes SaveChangesAsync write every mapped column,
                // whether or not its value changed.
                db.Entry(productFieldDouble).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ProductFieldDoubleExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(productFieldDouble);
        }

        // DELETE: odata/ProductFieldDoubles(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            ProductFieldDouble m = await db.ProductFieldDoubles.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            db.ProductFieldDoubles.Remove(m);
            await db.SaveChangesAsync();

            // Success returns 204 with no body.
            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/ProductFieldDoubles(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            return SingleResult.Create(db.ProductFieldDoubles.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        // GET: odata/ProductFieldDoubles(5)/Product
        [EnableQuery]
        public SingleResult<Product> GetProduct([FromODataUri] int key)
        {
            return SingleResult.Create(db.ProductFieldDoubles.Where(m => m.Id == key).Select(m => m.Product));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the context when the framework disposes the controller after the
                // request.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ProductFieldDoubleExists(int key)
        {
            return db.ProductFieldDoubles.Count(e => e.Id == key) > 0;
        }
    }
}
