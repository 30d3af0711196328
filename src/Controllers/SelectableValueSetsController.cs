/*
 * Exposes the SelectableValueSets table as an OData entity set. It supports read, replace, create,
 * partial update and delete, plus navigation to each set's Fields and SelectableValues. All
 * actions share one database context per controller instance, which is disposed with the
 * controller. The collection read returns SelectableValueSetDTO, while single reads, PUT and
 * navigation work on entities. POST and PATCH map between DTO and entity with AutoMapper. PUT and
 * PATCH call SelectableValueSetExists to tell a deleted row from a real concurrency conflict.
 */
using JallaZo.Models;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using NLog;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.OData;
using System.Web.Http.OData.Routing;

namespace JallaZo.Controllers
{
    public class SelectableValueSetsController : ODataController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/SelectableValueSets
        [EnableQuery]
        public IQueryable<SelectableValueSetDTO> GetSelectableValueSets()
        {
            // ProjectTo builds the DTO projection into the query itself, so the OData options
            // applied by EnableQuery are composed onto it before it is sent to the database.
            return db.SelectableValueSets.ProjectTo<SelectableValueSetDTO>();
        }

        // GET: odata/SelectableValueSets(5)
        [EnableQuery]
        public SingleResult<JallaZo.Models.SelectableValueSet> GetSelectableValueSet([FromODataUri] int key)
        {
            // The query yields zero or one row; for an unmatched key, the OData query layer
            // answers with not found instead of an empty body.
            return SingleResult.Create(db.SelectableValueSets.Where(selectableValueSet => selectableValueSet.Id == key));
        }

        // PUT: odata/SelectableValueSets(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<JallaZo.Models.SelectableValueSet> patch)
        {
            // The entity built from the request body is validated before the stored row is loaded,
            // so invalid input is rejected without a database read.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            JallaZo.Models.SelectableValueSet selectableValueSet = await db.SelectableValueSets.FindAsync(key);
            if (selectableValueSet == null)
            {
                return NotFound();
            }

            // Put copies every property from the request onto the tracked entity; properties the
            // client left out are reset to their defaults, not kept.
            patch.Put(selectableValueSet);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure becomes 404 when the row no longer exists; if the row is
                // still there, the exception is rethrown.
                if (!SelectableValueSetExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(selectableValueSet);
        }

        // POST: odata/SelectableValueSets
        public async Task<IHttpActionResult> Post(JallaZo.Models.SelectableValueSetDTO selectableValueSet)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The DTO becomes a new entity; the Id generated on save is copied back to the DTO so
            // the Created response carries it.
            var dbSet = Mapper.Map<JallaZo.Models.SelectableValueSet>(selectableValueSet);
            db.SelectableValueSets.Add(dbSet);
            await db.SaveChangesAsync();
            selectableValueSet.Id = dbSet.Id;

            return Created(selectableValueSet);
        }

        // PATCH: odata/SelectableValueSets(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<SelectableValueSetDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            JallaZo.Models.SelectableValueSet selectableValueSet = await db.SelectableValueSets.FindAsync(key);
            if (selectableValueSet == null)
            {
                return NotFound();
            }

			// The update round-trips through the DTO. The stored entity is mapped to a DTO, only
			// the properties sent in the request are applied, and the DTO is mapped back onto the
			// same tracked entity. Properties not sent therefore keep their stored values.
			SelectableValueSetDTO selectableValueSetDTO;
			try
			{
				selectableValueSetDTO = Mapper.Map<SelectableValueSetDTO> (selectableValueSet);
				patch.Patch(selectableValueSetDTO);
				Mapper.Map(selectableValueSetDTO, selectableValueSet);
				// Setting the state to Modified makes the save write every mapped column, not only
				// the ones EF detected as changed.
				db.Entry(selectableValueSet).State = System.Data.Entity.EntityState.Modified;

				await db.SaveChangesAsync();
				
			}
            catch (DbUpdateConcurrencyException)
            {
                if (!SelectableValueSetExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The response body is the patched DTO, not the entity.
            return Updated(selectableValueSetDTO);
        }

        // DELETE: odata/SelectableValueSets(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            JallaZo.Models.SelectableValueSet selectableValueSet = await db.SelectableValueSets.FindAsync(key);
            if (selectableValueSet == null)
            {
                return NotFound();
            }

            db.SelectableValueSets.Remove(selectableValueSet);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/SelectableValueSets(5)/Fields
        [EnableQuery]
        public IQueryable<Field> GetFields([FromODataUri] int key)
        {
            // An unknown key yields an empty collection here rather than a not found response.
            return db.SelectableValueSets.Where(m => m.Id == key).SelectMany(m => m.Fields);
        }

        // GET: odata/SelectableValueSets(5)/SelectableValues
        [EnableQuery]
        public IQueryable<JallaZo.Models.SelectableValue> GetSelectableValues([FromODataUri] int key)
        {
            return db.SelectableValueSets.Where(m => m.Id == key).SelectMany(m => m.SelectableValues);
        }

        /// <summary>
        /// The context is released only when disposing is true, that is when called through Dispose
        /// and not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool SelectableValueSetExists(int key)
        {
            // Count runs as a database query, so it reflects the current table rather than the
            // context's tracked copy.
            return db.SelectableValueSets.Count(e => e.Id == key) > 0;
        }
    }
}
