// STAND-IN: a small server in place of the vendor's licence, revocation and customer-notification
// SOAP services (CLSLicensing.asmx, LicenceRevoke.asmx, CustomerNotifications.asmx), which can't be
// had. It serves connections from this machine only, on the port given on its command line, and
// also answers requests that reach it as a proxy.
// As a stand-in for a licence server it refuses every Activate, Query, RevokeInitiate and
// RevokeVerify: it never sends a licence, a keyfile or a permission ticket. GetNotifications
// answers with the notices of notices.xml, beside this program, that fit the request's language.
// Usage: mono LicensingServer.exe PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace GalroFen.StandIn
{
    public static class LicensingServer
    {
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        // Any Result other than 2 is a failure to the client.
        private const string RefusedResult = "403";

        // Reply root by service path (the paths of the built-in URLs, compared without case) and
        // operation.
        private static readonly Dictionary<string, string> ReplyRoots = new Dictionary<string, string>
        {
            { "/public/licensing/clslicensing.asmx#Activate", "Licensing" },
            { "/public/licensing/clslicensing.asmx#Query", "Licensing" },
            { "/public/licensing/licencerevoke.asmx#RevokeInitiate", "RevokationInitiateResult" },
            { "/public/licensing/licencerevoke.asmx#RevokeVerify", "RevokationVerifyResult" },
            { "/public/licensing/customernotifications.asmx#GetNotifications", "NotificationResponse" },
        };

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]));
            Console.WriteLine("Stand-in licensing server listening on port " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts serving on a background thread, which ends with the process.
        /// </summary>
        public static void Start(int port)
        {
            HttpListener listener = new HttpListener();
            // A request that reaches this server as a proxy names another host, so the prefix takes
            // any host; only connections from this machine are served.
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    if (IPAddress.IsLoopback(context.Request.RemoteEndPoint.Address))
                    {
                        Serve(context);
                    }
                    else
                    {
                        context.Response.Abort();
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private static void Serve(HttpListenerContext context)
        {
            string operation = null, operationNamespace = null, result = null, fault = null;
            try
            {
                XmlDocument envelope = new XmlDocument();
                envelope.XmlResolver = null;
                envelope.Load(context.Request.InputStream);
                XmlNamespaceManager names = new XmlNamespaceManager(envelope.NameTable);
                names.AddNamespace("soap", SoapNamespace);
                XmlElement call = (XmlElement)envelope.SelectSingleNode("/soap:Envelope/soap:Body/*", names);
                operation = call.LocalName;
                operationNamespace = call.NamespaceURI;

                string replyRoot;
                if (!ReplyRoots.TryGetValue(context.Request.Url.AbsolutePath.ToLowerInvariant() + "#" + operation, out replyRoot))
                {
                    throw new InvalidOperationException("No operation " + operation + " at " + context.Request.Url.AbsolutePath);
                }

                XmlDocument request = new XmlDocument();
                request.XmlResolver = null;
                request.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String(call["xmlfile", operationNamespace].InnerText)));

                XmlDocument reply = new XmlDocument();
                reply.AppendChild(reply.CreateElement(replyRoot));
                if (operation == "GetNotifications")
                {
                    AddNotices(request, reply);
                }
                else
                {
                    Refuse(request, reply);
                }
                result = Convert.ToBase64String(Encoding.UTF8.GetBytes(reply.OuterXml));
            }
            catch (Exception e)
            {
                fault = e.Message;
            }
            WriteEnvelope(context.Response, operation, operationNamespace, result, fault);
        }

        private static void Refuse(XmlDocument request, XmlDocument reply)
        {
            XmlElement root = request.DocumentElement;
            string reason = root.Name + " refused: this stand-in server grants no licence";
            foreach (string name in new string[] { "DongleCode", "Lockcode" })
            {
                if (root[name] != null)
                {
                    reason += ", " + name + " " + root[name].InnerText;
                }
            }
            XmlElement resultElement = AddResult(reply, RefusedResult);
            resultElement.SetAttribute("Reason", reason);
        }

        private static void AddNotices(XmlDocument request, XmlDocument reply)
        {
            XmlElement language = request.DocumentElement["Language"];
            AddResult(reply, "2");

            XmlDocument notices = new XmlDocument();
            notices.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "notices.xml"));
            foreach (XmlElement notice in notices.DocumentElement.SelectNodes("Notice"))
            {
                XmlElement locale = notice["Locale"];
                if (locale == null || (language != null && string.Equals(locale.InnerText, language.InnerText, StringComparison.OrdinalIgnoreCase)))
                {
                    reply.DocumentElement.AppendChild(reply.ImportNode(notice, true));
                }
            }
        }

        private static XmlElement AddResult(XmlDocument reply, string value)
        {
            XmlElement resultElement = reply.CreateElement("Result");
            resultElement.InnerText = value;
            reply.DocumentElement.AppendChild(resultElement);
            return resultElement;
        }

        private static void WriteEnvelope(HttpListenerResponse response, string operation, string operationNamespace, string result, string fault)
        {
            MemoryStream body = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNamespace);
                writer.WriteStartElement("soap", "Body", SoapNamespace);
                if (fault == null)
                {
                    writer.WriteStartElement(operation + "Response", operationNamespace);
                    writer.WriteElementString(operation + "Result", operationNamespace, result);
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement("soap", "Fault", SoapNamespace);
                    writer.WriteElementString("faultcode", "soap:Client");
                    writer.WriteElementString("faultstring", fault);
                    writer.WriteEndElement();
                }
                writer.WriteEndDocument();
            }
            response.StatusCode = fault == null ? 200 : 500;
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body.ToArray(), 0, (int)body.Length);
            response.Close();
        }
    }
}
