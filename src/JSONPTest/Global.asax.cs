/*
 * At startup, registers routes first, then changes JSON settings and adds JSONP to the global
 * formatter collection.
 */
namespace JSONPTest
{
    using JSONPTest.App_Start;
    using System.Web.Http;

    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
            FormatterConfig.RegisterFormatters(GlobalConfiguration.Configuration.Formatters);

        }
    }
}
