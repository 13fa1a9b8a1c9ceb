// Stand-in for the WebApiContrib.Formatting.Jsonp package, which is not served:
// the given JSON formatter writes the JSON, wrapped as "callback(json);" when the request names a callback.
namespace WebApiContrib.Formatting.Jsonp
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Formatting;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading.Tasks;
    using System.Web.Http;

    public class JsonpMediaTypeFormatter : MediaTypeFormatter
    {
        private readonly MediaTypeFormatter jsonFormatter;
        private readonly string callbackQueryParameter;
        private string callback;

        public JsonpMediaTypeFormatter(MediaTypeFormatter jsonFormatter, string callbackQueryParameter)
        {
            this.jsonFormatter = jsonFormatter;
            this.callbackQueryParameter = callbackQueryParameter ?? "callback";
            foreach (var mediaType in jsonFormatter.SupportedMediaTypes)
            {
                SupportedMediaTypes.Add(mediaType);
            }
        }

        public override bool CanReadType(Type type)
        {
            return false;
        }

        public override bool CanWriteType(Type type)
        {
            return jsonFormatter.CanWriteType(type);
        }

        public override MediaTypeFormatter GetPerRequestFormatterInstance(Type type, HttpRequestMessage request, MediaTypeHeaderValue mediaType)
        {
            var name = request.GetQueryNameValuePairs().FirstOrDefault(p => p.Key == callbackQueryParameter).Value;
            if (string.IsNullOrEmpty(name))
            {
                return jsonFormatter.GetPerRequestFormatterInstance(type, request, mediaType);
            }

            return new JsonpMediaTypeFormatter(jsonFormatter, callbackQueryParameter) { callback = name };
        }

        public override void SetDefaultContentHeaders(Type type, HttpContentHeaders headers, MediaTypeHeaderValue mediaType)
        {
            jsonFormatter.SetDefaultContentHeaders(type, headers, mediaType);
            headers.ContentType.MediaType = "application/javascript";
        }

        public override async Task WriteToStreamAsync(Type type, object value, Stream writeStream, HttpContent content, TransportContext transportContext)
        {
            var before = Encoding.UTF8.GetBytes(callback + "(");
            await writeStream.WriteAsync(before, 0, before.Length);
            await jsonFormatter.WriteToStreamAsync(type, value, writeStream, content, transportContext);
            var after = Encoding.UTF8.GetBytes(");");
            await writeStream.WriteAsync(after, 0, after.Length);
        }
    }
}
