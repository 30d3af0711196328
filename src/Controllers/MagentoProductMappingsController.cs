/*
 * Serves the MagentoProductMapping table over OData through one Entity Framework context owned by
 * the controller and disposed with it. Reads of the collection return MagentoProductMappingDTO
 * through an AutoMapper projection, while single reads, PUT and DELETE use the entity. POST and
 * PATCH take DTOs and use AutoMapper to move the values to the entity. The generated key is copied
 * back to the DTO after saving. PUT and PATCH validate input before loading the row, and both
 * treat a concurrency error as 404 when the row no longer exists.
 */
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
using System.Web.Http.Tracing;
using JallaZo.Models;
using System.Data.SqlClient;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class MagentoProductMappingsController : ODataController
    {
        /// <summary>
        /// All actions share this context; it is created per controller instance and released in
        /// Dispose.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET odata/MagentoProductMappings
        [EnableQuery]
        public IQueryable<MagentoProductMappingDTO> GetMagentoProductMappings()
        {
            // The projection is part of the query, so OData options run in the database against
            // DTO columns.
            return db.MagentoProductMappings.ProjectTo<MagentoProductMappingDTO>();
        }

        // GET odata/MagentoProductMappings(5)
        [EnableQuery]
        public SingleResult<MagentoProductMapping> GetMagentoProductMapping([FromODataUri] int key)
        {
            // SingleResult defers the query so EnableQuery can apply options before it runs.
            return SingleResult.Create(db.MagentoProductMappings.Where(magentoProductMapping => magentoProductMapping.Id == key));
        }

        // PUT odata/MagentoProductMappings(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<MagentoProductMapping> patch)
        {
            // The entity built from the body is validated before the lookup, so bad input never
            // reaches the database.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            MagentoProductMapping magentoProductMapping = await db.MagentoProductMappings.FindAsync(key);
            if (magentoProductMapping == null)
            {
                return NotFound();
            }

            // Put replaces the whole row: properties missing from the body are reset to their
            // defaults.
            patch.Put(magentoProductMapping);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // Only a vanished row turns a concurrency conflict into 404; otherwise the
                // exception propagates.
                if (!MagentoProductMappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(magentoProductMapping);
        }

        // POST odata/MagentoProductMappings
        public async Task<IHttpActionResult> Post(MagentoProductMappingDTO magentoProductMapping)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The DTO is mapped to a new entity, because the context tracks only entities.
            var dbMagentoProductMapping = AutoMapper.Mapper.Map<MagentoProductMapping>(magentoProductMapping);
            db.MagentoProductMappings.Add(dbMagentoProductMapping);
            await db.SaveChangesAsync();
            // The key exists only after SaveChangesAsync, so it is copied back to the DTO before
            // the DTO is returned in Created.
            magentoProductMapping.Id = dbMagentoProductMapping.Id;
            return Created(magentoProductMapping);
        }

        // PATCH odata/MagentoProductMappings(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<MagentoProductMappingDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // FindAsync returns the tracked entity, so values mapped onto it are saved by this
            // context.
            MagentoProductMapping m = await db.MagentoProductMappings.FindAsync(key);
            MagentoProductMappingDTO o = null;
            if (m == null)
            {
                return NotFound();
            }
            try
            {
                // Only properties sent in the body change the DTO; mapping it back onto m then
                // writes every DTO property, unsent ones with their loaded values.
                o = AutoMapper.Mapper.Map<MagentoProductMappingDTO>(m);
                patch.Patch(o);
                AutoMapper.Mapper.Map(o, m);
                // Modified state makes EF update every mapped column of the row.
                db.Entry(m).State = EntityState.Modified;
                await db.SaveChangesAsync();
        }
        catch (DbUpdateConcurrencyException)
        {
            if (!MagentoProductMappingExists(key))
            {
                return NotFound();
            }
            else
            {
                throw;
            }
        }

            // The response body is the entity m, not the patched DTO.
            return Updated(m);
}

        // DELETE odata/MagentoProductMappings(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            MagentoProductMapping magentoProductMapping = await db.MagentoProductMappings.FindAsync(key);
            if (magentoProductMapping == null)
            {
                return NotFound();
            }

            // Remove only marks the row; the DELETE statement is issued by SaveChangesAsync.
            db.MagentoProductMappings.Remove(magentoProductMapping);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET odata/MagentoProductMappings(5)/Product
        [EnableQuery]
        public SingleResult<Product> GetProduct([FromODataUri] int key)
        {
            // Follows the Product navigation within the query and returns that related product.
            return SingleResult.Create(db.MagentoProductMappings.Where(m => m.Id == key).Select(m => m.Product));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the context ends its tracking and database connection.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool MagentoProductMappingExists(int key)
        {
            // Called only from a failed save, to decide between 404 and rethrowing.
            return db.MagentoProductMappings.Count(e => e.Id == key) > 0;
        }
    }
}
