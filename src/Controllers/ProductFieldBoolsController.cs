/*
 * Serves ProductFieldBool rows as an OData entity set through Entity Framework: list, single read,
 * create, full replace, partial update, delete, and reads of the linked CategoryField and Product.
 * All actions share one database context that the controller owns and releases in Dispose. The
 * list, POST and PATCH use ProductFieldBoolDTO mapped by AutoMapper, while single reads,
 * navigation reads and PUT use the entity type. Each update validates the body into ModelState,
 * loads the row by key, changes it and saves, and a concurrency failure on a row that is gone
 * becomes 404.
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
    public class ProductFieldBoolsController : ODataController
    {
        /// <summary>
        /// Web API builds one controller per request, so this context, its tracked entities and the
        /// FindAsync cache live only for that request.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/ProductFieldBools
        [EnableQuery]
        public IQueryable<ProductFieldBoolDTO> GetProductFieldBools()
        {
            // ProjectTo puts the DTO projection into the query itself, so EnableQuery can add
            // $filter, $orderby and paging and run the whole thing as one database query.
            return db.ProductFieldBools.ProjectTo<ProductFieldBoolDTO>();
        }

        // GET: odata/ProductFieldBools(5)
        [EnableQuery]
        public SingleResult<ProductFieldBool> GetProductFieldBool([FromODataUri] int key)
        {
            return SingleResult.Create(db.ProductFieldBools.Where(productFieldBool => productFieldBool.Id == key));
        }

        // PUT: odata/ProductFieldBools(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ProductFieldBool> patch)
        {
            Validate(patch.GetEntity());
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ProductFieldBool productFieldBool = await db.ProductFieldBools.FindAsync(key);
            if (productFieldBool == null)
            {
                return NotFound();
            }

            // Put overwrites the whole tracked entity: properties absent from the body are reset
            // to the values of a freshly constructed instance.
            patch.Put(productFieldBool);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency exception means the update touched no row; if the key no longer
                // exists the answer is 404, otherwise the exception is rethrown.
                if (!ProductFieldBoolExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(productFieldBool);
        }

        // POST: odata/ProductFieldBools
        public async Task<IHttpActionResult> Post(ProductFieldBoolDTO productFieldBool)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var dbProductFieldBool = AutoMapper.Mapper.Map<ProductFieldBool>(productFieldBool);

            db.ProductFieldBools.Add(dbProductFieldBool);
            await db.SaveChangesAsync();
            // The key is set on the entity during SaveChangesAsync; copying it to the DTO lets the
            // 201 response carry it.
            productFieldBool.Id = dbProductFieldBool.Id;

            return Created(productFieldBool);
        }

        // PATCH: odata/ProductFieldBools(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ProductFieldBoolDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ProductFieldBool productFieldBool = await db.ProductFieldBools.FindAsync(key);
            ProductFieldBoolDTO m = null;
            if (productFieldBool == null)
            {
                return NotFound();
            }

            try
            {
                m = AutoMapper.Mapper.Map<ProductFieldBoolDTO>(productFieldBool);
                // Patch copies only the properties the client sent. A PATCH to
                // ProductFieldBools(5) naming one property leaves the DTO's other values as they
                // were read from row 5.
                patch.Patch(m);
                AutoMapper.Mapper.Map(m, productFieldBool);
                db.Entry(productFieldBool).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ProductFieldBoolExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(productFieldBool);
        }

        // DELETE: odata/ProductFieldBools(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            ProductFieldBool m = await db.ProductFieldBools.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            db.ProductFieldBools.Remove(m);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/ProductFieldBools(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // The navigation is followed inside the query, and an unknown key gives an empty
            // result.
            return SingleResult.Create(db.ProductFieldBools.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        // GET: odata/ProductFieldBools(5)/Product
        [EnableQuery]
        public SingleResult<Product> GetProduct([FromODataUri] int key)
        {
            return SingleResult.Create(db.ProductFieldBools.Where(m => m.Id == key).Select(m => m.Product));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ProductFieldBoolExists(int key)
        {
            // Counts in the database rather than the context cache, so after a failed save it
            // reflects the table's current state.
            return db.ProductFieldBools.Count(e => e.Id == key) > 0;
        }
    }
}
