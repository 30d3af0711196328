// Stand-in for Delta<T> of ASP.NET Web API OData v3: the properties a PUT, PATCH or MERGE body sets,
// bound from the request's JSON.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http.Controllers;
using System.Web.Http.Metadata;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace System.Web.Http.OData
{
    [DeltaParameterBinding]
    public class Delta<TEntityType> where TEntityType : class
    {
        private readonly TEntityType entity;
        private readonly List<PropertyInfo> changed;

        internal Delta(JObject body)
        {
            entity = body.ToObject<TEntityType>(JsonSerializer.Create(ODataFormatting.Formatter(null).SerializerSettings));
            changed = Structural().Where(p => body.Properties().Any(b => string.Equals(b.Name, p.Name, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        /// <summary>The entity with the posted properties set.</summary>
        public TEntityType GetEntity()
        {
            return entity;
        }

        /// <summary>Copies the posted properties onto original.</summary>
        public void Patch(TEntityType original)
        {
            Copy(changed, original);
        }

        /// <summary>Copies every property onto original; those not posted get their defaults.</summary>
        public void Put(TEntityType original)
        {
            Copy(Structural(), original);
        }

        private void Copy(IEnumerable<PropertyInfo> properties, TEntityType original)
        {
            foreach (var property in properties)
                property.SetValue(original, property.GetValue(entity));
        }

        // the properties of plain values: navigation properties are not written through a Delta
        private static IEnumerable<PropertyInfo> Structural()
        {
            return typeof(TEntityType).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsPlain(p.PropertyType));
        }

        private static bool IsPlain(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }
    }

    /// <summary>Binds a Delta&lt;T&gt; from the JSON body; a body that is not a JSON object answers 400.</summary>
    internal sealed class DeltaParameterBindingAttribute : ParameterBindingAttribute
    {
        public override HttpParameterBinding GetBinding(HttpParameterDescriptor parameter)
        {
            return new Binding(parameter);
        }

        private class Binding : HttpParameterBinding
        {
            public Binding(HttpParameterDescriptor descriptor) : base(descriptor) { }

            public override bool WillReadBody { get { return true; } }

            public override async Task ExecuteBindingAsync(ModelMetadataProvider metadataProvider, HttpActionContext actionContext, CancellationToken cancellationToken)
            {
                var text = await actionContext.Request.Content.ReadAsStringAsync();
                object delta;
                try
                {
                    var constructor = Descriptor.ParameterType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(JObject) }, null);
                    delta = constructor.Invoke(new object[] { JObject.Parse(text) });
                }
                catch (Exception e) when (e is JsonException || e.InnerException is JsonException)
                {
                    throw new HttpResponseException(actionContext.Request.CreateErrorResponse(Net.HttpStatusCode.BadRequest, (e.InnerException ?? e).Message));
                }
                SetValue(actionContext, delta);
            }
        }
    }
}
