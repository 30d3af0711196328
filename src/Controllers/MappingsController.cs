/*
 * Serves product mapping rows as an OData entity set, with the Product, Supplier and
 * SupplierProduct of each mapping reachable as navigation reads. The list read narrows the query
 * itself for a simple equality filter on ProductId or SupplierProductId, then projects to
 * MappingDTO. Create takes a DTO, while Put and Patch apply the delta to the entity directly. Lazy
 * loading is switched off for the shared context, so related rows come only from Include or from
 * an explicit navigation query.
 */
using JallaZo.Models;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.Data.OData.Query;
using Microsoft.Data.OData.Query.SemanticAst;
using System;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.OData;
using System.Web.Http.OData.Query;

namespace JallaZo.Controllers
{
    public class MappingsController : ODataController
    {
        /// <summary>
        /// One context per controller instance; the constructor configures it, and Dispose releases
        /// it.
        /// </summary>
        private PelsaVexDBEntities db = new PelsaVexDBEntities();

        /// <summary>
        /// With lazy loading off, touching a navigation property never triggers an extra query;
        /// related data appears only where the query asks for it.
        /// </summary>
        public MappingsController()
        {
            db.Configuration.LazyLoadingEnabled = false;
        }

        [EnableQuery]
        public IQueryable<MappingDTO> GetMappings(ODataQueryOptions<MappingDTO> options)
        {
            // Supplier and SupplierProduct are included up front, since lazy loading cannot fetch
            // them later.
            IQueryable<Mapping> result = db.Mappings.Include(m => m.Supplier).Include(m => m.SupplierProduct);
            if (options.Filter != null && options.Filter.FilterClause != null)
            {
                // Only a filter whose root is a single binary comparison is inspected; and/or
                // trees and function calls fall through untouched.
                var binaryExpr = options.Filter.FilterClause.Expression as BinaryOperatorNode;
                if (binaryExpr != null)
                {
                    // Checking both sides accepts either order. For example, ProductId eq 5 and 5
                    // eq ProductId both give prop ProductId and a constant with LiteralText "5".
                    // With a null constant, val.Value is null and nothing is added.
                    var prop = binaryExpr.Left as SingleValuePropertyAccessNode ??
                        binaryExpr.Right as SingleValuePropertyAccessNode;
                    var val = binaryExpr.Left as ConstantNode ??
                        binaryExpr.Right as ConstantNode;
                    if (prop != null && prop.Property != null && val != null && val.Value != null)
                    {
                        if (prop.Property.Name == "ProductId" &&
                            binaryExpr.OperatorKind == BinaryOperatorKind.Equal)
                        {
                            // For ProductId eq 5, this parses "5" and adds Where(m => m.ProductId
                            // == 5) on the entity query, before projection.
                            int productId = int.Parse(val.LiteralText);
                            result = result.Where(m => m.ProductId == productId);
                        }
                        else if (prop.Property.Name == "SupplierProductId" &&
                            binaryExpr.OperatorKind == BinaryOperatorKind.Equal)
                        {
                            int supplierProductId = int.Parse(val.LiteralText);
                            result = result.Where(m => m.SupplierProductId == supplierProductId);
                        }
                    }
                }
            }

            // EnableQuery still applies the full query options, including the same filter, to the
            // projected DTOs, so the Where added above only narrows the rows first.
            return result.ProjectTo<MappingDTO>();
        }

        [EnableQuery]
        public SingleResult<Mapping> GetMapping([FromODataUri] int key)
        {
            return SingleResult.Create(db.Mappings.Where(mapping => mapping.Id == key));
        }

        /// <summary>
        /// Delta.Put rewrites all properties of the tracked Mapping, resetting any absent from the
        /// body to their defaults, and saves through change tracking.
        /// </summary>
        public async Task<IHttpActionResult> Put([FromODataUri] int key, Delta<Mapping> patch)
        {
            Validate(patch.GetEntity());

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            Mapping mapping = await db.Mappings.FindAsync(key);
            if (mapping == null)
            {
                return NotFound();
            }

            patch.Put(mapping);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A row deleted by someone else gives 404; any other concurrency failure is
                // rethrown.
                if (!MappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(mapping);
        }

        public async Task<IHttpActionResult> Post(MappingDTO mapping)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            Mapping dbMapping = Mapper.Map<Mapping>(mapping);

            db.Mappings.Add(dbMapping);
            await db.SaveChangesAsync();
            // The generated key exists only after SaveChangesAsync, so it is copied to the DTO
            // afterwards for the Created response.
            mapping.Id = dbMapping.Id;
            return Created(mapping);
        }

        /// <summary>
        /// Unlike Post, the delta here targets the entity type. Only the properties sent are
        /// changed, and change tracking alone decides which columns are saved.
        /// </summary>
        [AcceptVerbs("PATCH", "MERGE")]
        public async Task<IHttpActionResult> Patch([FromODataUri] int key, Delta<Mapping> patch)
        {
            Validate(patch.GetEntity());
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            Mapping mapping = await db.Mappings.FindAsync(key);
            if (mapping == null)
            {
                return NotFound();
            }

            patch.Patch(mapping);

            try
            {
                await db.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!MappingExists(key))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return Updated(mapping);
        }

        /// <summary>
        /// Delete: 404 when the key is absent; otherwise the row is removed and 204 is returned.
        /// </summary>
        public async Task<IHttpActionResult> Delete([FromODataUri] int key)
        {
            Mapping m = await db.Mappings.FindAsync(key);
            if (m == null)
            {
                return NotFound();
            }

            db.Mappings.Remove(m);
            await db.SaveChangesAsync();

            return StatusCode(HttpStatusCode.NoContent);
        }
        /// <summary>
        /// Each navigation read filters by key and selects one related entity. The result is empty
        /// when no mapping matches.
        /// </summary>
        [EnableQuery]
        public SingleResult<Product> GetProduct([FromODataUri] int key)
        {
            return SingleResult.Create(db.Mappings.Where(m => m.Id == key).Select(m => m.Product));
        }

        [EnableQuery]
        public SingleResult<Supplier> GetSupplier([FromODataUri] int key)
        {
            return SingleResult.Create(db.Mappings.Where(m => m.Id == key).Select(m => m.Supplier));
        }

        [EnableQuery]
        public SingleResult<SupplierProduct> GetSupplierProduct([FromODataUri] int key)
        {
            return SingleResult.Create(db.Mappings.Where(m => m.Id == key).Select(m => m.SupplierProduct));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                db.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Counts matching rows in the database, so it sees deletions made outside this context.
        /// </summary>
        private bool MappingExists(int key)
        {
            return db.Mappings.Count(e => e.Id == key) > 0;
        }
    }
}
