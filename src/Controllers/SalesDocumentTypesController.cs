/*
 * Exposes sales document types as an OData entity set over one Entity Framework context, with
 * read, create, full replace, partial update and delete, plus navigation to each type's sales
 * documents. Read actions return unexecuted queries so that EnableQuery can apply the client's
 * $filter, $select and other options before the database runs them. Put and Patch follow the same
 * steps: validate the delta, load the row by key, apply the changes, save, and resolve concurrency
 * failures through SalesDocumentTypeExists. The context is created with the controller and
 * released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.OData;
using JallaZo.Models;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class SalesDocumentTypesController : ODataController
    {
        /// <summary>
        /// Shared by every action in a request and released in Dispose; tracked entities from
        /// FindAsync are what SaveChangesAsync writes back.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/SalesDocumentTypes
        [EnableQuery]
        public IQueryable<SalesDocumentTypeDTO> GetSalesDocumentTypes()
        {
            // ProjectTo turns the AutoMapper map into a Select inside the query, so only the DTO's
            // columns are read, and the OData options are applied on top.
            return db.SalesDocumentTypes.ProjectTo<SalesDocumentTypeDTO>();
        }

        // GET: odata/SalesDocumentTypes(5)
        [EnableQuery]
        public SingleResult<SalesDocumentType> GetSalesDocumentType([FromODataUri] int key)
        {
            // An unmatched key yields an empty SingleResult, which EnableQuery answers with 404
            // rather than an error.
            return SingleResult.Create(db.SalesDocumentTypes.Where(salesDocumentType => salesDocumentType.Id == key));
        }

        // PUT: odata/SalesDocumentTypes(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<SalesDocumentType> patch)
        {
            // Validates the entity built from the delta and adds any errors to ModelState, so the
            // check below also covers data annotations on the model.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            SalesDocumentType salesDocumentType = await db.SalesDocumentTypes.FindAsync(key);
            if (salesDocumentType == null)
            {
                return NotFound();
            }

            // Put copies the sent properties and resets every unsent one to its default value, so
            // a client must send the whole entity.
            patch.Put(salesDocumentType);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure becomes 404 only when the row has since been deleted; any
                // other conflict is rethrown to the caller.
                if (!SalesDocumentTypeExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(salesDocumentType);
        }

        // POST: odata/SalesDocumentTypes
        public async Task<IHttpActionResult> Post(SalesDocumentType salesDocumentType)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The key is assigned by the database during the save, so Created returns the entity
            // with its new Id filled in.
            db.SalesDocumentTypes.Add(salesDocumentType);
            await db.SaveChangesAsync();

            return Created(salesDocumentType);
        }

        // PATCH: odata/SalesDocumentTypes(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<SalesDocumentType> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            SalesDocumentType salesDocumentType = await db.SalesDocumentTypes.FindAsync(key);
            if (salesDocumentType == null)
            {
                return NotFound();
            }

            // Unlike Put, Patch changes only the properties present in the request body and leaves
            // the others as stored.
            patch.Patch(salesDocumentType);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!SalesDocumentTypeExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(salesDocumentType);
        }

        // DELETE: odata/SalesDocumentTypes(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            SalesDocumentType salesDocumentType = await db.SalesDocumentTypes.FindAsync(key);
            if (salesDocumentType == null)
            {
                return NotFound();
            }

            db.SalesDocumentTypes.Remove(salesDocumentType);
            // Any database error on delete, such as a foreign key conflict, propagates unhandled.
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/SalesDocumentTypes(5)/SalesDocuments
        [EnableQuery]
        public IQueryable<SalesDocument> GetSalesDocuments([FromODataUri] int key)
        {
            // An unknown key returns an empty collection, not 404, because SelectMany over no rows
            // yields nothing.
            return db.SalesDocumentTypes.Where(m => m.Id == key).SelectMany(m => m.SalesDocuments);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool SalesDocumentTypeExists(int key)
        {
            // Runs a synchronous count query after the failed save, outside the tracked entity.
            return db.SalesDocumentTypes.Count(e => e.Id == key) > 0;
        }
    }
}
