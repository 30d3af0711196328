/*
 * Serves ProductFieldImage rows over OData from an Entity Framework context held for the
 * controller's lifetime. GET on the set returns ProductFieldImageDTO projections that EnableQuery
 * can filter and page, while GET by key and the CategoryField and Product navigations return
 * entities. POST and PATCH accept DTOs converted with AutoMapper, and PUT accepts a Delta of the
 * entity itself. Updates follow the same steps of validate, load by key, modify and save, and map
 * a concurrency failure on a vanished row to 404.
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
    public class ProductFieldImagesController : ODataController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/ProductFieldImages
        [EnableQuery]
        public IQueryable<ProductFieldImageDTO> GetProductFieldImages()
        {
            // Returning the IQueryable unexecuted lets EnableQuery fold the client's query options
            // into the SQL before it runs.
            return db.ProductFieldImages.ProjectTo<ProductFieldImageDTO>();
        }

        // GET: odata/ProductFieldImages(5)
        [EnableQuery]
        public SingleResult<ProductFieldImage> GetProductFieldImage([FromODataUri] int key)
        {
            return SingleResult.Create(db.ProductFieldImages.Where(productFieldImage => productFieldImage.Id == key));
        }

        // PUT: odata/ProductFieldImages(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ProductFieldImage> patch)
        {
            Validate(patch.GetEntity());
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // FindAsync looks in the context's tracked entities before querying, and returns null
            // when no row has this key.
            ProductFieldImage productFieldImage = await db.ProductFieldImages.FindAsync(key);
            if (productFieldImage == null)
            {
                return NotFound();
            }

            // Unlike Patch, Put assigns every property before the save, resetting those the body
            // omits to the defaults of a new instance.
            patch.Put(productFieldImage);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // The exception means no row was updated; a missing key becomes 404, and any other
                // conflict propagates.
                if (!ProductFieldImageExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(productFieldImage);
        }

        // POST: odata/ProductFieldImages
        public async Task<IHttpActionResult> Post(ProductFieldImageDTO productFieldImage)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var dbproductFieldImage = AutoMapper.Mapper.Map<ProductFieldImage>(productFieldImage);

            db.ProductFieldImages.Add(dbproductFieldImage);
            await db.SaveChangesAsync();
            // SaveChangesAsync fills Id on the entity, and it is copied to the DTO so the Created
            // response reports it.
            productFieldImage.Id = dbproductFieldImage.Id;

            return Created(productFieldImage);
        }

        // PATCH: odata/ProductFieldImages(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ProductFieldImageDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ProductFieldImage productFieldImage = await db.ProductFieldImages.FindAsync(key);
            ProductFieldImageDTO m = null;
            if (productFieldImage == null)
            {
                return NotFound();
            }

            try
            {
                m = AutoMapper.Mapper.Map<ProductFieldImageDTO>(productFieldImage);
                patch.Patch(m);
                AutoMapper.Mapper.Map(m, productFieldImage);
                // Setting Modified marks every mapped property as changed, so the update writes
                // all columns.
                db.Entry(productFieldImage).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ProductFieldImageExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(productFieldImage);
        }

        // DELETE: odata/ProductFieldImages(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            ProductFieldImage m = await db.ProductFieldImages.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            db.ProductFieldImages.Remove(m);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/ProductFieldImages(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // Follows the row's CategoryField inside the database query; an unknown key yields an
            // empty result.
            return SingleResult.Create(db.ProductFieldImages.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        // GET: odata/ProductFieldImages(5)/Product
        [EnableQuery]
        public SingleResult<Product> GetProduct([FromODataUri] int key)
        {
            return SingleResult.Create(db.ProductFieldImages.Where(m => m.Id == key).Select(m => m.Product));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ProductFieldImageExists(int key)
        {
            // Called only after a concurrency failure, to check whether the key still has a row.
            return db.ProductFieldImages.Count(e => e.Id == key) > 0;
        }
    }
}
