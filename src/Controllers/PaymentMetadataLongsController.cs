/*
 * Serves PaymentMetadataLong rows as an OData entity set backed by Entity Framework. Reads return
 * queries that EnableQuery shapes before they run. Writes load the row by key, change it and save
 * through the context the controller holds. Create and partial update go through
 * PaymentMetadataLongDTO and AutoMapper, while PUT works on the entity type directly.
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
    public class PaymentMetadataLongsController : ODataController
    {
        /// <summary>
        /// One context serves every action of this controller instance and is released in Dispose,
        /// so entities found by an action stay tracked by it until then.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/PaymentMetadataLongs
        [EnableQuery]
        public IQueryable<PaymentMetadataLong> GetPaymentMetadataLongs()
        {
            // The DbSet is returned unexecuted, so OData options such as $filter and $top are
            // composed into the database query rather than applied in memory.
            return db.PaymentMetadataLongs;
        }

        // GET: odata/PaymentMetadataLongs(5)
        [EnableQuery]
        public SingleResult<PaymentMetadataLong> GetPaymentMetadataLong([FromODataUri] int key)
        {
            return SingleResult.Create(db.PaymentMetadataLongs.Where(paymentMetadataLong => paymentMetadataLong.Id == key));
        }

        // PUT: odata/PaymentMetadataLongs(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<PaymentMetadataLong> patch)
        {
            // This validates the entity the delta builds from the request body, in which any
            // property the client left out still has its default value.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            PaymentMetadataLong paymentMetadataLong = await db.PaymentMetadataLongs.FindAsync(key);
            if (paymentMetadataLong == null)
            {
                return NotFound();
            }

            // Put overwrites every property of the tracked entity. Sent properties take their new
            // values, and the rest take the values of a newly constructed instance, so a body that
            // omits a field clears it.
            patch.Put(paymentMetadataLong);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // The exception means the save found no matching row to update. A fresh count
                // tells a concurrent delete, answered with 404, apart from any other conflict,
                // which propagates.
                if (!PaymentMetadataLongExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(paymentMetadataLong);
        }

        // POST: odata/PaymentMetadataLongs
        public async Task<IHttpActionResult> Post(PaymentMetadataLongDTO paymentMetadataLong)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            PaymentMetadataLong dbMetadata = Mapper.Map<PaymentMetadataLong>(paymentMetadataLong);
            db.PaymentMetadataLongs.Add(dbMetadata);
            await db.SaveChangesAsync();
            // The Id is read from the entity after the save, so a key set during the insert
            // reaches the 201 response, which serializes the DTO rather than the entity.
            paymentMetadataLong.Id = dbMetadata.Id;
            return Created(paymentMetadataLong);
        }

        // PATCH: odata/PaymentMetadataLongs(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<PaymentMetadataLongDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            PaymentMetadataLong m = await db.PaymentMetadataLongs.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            PaymentMetadataLongDTO paymentMetadataLongDTO;
            try
            {
                // The patch is applied to a DTO copy of the row: the entity is mapped to a DTO,
                // only the properties named in the request change on it, and the DTO is mapped
                // back onto the same tracked entity.
                paymentMetadataLongDTO = Mapper.Map<PaymentMetadataLongDTO>(m);
                patch.Patch(paymentMetadataLongDTO);
                Mapper.Map(paymentMetadataLongDTO, m);
                // Marking the entry Modified makes the save write every mapped column, including
                // those the patch left unchanged.
                db.Entry(m).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!PaymentMetadataLongExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(paymentMetadataLongDTO);
        }

        // DELETE: odata/PaymentMetadataLongs(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            PaymentMetadataLong m = await db.PaymentMetadataLongs.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            db.PaymentMetadataLongs.Remove(m);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/PaymentMetadataLongs(5)/Payment
        [EnableQuery]
        public SingleResult<Payment> GetPayment([FromODataUri] int key)
        {
            return SingleResult.Create(db.PaymentMetadataLongs.Where(m => m.Id == key).Select(m => m.Payment));
        }

        // GET: odata/PaymentMetadataLongs(5)/PaymentMetadataType
        [EnableQuery]
        public SingleResult<PaymentMetadataType> GetPaymentMetadataType([FromODataUri] int key)
        {
            return SingleResult.Create(db.PaymentMetadataLongs.Where(m => m.Id == key).Select(m => m.PaymentMetadataType));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool PaymentMetadataLongExists(int key)
        {
            // This runs a COUNT against the database rather than the context's tracked entities,
            // so a row deleted by another request is reported as missing.
            return db.PaymentMetadataLongs.Count(e => e.Id == key) > 0;
        }
    }
}
