// Stand-in for the OData v3 JSON writer of ASP.NET Web API OData: Json.NET over the entity's properties,
// less those the model ignores; a reference back to an object being written is left out.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http.OData.Routing;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace System.Web.Http.OData
{
    internal static class ODataFormatting
    {
        internal const string ModelKey = "System.Web.Http.OData.Model";

        public static JsonMediaTypeFormatter Formatter(HttpRequestMessage request)
        {
            object model = null;
            if (request != null) request.Properties.TryGetValue(ModelKey, out model);
            var formatter = new JsonMediaTypeFormatter();
            formatter.SerializerSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            formatter.SerializerSettings.ContractResolver = new ContractResolver((ODataModel)model);
            return formatter;
        }

        private class ContractResolver : DefaultContractResolver
        {
            private readonly ODataModel model;

            public ContractResolver(ODataModel model)
            {
                this.model = model;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var ignored = new HashSet<string>();
                for (var t = type; model != null && t != null; t = t.BaseType)
                {
                    HashSet<string> names;
                    if (model.Ignored.TryGetValue(t, out names)) ignored.UnionWith(names);
                }
                // fields are left out: Entity Framework's proxies carry their own
                return base.CreateProperties(type, memberSerialization)
                    .Where(p => !ignored.Contains(p.UnderlyingName) && type.GetMember(p.UnderlyingName).Any(m => m is System.Reflection.PropertyInfo)).ToList();
            }
        }
    }
}
