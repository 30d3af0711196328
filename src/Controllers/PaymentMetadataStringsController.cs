/*
 * Serves PaymentMetadataString rows as an OData entity set through Entity Framework, in the same
 * way its sibling controller serves the long-valued rows. GET actions return queries for
 * EnableQuery to compose. PUT replaces the tracked entity from a Delta of the entity type, whereas
 * POST and PATCH bind PaymentMetadataStringDTO and use AutoMapper to move values between the DTO
 * and the entity. After a concurrency conflict the row is checked again, giving 404 if it is gone
 * and rethrowing otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Web.Http;
using System.Threading.Tasks;
using JallaZo.Models;
using AutoMapper;
using System.Web.Http.OData;

namespace JallaZo.Controllers
{
    public class PaymentMetadataStringsController : ODataController
    {
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/PaymentMetadataStrings
        [EnableQuery]
        public IQueryable<PaymentMetadataString> GetPaymentMetadataStrings()
        {
            return db.PaymentMetadataStrings;
        }

        // GET: odata/PaymentMetadataStrings(5)
        [EnableQuery]
        public SingleResult<PaymentMetadataString> GetPaymentMetadataString([FromODataUri] int key)
        {
            // The filter matches zero or one row. Wrapping it in SingleResult lets EnableQuery
            // apply $select or $expand to that single match.
            return SingleResult.Create(db.PaymentMetadataStrings.Where(paymentMetadataString => paymentMetadataString.Id == key));
        }

        // PUT: odata/PaymentMetadataStrings(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<PaymentMetadataString> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // FindAsync returns an entity that db already tracks without a round trip, queries
            // otherwise, and yields null for an unknown key.
            PaymentMetadataString paymentMetadataString = await db.PaymentMetadataStrings.FindAsync(key);
            if (paymentMetadataString == null)
            {
                return NotFound();
            }

            patch.Put(paymentMetadataString);

            try
            {
                // Because the context tracked the Put, the save emits an UPDATE only when values
                // actually differ from those loaded.
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!PaymentMetadataStringExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(paymentMetadataString);
        }

        // POST: odata/PaymentMetadataStrings
        public async Task<IHttpActionResult> Post(PaymentMetadataStringDTO paymentMetadataString)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // AutoMapper builds a fresh entity from the posted DTO. Only that entity is added to
            // the context; the DTO is never attached.
            PaymentMetadataString dbMetadata = Mapper.Map<PaymentMetadataString>(paymentMetadataString);
            db.PaymentMetadataStrings.Add(dbMetadata);
            await db.SaveChangesAsync();
            // Copying the Id back after the save lets the created DTO in the 201 response carry
            // the key.
            paymentMetadataString.Id = dbMetadata.Id;
            return Created(paymentMetadataString);
        }

        // PATCH: odata/PaymentMetadataStrings(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<PaymentMetadataStringDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            PaymentMetadataString m = await db.PaymentMetadataStrings.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            PaymentMetadataStringDTO paymentMetadataStringDTO;
            try
            {
                // Round-tripping through the DTO means a PATCH can touch only properties the DTO
                // exposes. After the patch, Mapper.Map writes the DTO's values into the existing
                // tracked entity m rather than creating a new one.
                paymentMetadataStringDTO = Mapper.Map<PaymentMetadataStringDTO>(m);
                patch.Patch(paymentMetadataStringDTO);
                Mapper.Map(paymentMetadataStringDTO, m);
                // Forcing the Modified state writes all mapped columns, not just those that
                // changed.
                db.Entry(m).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!PaymentMetadataStringExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(paymentMetadataStringDTO);
        }

        // DELETE: odata/PaymentMetadataStrings(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            PaymentMetadataString m = await db.PaymentMetadataStrings.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            // Remove only marks the entity Deleted; the row leaves the database when
            // SaveChangesAsync runs, and the action then answers 204 with no body.
            db.PaymentMetadataStrings.Remove(m);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/PaymentMetadataStrings(5)/Payment
        [EnableQuery]
        public SingleResult<Payment> GetPayment([FromODataUri] int key)
        {
            // The projection to the navigation property is translated into the query, so only the
            // related Payment is fetched. An unknown key leaves the result empty.
            return SingleResult.Create(db.PaymentMetadataStrings.Where(m => m.Id == key).Select(m => m.Payment));
        }

        // GET: odata/PaymentMetadataStrings(5)/PaymentMetadataType
        [EnableQuery]
        public SingleResult<PaymentMetadataType> GetPaymentMetadataType([FromODataUri] int key)
        {
            return SingleResult.Create(db.PaymentMetadataStrings.Where(m => m.Id == key).Select(m => m.PaymentMetadataType));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool PaymentMetadataStringExists(int key)
        {
            // The existence check goes to the database, not the change tracker, so it reflects
            // deletions made by other requests.
            return db.PaymentMetadataStrings.Count(e => e.Id == key) > 0;
        }
    }
}
