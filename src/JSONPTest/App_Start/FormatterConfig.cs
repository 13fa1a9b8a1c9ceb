/*
 * Sets JSON output to camel-case property names, then wraps that same JSON formatter in a JSONP
 * formatter placed ahead of the others.
 */
namespace JSONPTest.App_Start
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;
using System.Net.Http.Formatting;
    using System.Web.Http;
    using WebApiContrib.Formatting.Jsonp;

    public class FormatterConfig
    {
        public static void RegisterFormatters(MediaTypeFormatterCollection formatters)
        {
            formatters.JsonFormatter.SerializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };

            var jsonpFormatter = new JsonpMediaTypeFormatter(formatters.JsonFormatter, null);
            // Index 0 gives the JSONP formatter first chance during content negotiation.
            formatters.Insert(0, jsonpFormatter);
        }
    }
}
