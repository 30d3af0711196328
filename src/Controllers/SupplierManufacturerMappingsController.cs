/*
 * Serves the SupplierManufacturerMapping table over OData with one Entity Framework context per
 * controller instance, disposed with the controller. Collection reads are projected to
 * SupplierManufacturerMappingDTO. Single reads, PUT, PATCH and DELETE all act directly on the
 * entity. POST alone takes a DTO, maps it to a new entity, saves it and copies the generated key
 * back. PUT and PATCH validate the body, load the row, apply changes and save, and they answer a
 * concurrency error with 404 when the row has been deleted. The Supplier endpoint reads the
 * related supplier through the navigation property.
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
    public class SupplierManufacturerMappingsController : ODataController
    {
        /// <summary>
        /// Shared by all actions and by the existence check; Dispose releases it.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET odata/SupplierManufacturerMappings
        [EnableQuery]
        public IQueryable<SupplierManufacturerMappingDTO> GetSupplierManufacturerMappings()
        {
            // ProjectTo places the DTO mapping inside the query, so EnableQuery's options are
            // applied in SQL.
            return db.SupplierManufacturerMappings.ProjectTo<SupplierManufacturerMappingDTO>();
        }

        // GET odata/SupplierManufacturerMappings(5)
        [EnableQuery]
        public SingleResult<SupplierManufacturerMapping> GetSupplierManufacturerMapping([FromODataUri] int key)
        {
            // The unexecuted query is wrapped so EnableQuery can shape and run it.
            return SingleResult.Create(db.SupplierManufacturerMappings.Where(supplierManufacturerMapping => supplierManufacturerMapping.Id == key));
        }

        // PUT odata/SupplierManufacturerMappings(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<SupplierManufacturerMapping> patch)
        {
            // Validation of the body's entity comes first, so invalid requests return 400 without
            // loading anything.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            SupplierManufacturerMapping supplierManufacturerMapping = await db.SupplierManufacturerMappings.FindAsync(key);
            if (supplierManufacturerMapping == null)
            {
                return NotFound();
            }

            // Put writes all properties onto the tracked row; any not present in the body revert
            // to defaults.
            patch.Put(supplierManufacturerMapping);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A missing row after a conflict means a concurrent delete, reported as 404; other
                // conflicts are rethrown.
                if (!SupplierManufacturerMappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(supplierManufacturerMapping);
        }

        // POST odata/SupplierManufacturerMappings
        public async Task<IHttpActionResult> Post(SupplierManufacturerMappingDTO supplierManufacturerMapping)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The incoming DTO is mapped onto a fresh entity, since only entities can be added to
            // the set.
            var dbSupplierManufacturerMapping = AutoMapper.Mapper.Map<SupplierManufacturerMapping>(supplierManufacturerMapping);
            db.SupplierManufacturerMappings.Add(dbSupplierManufacturerMapping);
            await db.SaveChangesAsync();
            // Id is generated on save, so it is copied to the DTO afterwards or the response would
            // carry the DTO's prior value.
            supplierManufacturerMapping.Id = dbSupplierManufacturerMapping.Id;

            return Created(supplierManufacturerMapping);
        }

        // PATCH odata/SupplierManufacturerMappings(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<SupplierManufacturerMapping> patch)
        {
            // Patch binds straight to the entity type, so no DTO round trip is involved here.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            SupplierManufacturerMapping supplierManufacturerMapping = await db.SupplierManufacturerMappings.FindAsync(key);
            if (supplierManufacturerMapping == null)
            {
                return NotFound();
            }

            // Only properties present in the body are copied onto the tracked row; the rest keep
            // their stored values, and EF's change tracking saves just the changed columns.
            patch.Patch(supplierManufacturerMapping);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // Same rule as PUT: 404 only if the row is gone, otherwise the conflict
                // propagates.
                if (!SupplierManufacturerMappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(supplierManufacturerMapping);
        }

        // DELETE odata/SupplierManufacturerMappings(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            // FindAsync checks the context's tracked entities before querying the database.
            SupplierManufacturerMapping supplierManufacturerMapping = await db.SupplierManufacturerMappings.FindAsync(key);
            if (supplierManufacturerMapping == null)
            {
                return NotFound();
            }

            // Remove marks the row for deletion; SaveChangesAsync issues the DELETE.
            db.SupplierManufacturerMappings.Remove(supplierManufacturerMapping);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET odata/SupplierManufacturerMappings(5)/Supplier
        [EnableQuery]
        public SingleResult<Supplier> GetSupplier([FromODataUri] int key)
        {
            // Selecting the navigation inside the query returns only the related Supplier.
            return SingleResult.Create(db.SupplierManufacturerMappings.Where(m => m.Id == key).Select(m => m.Supplier));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the context's tracking and connection with the controller.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool SupplierManufacturerMappingExists(int key)
        {
            // Issues a COUNT query; used only after a concurrency failure.
            return db.SupplierManufacturerMappings.Count(e => e.Id == key) > 0;
        }
    }
}
