/*
 * Offers Category rows as an OData set with list, create and delete actions, sharing one Entity
 * Framework context that Dispose releases. The list is projected to CategoryDTO inside the query;
 * POST maps the DTO to a new entity, saves it and returns the DTO with the key it received.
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
    public class CategoriesController : ODataController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/Categories
        [EnableQuery]
        public IEnumerable<CategoryDTO> GetCategories()
        {
            // Declared as IEnumerable, but the returned object is still the projected query, so
            // rows load only when the response is written.
            return db.Categories.ProjectTo<CategoryDTO>();
        }

        // POST: odata/Categories
        public async Task<IHttpActionResult> Post(CategoryDTO category)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var dbCategory = Mapper.Map<Category>(category);
            db.Categories.Add(dbCategory);
            await db.SaveChangesAsync();

            // The key exists only after the save, so it is copied back before Created builds the
            // response.
            category.Id = dbCategory.Id;

            return Created(category);
        }

        // DELETE: odata/Categories(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {   
          // A key that matches nothing returns 404 before any delete is attempted.
          Category category = await db.Categories.FindAsync(key);
            if (category == null)
            {
                return NotFound();
            }

            db.Categories.Remove(category);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool CategoryExists(int key)
        {
            return db.Categories.Count(e => e.Id == key) > 0;
        }
    }
}
