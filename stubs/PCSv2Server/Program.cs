// Stand-in for the PCSv2 REST server, which cannot be had here. It answers POST /Api/{method} for
// the seven methods of PCSv2Client with JSON taken from a data file, and refuses (401) a request
// whose AuthKey header is not a BCrypt hash of the salt followed by the exact request body.
// GetAppConfiguration and GetCommonConfiguration pick their entry out of the lists of
// GetAppConfigurations and GetCommonConfigurations; an unknown method is 404.
//
// Start: dotnet PCSv2Server.dll DATAFILE SALT [prefix, by default http://127.0.0.1:5080/]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace PCSv2Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var data = JsonNode.Parse(File.ReadAllText(args[0])).AsObject();
            var salt = args[1];
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 2 ? args[2] : "http://127.0.0.1:5080/");
            listener.Start();
            Console.WriteLine("PCSv2 stand-in listening on " + listener.Prefixes.Single());
            while (true)
            {
                var context = listener.GetContext();
                var body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                var method = context.Request.Url.AbsolutePath.Substring("/Api/".Length);
                var authKey = context.Request.Headers["AuthKey"];
                if (context.Request.HttpMethod != "POST" || authKey == null || !BCrypt.Net.BCrypt.Verify(salt + body, authKey))
                    Answer(context, 401, "Unauthorized", null);
                else if (!data.ContainsKey(method) && !data.ContainsKey(method + "s"))
                    Answer(context, 404, "Not Found", null);
                else
                    Answer(context, 200, "OK", Select(data, method, JsonNode.Parse(body)));
            }
        }

        /// <summary>
        /// A method whose plural is in the data file answers the entry that the request names.
        /// </summary>
        private static JsonNode Select(JsonObject data, string method, JsonNode request)
        {
            if (data.ContainsKey(method))
                return data[method];
            return data[method + "s"].AsArray().FirstOrDefault(entry => request is JsonObject key
                ? key.All(property => JsonNode.DeepEquals(entry[property.Key], property.Value))
                : JsonNode.DeepEquals(entry["Name"], request));
        }

        private static void Answer(HttpListenerContext context, int status, string description, JsonNode content)
        {
            context.Response.StatusCode = status;
            context.Response.StatusDescription = description;
            var bytes = Encoding.UTF8.GetBytes(content?.ToJsonString() ?? "null");
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
