/*
 * Serves the ShopeeCategoryFields table as an OData entity set through one Entity Framework
 * context that lives and is disposed with the controller. Collection reads are projected to
 * ShopeeCategoryFieldDTO with AutoMapper, while the by-key read, PUT and the CategoryField
 * navigation work on the entity itself. POST and PATCH go through the DTO. POST maps it to a new
 * entity. PATCH maps the stored entity to a DTO, applies the sent fields and maps the result back.
 * A save conflict becomes a 404 when the row is gone and is rethrown otherwise.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.OData;
using System.Web.Http.OData.Routing;
using JallaZo.Models;
using System.IO;
using AutoMapper;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class ShopeeCategoryFieldsController : ODataController
    {
        /// <summary>
        /// Every action and ShopeeCategoryFieldExists share this context, and only Dispose releases
        /// it, so it must not be used after the controller is disposed.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/ShopeeCategoryFields
        [EnableQuery]
        public IQueryable<ShopeeCategoryFieldDTO> GetShopeeCategoryFields()
        {
            // The query has not run yet, so the options that EnableQuery applies ($filter, $top
            // and so on) are added to the same database query over the projected DTO.
            return db.ShopeeCategoryFields.ProjectTo<ShopeeCategoryFieldDTO>();
        }

        // GET: odata/ShopeeCategoryFields(5)
        [EnableQuery]
        public SingleResult<ShopeeCategoryField> GetShopeeCategoryField([FromODataUri] int key)
        {
            // An empty match is not checked here but handed to SingleResult, and EnableQuery turns
            // it into a 404.
            return SingleResult.Create(db.ShopeeCategoryFields.Where(shopeeCategoryField => shopeeCategoryField.Id == key));
        }

        // PUT: odata/ShopeeCategoryFields(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<ShopeeCategoryField> patch)
        {
            // Validate fills ModelState from the delta's entity, so the IsValid check below sees
            // more than binding errors.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShopeeCategoryField shopeeCategoryField = await db.ShopeeCategoryFields.FindAsync(key);
            if (shopeeCategoryField == null)
            {
                return NotFound();
            }

            // Put writes the whole delta onto the tracked entity, so properties missing from the
            // request are reset to their defaults rather than kept.
            patch.Put(shopeeCategoryField);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure on a row that has since been deleted is reported as 404,
                // and any other conflict propagates.
                if (!ShopeeCategoryFieldExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(shopeeCategoryField);
        }

        // POST: odata/ShopeeCategoryFields
        public async Task<IHttpActionResult> Post(ShopeeCategoryFieldDTO shopeeCategoryField)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The DTO is mapped to a new entity and is never tracked itself, which is why its Id
            // has to be copied from the saved entity below.
            var dbShopeeCategoryField = Mapper.Map<ShopeeCategoryField>(shopeeCategoryField);
            db.ShopeeCategoryFields.Add(dbShopeeCategoryField);
            await db.SaveChangesAsync();
            //adding id of object..
            shopeeCategoryField.Id = dbShopeeCategoryField.Id;
            return Created(shopeeCategoryField);
        }

        // PATCH: odata/ShopeeCategoryFields(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<ShopeeCategoryFieldDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            ShopeeCategoryField shopeeCategoryField = await db.ShopeeCategoryFields.FindAsync(key);
            ShopeeCategoryFieldDTO m = null;
            if (shopeeCategoryField == null)
            {
                return NotFound();
            }
            try
            {
                // The round trip through the DTO changes on m only the properties the client sent,
                // and every other DTO field keeps its stored value. Mapping m back therefore
                // leaves unsent columns as they were.
                m = Mapper.Map<ShopeeCategoryFieldDTO>(shopeeCategoryField);
                patch.Patch(m);

                Mapper.Map(m, shopeeCategoryField);
                // Marking the entity Modified flags every property, so the UPDATE writes all
                // mapped columns even where the values did not change.
                db.Entry(shopeeCategoryField).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!ShopeeCategoryFieldExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(shopeeCategoryField);
        }

        // DELETE: odata/ShopeeCategoryFields(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            ShopeeCategoryField m = await db.ShopeeCategoryFields.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            db.ShopeeCategoryFields.Remove(m);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/ShopeeCategoryFields(5)/CategoryField
        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            return SingleResult.Create(db.ShopeeCategoryFields.Where(m => m.Id == key).Select(m => m.CategoryField));
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool ShopeeCategoryFieldExists(int key)
        {
            return db.ShopeeCategoryFields.Count(e => e.Id == key) > 0;
        }
	}
}
