/*
 * Serves CategoryFieldDefaultKeyValue rows as an OData entity set through one Entity Framework
 * context per controller. List reads and creates use AutoMapper DTOs; single-item and
 * CategoryField reads return entities. PUT writes a Delta of the entity onto the tracked row,
 * while PATCH and MERGE apply a Delta of the DTO to a DTO built from the row and map it back. Both
 * update paths answer 404 when a concurrency failure turns out to be a deleted row.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.OData;
using System.Web.Http.OData.Routing;
using JallaZo.Models;
using AutoMapper;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class CategoryFieldDefaultKeyValuesController : ODataController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/CategoryFieldDefaultKeyValues
        [EnableQuery]
        public IQueryable<CategoryFieldDefaultKeyValueDTO> GetCategoryFieldDefaultKeyValues()
        {
            // Because the projection is part of the query, $filter, $orderby and $top from
            // EnableQuery become SQL rather than in-memory work.
            return db.CategoryFieldDefaultKeyValues.ProjectTo<CategoryFieldDefaultKeyValueDTO>();
        }

        // GET: odata/CategoryFieldDefaultKeyValues(5)
        [EnableQuery]
        public SingleResult<CategoryFieldDefaultKeyValue> GetCategoryFieldDefaultKeyValue([FromODataUri] int key)
        {
            // Returns the entity, not a DTO; an unknown key yields an empty SingleResult.
            return SingleResult.Create(db.CategoryFieldDefaultKeyValues.Where(categoryFieldDefaultKeyValue => categoryFieldDefaultKeyValue.Id == key));
        }

        // PUT: odata/CategoryFieldDefaultKeyValues(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<CategoryFieldDefaultKeyValue> patch)
        {
            // The Delta's object holds the sent values with everything else at defaults, and
            // validation errors go to ModelState.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            CategoryFieldDefaultKeyValue categoryFieldDefaultKeyValue = await db.CategoryFieldDefaultKeyValues.FindAsync(key);
            if (categoryFieldDefaultKeyValue == null)
            {
                return NotFound();
            }

            // Unsent properties are overwritten with defaults, so a PUT body must carry every
            // value the client wants kept.
            patch.Put(categoryFieldDefaultKeyValue);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // No row matched the update: a vanished key means 404, otherwise the exception
                // propagates.
                if (!CategoryFieldDefaultKeyValueExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(categoryFieldDefaultKeyValue);
        }

        // POST: odata/CategoryFieldDefaultKeyValues
        public async Task<IHttpActionResult> Post(CategoryFieldDefaultKeyValueDTO categoryFieldDefaultKeyValue)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var dbCategoryFieldDefaultKeyValue = Mapper.Map<CategoryFieldDefaultKeyValue>(categoryFieldDefaultKeyValue);
            db.CategoryFieldDefaultKeyValues.Add(dbCategoryFieldDefaultKeyValue);
            await db.SaveChangesAsync();

            // EF set the key on the entity during the save; the DTO takes it so the 201 response
            // carries it.
            categoryFieldDefaultKeyValue.Id = dbCategoryFieldDefaultKeyValue.Id;

            return Created(categoryFieldDefaultKeyValue);
        }


        // PATCH: odata/CategoryFieldDefaultKeyValues(5)
      [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<CategoryFieldDefaultKeyValueDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            CategoryFieldDefaultKeyValue categoryFieldDefaultKeyValue = await db.CategoryFieldDefaultKeyValues.FindAsync(key);
            CategoryFieldDefaultKeyValueDTO dto = null;
            if (categoryFieldDefaultKeyValue == null)
            {
                return NotFound();
            }

            try
            {
                // Round-tripping through the DTO limits the change to properties the client sent;
                // all others come from the stored row.
                dto = Mapper.Map<CategoryFieldDefaultKeyValueDTO>(categoryFieldDefaultKeyValue);
                patch.Patch(dto);

                Mapper.Map(dto, categoryFieldDefaultKeyValue);
                // Modified state forces every mapped column into the UPDATE, not only those
                // tracking saw change.
                db.Entry(categoryFieldDefaultKeyValue).State = EntityState.Modified;
                await db.SaveChangesAsync();

                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!CategoryFieldDefaultKeyValueExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(categoryFieldDefaultKeyValue);
        }

        // DELETE: odata/CategoryFieldDefaultKeyValues(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {   
          // Loads first so a missing key returns 404 instead of failing inside the save.
          CategoryFieldDefaultKeyValue categoryFieldDefaultKeyValue = await db.CategoryFieldDefaultKeyValues.FindAsync(key);
            if (categoryFieldDefaultKeyValue == null)
            {
                return NotFound();
            }

            db.CategoryFieldDefaultKeyValues.Remove(categoryFieldDefaultKeyValue);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/CategoryFieldDefaultKeyValues(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // Follows the CategoryField navigation inside the query, so only the related row is
            // fetched.
            return SingleResult.Create(db.CategoryFieldDefaultKeyValues.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The context is released only when disposing is true, meaning an explicit Dispose
                // rather than finalization.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool CategoryFieldDefaultKeyValueExists(int key)
        {
            // Counts in the database rather than checking the context's local entities.
            return db.CategoryFieldDefaultKeyValues.Count(e => e.Id == key) > 0;
        }
    }
}
