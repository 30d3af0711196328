/*
 * Serves the CategoryFieldDefaultValueStrings table as an OData entity set, with actions to list,
 * get one, replace, create, partially update and delete rows, plus a route to the owning
 * CategoryField. Every action uses one database context owned by the controller and disposed in
 * Dispose. AutoMapper converts between the entity and its DTO in both directions, so both mappings
 * must be configured before requests are served.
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
    public class CategoryFieldDefaultValueStringsController : ODataController
    {
        /// <summary>
        /// Every action on this controller instance uses this context, so entities loaded by
        /// FindAsync remain tracked until SaveChangesAsync runs later in the same action.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();
        
        // GET: odata/CategoryFieldDefaultValueStrings
        [EnableQuery]
        public IQueryable<CategoryFieldDefaultValueStringDTO> GetCategoryFieldDefaultValueStrings()
        {
            // ProjectTo places the DTO projection in the query itself, so the EnableQuery options
            // such as filter, orderby and top are translated and executed by the database.
            return db.CategoryFieldDefaultValueStrings.ProjectTo<CategoryFieldDefaultValueStringDTO>();
        }

        // GET: odata/CategoryFieldDefaultValueStrings(5)
        [EnableQuery]
        public SingleResult<CategoryFieldDefaultValueString> GetCategoryFieldDefaultValueString([FromODataUri] int key)
        {
            // Returns the entity type, not the DTO; EnableQuery converts an empty SingleResult
            // into a 404.
            return SingleResult.Create(db.CategoryFieldDefaultValueStrings.Where(categoryFieldDefaultValueString => categoryFieldDefaultValueString.Id == key));
        }

        // PUT: odata/CategoryFieldDefaultValueStrings(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<CategoryFieldDefaultValueString> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            CategoryFieldDefaultValueString categoryFieldDefaultValueString = await db.CategoryFieldDefaultValueStrings.FindAsync(key);
            if (categoryFieldDefaultValueString == null)
            {
                return NotFound();
            }

            // Put overwrites all properties of the tracked entity from the delta's object, so
            // those absent from the request body go back to their defaults; Patch below alters
            // only supplied ones.
            patch.Put(categoryFieldDefaultValueString);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // The row changed or disappeared between FindAsync and the save; a missing row
                // returns 404 and any other conflict is rethrown.
                if (!CategoryFieldDefaultValueStringExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(categoryFieldDefaultValueString);
        }

        // POST: odata/CategoryFieldDefaultValueStrings
        public async Task<IHttpActionResult> Post(CategoryFieldDefaultValueStringDTO categoryFieldDefaultValueString)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

			CategoryFieldDefaultValueString dbCategoryFieldDefaultValueString = Mapper.Map<CategoryFieldDefaultValueString>(categoryFieldDefaultValueString);

            db.CategoryFieldDefaultValueStrings.Add(dbCategoryFieldDefaultValueString);
            await db.SaveChangesAsync();

			// After SaveChangesAsync the entity carries the key the database assigned; copying it
			// means the Created body reports the stored Id.
			categoryFieldDefaultValueString.Id = dbCategoryFieldDefaultValueString.Id;

			return Created(categoryFieldDefaultValueString);
        }

        // PATCH: odata/CategoryFieldDefaultValueStrings(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<CategoryFieldDefaultValueStringDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            CategoryFieldDefaultValueString categoryFieldDefaultValueString = await db.CategoryFieldDefaultValueStrings.FindAsync(key);
			CategoryFieldDefaultValueStringDTO patched = null;
			if (categoryFieldDefaultValueString == null)
            {
                return NotFound();
            }

            try
			{
				// The tracked entity is mapped to a DTO, only the properties present in the
				// request are applied to that DTO, and the DTO is mapped back onto the tracked
				// entity.
				patched = Mapper.Map<CategoryFieldDefaultValueStringDTO>(categoryFieldDefaultValueString);
				patch.Patch(patched);

				Mapper.Map(patched, categoryFieldDefaultValueString);
				// The Modified state makes the save write every column instead of only the changed
				// ones.
				db.Entry(categoryFieldDefaultValueString).State = EntityState.Modified;
				await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!CategoryFieldDefaultValueStringExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(categoryFieldDefaultValueString);
        }

        // DELETE: odata/CategoryFieldDefaultValueStrings(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            CategoryFieldDefaultValueString categoryFieldDefaultValueString = await db.CategoryFieldDefaultValueStrings.FindAsync(key);
            if (categoryFieldDefaultValueString == null)
            {
                return NotFound();
            }

            // Remove only marks the tracked row; the database delete runs at SaveChangesAsync,
            // followed by a 204 with no body.
            db.CategoryFieldDefaultValueStrings.Remove(categoryFieldDefaultValueString);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/CategoryFieldDefaultValueStrings(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // The navigation is followed inside the query; an unknown key produces an empty
            // result.
            return SingleResult.Create(db.CategoryFieldDefaultValueStrings.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool CategoryFieldDefaultValueStringExists(int key)
        {
            // Counts in the database, not the context cache, so a row deleted by another request
            // is treated as missing.
            return db.CategoryFieldDefaultValueStrings.Count(e => e.Id == key) > 0;
        }

    }
}
