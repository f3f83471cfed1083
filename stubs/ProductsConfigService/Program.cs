// Stand-in for the ProductsConfig WCF service (IProductsConfig), which cannot be had here. It
// answers GetConfigWithDH over SOAP 1.1 (basicHttpBinding): the catalogue of part 008's
// ConfigGenerator, wrapped in a root element as the client reads it, encrypted by the server end of
// the DHSerializer exchange for the client's public key.
//
// Start (Mono): mono ProductsConfigService.exe [prefix], by default
// http://productsconfigservice.example:80/ (a hosts entry points the name at this machine).
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using SYRATO.DHSerializer_;
using VelvoRo.Libraries.ConfigGenerator_;

namespace ProductsConfigService
{
    public static class Program
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Contract = "http://tempuri.org/";

        public static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://productsconfigservice.example:80/");
            listener.Start();
            Console.WriteLine("ProductsConfig stand-in listening on " + listener.Prefixes.Single());
            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception);
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            var call = XDocument.Load(context.Request.InputStream).Descendants(Contract + "GetConfigWithDH").Single();
            var clientPublicKey = (string)call.Element(Contract + "clientPublicKey");
            var catalogue = new XElement("Config", XElement.Parse(new ConfigGenerator().GetSerializedConfig())).ToString(SaveOptions.DisableFormatting);

            var response = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap),
                new XElement(Soap + "Body",
                    new XElement(Contract + "GetConfigWithDHResponse",
                        new XElement(Contract + "GetConfigWithDHResult", DHSerializer.AnswerServiceMethod(clientPublicKey, catalogue)))));

            var body = new UTF8Encoding(false).GetBytes(response.ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
