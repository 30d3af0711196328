/*
 * Serves the AllegroLoginData table over OData through one Entity Framework context that is
 * created with the controller and disposed with it. List reads are projected to
 * AllegroLoginDataDTO through AutoMapper, and single reads, PUT, POST and DELETE work on the
 * entity itself. PATCH goes entity to DTO and back, so a client can change only what the DTO
 * carries. PUT and PATCH validate the request values before loading the row, then apply them and
 * save. A concurrency failure is answered with 404 when the row has since disappeared and is
 * rethrown otherwise.
 */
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
using System.Web.Http.Tracing;
using System.Data.SqlClient;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class AllegroLoginDatasController : ODataController
    {
        /// <summary>
        /// Every action and the existence check query through this one context, so it must stay
        /// open until Dispose runs.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET odata/AllegroLoginDatas
        [EnableQuery]
        public IQueryable<AllegroLoginDataDTO> GetAllegroLoginDatas()
        {
            // ProjectTo builds the DTO mapping into the LINQ expression, so EnableQuery's
            // filtering and paging are translated to SQL instead of running on loaded entities.
            return db.AllegroLoginDatas.ProjectTo<AllegroLoginDataDTO>();
        }

        // GET odata/AllegroLoginDatas(5)
        [EnableQuery]
        public SingleResult<AllegroLoginData> GetAllegroLoginData([FromODataUri] int key)
        {
            // The query is not run here; SingleResult hands it to EnableQuery, which applies query
            // options and runs it.
            return SingleResult.Create(db.AllegroLoginDatas.Where(allegroLoginData => allegroLoginData.Id == key));
        }

        // PUT odata/AllegroLoginDatas(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<AllegroLoginData> patch)
        {
            // Validation checks the entity built from the body before any lookup, so invalid input
            // costs no database round trip.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            AllegroLoginData allegroLoginData = await db.AllegroLoginDatas.FindAsync(key);
            if (allegroLoginData == null)
            {
                return NotFound();
            }

            // Put overwrites the tracked row with the body: properties the body leaves out are
            // reset to their type defaults, not kept.
            patch.Put(allegroLoginData);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A conflict on a row that no longer exists means it was deleted meanwhile and
                // becomes 404; a conflict on a live row is rethrown.
                if (!AllegroLoginDataExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(allegroLoginData);
        }

        // POST odata/AllegroLoginDatas
        public async Task<IHttpActionResult> Post(AllegroLoginData allegroLoginData)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // EF fills the generated Id during SaveChangesAsync, so Created returns the row with
            // its new key.
            db.AllegroLoginDatas.Add(allegroLoginData);
            await db.SaveChangesAsync();

            return Created(allegroLoginData);
        }

        // PATCH odata/AllegroLoginDatas(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<AllegroLoginDataDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Patch maps the loaded row to a DTO, applies only the properties sent, and maps the
            // DTO back. Example: a body with only Login changes mapped.Login, and mapping back
            // writes the loaded values for all other DTO properties.
            AllegroLoginData m = await db.AllegroLoginDatas.Where(d => d.Id == key).SingleOrDefaultAsync();
            AllegroLoginDataDTO mapped = null;
            if (m == null)
            {
                return NotFound();
            }
            try
            {
                mapped = AutoMapper.Mapper.Map<AllegroLoginDataDTO>(m);
                patch.Patch(mapped);
                AutoMapper.Mapper.Map(mapped, m);
                // Marking the entity Modified makes EF write every mapped column, not only the
                // changed ones.
                db.Entry(m).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!AllegroLoginDataExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The response carries the patched DTO, not the entity.
            return Updated(mapped);
        }

        // DELETE odata/AllegroLoginDatas(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            AllegroLoginData allegroLoginData = await db.AllegroLoginDatas.FindAsync(key);
            if (allegroLoginData == null)
            {
                return NotFound();
            }

            db.AllegroLoginDatas.Remove(allegroLoginData);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET odata/AllegroLoginDatas(5)/Store
        [EnableQuery]
        public SingleResult<Store> GetStore([FromODataUri] int key)
        {
            // The navigation is followed inside the query, so only the related Store is read.
            return SingleResult.Create(db.AllegroLoginDatas.Where(m => m.Id == key).Select(m => m.Store));
        }

        /// <summary>
        /// Releases the shared context when the framework disposes the controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool AllegroLoginDataExists(int key)
        {
            // Runs a COUNT query; it is used only after a failed save, to tell a deleted row from
            // a real conflict.
            return db.AllegroLoginDatas.Count(e => e.Id == key) > 0;
        }
    }
}
