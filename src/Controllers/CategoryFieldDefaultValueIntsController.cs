/*
 * Serves the CategoryFieldDefaultValueInts table as an OData entity set, with actions to list, get
 * one, replace, create, partially update and delete rows, plus a route to the owning
 * CategoryField. The controller holds one database context that every action uses and that Dispose
 * releases. AutoMapper converts between the entity and its DTO both ways, so both mappings must be
 * configured before any request.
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
    public class CategoryFieldDefaultValueIntsController : ODataController
    {
        /// <summary>
        /// Shared by all actions on this controller instance, so an entity returned by FindAsync
        /// stays tracked until the SaveChangesAsync later in that action.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();
        
        // GET: odata/CategoryFieldDefaultValueInts
        [EnableQuery]
        public IQueryable<CategoryFieldDefaultValueIntDTO> GetCategoryFieldDefaultValueInts()
        {
            // ProjectTo embeds the DTO mapping in the query, letting the database run the
            // EnableQuery options such as filter, orderby and top.
            return db.CategoryFieldDefaultValueInts.ProjectTo<CategoryFieldDefaultValueIntDTO>();
        }

        // GET: odata/CategoryFieldDefaultValueInts(5)
        [EnableQuery]
        public SingleResult<CategoryFieldDefaultValueInt> GetCategoryFieldDefaultValueInt([FromODataUri] int key)
        {
            // Returns the entity type rather than the DTO; an empty SingleResult becomes a 404
            // through EnableQuery.
            return SingleResult.Create(db.CategoryFieldDefaultValueInts.Where(categoryFieldDefaultValueInt => categoryFieldDefaultValueInt.Id == key));
        }

        // PUT: odata/CategoryFieldDefaultValueInts(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<CategoryFieldDefaultValueInt> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            CategoryFieldDefaultValueInt categoryFieldDefaultValueInt = await db.CategoryFieldDefaultValueInts.FindAsync(key);
            if (categoryFieldDefaultValueInt == null)
            {
                return NotFound();
            }

            // Put replaces every property of the tracked entity with the delta's object, so
            // properties missing from the body become defaults; Patch below keeps unsent ones.
            patch.Put(categoryFieldDefaultValueInt);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // The row was changed or removed after FindAsync; a vanished row yields 404, and
                // any other conflict is rethrown.
                if (!CategoryFieldDefaultValueIntExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(categoryFieldDefaultValueInt);
        }

        // POST: odata/CategoryFieldDefaultValueInts
        public async Task<IHttpActionResult> Post(CategoryFieldDefaultValueIntDTO categoryFieldDefaultValueInt)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

			CategoryFieldDefaultValueInt dbCategoryFieldDefaultValueInt = Mapper.Map<CategoryFieldDefaultValueInt>(categoryFieldDefaultValueInt);

            db.CategoryFieldDefaultValueInts.Add(dbCategoryFieldDefaultValueInt);
            await db.SaveChangesAsync();

			// SaveChangesAsync leaves the database-assigned key on the new entity; copying it back
			// makes the Created body show the stored Id.
			categoryFieldDefaultValueInt.Id = dbCategoryFieldDefaultValueInt.Id;

			return Created(categoryFieldDefaultValueInt);
        }

        // PATCH: odata/CategoryFieldDefaultValueInts(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<CategoryFieldDefaultValueIntDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            CategoryFieldDefaultValueInt categoryFieldDefaultValueInt = await db.CategoryFieldDefaultValueInts.FindAsync(key);
			CategoryFieldDefaultValueIntDTO patched = null;
			if (categoryFieldDefaultValueInt == null)
            {
                return NotFound();
            }

            try
			{
				// The tracked entity is mapped to a DTO copy, only the properties sent in the
				// request change on that copy, and the copy is mapped back onto the tracked
				// entity.
				patched = Mapper.Map<CategoryFieldDefaultValueIntDTO>(categoryFieldDefaultValueInt);
				patch.Patch(patched);

				Mapper.Map(patched, categoryFieldDefaultValueInt);
				// With the state set to Modified, the save writes every column rather than only
				// changed ones.
				db.Entry(categoryFieldDefaultValueInt).State = EntityState.Modified;
				await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!CategoryFieldDefaultValueIntExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(categoryFieldDefaultValueInt);
        }

        // DELETE: odata/CategoryFieldDefaultValueInts(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            CategoryFieldDefaultValueInt categoryFieldDefaultValueInt = await db.CategoryFieldDefaultValueInts.FindAsync(key);
            if (categoryFieldDefaultValueInt == null)
            {
                return NotFound();
            }

            // Remove only marks the row; the database delete happens at SaveChangesAsync, then 204
            // with no body is returned.
            db.CategoryFieldDefaultValueInts.Remove(categoryFieldDefaultValueInt);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/CategoryFieldDefaultValueInts(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // Navigates to the CategoryField inside the query; an unmatched key returns an empty
            // result.
            return SingleResult.Create(db.CategoryFieldDefaultValueInts.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool CategoryFieldDefaultValueIntExists(int key)
        {
            // Checks the database rather than the context cache, so a row deleted by another
            // request reads as missing.
            return db.CategoryFieldDefaultValueInts.Count(e => e.Id == key) > 0;
        }

    }
}
