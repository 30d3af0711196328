/*
 * Provides OData CRUD over the SelectableValues table, plus navigation from a value to its
 * SelectableValueSet. One database context per controller instance serves every action and is
 * disposed with the controller. The collection read is projected to SelectableValueDTO, and single
 * reads and PUT use the entity. POST and PATCH translate between DTO and entity through
 * AutoMapper. Concurrency failures on save fall back to SelectableValueExists to choose between
 * 404 and rethrowing.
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
    public class SelectableValuesController : ODataController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

		// GET: odata/SelectableValues
		[EnableQuery]
        public IQueryable<SelectableValueDTO> GetSelectableValues()
        {
			// The DTO projection is part of the query, so filtering, sorting and paging from
			// EnableQuery run in the database.
			return db.SelectableValues.ProjectTo<SelectableValueDTO>();
        }

        // GET: odata/SelectableValues(5)
        [EnableQuery]
        public SingleResult<SelectableValue> GetSelectableValue([FromODataUri] int key)
        {
            // A key with no row gives an empty single result, which the query layer reports as not
            // found.
            return SingleResult.Create(db.SelectableValues.Where(selectableValue => selectableValue.Id == key));
        }

        // PUT: odata/SelectableValues(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<SelectableValue> patch)
        {
            // The request body is validated as an entity before any database access.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            SelectableValue selectableValue = await db.SelectableValues.FindAsync(key);
            if (selectableValue == null)
            {
                return NotFound();
            }

            // Every property is replaced; fields absent from the body take default values.
            patch.Put(selectableValue);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // If saving hit a concurrency conflict because the row was deleted meanwhile, the
                // client gets 404; any other conflict propagates.
                if (!SelectableValueExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(selectableValue);
        }

        // POST: odata/SelectableValues
        public async Task<IHttpActionResult> Post(SelectableValueDTO selectableValue)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

			// The saved entity's generated Id is copied onto the incoming DTO so the Created
			// response reports the new key.
			var dbValue = Mapper.Map<SelectableValue>(selectableValue);
            db.SelectableValues.Add(dbValue);
            await db.SaveChangesAsync();
			selectableValue.Id = dbValue.Id;
            return Created(selectableValue);
        }

        // PATCH: odata/SelectableValues(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<SelectableValueDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            SelectableValue selectableValue = await db.SelectableValues.FindAsync(key);
            if (selectableValue == null)
            {
                return NotFound();
            }
			// The stored entity is mapped to a DTO, the request's changed properties are applied,
			// and the result is mapped back onto the tracked entity. Unsent properties keep their
			// current values.
			SelectableValueDTO selectableValueDTO;
			try
			{
				 selectableValueDTO = Mapper.Map<SelectableValueDTO>(selectableValue);
				patch.Patch(selectableValueDTO);
				Mapper.Map<SelectableValueDTO, SelectableValue>(selectableValueDTO, selectableValue);
				// Forcing the Modified state writes all columns on save, whether or not they
				// changed.
				db.Entry(selectableValue).State = System.Data.Entity.EntityState.Modified;

				await db.SaveChangesAsync();
			}
            catch (DbUpdateConcurrencyException)
            {
                if (!SelectableValueExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The updated DTO, not the entity, is returned.
            return Updated(selectableValueDTO);
        }

        // DELETE: odata/SelectableValues(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            SelectableValue selectableValue = await db.SelectableValues.FindAsync(key);
            if (selectableValue == null)
            {
                return NotFound();
            }

            db.SelectableValues.Remove(selectableValue);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/SelectableValues(5)/SelectableValueSet
        [EnableQuery]
        public SingleResult<SelectableValueSet> GetSelectableValueSet([FromODataUri] int key)
        {
            // Yields the parent set of the value; an unknown key gives an empty result.
            return SingleResult.Create(db.SelectableValues.Where(m => m.Id == key).Select(m => m.SelectableValueSet));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool SelectableValueExists(int key)
        {
            // Queried against the database, so a row deleted by another request is seen as gone.
            return db.SelectableValues.Count(e => e.Id == key) > 0;
        }
    }
}
