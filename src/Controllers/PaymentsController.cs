/*
 * Serves Payment rows as an OData entity set through Entity Framework. GET actions return
 * composable queries, including ones that follow a payment to its Order, PaymentStatus and
 * PaymentType. PUT replaces the tracked entity from a Delta of the entity type, while POST and
 * PATCH bind PaymentDTO and use AutoMapper to convert between the DTO and the entity. Saves that
 * raise a concurrency conflict are rechecked, giving 404 if the payment no longer exists and
 * rethrowing otherwise.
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
    public class PaymentsController : ODataController
    {
        /// <summary>
        /// One context per controller instance holds every entity the actions load and is disposed
        /// with the controller.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        // GET: odata/Payments
        [EnableQuery]
        public IQueryable<Payment> GetPayments()
        {
            // The DbSet is handed to EnableQuery unexecuted, so paging and filtering run in the
            // database.
            return db.Payments;
        }

        // GET: odata/Payments(5)
        [EnableQuery]
        public SingleResult<Payment> GetPayment([FromODataUri] int key)
        {
            return SingleResult.Create(db.Payments.Where(payment => payment.Id == key));
        }

        // PUT: odata/Payments(5)
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<Payment> patch)
        {
            // The entity validated here is the one the delta builds, where any field the client
            // did not send holds its default value.
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            Payment payment = await db.Payments.FindAsync(key);
            if (payment == null)
            {
                return NotFound();
            }

            // Put replaces the whole entity. Properties absent from the body are reset to the
            // values of a newly constructed instance, not left as they were.
            patch.Put(payment);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // Reaching this point means the update matched no row, so the count separates a
                // payment deleted meanwhile (404) from other conflicts, which propagate.
                if (!PaymentExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(payment);
        }

        // POST: odata/Payments
        public async Task<IHttpActionResult> Post(PaymentDTO payment)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // AutoMapper creates a new Payment from the DTO, and only this entity is added to the
            // context.
            Payment dbPayment = Mapper.Map<Payment>(payment);
            
            db.Payments.Add(dbPayment);
            await db.SaveChangesAsync();
            // The Id is read after SaveChangesAsync, so a key set during the insert appears in the
            // 201 response, whose body is the DTO.
            payment.Id = dbPayment.Id;
            return Created(payment);
        }

        // PATCH: odata/Payments(5)
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<PaymentDTO> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            Payment m = await db.Payments.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }
            PaymentDTO paymentDto;
            try
            {
                // The row is mapped to a DTO, the request's changed properties are applied to that
                // DTO, and the DTO is mapped back onto the tracked entity m, so only fields the
                // DTO exposes can be patched.
                paymentDto = Mapper.Map<PaymentDTO>(m);
                patch.Patch(paymentDto);
                Mapper.Map(paymentDto,m);
                // Setting Modified makes the save write all mapped columns of the payment, whether
                // or not the patch changed them.
                db.Entry(m).State = EntityState.Modified;
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!PaymentExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            // The reply carries the patched DTO, not the entity.
            return Updated(paymentDto);
        }

        // DELETE: odata/Payments(5)
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            Payment m = await db.Payments.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            // Remove marks the payment Deleted; the DELETE is sent at SaveChangesAsync, after
            // which the action returns 204.
            db.Payments.Remove(m);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }

        // GET: odata/Payments(5)/Order
        [EnableQuery]
        public SingleResult<Order> GetOrder([FromODataUri] int key)
        {
            // Selecting the navigation property inside the query returns the related Order for
            // this key, or an empty result if no payment matches.
            return SingleResult.Create(db.Payments.Where(m => m.Id == key).Select(m => m.Order));
        }

        // GET: odata/Payments(5)/PaymentStatus
        [EnableQuery]
        public SingleResult<PaymentStatus> GetPaymentStatus([FromODataUri] int key)
        {
            return SingleResult.Create(db.Payments.Where(m => m.Id == key).Select(m => m.PaymentStatus));
        }

        // GET: odata/Payments(5)/PaymentType
        [EnableQuery]
        public SingleResult<PaymentType> GetPaymentType([FromODataUri] int key)
        {
            return SingleResult.Create(db.Payments.Where(m => m.Id == key).Select(m => m.PaymentType));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        private bool PaymentExists(int key)
        {
            // The count runs against the database rather than the tracked entities, so it reflects
            // deletes by other requests.
            return db.Payments.Count(e => e.Id == key) > 0;
        }
    }
}
