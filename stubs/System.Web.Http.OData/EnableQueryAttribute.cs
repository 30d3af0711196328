// Stand-in for EnableQueryAttribute of ASP.NET Web API OData v3: applies $filter, $orderby, $top and $skip
// to what an action returns and writes it as OData v3 JSON ({"value": [...]} for a list).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http.Filters;
using System.Web.Http.OData.Query;

namespace System.Web.Http.OData
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class EnableQueryAttribute : ActionFilterAttribute
    {
        /// <summary>Accepted for the callers' sake: $expand has no effect here.</summary>
        public int MaxExpansionDepth { get; set; }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            var request = actionExecutedContext.Request;
            var response = actionExecutedContext.Response;
            if (response == null || !response.IsSuccessStatusCode) return;
            var content = response.Content as ObjectContent;
            if (content == null) return;

            object value = content.Value;
            var single = value as SingleResult;
            if (single != null)
            {
                value = null;
                // Only the first element is taken and any further one is ignored, whereas the
                // library's attribute answers an error for a SingleResult with more than one
                // element; query options are not applied to a SingleResult here either.
                foreach (var entity in single.Queryable)
                {
                    value = entity;
                    break;
                }
            }
            else if (value is IEnumerable && !(value is string))
            {
                try
                {
                    value = new Dictionary<string, object> { { "value", Apply((IEnumerable)value, request) } };
                }
                catch (FormatException e)
                {
                    actionExecutedContext.Response = request.CreateErrorResponse(HttpStatusCode.BadRequest, e.Message);
                    return;
                }
            }
            if (value == null)
            {
                actionExecutedContext.Response = request.CreateResponse(HttpStatusCode.NotFound);
                return;
            }
            response.Content = new ObjectContent(value.GetType(), value, ODataFormatting.Formatter(request));
        }

        private static IList Apply(IEnumerable source, HttpRequestMessage request)
        {
            var elementType = source.GetType().GetInterfaces().Concat(new[] { source.GetType() })
                .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
            var queryable = source as IQueryable ?? Queryable.AsQueryable(source);
            object options;
            try
            {
                options = Activator.CreateInstance(typeof(ODataQueryOptions<>).MakeGenericType(elementType), request);
            }
            catch (Reflection.TargetInvocationException e) when (e.InnerException is FormatException)
            {
                throw e.InnerException;
            }
            IQueryable applied;
            try
            {
                applied = (IQueryable)options.GetType().GetMethod("ApplyTo").Invoke(options, new object[] { queryable });
            }
            catch (Reflection.TargetInvocationException e) when (e.InnerException is FormatException || e.InnerException is ArgumentException || e.InnerException is InvalidOperationException)
            {
                throw new FormatException(e.InnerException.Message, e.InnerException);
            }
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (var item in applied) list.Add(item);
            return list;
        }
    }
}
