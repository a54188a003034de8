using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Services
{
    /// <summary>
    /// The CareMap portal (RegionCommunication.asmx, /demands, /answers) and the SIST and SISS
    /// operations, which echo the SOAP operation they receive.
    /// </summary>
    internal static class Regions
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private static readonly XNamespace Saml = "urn:oasis:names:tc:SAML:2.0:assertion";

        // demand id -> demand text; demand id -> the xmlResponse of each FinalizeAnswer, in arrival order
        private static readonly Dictionary<string, string> Demands = new Dictionary<string, string>();
        private static readonly Dictionary<string, List<string>> Answers = new Dictionary<string, List<string>>();

        /// <summary>Answers the request and returns true when it is a portal, SIST or SISS call.</summary>
        internal static bool Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            var segments = path.Trim('/').Split('/');

            if (request.HttpMethod == "GET" && segments.Length == 2 && segments[0] == "answers")
            {
                var answers = new XElement("answers", new XAttribute("demandId", segments[1]));
                lock (Answers)
                {
                    if (Answers.TryGetValue(segments[1], out var list))
                        answers.Add(list.Select(a => new XElement("answer", a)));
                }
                Write(context, 200, answers.ToString(SaveOptions.DisableFormatting));
                return true;
            }
            if (request.HttpMethod != "POST")
                return false;

            string text;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                text = reader.ReadToEnd();

            if (segments.Length == 2 && segments[0] == "demands")
            {
                lock (Demands)
                    Demands[segments[1]] = text;
                context.Response.StatusCode = 204;
                return true;
            }

            XDocument envelope;
            XElement operation;
            try
            {
                envelope = XDocument.Parse(text);
                operation = envelope.Root.Element(Soap + "Body")?.Elements().FirstOrDefault()
                    ?? throw new InvalidDataException("no operation in a SOAP 1.1 Body");
            }
            catch (Exception e)
            {
                Fault(context, e.Message);
                return true;
            }

            if (path.Equals("/RegionCommunication/RegionCommunication.asmx", StringComparison.OrdinalIgnoreCase))
                Portal(context, operation);
            else
                Echo(context, envelope, operation);
            return true;
        }

        private static void Portal(HttpListenerContext context, XElement operation)
        {
            var id = (string)operation.Element(Tempuri + "demandId");
            if (operation.Name == Tempuri + "GetRegionDemand")
            {
                string demand;
                lock (Demands)
                    Demands.TryGetValue(id ?? "", out demand);
                if (demand == null)
                    Fault(context, $"demand {id} not stored");
                else
                    Answer(context, 200, new XElement(Tempuri + "GetRegionDemandResponse",
                        new XElement(Tempuri + "GetRegionDemandResult", Convert.ToBase64String(Encoding.Unicode.GetBytes(demand)))));
            }
            else if (operation.Name == Tempuri + "FinalizeAnswer")
            {
                lock (Answers)
                {
                    if (!Answers.TryGetValue(id ?? "", out var list))
                        Answers[id ?? ""] = list = new List<string>();
                    list.Add((string)operation.Element(Tempuri + "xmlResponse"));
                }
                Answer(context, 200, new XElement(Tempuri + "FinalizeAnswerResponse"));
            }
            else
            {
                Fault(context, $"unknown operation {operation.Name}");
            }
        }

        // SIST (/sist/asl<xx>/<Service>) and SISS (/<op>): the operation answered with its own content.
        private static void Echo(HttpListenerContext context, XDocument envelope, XElement operation)
        {
            var fault = operation.Elements().FirstOrDefault(e => e.Name.LocalName == "standInFault");
            if (fault != null)
            {
                Fault(context, fault.Value);
                return;
            }

            var assertions = envelope.Root.Element(Soap + "Header")?.Elements(Saml + "Assertion").Count() ?? 0;
            Answer(context, 200, new XElement(operation.Name.Namespace + (operation.Name.LocalName + "Response"),
                new XAttribute("path", context.Request.Url.AbsolutePath),
                new XAttribute("soapAction", (context.Request.Headers["SOAPAction"] ?? "").Trim('"')),
                new XAttribute("samlAssertions", assertions),
                operation.Nodes()));
        }

        private static void Fault(HttpListenerContext context, string message)
        {
            Answer(context, 500, new XElement(Soap + "Fault",
                new XElement("faultcode", "s:Server"), new XElement("faultstring", message)));
        }

        private static void Answer(HttpListenerContext context, int status, XElement content)
        {
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap), new XElement(Soap + "Body", content));
            Write(context, status, envelope.ToString(SaveOptions.DisableFormatting));
        }

        private static void Write(HttpListenerContext context, int status, string text)
        {
            var buffer = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = buffer.Length;
            context.Response.OutputStream.Write(buffer, 0, buffer.Length);
        }
    }
}
