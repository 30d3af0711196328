/*
 * At application start, registers the routes and the OData model first, then the AutoMapper
 * profiles.
 */
using System.Web.Http;

namespace JallaZo
{
    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
            AutoMapperConfig.RegisterMappings();
        }
    }
}
