/*
 * A read-only Web API controller (not OData) for stores. The list action projects stores to
 * StoreDTO with AutoMapper's ProjectTo, and the single-store action looks the row up by key and
 * returns 404 when none exists. Automatic change detection is turned off, since nothing here
 * saves. The context is released in Dispose.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using JallaZo.Models;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class StoresController : ApiController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        public StoresController()
        {
            // Skips the DetectChanges scans Entity Framework runs during operations such as
            // FindAsync; this is harmless here because no action calls SaveChanges.
            db.Configuration.AutoDetectChangesEnabled = false;
        }

        // GET: api/Stores
        public IQueryable<StoreDTO> GetStores()
        {
            // No EnableQuery attribute is applied, so the whole projected set is returned.
            return db.Stores.ProjectTo<StoreDTO>();
        }

        // GET: api/Stores/5
        [ResponseType(typeof(StoreDTO))]
        public async Task<IHttpActionResult> GetStore(int id)
        {
            Store store = await db.Stores.FindAsync(id);
            if (store == null)
            {
                return NotFound();
            }

            // Returns the Store entity found by FindAsync, not a projected StoreDTO.
            return Ok(store);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool StoreExists(int id)
        {
            return db.Stores.Count(e => e.Id == id) > 0;
        }
    }
}
