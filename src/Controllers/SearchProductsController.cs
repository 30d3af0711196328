/*
 * Serves a product search over HTTP GET, keyed on the product name stored as a string field. It
 * first finds the Name field on the root category (the one with no parent). When q is given, it
 * keeps only products whose name contains every space-separated word of q. When q is empty, it
 * returns all products. Each product gets Name set from its stored string before mapping to
 * ProductDTO.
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
using System.Net.Mail;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;


namespace JallaZo.Controllers
{
	public class SearchProductsController : ApiController
	{
		/// <summary>
		/// The commands sent through this context may run up to 180 seconds, set in the
		/// constructor.
		/// </summary>
		private PelsaVexDBEntities db = new PelsaVexDBEntities();
		Logger logger = LogManager.GetLogger("SearchProducts");
		
		public SearchProductsController()
		{
			((IObjectContextAdapter)db).ObjectContext.CommandTimeout = 180;
		}

		[HttpGet]
		public IEnumerable<ProductDTO> GetSearchProducts(string q = "")
		{
			
			// Each Single call throws unless exactly one row matches, so the search needs one
			// field named Name, one category with no parent and one link between them.
			var nameField = db.Fields.Single(s => s.InternalName == "Name");
			var rootCategory = db.Categories.Single(s => s.ParentCategoryId == null);
			var nameCategoryField = db.CategoryFields.Single(s => s.FieldId == nameField.Id && s.CategoryId == rootCategory.Id);

			if (!string.IsNullOrEmpty(q))
			{

				var stringValues = db.ProductFieldStrings.Where(c => c.CategoryFieldId == nameCategoryField.Id).AsNoTracking(); 
				string[] words = q.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				// A value matches only if it contains every word; for q "red  shoe" the empty
				// entry is dropped, so a value must contain both "red" and "shoe".
				var resultQuery = stringValues.Where(s => words.All(x => s.Value.Contains(x)));
				if (resultQuery != null)
				{

					var productsIds = resultQuery.Select(p => p.ProductId).Distinct();

					var res = db.Products
						.Include(p => p.ProductFieldStrings)
						.AsNoTracking()
						.Where(p => productsIds.Contains(p.Id))
						.ToList();

					// Single throws if a loaded product has no string value, or several, for the
					// root name field.
					res.ForEach(p => p.Name =
								 p.ProductFieldStrings.Single(s => s.CategoryFieldId == nameCategoryField.Id).Value);

					return Mapper.Map<List<Product>, List<ProductDTO>>(res);
				}
			}
			else
			{

				var res = db.Products
					.Include(p => p.ProductFieldStrings)
					.Include(p => p.ProductFieldSelectableValues)
					.AsNoTracking()
					.ToList();

				res.ForEach(p => p.Name =
								 p.ProductFieldStrings.Single(s => s.CategoryFieldId == nameCategoryField.Id).Value);

				return Mapper.Map<List<Product>, List<ProductDTO>>(res);
			}

			return null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				db.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
