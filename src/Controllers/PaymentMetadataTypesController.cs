/*
 * Serves PaymentMetadataType rows over OData through Entity Framework. The collection GET projects
 * rows into PaymentMetadataTypeDTO inside the query, while the single-item GET, POST, PUT and
 * PATCH all work on the entity type itself, with no mapping step. A further GET lists the
 * PaymentMetadataLong rows that belong to one type. Saves that hit a concurrency conflict answer
 * 404 when the row is gone and rethrow otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Web.Http;
using System.Threading.Tasks;
using JallaZo.Models;
using System.Web.Http.OData;
using AutoMapper.QueryableExtensions;

namespace JallaZo.Controllers
{
    public class PaymentMetadataTypesController : ODataController
    {
        /// <summary>
        /// The context lives as long as the controller instance, and Dispose releases it.
        /// </summary>
        PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/PaymentMetadataTypes
        [EnableQuery]
        public IQueryable<PaymentMetadataTypeDTO> GetPaymentMetadataTypes()
        {
            var paymentMetadataTypes = db.PaymentMetadataTypes;
            // ProjectTo turns the AutoMapper configuration into a select expression, so the
            // database returns only the DTO's mapped fields, and EnableQuery's options apply to
            // DTO properties.
            return paymentMetadataTypes.ProjectTo<PaymentMetadataTypeDTO>(paymentMetadataTypes);
        }

        // GET: odata/PaymentMetadataTypes(5)
        [EnableQuery]
        public SingleResult<PaymentMetadataType> GetPaymentMetadataType([FromODataUri] int key)
        {
            return SingleResult.Create(db.PaymentMetadataTypes.Where(paymentMetadataType => paymentMetadataType.Id == key));
        }

        // PUT: odata/PaymentMetadataTypes(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<PaymentMetadataType> patch)
        {
            // This validates the entity the delta produces, where properties missing from the body
            // are at their defaults.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            PaymentMetadataType paymentMetadataType = await db.PaymentMetadataTypes.FindAsync(key);
            if (paymentMetadataType == null)
            {
                return NotFound();
            }

            // Put sets every property of the tracked entity: sent ones take the new values, and
            // unsent ones take those of a newly constructed instance.
            patch.Put(paymentMetadataType);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!PaymentMetadataTypeExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(paymentMetadataType);
        }

        // POST: odata/PaymentMetadataTypes
        public async Task<IHttpActionResult> Post(PaymentMetadataType paymentMetadataType)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The posted entity is added as bound from the request body, with no DTO in between,
            // and it is returned in the 201 response after the save.
            db.PaymentMetadataTypes.Add(paymentMetadataType);
            await db.SaveChangesAsync();

            return Created(paymentMetadataType);
        }

        // PATCH: odata/PaymentMetadataTypes(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<PaymentMetadataType> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            PaymentMetadataType paymentMetadataType = await db.PaymentMetadataTypes.FindAsync(key);
            if (paymentMetadataType == null)
            {
                return NotFound();
            }

            // Patch copies only the properties named in the request onto the tracked entity, so
            // change tracking updates just those columns.
            patch.Patch(paymentMetadataType);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure means the update matched no row; a count query separates a
                // concurrent delete (404) from other conflicts, which are rethrown.
                if (!PaymentMetadataTypeExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(paymentMetadataType);
        }

        // DELETE: odata/PaymentMetadataTypes(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            PaymentMetadataType m = await db.PaymentMetadataTypes.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            db.PaymentMetadataTypes.Remove(m);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/PaymentMetadataTypes(5)/PaymentMetadataLongs
        [EnableQuery]
        public IQueryable<PaymentMetadataLong> GetPaymentMetadataLongs([FromODataUri] int key)
        {
            // SelectMany flattens the type's PaymentMetadataLongs collection into one queryable.
            // An unknown key yields an empty set, and EnableQuery can still filter or page the
            // set.
            return db.PaymentMetadataTypes.Where(m => m.Id == key).SelectMany(m => m.PaymentMetadataLongs);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool PaymentMetadataTypeExists(int key)
        {
            // This counts matching rows in the database, so it sees changes made by other
            // requests.
            return db.PaymentMetadataTypes.Count(e => e.Id == key) > 0;
        }
    }
}
