/*
 * Serves the CategoryFieldDefaultValueDoubles table as an OData entity set, with actions to list,
 * get one, replace, create, partially update and delete rows, plus a route to the owning
 * CategoryField. A single database context, held by the controller, is used by every action and
 * released in Dispose. AutoMapper converts between the entity and its DTO in both directions, so
 * both mappings must be configured before requests are handled.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using JallaZo.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.OData;
using System.Web.Http.OData.Routing;

namespace JallaZo.Controllers
{
    public class CategoryFieldDefaultValueDoublesController : ODataController
    {
        /// <summary>
        /// All actions on this controller instance use this context, so an entity found by
        /// FindAsync remains tracked for the SaveChangesAsync later in the same action.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();
        
        // GET: odata/CategoryFieldDefaultValueDoubles
        [EnableQuery]
        public IQueryable<CategoryFieldDefaultValueDoubleDTO> GetCategoryFieldDefaultValueDoubles()
        {
            // Because ProjectTo puts the DTO projection into the query, the EnableQuery options
            // such as filter, orderby and top run in the database rather than over loaded
            // entities.
            return db.CategoryFieldDefaultValueDoubles.ProjectTo<CategoryFieldDefaultValueDoubleDTO>();
        }

        // GET: odata/CategoryFieldDefaultValueDoubles(5)
        [EnableQuery]
        public SingleResult<CategoryFieldDefaultValueDouble> GetCategoryFieldDefaultValueDouble([FromODataUri] int key)
        {
            // Returns the entity type, not the DTO; when no row has the key, EnableQuery answers
            // 404 for the empty SingleResult.
            return SingleResult.Create(db.CategoryFieldDefaultValueDoubles.Where(categoryFieldDefaultValueDouble => categoryFieldDefaultValueDouble.Id == key));
        }

        // PUT: odata/CategoryFieldDefaultValueDoubles(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<CategoryFieldDefaultValueDouble> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            CategoryFieldDefaultValueDouble categoryFieldDefaultValueDouble = await db.CategoryFieldDefaultValueDoubles.FindAsync(key);
            if (categoryFieldDefaultValueDouble == null)
            {
                return NotFound();
            }

            // Put copies every property from the delta's object onto the tracked entity, so
            // anything the client omitted is reset to its default value; Patch below changes only
            // supplied properties.
            patch.Put(categoryFieldDefaultValueDouble);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // Another change removed or altered the row after FindAsync; if it no longer
                // exists the client gets 404, otherwise the exception propagates.
                if (!CategoryFieldDefaultValueDoubleExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(categoryFieldDefaultValueDouble);
        }

        // POST: odata/CategoryFieldDefaultValueDoubles
        public async Task<IHttpActionResult> Post(CategoryFieldDefaultValueDoubleDTO categoryFieldDefaultValueDouble)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

			CategoryFieldDefaultValueDouble dbCategoryFieldDefaultValueDouble = Mapper.Map<CategoryFieldDefaultValueDouble>(categoryFieldDefaultValueDouble);

            db.CategoryFieldDefaultValueDoubles.Add(dbCategoryFieldDefaultValueDouble);
            await db.SaveChangesAsync();

			// The database assigns the key during SaveChangesAsync; copying it onto the DTO makes
			// the Created response carry the stored Id.
			categoryFieldDefaultValueDouble.Id = dbCategoryFieldDefaultValueDouble.Id;

			return Created(categoryFieldDefaultValueDouble);
        }

        // PATCH: odata/CategoryFieldDefaultValueDoubles(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<CategoryFieldDefaultValueDoubleDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            CategoryFieldDefaultValueDouble categoryFieldDefaultValueDouble = await db.CategoryFieldDefaultValueDoubles.FindAsync(key);
			CategoryFieldDefaultValueDoubleDTO patched = null;
			if (categoryFieldDefaultValueDouble == null)
            {
                return NotFound();
            }

            try
			{
				// The tracked entity is mapped to a DTO, the request's supplied properties are
				// applied to that DTO alone, and the result is mapped back onto the tracked
				// entity.
				patched = Mapper.Map<CategoryFieldDefaultValueDoubleDTO>(categoryFieldDefaultValueDouble);
				patch.Patch(patched);

				Mapper.Map(patched, categoryFieldDefaultValueDouble);
				// Marking the entry Modified makes the save write all columns, not just those the
				// delta touched.
				db.Entry(categoryFieldDefaultValueDouble).State = EntityState.Modified;
				await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!CategoryFieldDefaultValueDoubleExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(categoryFieldDefaultValueDouble);
        }

        // DELETE: odata/CategoryFieldDefaultValueDoubles(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            CategoryFieldDefaultValueDouble categoryFieldDefaultValueDouble = await db.CategoryFieldDefaultValueDoubles.FindAsync(key);
            if (categoryFieldDefaultValueDouble == null)
            {
                return NotFound();
            }

            // Remove only flags the tracked row; the row is deleted at SaveChangesAsync, and 204
            // with no body follows.
            db.CategoryFieldDefaultValueDoubles.Remove(categoryFieldDefaultValueDouble);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/CategoryFieldDefaultValueDoubles(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // The navigation is followed inside the query; a key with no row yields an empty
            // result.
            return SingleResult.Create(db.CategoryFieldDefaultValueDoubles.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool CategoryFieldDefaultValueDoubleExists(int key)
        {
            // Counts in the database rather than the context cache, so a row deleted by another
            // request is reported missing.
            return db.CategoryFieldDefaultValueDoubles.Count(e => e.Id == key) > 0;
        }

    }
}
