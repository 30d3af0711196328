/*
 * Serves CategoryFieldDefaultSelectableValue rows as an OData entity set, with one Entity
 * Framework context per controller instance that Dispose releases. List reads and POST go through
 * AutoMapper DTOs, while single-item reads and the two navigation reads, CategoryField and
 * SelectableValue, return entities. PUT writes a Delta of the entity onto the tracked row; PATCH
 * and MERGE apply a Delta of the DTO to a DTO mapped from the row, then map that back and save. A
 * concurrency failure becomes 404 when the row has since been deleted and is rethrown otherwise.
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
    public class CategoryFieldDefaultSelectableValuesController : ODataController
    {
        /// <summary>
        /// Shared by all actions; entities found by FindAsync stay tracked here, so changes made to
        /// them are what SaveChangesAsync writes.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/CategoryFieldDefaultSelectableValues
        [EnableQuery]
        public IQueryable<CategoryFieldDefaultSelectableValueDTO> GetCategoryFieldDefaultSelectableValues()
        {
            // AutoMapper builds the DTO Select inside the query, leaving an IQueryable that
            // EnableQuery narrows before rows are read.
            return db.CategoryFieldDefaultSelectableValues.ProjectTo<CategoryFieldDefaultSelectableValueDTO>();
        }

        // GET: odata/CategoryFieldDefaultSelectableValues(5)
        [EnableQuery]
        public SingleResult<CategoryFieldDefaultSelectableValue> GetCategoryFieldDefaultSelectableValue([FromODataUri] int key)
        {
            // Wrapping the filtered query in SingleResult lets EnableQuery apply $select and
            // $expand to it; the entity type is exposed, not the DTO.
            return SingleResult.Create(db.CategoryFieldDefaultSelectableValues.Where(categoryFieldDefaultSelectableValue => categoryFieldDefaultSelectableValue.Id == key));
        }

        // PUT: odata/CategoryFieldDefaultSelectableValues(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<CategoryFieldDefaultSelectableValue> patch)
        {
            // Validates the object inside the Delta, where sent values are set and the rest hold
            // defaults; failures land in ModelState.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            CategoryFieldDefaultSelectableValue categoryFieldDefaultSelectableValue = await db.CategoryFieldDefaultSelectableValues.FindAsync(key);
            if (categoryFieldDefaultSelectableValue == null)
            {
                return NotFound();
            }

            // Every property is copied onto the tracked row, including defaults for those the body
            // left out.
            patch.Put(categoryFieldDefaultSelectableValue);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // The update affected no row; 404 if the key is gone, otherwise the exception is
                // rethrown.
                if (!CategoryFieldDefaultSelectableValueExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(categoryFieldDefaultSelectableValue);
        }

        // POST: odata/CategoryFieldDefaultSelectableValues
        public async Task<IHttpActionResult> Post(CategoryFieldDefaultSelectableValueDTO categoryFieldDefaultSelectableValue)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Maps the posted DTO to a new entity; Add then queues it for insert on the next save.
            var dbCategoryFieldDefaultSelectableValue = Mapper.Map<CategoryFieldDefaultSelectableValue>(categoryFieldDefaultSelectableValue);
            db.CategoryFieldDefaultSelectableValues.Add(dbCategoryFieldDefaultSelectableValue);
            await db.SaveChangesAsync();

            // The entity carries its key after the save, so the DTO returned by Created gets it
            // too.
            categoryFieldDefaultSelectableValue.Id = dbCategoryFieldDefaultSelectableValue.Id;

            return Created(categoryFieldDefaultSelectableValue);
        }


        // PATCH: odata/CategoryFieldDefaultSelectableValues(5)
      [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<CategoryFieldDefaultSelectableValueDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            CategoryFieldDefaultSelectableValue categoryFieldDefaultSelectableValue = await db.CategoryFieldDefaultSelectableValues.FindAsync(key);
            CategoryFieldDefaultSelectableValueDTO dto = null;
            if (categoryFieldDefaultSelectableValue == null)
            {
                return NotFound();
            }

            try
            {
                // Starting from a DTO mapped from the stored row means Patch changes only the sent
                // properties and the mapping back keeps the others.
                dto = Mapper.Map<CategoryFieldDefaultSelectableValueDTO>(categoryFieldDefaultSelectableValue);
                patch.Patch(dto);

                Mapper.Map(dto, categoryFieldDefaultSelectableValue);

                // Setting Modified makes the save write every mapped column even where tracking
                // would see no difference.
                db.Entry(categoryFieldDefaultSelectableValue).State = EntityState.Modified;
                
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!CategoryFieldDefaultSelectableValueExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(categoryFieldDefaultSelectableValue);
        }

        // DELETE: odata/CategoryFieldDefaultSelectableValues(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {   
          // A missing key gives 404 and nothing is removed.
          CategoryFieldDefaultSelectableValue categoryFieldDefaultSelectableValue = await db.CategoryFieldDefaultSelectableValues.FindAsync(key);
            if (categoryFieldDefaultSelectableValue == null)
            {
                return NotFound();
            }

            db.CategoryFieldDefaultSelectableValues.Remove(categoryFieldDefaultSelectableValue);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/CategoryFieldDefaultSelectableValues(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // Selects the related CategoryField in the query itself; an unknown key gives an empty
            // result.
            return SingleResult.Create(db.CategoryFieldDefaultSelectableValues.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        // GET: odata/CategoryFieldDefaultSelectableValues(5)/SelectableValue
        [EnableQuery]
        public SingleResult<SelectableValue> GetSelectableValue([FromODataUri] int key)
        {
            // Same shape as the CategoryField read, following the SelectableValue navigation
            // instead.
            return SingleResult.Create(db.CategoryFieldDefaultSelectableValues.Where(m => m.Id == key).Select(m => m.SelectableValue));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Runs only for an explicit Dispose, which closes the shared context.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool CategoryFieldDefaultSelectableValueExists(int key)
        {
            // Counts matching rows in the database on every call instead of looking at tracked
            // entities.
            return db.CategoryFieldDefaultSelectableValues.Count(e => e.Id == key) > 0;
        }
    }
}
