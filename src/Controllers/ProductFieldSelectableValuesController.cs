/*
 * Serves the ProductFieldSelectableValues table as an OData entity set on Web API, with list,
 * single-item, related-item, insert, replace, partial-update and delete actions sharing one Entity
 * Framework context per controller. The list action returns DTOs built by a projection inside the
 * query, while the single and navigation reads hand entity queries to EnableQuery to finish.
 * Replacement (PUT) applies the request to the tracked entity directly. The partial update (PATCH)
 * goes entity to DTO, patch, DTO back to entity, so the DTO mapping sets the fields a client can
 * change. On a concurrency failure both updates return 404 only if the row has gone.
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
    /// Metody kontrolera ProductFieldSelectableValuesController
    /// </summary>
    public class ProductFieldSelectableValuesController : ODataController
    {
        /// <summary>
        /// One context serves all actions of a controller instance, which Web API creates per
        /// request; Dispose releases it.
        /// </summary>
        PelsaVexDBEntities db = new PelsaVexDBEntities();

        /// <summary>
        /// Zwraca liste wszystkich ProductFieldSelectableValues.
        /// </summary>       
        // GET: odata/ProductFieldSelectableValues
        [EnableQuery]
        public IQueryable<ProductFieldSelectableValueDTO> GetProductFieldSelectableValues()
        {
            // The projection becomes part of the expression tree, so the OData options applied by
            // EnableQuery are added to the same query and translated to SQL together with the
            // column selection.
            return db.ProductFieldSelectableValues.ProjectTo<ProductFieldSelectableValueDTO>();
        }

        /// <summary>
        /// Zwraca ProductFieldSelectableValue o id podanym w seting path.
        /// </summary>       
        // GET: odata/ProductFieldSelectableValues(5)
        [EnableQuery]
        public SingleResult<ProductFieldSelectableValue> GetProductFieldSelectableValue([FromODataUri] int key)
        {
            // The Where is only composed here; SingleResult lets EnableQuery apply the request's
            // options and then read the matching row. This action returns the entity type, while
            // the list returns DTOs.
            return SingleResult.Create(db.ProductFieldSelectableValues.Where(productFieldSelectableValue => productFieldSelectableValue.Id == key));
        }


        /// <summary>
        /// Daje mozliwosc aktualizowania ProductFieldSelectableValue o danym id.
        /// </summary>      
        // PUT: odata/ProductFieldSelectableValues(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ProductFieldSelectableValue> patch)
        {
            // The entity built by the Delta is validated before anything is loaded, so a body
            // failing validation costs no database read.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The entity returned by FindAsync is tracked by the context, which is why the later
            // save picks up what patch.Put writes into it without an explicit state change.
            ProductFieldSelectableValue productFieldSelectableValue = await db.ProductFieldSelectableValues.FindAsync(key);
            if (productFieldSelectableValue == null)
            {
                return NotFound();
            }

            // Delta.Put copies every property of the request onto the entity and resets those
            // missing from the body to default values, so leaving out a field in a PUT clears it.
            patch.Put(productFieldSelectableValue);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // When the save reports a concurrency conflict, the row is looked up again: if it
                // was deleted meanwhile the client gets 404, otherwise the exception propagates
                // unchanged.
                if (!ProductFieldSelectableValueExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(productFieldSelectableValue);
        }

        /// <summary>
        /// Tworzy ProductFieldSelectableValue.
        /// </summary>        
        // POST: odata/ProductFieldSelectableValues
        public async Task<IHttpActionResult> Post(ProductFieldSelectableValueDTO productFieldSelectableValue)
        {
            // Errors from binding or validating the DTO stop the action before any mapping or
            // insert.
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // AutoMapper builds a fresh entity from the DTO, so only fields covered by the
            // DTO-to-entity map reach the insert.
            var dbProductFieldSelectableValue = Mapper.Map<ProductFieldSelectableValue>(productFieldSelectableValue);

            db.ProductFieldSelectableValues.Add(dbProductFieldSelectableValue);
            await db.SaveChangesAsync();
            // The key the entity holds after SaveChangesAsync is copied back onto the DTO, so the
            // Created response shows the stored Id rather than the value sent. Save exceptions are
            // not handled here.
            productFieldSelectableValue.Id = dbProductFieldSelectableValue.Id;

            return Created(productFieldSelectableValue);
        }

        /// <summary>
        /// Daje mozliwosc aktualizowania ProductFieldSelectableValue o danym id.
        /// </summary>    
        // PATCH: odata/ProductFieldSelectableValues(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ProductFieldSelectableValueDTO> patch)
        {
            // Validates the DTO assembled by the Delta from the request before the stored row is
            // fetched.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ProductFieldSelectableValue productFieldSelectableValue = await db.ProductFieldSelectableValues.FindAsync(key);
            ProductFieldSelectableValueDTO productFieldSelectableValueDTO = null;
            if (productFieldSelectableValue == null)
            {
                return NotFound();
            }
            try
            {
                // Round trip: the stored entity becomes a DTO, Delta.Patch overwrites only the
                // properties named in the body, and the DTO is mapped back onto the tracked
                // entity. For example, a body with a single property changes that property; every
                // other field keeps its stored value, unlike PUT.
                productFieldSelectableValueDTO = Mapper.Map<ProductFieldSelectableValueDTO>(productFieldSelectableValue);
                patch.Patch(productFieldSelectableValueDTO);
                Mapper.Map(productFieldSelectableValueDTO, productFieldSelectableValue);
                // Setting the state to Modified flags all properties, so the update statement
                // writes every mapped column.
                db.Entry(productFieldSelectableValue).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ProductFieldSelectableValueExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // Returns the tracked entity, not the DTO type the patch was applied to.
            return Updated(productFieldSelectableValue);
        }

        /// <summary>
        /// Usuwa ProductFieldSelectableValue o danym id.
        /// </summary> 
        // DELETE: odata/ProductFieldSelectableValues(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            // Looking the row up first turns an unknown key into 404 instead of an error from the
            // delete.
            ProductFieldSelectableValue productFieldSelectableValue = await db.ProductFieldSelectableValues.FindAsync(key);
            if (productFieldSelectableValue == null)
            {
                return NotFound();
            }

            db.ProductFieldSelectableValues.Remove(productFieldSelectableValue);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        /// <summary>
        /// Zwraca obiekt klasy CategoryField o id podanym w seting path.
        /// </summary>       
        // GET: odata/ProductFieldSelectableValues(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // The navigation is followed inside the query, so only the related CategoryField is
            // read; an unknown key yields an empty result.
            return SingleResult.Create(db.ProductFieldSelectableValues.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        /// <summary>
        /// Zwraca obiekt klasy Product o id podanym w seting path.
        /// </summary>       
        // GET: odata/ProductFieldSelectableValues(5)/Product
        [EnableQuery]
        public SingleResult<Product> GetProduct([FromODataUri] int key)
        {
            // Same pattern for the related Product: one query, empty when no row has this Id.
            return SingleResult.Create(db.ProductFieldSelectableValues.Where(m => m.Id == key).Select(m => m.Product));
        }

        /// <summary>
        /// Zamyka statusne polaczenie z baza.
        /// </summary>    
        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose call (disposing true) releases the context.
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ProductFieldSelectableValueExists(int key)
        {
            // Count with a filter is executed as a database query, not against tracked entities,
            // so it reflects deletes made by other requests.
            return db.ProductFieldSelectableValues.Count(e => e.Id == key) > 0;
        }
    }
}
