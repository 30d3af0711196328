// Stand-in for ODataController and FromODataUriAttribute of ASP.NET Web API OData v3.
using System.Net;
using System.Net.Http;
using System.Web.Http.ModelBinding;

namespace System.Web.Http.OData
{
    public abstract class ODataController : ApiController
    {
        /// <summary>201 with the entity written as OData JSON.</summary>
        protected virtual IHttpActionResult Created<TEntity>(TEntity entity)
        {
            return ResponseMessage(new HttpResponseMessage(HttpStatusCode.Created)
            {
                Content = new ObjectContent<TEntity>(entity, ODataFormatting.Formatter(Request))
            });
        }

        /// <summary>204: the entity was updated.</summary>
        protected virtual IHttpActionResult Updated<TEntity>(TEntity entity)
        {
            return StatusCode(HttpStatusCode.NoContent);
        }
    }

    /// <summary>Binds an action parameter from the key in the OData path, which the OData route puts in the route values.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class FromODataUriAttribute : ModelBinderAttribute
    {
    }
}
