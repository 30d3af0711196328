/*
 * Provides OData endpoints for the AllegroIgnoredFields table: list, get by key, replace, partial
 * update, create and delete. Listing yields a DTO projection that remains a database query, while
 * get by key and PUT operate on the entity. POST maps a DTO to a new entity and returns the DTO
 * with its new key. PATCH applies the sent DTO properties to a DTO copy of the stored row and maps
 * the result back before saving. One context per controller serves every action and is disposed
 * with the controller.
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
    public class AllegroIgnoredFieldsController : ODataController
    {
        /// <summary>
        /// Holds the tracked state used by every action; a row found in an action is saved through
        /// this same instance.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/AllegroIgnoredFields
        [EnableQuery]
        public IQueryable<AllegroIgnoredFieldDTO> GetAllegroIgnoredFields()
        {
            // The DTO projection is composed with EnableQuery's options and executed as one
            // database query.
            return db.AllegroIgnoredFields.ProjectTo<AllegroIgnoredFieldDTO>();
        }

        // GET: odata/AllegroIgnoredFields(5)
        [EnableQuery]
        public SingleResult<AllegroIgnoredField> GetAllegroIgnoredField([FromODataUri] int key)
        {
            // Zero or one row for the key, left as a query so EnableQuery can apply its options to
            // it.
            return SingleResult.Create(db.AllegroIgnoredFields.Where(allegroIgnoredField => allegroIgnoredField.Id == key));
        }

        // PUT: odata/AllegroIgnoredFields(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<AllegroIgnoredField> patch)
        {
            // Validation runs on the object inside the delta; any errors land in ModelState and
            // end the request with 400.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroIgnoredField allegroIgnoredField = await db.AllegroIgnoredFields.FindAsync(key);
            if (allegroIgnoredField == null)
            {
                return NotFound();
            }

            // Put overwrites the tracked row with all of the delta's updatable values, including
            // properties the body did not contain.
            patch.Put(allegroIgnoredField);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // After a concurrency failure, a missing row becomes 404 and anything else is
                // rethrown.
                if (!AllegroIgnoredFieldExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroIgnoredField);
        }

        // POST: odata/AllegroIgnoredFields
        public async Task<IHttpActionResult> Post(AllegroIgnoredFieldDTO allegroIgnoredField)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // !dodanie odpowiedniego mapowania DTO do encji z bazy
            AllegroIgnoredField dbAllegroIgnoredField = Mapper.Map<AllegroIgnoredField>(allegroIgnoredField);

            db.AllegroIgnoredFields.Add(dbAllegroIgnoredField);
            // The insert happens here, and afterwards the entity carries its stored key for the
            // DTO.
            await db.SaveChangesAsync();

            // !ustawienie odpowiedniego klucza głównego w DTO (umożliwi to w kontrolerze WebApi podczas zapisu pobranie IDka nowo utworzonej encji)
            allegroIgnoredField.Id = dbAllegroIgnoredField.Id;

            return Created(allegroIgnoredField);
        }

        // PATCH: odata/AllegroIgnoredFields(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<AllegroIgnoredFieldDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroIgnoredField allegroIgnoredField = await db.AllegroIgnoredFields.FindAsync(key);
            AllegroIgnoredFieldDTO allegroIgnoredFieldDTO = null;
            if (allegroIgnoredField == null)
            {
                return NotFound();
            }
		
            try
            {
                // Copying the stored row into the DTO before patching keeps unsent properties at
                // their stored values when mapping back.
                allegroIgnoredFieldDTO = Mapper.Map<AllegroIgnoredFieldDTO>(allegroIgnoredField);
                patch.Patch(allegroIgnoredFieldDTO);
                // Mapping onto the existing tracked instance keeps the context pointed at the same
                // row.
                Mapper.Map(allegroIgnoredFieldDTO, allegroIgnoredField);
                // With the state forced to Modified, the save updates all mapped columns, not only
                // the changed ones.
                db.Entry(allegroIgnoredField).State = System.Data.Entity.EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!AllegroIgnoredFieldExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroIgnoredField);
        }

        // DELETE: odata/AllegroIgnoredFields(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            AllegroIgnoredField allegroIgnoredField = await db.AllegroIgnoredFields.FindAsync(key);
            if (allegroIgnoredField == null)
            {
                return NotFound();
            }

            db.AllegroIgnoredFields.Remove(allegroIgnoredField);
            // The DELETE is executed by the save, and a successful delete answers 204.
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The context is disposed only when the controller itself is being disposed.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool AllegroIgnoredFieldExists(int key)
        {
            // Checks existence with a COUNT query against the database, not against the tracked
            // entities.
            return db.AllegroIgnoredFields.Count(e => e.Id == key) > 0;
        }
    }
}
