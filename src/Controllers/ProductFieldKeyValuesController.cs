/*
 * Exposes the ProductFieldKeyValues table as an OData resource over Web API, serving reads,
 * inserts, full and partial updates and deletes through one Entity Framework context per
 * controller instance. The collection read projects rows to DTOs, while the single-item and
 * navigation reads return entity queries that EnableQuery finishes and runs. PUT writes request
 * values straight onto the tracked entity. PATCH copies the entity into a DTO, patches that copy
 * and maps it back, so the DTO mapping decides which fields a partial update can reach. Both
 * updates answer a concurrency failure with 404 only when the row no longer exists.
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
    /// Metody kontrolera ProductFieldKeyValuesController
    /// </summary>
    public class ProductFieldKeyValuesController : ODataController
    {
        /// <summary>
        /// Every action of this controller shares this context; Web API creates a controller per
        /// request, so it lives for one request and is released in Dispose.
        /// </summary>
        PelsaVexDBEntities db = new PelsaVexDBEntities();

        /// <summary>
        /// Zwraca liste wszystkich ProductFieldKeyValues.
        /// </summary>       
        // GET: odata/ProductFieldKeyValues
        [EnableQuery]
        public IQueryable<ProductFieldKeyValueDTO> GetProductFieldKeyValues()
        {
            // ProjectTo builds the DTO mapping into the LINQ expression, so the filter, sort and
            // paging options that EnableQuery adds join the same query and run in the database.
            return db.ProductFieldKeyValues.ProjectTo<ProductFieldKeyValueDTO>();
        }

        /// <summary>
        /// Zwraca ProductFieldKeyValue o id podanym w seting path.
        /// </summary>       
        // GET: odata/ProductFieldKeyValues(5)
        [EnableQuery]
        public SingleResult<ProductFieldKeyValue> GetProductFieldKeyValue([FromODataUri] int key)
        {
            // The query is not executed here; SingleResult wraps it so EnableQuery can apply the
            // request's options before reading the row. Unlike the collection read, this returns
            // the entity type, not the DTO.
            return SingleResult.Create(db.ProductFieldKeyValues.Where(productFieldKeyValue => productFieldKeyValue.Id == key));
        }


        /// <summary>
        /// Daje mozliwosc aktualizowania ProductFieldKeyValue o danym id.
        /// </summary>      
        // PUT: odata/ProductFieldKeyValues(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ProductFieldKeyValue> patch)
        {
            // Validation runs on the Delta's own instance before the stored row is loaded, so an
            // invalid body is rejected without a database read; its errors join any binding errors
            // already in ModelState.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // FindAsync returns a tracked entity, from the context cache if already loaded or else
            // from the database, which lets SaveChangesAsync detect what patch.Put changes.
            ProductFieldKeyValue productFieldKeyValue = await db.ProductFieldKeyValues.FindAsync(key);
            if (productFieldKeyValue == null)
            {
                return NotFound();
            }

            // Delta.Put overwrites the entity with the request and resets properties absent from
            // the body to their defaults, so a PUT that sets one field clears the rest.
            patch.Put(productFieldKeyValue);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency exception means the update touched no row; re-querying separates a
                // row deleted in the meantime (404) from a real conflict, which is rethrown.
                if (!ProductFieldKeyValueExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(productFieldKeyValue);
        }

        /// <summary>
        /// Tworzy ProductFieldKeyValue.
        /// </summary>        
        // POST: odata/ProductFieldKeyValues
        public async Task<IHttpActionResult> Post(ProductFieldKeyValueDTO productFieldKeyValue)
        {
            // ModelState holds errors from binding and validating the DTO body; nothing is mapped
            // or saved if any exist.
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The new entity gets only what the DTO-to-entity map fills in.
            var dbProductFieldKeyValue = Mapper.Map<ProductFieldKeyValue>(productFieldKeyValue);

            db.ProductFieldKeyValues.Add(dbProductFieldKeyValue);
            await db.SaveChangesAsync();
            // After the save the entity holds the key of the inserted row; it is copied onto the
            // DTO so the Created response carries the real Id. Save errors are not caught here.
            productFieldKeyValue.Id = dbProductFieldKeyValue.Id;

            return Created(productFieldKeyValue);
        }

        /// <summary>
        /// Daje mozliwosc aktualizowania ProductFieldKeyValue o danym id.
        /// </summary>    
        // PATCH: odata/ProductFieldKeyValues(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ProductFieldKeyValueDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ProductFieldKeyValue productFieldKeyValue = await db.ProductFieldKeyValues.FindAsync(key);
            ProductFieldKeyValueDTO productFieldKeyValueDTO = null;
            if (productFieldKeyValue == null)
            {
                return NotFound();
            }
            try
            {
                // The stored entity is copied into a DTO, only the properties present in the
                // request overwrite that copy, and the result is mapped back onto the tracked
                // entity. A body with one property therefore changes one field, and all others
                // keep their stored values.
                productFieldKeyValueDTO = Mapper.Map<ProductFieldKeyValueDTO>(productFieldKeyValue);
                patch.Patch(productFieldKeyValueDTO);
                Mapper.Map(productFieldKeyValueDTO, productFieldKeyValue);
                // Marking the entry Modified flags every property as changed, so the update writes
                // all mapped columns, not just the patched ones.
                db.Entry(productFieldKeyValue).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ProductFieldKeyValueExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The response carries the entity, not the DTO type the request was patched through.
            return Updated(productFieldKeyValue);
        }

        /// <summary>
        /// Usuwa ProductFieldKeyValue o danym id.
        /// </summary> 
        // DELETE: odata/ProductFieldKeyValues(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            // The row is read first so that a missing key returns 404 instead of a failing delete.
            ProductFieldKeyValue productFieldKeyValue = await db.ProductFieldKeyValues.FindAsync(key);
            if (productFieldKeyValue == null)
            {
                return NotFound();
            }

            db.ProductFieldKeyValues.Remove(productFieldKeyValue);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Zwraca obiekt klasy CategoryField o id podanym w seting path.
        /// </summary>       
        // GET: odata/ProductFieldKeyValues(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // Select follows the navigation inside the query, so only the related CategoryField is
            // fetched; an unknown key gives an empty result.
            return SingleResult.Create(db.ProductFieldKeyValues.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        /// <summary>
        /// Zwraca obiekt klasy Product o id podanym w seting path.
        /// </summary>       
        // GET: odata/ProductFieldKeyValues(5)/Product
        [EnableQuery]
        public SingleResult<Product> GetProduct([FromODataUri] int key)
        {
            return SingleResult.Create(db.ProductFieldKeyValues.Where(m => m.Id == key).Select(m => m.Product));
        }

        /// <summary>
        /// Zamyka statusne polaczenie z baza.
        /// </summary>    
        protected override void Dispose(bool disposing)
        {
            // disposing is true only on an explicit Dispose call, and only then is the context
            // released.
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ProductFieldKeyValueExists(int key)
        {
            // Count with a filter runs a query in the database rather than the context cache, so
            // it sees a row removed by another request after this one loaded it.
            return db.ProductFieldKeyValues.Count(e => e.Id == key) > 0;
        }
    }
}
