// Stand-in for the OData v3 route of ASP.NET Web API OData (MapODataServiceRoute, ODataRoute and the routing
// conventions): Set, Set(key) and Set(key)/Nav go to the controller named after the set, and to its action by
// the HTTP method: Get{Set}, Get{Entity} or Get, Get{Nav}, Post, Put, Patch (also for MERGE) and Delete.
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Dispatcher;
using System.Web.Http.OData.Routing;
using System.Web.Http.Routing;

namespace System.Web.Http.OData.Extensions
{
    public static class HttpRouteCollectionExtensions
    {
        public static ODataRoute MapODataServiceRoute(this HttpRouteCollection routes, string routeName, string routePrefix, ODataModel model)
        {
            var route = new ODataRoute(routePrefix, model);
            routes.Add(routeName, route);
            return route;
        }
    }
}

namespace System.Web.Http.OData.Routing
{
    public class ODataRoute : HttpRoute
    {
        /// <summary>
        /// Accepts only a set name, an optional integer key and one navigation segment, where the
        /// library's path parser also takes other key types such as strings and further segments
        /// such as $links.
        /// </summary>
        private static readonly Regex PathPattern = new Regex(@"^(?<set>\w+)(\((?<key>\d+)\))?(/(?<nav>\w+))?/?$");
        private readonly ODataModel model;

        public ODataRoute(string routePrefix, ODataModel model)
            : base(routePrefix + "/{*odataPath}", new HttpRouteValueDictionary(), new HttpRouteValueDictionary(), new HttpRouteValueDictionary(), new ODataPathHandler(model))
        {
            this.model = model;
        }

        public override IHttpRouteData GetRouteData(string virtualPathRoot, HttpRequestMessage request)
        {
            var data = base.GetRouteData(virtualPathRoot, request);
            if (data == null) return null;
            var match = PathPattern.Match(Uri.UnescapeDataString((data.Values["odataPath"] as string) ?? ""));
            if (!match.Success || !model.EntitySets.ContainsKey(match.Groups["set"].Value)) return null;
            if (match.Groups["nav"].Success && !match.Groups["key"].Success) return null;
            data.Values["controller"] = match.Groups["set"].Value;
            if (match.Groups["key"].Success) data.Values["key"] = match.Groups["key"].Value;
            if (match.Groups["nav"].Success) data.Values["navigationProperty"] = match.Groups["nav"].Value;
            return data;
        }
    }

    /// <summary>Picks the action by the OData conventions and hands the request to the controller.</summary>
    internal class ODataPathHandler : HttpMessageHandler
    {
        private readonly ODataModel model;

        public ODataPathHandler(ODataModel model)
        {
            this.model = model;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var configuration = request.GetConfiguration();
            var values = request.GetRouteData().Values;
            request.Properties[ODataFormatting.ModelKey] = model;
            if (request.Method.Method == "MERGE") request.Method = new HttpMethod("PATCH");

            string set = (string)values["controller"];
            Type controllerType;
            try
            {
                controllerType = configuration.Services.GetHttpControllerSelector().SelectController(request).ControllerType;
            }
            catch (HttpResponseException e)
            {
                return Task.FromResult(e.Response);
            }
            string action = SelectAction(request.Method.Method, set, values.ContainsKey("key"), values.ContainsKey("navigationProperty") ? (string)values["navigationProperty"] : null);
            var methods = controllerType.GetMethods(BindingFlags.Public | BindingFlags.Instance).Select(m => m.Name).ToList();
            if (action == "Get" + EntityName(set) && !methods.Contains(action)) action = "Get";
            if (action == null || !methods.Contains(action))
                return Task.FromResult(request.CreateErrorResponse(HttpStatusCode.NotFound, "No action for " + request.Method + " " + request.RequestUri.AbsolutePath + "."));
            values["action"] = action;
            return new HttpMessageInvoker(new HttpControllerDispatcher(configuration), false).SendAsync(request, cancellationToken);
        }

        private string EntityName(string set)
        {
            string name = model.EntitySets[set].Name;
            return name.EndsWith("DTO") ? name.Substring(0, name.Length - 3) : name;
        }

        /// <summary>
        /// Looks only for the bare action names Post, Put, Patch, Delete and Get{Nav}, where the
        /// library's conventions first try names with the entity type added, such as PutProduct, or
        /// GetOrdersFromCustomer for a navigation property.
        /// </summary>
        private string SelectAction(string method, string set, bool hasKey, string navigation)
        {
            if (navigation != null) return method == "GET" ? "Get" + navigation : null;
            switch (method)
            {
                case "GET": return hasKey ? "Get" + EntityName(set) : "Get" + set;
                case "POST": return hasKey ? null : "Post";
                case "PUT": return hasKey ? "Put" : null;
                case "PATCH": return hasKey ? "Patch" : null;
                case "DELETE": return hasKey ? "Delete" : null;
                default: return null;
            }
        }
    }
}
