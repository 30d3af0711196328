/*
 * Exposes the AllegroCategoryTemplateFields table as an OData resource with read, create, replace,
 * partial update and delete. Collection reads are projected to DTOs through AutoMapper. Single-key
 * reads, PUT, and the responses of PUT and PATCH work with the entity type itself. POST and PATCH
 * pass data through the DTO: POST maps a DTO to a new entity, and PATCH copies the stored entity
 * into a DTO, applies the changed properties, then maps the DTO back onto the tracked entity. Each
 * request goes through the one context held by the controller, which the controller disposes along
 * with itself.
 */
using System;
using System.Collections.Generic;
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
using AutoMapper;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class AllegroCategoryTemplateFieldsController : ODataController
    {
        /// <summary>
        /// One context per controller instance. Every find, change and save in an action goes
        /// through it, so an entity found earlier in an action is still tracked when
        /// SaveChangesAsync runs.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/AllegroCategoryTemplateFields
        [EnableQuery]
        public IQueryable<AllegroCategoryTemplateFieldDTO> GetAllegroCategoryTemplateFields()
        {
            // ProjectTo turns the entity query into a DTO query using the configured AutoMapper
            // map. EnableQuery then composes $filter, $orderby and paging onto that query, so they
            // run in the database rather than in memory.
            return db.AllegroCategoryTemplateFields.ProjectTo<AllegroCategoryTemplateFieldDTO>();
        }

        // GET: odata/AllegroCategoryTemplateFields(5)
        [EnableQuery]
        public SingleResult<AllegroCategoryTemplateField> GetAllegroCategoryTemplateField([FromODataUri] int key)
        {
            // The Where yields zero or one row for the key. SingleResult lets EnableQuery apply
            // options such as $select or $expand to that single-row query.
            return SingleResult.Create(db.AllegroCategoryTemplateFields.Where(allegroCategoryTemplateField => allegroCategoryTemplateField.Id == key));
        }

        // PUT: odata/AllegroCategoryTemplateFields(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<AllegroCategoryTemplateField> patch)
        {
            // Validates the object held inside the delta, adding any data-annotation errors to the
            // ModelState checked next.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryTemplateField allegroCategoryTemplateField = await db.AllegroCategoryTemplateFields.FindAsync(key);
            if (allegroCategoryTemplateField == null)
            {
                return NotFound();
            }

            // Put copies every updatable property from the delta onto the tracked entity,
            // including ones the client left out. The change tracker then picks up the differences
            // when saving.
            patch.Put(allegroCategoryTemplateField);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure becomes 404 only when the row has since disappeared; in
                // any other case the exception propagates to the caller.
                if (!AllegroCategoryTemplateFieldExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroCategoryTemplateField);
        }

        // POST: odata/AllegroCategoryTemplateFields
        public async Task<IHttpActionResult> Post(AllegroCategoryTemplateFieldDTO allegroCategoryTemplateField)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // !dodanie odpowiedniego mapowania DTO do encji z bazy
            AllegroCategoryTemplateField dbAllegroCategoryTemplateField = Mapper.Map<AllegroCategoryTemplateField>(allegroCategoryTemplateField);

            // Add only registers the mapped entity. The INSERT runs at SaveChangesAsync, and after
            // that the entity carries the key stored for it.
            db.AllegroCategoryTemplateFields.Add(dbAllegroCategoryTemplateField);
            await db.SaveChangesAsync();

            // !ustawienie odpowiedniego klucza głównego w DTO (umożliwi to w kontrolerze WebApi podczas zapisu pobranie IDka nowo utworzonej encji)
            allegroCategoryTemplateField.Id = dbAllegroCategoryTemplateField.Id;

            return Created(allegroCategoryTemplateField);
        }

        // PATCH: odata/AllegroCategoryTemplateFields(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<AllegroCategoryTemplateFieldDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroCategoryTemplateField allegroCategoryTemplateField = await db.AllegroCategoryTemplateFields.FindAsync(key);
            AllegroCategoryTemplateFieldDTO allegroCategoryTemplateFieldDTO = null;
            if (allegroCategoryTemplateField == null)
            {
                return NotFound();
            }
		
            try
            {
                // The DTO is filled from the stored entity first, so properties absent from the
                // request keep their stored values when the DTO is mapped back. For example, a
                // PATCH naming one property changes that property and rewrites the others with the
                // values they already had.
                allegroCategoryTemplateFieldDTO = Mapper.Map<AllegroCategoryTemplateFieldDTO>(allegroCategoryTemplateField);
                patch.Patch(allegroCategoryTemplateFieldDTO);
                // Map with an existing destination writes the DTO's values onto the tracked entity
                // instead of creating a new object.
                Mapper.Map(allegroCategoryTemplateFieldDTO, allegroCategoryTemplateField);
                // Marking the entity Modified makes the save write every mapped column, not only
                // those whose values changed.
                db.Entry(allegroCategoryTemplateField).State = System.Data.Entity.EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!AllegroCategoryTemplateFieldExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The response body is the updated entity, not the patched DTO.
            return Updated(allegroCategoryTemplateField);
        }

        // DELETE: odata/AllegroCategoryTemplateFields(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            AllegroCategoryTemplateField allegroCategoryTemplateField = await db.AllegroCategoryTemplateFields.FindAsync(key);
            if (allegroCategoryTemplateField == null)
            {
                return NotFound();
            }

            db.AllegroCategoryTemplateFields.Remove(allegroCategoryTemplateField);
            // Remove only marks the entity; the DELETE is issued by SaveChangesAsync, and success
            // answers 204 with no body.
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        [EnableQuery]
        public SingleResult<CategoryField> GetCategoryField([FromODataUri] int key)
        {
            // Serves the CategoryField navigation of one record by filtering on the key and then
            // selecting the related entity, so the join runs in the database. An unknown key or an
            // unset link yields an empty result.
            return SingleResult.Create(db.AllegroCategoryTemplateFields.Where(m => m.Id == key).Select(m => m.CategoryField));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The context is released only on the disposing path, not when called from a
                // finalizer.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool AllegroCategoryTemplateFieldExists(int key)
        {
            // Issues a separate COUNT query to the database instead of looking at tracked
            // entities, so it reflects the row's current state after the failed save.
            return db.AllegroCategoryTemplateFields.Count(e => e.Id == key) > 0;
        }
    }
}
