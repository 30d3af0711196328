/*
 * Serves the CategoryFieldDefaultValueBools table as an OData entity set, with actions to list,
 * get one, replace, create, partially update and delete rows, plus a route to the owning
 * CategoryField. One database context, held by the controller, is used by every action and
 * released in Dispose. AutoMapper converts between the entity and its DTO in both directions, so
 * both mappings must be configured before any request arrives.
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
    public class CategoryFieldDefaultValueBoolsController : ODataController
    {
        /// <summary>
        /// Every action of this controller instance uses this context, so an entity loaded by
        /// FindAsync stays tracked until the later SaveChangesAsync in the same action.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();
        
        // GET: odata/CategoryFieldDefaultValueBools
        [EnableQuery]
        public IQueryable<CategoryFieldDefaultValueBoolDTO> GetCategoryFieldDefaultValueBools()
        {
            // ProjectTo builds the DTO shape into the query itself, so the options EnableQuery
            // applies, such as filter, orderby and top, are translated and run by the database.
            return db.CategoryFieldDefaultValueBools.ProjectTo<CategoryFieldDefaultValueBoolDTO>();
        }

        // GET: odata/CategoryFieldDefaultValueBools(5)
        [EnableQuery]
        public SingleResult<CategoryFieldDefaultValueBool> GetCategoryFieldDefaultValueBool([FromODataUri] int key)
        {
            // Returns the entity type rather than the DTO; EnableQuery turns an empty SingleResult
            // into a 404.
            return SingleResult.Create(db.CategoryFieldDefaultValueBools.Where(categoryFieldDefaultValueBool => categoryFieldDefaultValueBool.Id == key));
        }

        // PUT: odata/CategoryFieldDefaultValueBools(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<CategoryFieldDefaultValueBool> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            CategoryFieldDefaultValueBool categoryFieldDefaultValueBool = await db.CategoryFieldDefaultValueBools.FindAsync(key);
            if (categoryFieldDefaultValueBool == null)
            {
                return NotFound();
            }

            // Put overwrites every property of the tracked entity with the delta's object, so
            // properties left out of the request body fall back to their default values, unlike
            // Patch below.
            patch.Put(categoryFieldDefaultValueBool);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // The row changed or vanished between FindAsync and the save; a missing row
                // becomes 404 and any other conflict is rethrown.
                if (!CategoryFieldDefaultValueBoolExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(categoryFieldDefaultValueBool);
        }

        // POST: odata/CategoryFieldDefaultValueBools
        public async Task<IHttpActionResult> Post(CategoryFieldDefaultValueBoolDTO categoryFieldDefaultValueBool)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

			CategoryFieldDefaultValueBool dbCategoryFieldDefaultValueBool = Mapper.Map<CategoryFieldDefaultValueBool>(categoryFieldDefaultValueBool);

            db.CategoryFieldDefaultValueBools.Add(dbCategoryFieldDefaultValueBool);
            await db.SaveChangesAsync();

			// After SaveChangesAsync the new entity holds the database-assigned key; copying it
			// makes the Created body report the stored Id.
			categoryFieldDefaultValueBool.Id = dbCategoryFieldDefaultValueBool.Id;

			return Created(categoryFieldDefaultValueBool);
        }

        // PATCH: odata/CategoryFieldDefaultValueBools(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<CategoryFieldDefaultValueBoolDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            CategoryFieldDefaultValueBool categoryFieldDefaultValueBool = await db.CategoryFieldDefaultValueBools.FindAsync(key);
			CategoryFieldDefaultValueBoolDTO patched = null;
			if (categoryFieldDefaultValueBool == null)
            {
                return NotFound();
            }

            try
			{
				// The tracked entity is copied to a DTO, only the properties present in the
				// request are changed on that copy, and the copy is then mapped back onto the same
				// tracked entity.
				patched = Mapper.Map<CategoryFieldDefaultValueBoolDTO>(categoryFieldDefaultValueBool);
				patch.Patch(patched);

				Mapper.Map(patched, categoryFieldDefaultValueBool);
				// Setting Modified makes the save write every column, not only the ones the delta
				// changed.
				db.Entry(categoryFieldDefaultValueBool).State = EntityState.Modified;
				await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!CategoryFieldDefaultValueBoolExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(categoryFieldDefaultValueBool);
        }

        // DELETE: odata/CategoryFieldDefaultValueBools(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            CategoryFieldDefaultValueBool categoryFieldDefaultValueBool = await db.CategoryFieldDefaultValueBools.FindAsync(key);
            if (categoryFieldDefaultValueBool == null)
            {
                return NotFound();
            }

            // Remove only marks the tracked row; the delete reaches the database at
            // SaveChangesAsync, after which 204 is returned with no body.
            db.CategoryFieldDefaultValueBools.Remove(categoryFieldDefaultValueBool);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/CategoryFieldDefaultValueBools(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // Follows the navigation inside the query; an unknown key gives an empty result.
            return SingleResult.Create(db.CategoryFieldDefaultValueBools.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool CategoryFieldDefaultValueBoolExists(int key)
        {
            // Runs a count against the database, not the context cache, so a row deleted by
            // another request counts as missing.
            return db.CategoryFieldDefaultValueBools.Count(e => e.Id == key) > 0;
        }

    }
}
