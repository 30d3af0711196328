/*
 * Serves sales documents as an OData entity set, with navigation from each document to its order
 * and its document type. Reads return queries that EnableQuery shapes and runs; Put, Patch and
 * Delete load the tracked row by key, change it and save. Creation differs from the other writes:
 * the client sends a SalesDocumentDTO, which AutoMapper turns into a new entity, and the
 * database-assigned Id is copied back onto the DTO before it is returned. Concurrency failures
 * during updates are resolved by checking SalesDocumentExists.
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
using AutoMapper;

namespace JallaZo.Controllers
{
    public class SalesDocumentsController : ODataController
    {
        /// <summary>
        /// One context per controller instance; its tracked entities carry changes from FindAsync
        /// to SaveChangesAsync, and Dispose releases it.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/SalesDocuments
        [EnableQuery]
        public IQueryable<SalesDocument> GetSalesDocuments()
        {
            // Returned unexecuted so the OData query options become part of the SQL.
            return db.SalesDocuments;
        }

        // GET: odata/SalesDocuments(5)
        [EnableQuery]
        public SingleResult<SalesDocument> GetSalesDocument([FromODataUri] int key)
        {
            return SingleResult.Create(db.SalesDocuments.Where(salesDocument => salesDocument.Id == key));
        }

        // PUT: odata/SalesDocuments(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<SalesDocument> patch)
        {
            // Errors found on the entity built from the delta are added to ModelState before the
            // check below.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            SalesDocument salesDocument = await db.SalesDocuments.FindAsync(key);
            if (salesDocument == null)
            {
                return NotFound();
            }

            // Put overwrites the whole row: properties absent from the request are set to their
            // default values.
            patch.Put(salesDocument);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // If the row was deleted during the save, the answer is 404; every other conflict
                // is rethrown.
                if (!SalesDocumentExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(salesDocument);
        }

        // POST: odata/SalesDocuments
        public async Task<IHttpActionResult> Post(SalesDocumentDTO salesDocument)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Uses the static AutoMapper mapping from the DTO to the entity; with no map for these
            // types, Map throws.
            SalesDocument mapped = Mapper.Map<SalesDocument>(salesDocument);
            db.SalesDocuments.Add(mapped);
            await db.SaveChangesAsync();
            // After the save the entity holds the key assigned by the database; copying it keeps
            // the returned DTO in step, for example a new row with Id 42 is returned with Id 42.
            salesDocument.Id = mapped.Id;

            return Created(salesDocument);
        }


        // PATCH: odata/SalesDocuments(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<SalesDocument> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            SalesDocument salesDocument = await db.SalesDocuments.FindAsync(key);
            if (salesDocument == null)
            {
                return NotFound();
            }

            // Only the properties present in the request are copied onto the stored entity.
            patch.Patch(salesDocument);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!SalesDocumentExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(salesDocument);
        }

        // DELETE: odata/SalesDocuments(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            SalesDocument salesDocument = await db.SalesDocuments.FindAsync(key);
            if (salesDocument == null)
            {
                return NotFound();
            }

            db.SalesDocuments.Remove(salesDocument);
            // No concurrency handling here, so any save error reaches the caller.
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/SalesDocuments(5)/Order
        [EnableQuery]
        public SingleResult<Order> GetOrder([FromODataUri] int key)
        {
            // Filtering by key and then selecting the navigation property lets EnableQuery apply
            // options to the related order itself.
            return SingleResult.Create(db.SalesDocuments.Where(m => m.Id == key).Select(m => m.Order));
        }

        // GET: odata/SalesDocuments(5)/SalesDocumentType
        [EnableQuery]
        public SingleResult<SalesDocumentType> GetSalesDocumentType([FromODataUri] int key)
        {
            return SingleResult.Create(db.SalesDocuments.Where(m => m.Id == key).Select(m => m.SalesDocumentType));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releasing the context here ends its connection and change tracking along with
                // the controller.
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool SalesDocumentExists(int key)
        {
            // Checked after a failed save, using a fresh count query instead of the tracked
            // entity.
            return db.SalesDocuments.Count(e => e.Id == key) > 0;
        }
    }
}
