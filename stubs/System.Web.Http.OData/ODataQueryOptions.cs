// Stand-in for ODataQueryOptions<T>, FilterQueryOption and FilterClause of ASP.NET Web API OData v3:
// reads $filter, $orderby, $top and $skip from the request and applies them to a query.
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Controllers;
using System.Web.Http.Metadata;
using Microsoft.Data.OData.Query.SemanticAst;

namespace System.Web.Http.OData.Query
{
    [ODataQueryParameterBinding]
    public class ODataQueryOptions<TEntity>
    {
        private readonly string orderBy;
        private readonly int? top;
        private readonly int? skip;

        /// <summary>
        /// Takes only the request, where the library's constructor also takes an ODataQueryContext.
        /// It parses $filter here rather than when FilterClause is first read, so a bad filter
        /// fails during binding.
        /// </summary>
        public ODataQueryOptions(HttpRequestMessage request)
        {
            var query = request.GetQueryNameValuePairs().ToDictionary(p => p.Key, p => p.Value);
            string value;
            if (query.TryGetValue("$filter", out value))
                Filter = new FilterQueryOption(value, new FilterClause(FilterParser.Parse(value, typeof(TEntity))));
            query.TryGetValue("$orderby", out orderBy);
            top = ReadCount(query, "$top");
            skip = ReadCount(query, "$skip");
        }

        /// <summary>The $filter option; null when the request has none.</summary>
        public FilterQueryOption Filter { get; private set; }

        private static int? ReadCount(System.Collections.Generic.Dictionary<string, string> query, string name)
        {
            string text;
            if (!query.TryGetValue(name, out text)) return null;
            int count;
            if (!int.TryParse(text, out count) || count < 0)
                throw new FormatException("The value of " + name + " must be a non-negative integer.");
            return count;
        }

        /// <summary>Applies the options; a query over objects in memory reads a null on a path as no match.</summary>
        public IQueryable<TEntity> ApplyTo(IQueryable<TEntity> source)
        {
            bool inMemory = source is EnumerableQuery;
            if (Filter != null)
            {
                var predicate = (Expression<Func<TEntity, bool>>)FilterBinder.Bind(Filter.FilterClause.Expression, typeof(TEntity));
                if (inMemory)
                {
                    var test = predicate.Compile();
                    source = source.AsEnumerable().Where(e => Safely(test, e)).AsQueryable();
                }
                else
                {
                    source = source.Where(predicate);
                }
            }
            string ordering = orderBy;
            // When $top or $skip is given without $orderby, this sorts by a property named Id if
            // the type has one, where the library sorts by the entity's key properties from the
            // model.
            if (string.IsNullOrWhiteSpace(ordering) && (top.HasValue || skip.HasValue) && typeof(TEntity).GetProperty("Id") != null)
                ordering = "Id";
            if (!string.IsNullOrWhiteSpace(ordering))
            {
                bool first = true;
                foreach (var clause in ordering.Split(','))
                {
                    var words = clause.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 0 || words.Length > 2 || (words.Length == 2 && words[1] != "asc" && words[1] != "desc"))
                        throw new FormatException("Invalid $orderby clause '" + clause + "'.");
                    string method = (first ? "OrderBy" : "ThenBy") + (words.Length == 2 && words[1] == "desc" ? "Descending" : "");
                    source = OrderBy(source, method, words[0], inMemory);
                    first = false;
                }
            }
            if (skip.HasValue) source = source.Skip(skip.Value);
            if (top.HasValue) source = source.Take(top.Value);
            return source;
        }

        /// <summary>
        /// A NullReferenceException from the compiled filter counts as no match, where the library
        /// builds null checks into the expression for in-memory queries.
        /// </summary>
        private static bool Safely(Func<TEntity, bool> test, TEntity entity)
        {
            try
            {
                return test(entity);
            }
            catch (NullReferenceException)
            {
                return false;
            }
        }

        private static IQueryable<TEntity> OrderBy(IQueryable<TEntity> source, string method, string path, bool inMemory)
        {
            var element = Expression.Parameter(typeof(TEntity), "$it");
            Expression key = element;
            foreach (var name in path.Split('/'))
            {
                var property = key.Type.GetProperty(name);
                if (property == null) throw new FormatException("Type '" + key.Type.Name + "' has no property '" + name + "'.");
                key = inMemory && !key.Type.IsValueType && key != element
                    ? (Expression)Expression.Condition(Expression.Equal(key, Expression.Constant(null, key.Type)),
                        Expression.Default(property.PropertyType), Expression.Property(key, property))
                    : Expression.Property(key, property);
            }
            var call = typeof(Queryable).GetMethods().Single(m => m.Name == method && m.GetParameters().Length == 2)
                .MakeGenericMethod(typeof(TEntity), key.Type);
            return (IQueryable<TEntity>)call.Invoke(null, new object[] { source, Expression.Lambda(key, element) });
        }
    }

    public class FilterQueryOption
    {
        public FilterQueryOption(string rawValue, FilterClause filterClause)
        {
            RawValue = rawValue;
            FilterClause = filterClause;
        }

        public string RawValue { get; private set; }
        public FilterClause FilterClause { get; private set; }
    }

    public class FilterClause
    {
        public FilterClause(SingleValueNode expression)
        {
            Expression = expression;
        }

        public SingleValueNode Expression { get; private set; }
    }

    /// <summary>Binds ODataQueryOptions&lt;T&gt; from the request; an invalid option answers 400.</summary>
    internal sealed class ODataQueryParameterBindingAttribute : ParameterBindingAttribute
    {
        public override HttpParameterBinding GetBinding(HttpParameterDescriptor parameter)
        {
            return new Binding(parameter);
        }

        private class Binding : HttpParameterBinding
        {
            public Binding(HttpParameterDescriptor descriptor) : base(descriptor) { }

            public override Task ExecuteBindingAsync(ModelMetadataProvider metadataProvider, HttpActionContext actionContext, CancellationToken cancellationToken)
            {
                try
                {
                    SetValue(actionContext, Activator.CreateInstance(Descriptor.ParameterType, actionContext.Request));
                }
                catch (Reflection.TargetInvocationException e) when (e.InnerException is FormatException)
                {
                    throw new HttpResponseException(actionContext.Request.CreateErrorResponse(Net.HttpStatusCode.BadRequest, e.InnerException.Message));
                }
                return Task.FromResult(0);
            }
        }
    }
}
