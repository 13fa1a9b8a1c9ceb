/*
 * Offers a route registration hook whose body adds no routes.
 */
using System.Web;
using System.Web.Http;
using System.Web.Routing;

namespace TelviLor.Service
{
    public class RouteConfig
    {
        public static void RegisterRoutes(RouteCollection routes)
        {
            
        }
    }
}
