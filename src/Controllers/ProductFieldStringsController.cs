/*
 * Publishes the ProductFieldStrings table as an OData entity set through Web API, handling reads,
 * inserts, replacement, partial updates and deletes with a single Entity Framework context per
 * controller instance. Listing returns DTOs projected inside the query, while single-item and
 * navigation reads return entity queries that EnableQuery completes. PUT sets request values on
 * the tracked entity directly. PATCH maps the entity to a DTO, patches it and maps it back, so the
 * DTO mapping limits what a partial update changes. A concurrency failure during either update
 * becomes 404 only when the row is gone.
 */
using JallaZo.Models;
using AutoMapper.QueryableExtensions;
using System;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using System.Net;
using System.Web.Http;
using System.Web.Http.OData;
using System.Web.Http.OData.Routing;
using System.Collections.Generic;
using AutoMapper;


namespace JallaZo.Controllers
{
    using System;
    using System.Data.Entity;
    using System.Linq;
    using System.Net;
    using System.Web.Http;
    using System.Web.Http.OData;
    using System.Web.Http.OData.Routing;

    using AutoMapper;

    using JallaZo.Models;

    /// <summary>
    /// Metody kontrolera ProductFieldStringsController
    /// </summary>
    public class ProductFieldStringsController : ODataController
    {
        /// <summary>
        /// Shared by all actions of this instance; Web API builds a controller per request, so the
        /// context lasts one request and is released in Dispose.
        /// </summary>
        PelsaVexDBEntities db = new PelsaVexDBEntities();

        /// <summary>
        /// Zwraca liste wszystkich ProductFieldStrings.
        /// </summary>       
        // GET: odata/ProductFieldStrings
        [EnableQuery]
        public IQueryable<ProductFieldStringDTO> GetProductFieldStrings()
        {
            // Because the DTO projection sits in the query expression, EnableQuery's filter, order
            // and paging options are composed onto it and run in the database.
            return db.ProductFieldStrings.ProjectTo<ProductFieldStringDTO>();
        }

        /// <summary>
        /// Zwraca ProductFieldString o id podanym w seting path.
        /// </summary>       
        // GET: odata/ProductFieldStrings(5)
        [EnableQuery]
        public SingleResult<ProductFieldString> GetProductFieldString([FromODataUri] int key)
        {
            // Not run here: SingleResult defers the query so EnableQuery can apply request options
            // before reading the row. The entity type is returned, not the DTO.
            return SingleResult.Create(db.ProductFieldStrings.Where(productFieldString => productFieldString.Id == key));
        }


        /// <summary>
        /// Daje mozliwosc aktualizowania ProductFieldString o danym id.
        /// </summary>      
        // PUT: odata/ProductFieldStrings(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ProductFieldString> patch)
        {
            // Validation of the Delta's instance happens before the stored row is loaded, so
            // invalid input is rejected without touching the database.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // FindAsync yields a tracked entity, which is how SaveChangesAsync later sees the
            // values patch.Put writes.
            ProductFieldString productFieldString = await db.ProductFieldStrings.FindAsync(key);
            if (productFieldString == null)
            {
                return NotFound();
            }

            // Delta.Put resets every property missing from the body to its default value, so a PUT
            // must carry the full record or the omitted fields are cleared.
            patch.Put(productFieldString);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency exception means no row was updated; the existence check returns
                // 404 for a row deleted meanwhile and rethrows for any other conflict.
                if (!ProductFieldStringExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(productFieldString);
        }

        /// <summary>
        /// Tworzy ProductFieldString.
        /// </summary>        
        // POST: odata/ProductFieldStrings
        public async Task<IHttpActionResult> Post(ProductFieldStringDTO productFieldString)
        {
            // Errors from binding or validating the DTO end the action before anything is mapped
            // or saved.
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Only fields covered by the DTO-to-entity mapping are set on the new entity.
            var dbproductFieldString = Mapper.Map<ProductFieldString>(productFieldString);

            db.ProductFieldStrings.Add(dbproductFieldString);
            await db.SaveChangesAsync();
            // After the save the entity holds the stored key, copied onto the DTO so the Created
            // response shows the real Id. Save exceptions propagate uncaught.
            productFieldString.Id = dbproductFieldString.Id;

            return Created(productFieldString);
        }

        /// <summary>
        /// Daje mozliwosc aktualizowania ProductFieldString o danym id.
        /// </summary>    
        // PATCH: odata/ProductFieldStrings(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ProductFieldStringDTO> patch)
        {
            // Validates the DTO the Delta builds from the request, ahead of any database read.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ProductFieldString productFieldString = await db.ProductFieldStrings.FindAsync(key);
            ProductFieldStringDTO productFieldStringDTO = null;
            if (productFieldString == null)
            {
                return NotFound();
            }
            try
            {
                // The stored values go into a DTO, Delta.Patch overwrites only the properties
                // present in the body, and the DTO is mapped back onto the tracked entity, so
                // fields left out of the request keep their stored values.
                productFieldStringDTO = Mapper.Map<ProductFieldStringDTO>(productFieldString);
                patch.Patch(productFieldStringDTO);
                Mapper.Map(productFieldStringDTO, productFieldString);
                // Marking the entry Modified flags all properties, so the update writes every
                // mapped column, patched or not.
                db.Entry(productFieldString).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ProductFieldStringExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The response carries the entity, not the DTO type used for patching.
            return Updated(productFieldString);
        }

        /// <summary>
        /// Usuwa ProductFieldString o danym id.
        /// </summary> 
        // DELETE: odata/ProductFieldStrings(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            // Reading the row first turns a missing key into 404 rather than a failing delete.
            ProductFieldString productFieldString = await db.ProductFieldStrings.FindAsync(key);
            if (productFieldString == null)
            {
                return NotFound();
            }

            db.ProductFieldStrings.Remove(productFieldString);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Zwraca obiekt klasy CategoryField o id podanym w seting path.
        /// </summary>       
        // GET: odata/ProductFieldStrings(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // Select follows the navigation inside the query, fetching only the related
            // CategoryField; an unknown key gives an empty result.
            return SingleResult.Create(db.ProductFieldStrings.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        /// <summary>
        /// Zwraca obiekt klasy Product o id podanym w seting path.
        /// </summary>       
        // GET: odata/ProductFieldStrings(5)/Product
        [EnableQuery]
        public SingleResult<Product> GetProduct([FromODataUri] int key)
        {
            return SingleResult.Create(db.ProductFieldStrings.Where(m => m.Id == key).Select(m => m.Product));
        }


        /// <summary>
        /// Zamyka statusne polaczenie z baza.
        /// </summary>    
        protected override void Dispose(bool disposing)
        {
            // The context is released only when disposing is true, meaning an explicit Dispose
            // call.
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ProductFieldStringExists(int key)
        {
            // This Count runs as a database query rather than against cached entities, so it
            // detects a row removed by another request.
            return db.ProductFieldStrings.Count(e => e.Id == key) > 0;
        }
    }
}
