/*
 * Provides the OData endpoint for ProductFieldInt rows, reading and writing them through an Entity
 * Framework context that the controller creates and disposes. Collection reads return
 * ProductFieldIntDTO projections open to query options, and key and navigation reads return
 * SingleResult wrappers. POST maps a DTO to a new entity and echoes the DTO with its new Id, and
 * PUT replaces the entity from a Delta. PATCH applies a Delta to a DTO copy and maps it back, and
 * DELETE removes the row. A concurrency exception becomes 404 only when the row has since
 * disappeared.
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
    public class ProductFieldIntsController : ODataController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/ProductFieldInts
        [EnableQuery]
        public IQueryable<ProductFieldIntDTO> GetProductFieldInts()
        {
            return db.ProductFieldInts.ProjectTo<ProductFieldIntDTO>();
        }

        // GET: odata/ProductFieldInts(5)
        [EnableQuery]
        public SingleResult<ProductFieldInt> GetProductFieldInt([FromODataUri] int key)
        {
            // Filtering by key gives at most one row, and EnableQuery turns an empty result into
            // 404.
            return SingleResult.Create(db.ProductFieldInts.Where(productFieldInt => productFieldInt.Id == key));
        }

        // PUT: odata/ProductFieldInts(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ProductFieldInt> patch)
        {
            Validate(patch.GetEntity());
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ProductFieldInt productFieldInt = await db.ProductFieldInts.FindAsync(key);
            if (productFieldInt == null)
            {
                return NotFound();
            }

            // Replaces every property on the tracked entity; properties the body omits take the
            // values of a new instance.
            patch.Put(productFieldInt);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ProductFieldIntExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(productFieldInt);
        }

        // POST: odata/ProductFieldInts
        public async Task<IHttpActionResult> Post(ProductFieldIntDTO productFieldInt)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var dbproductFieldInt = AutoMapper.Mapper.Map<ProductFieldInt>(productFieldInt);

            db.ProductFieldInts.Add(dbproductFieldInt);
            await db.SaveChangesAsync();
            // After SaveChangesAsync the entity holds its stored Id, which the DTO returned in the
            // 201 response needs.
            productFieldInt.Id = dbproductFieldInt.Id;

            return Created(productFieldInt);
        }

        // PATCH: odata/ProductFieldInts(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ProductFieldIntDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ProductFieldInt productFieldInt = await db.ProductFieldInts.FindAsync(key);
            ProductFieldIntDTO m = null;
            if (productFieldInt == null)
            {
                return NotFound();
            }

            try
            {
                // This takes three steps: entity to DTO, the sent properties applied to the DTO,
                // then the DTO back onto the tracked entity. For example, PATCH
                // ProductFieldInts(5) with one property changes that property, and the rest keep
                // row 5's values.
                m = AutoMapper.Mapper.Map<ProductFieldIntDTO>(productFieldInt);
                patch.Patch(m);
                AutoMapper.Mapper.Map(m, productFieldInt);
                db.Entry(productFieldInt).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ProductFieldIntExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(productFieldInt);
        }

        // DELETE: odata/ProductFieldInts(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            ProductFieldInt m = await db.ProductFieldInts.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            // Remove only marks the found entity for deletion; SaveChangesAsync issues the delete.
            db.ProductFieldInts.Remove(m);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/ProductFieldInts(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            return SingleResult.Create(db.ProductFieldInts.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        // GET: odata/ProductFieldInts(5)/Product
        [EnableQuery]
        public SingleResult<Product> GetProduct([FromODataUri] int key)
        {
            // Reads the linked Product through the navigation inside one query.
            return SingleResult.Create(db.ProductFieldInts.Where(m => m.Id == key).Select(m => m.Product));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ProductFieldIntExists(int key)
        {
            // Count runs against the database, so the result does not depend on entities tracked
            // by this context.
            return db.ProductFieldInts.Count(e => e.Id == key) > 0;
        }
    }
}
