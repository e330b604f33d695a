using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Xml;
using System.Web.Services.Protocols;
using GalroFen.Utilities;
using System.DirectoryServices.AccountManagement;
using GalroFen.Web.geo;

namespace GalroFen.Web
{
    /// <summary>
    /// WebRequest.Class
    /// Provides means to send a web request message to a license server.
    /// </summary>
    public abstract class WebRequestBase : IDisposable
    {
        // The XML request message 
        private XmlDocument m_xmlRequestDoc;
        /// <summary>
        /// Root element of the request document. Every parameter is added beneath it in call order,
        /// unless a method passes its own parent.
        /// </summary>
        internal XmlNode m_xmlRequestNode;

        // The XML response message 
        internal XmlDocument m_xmlResponseDoc;

        // Allows us to have a single set of license code nodes 
        private XmlNode m_licenseCodesNode;

        /// <summary>
        /// Created by the constructor and released by Dispose. SendRequest logs every outgoing
        /// request through it.
        /// </summary>
        private ClsTraceManaged m_clsTraceManaged;

        /// <summary>
        /// Guards Dispose so the trace manager is disposed at most once, whether from Dispose() or
        /// from the finalizer.
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// To be implemented by derived classes - provides the element name of the
        /// outermost element that should be used in the request packet returned as XML.
        /// This is the mechanism by which we choose which type of request to send.
        /// By not wrapping the definition of this property in a #region preprocessor
        /// statement, all clients of this class MUST implement this property.
        /// </summary>
        internal abstract string RequestNodeName { get; }

        /// <summary>
        /// To be implemented by derived classes - provides the element name of the
        /// root element of the response packet returned as XML.
        /// </summary>
        internal abstract string ResponseNodeName { get; }

        /// <summary>
        /// Receives the request as the ASCII bytes built by SendRequest. The bytes it returns are
        /// decoded as UTF-8 and must parse as XML.
        /// </summary>
        internal abstract byte[] CallRequest(byte[] xmlText);

        /// <summary>
        /// SendRequest may overwrite this object's Url and Proxy before each call, so it must be
        /// the same instance that CallRequest uses.
        /// </summary>
        internal abstract SoapHttpClientProtocol WebService { get; }

        /// <summary>
        /// An empty string keeps the service's built-in URL. A null return throws at the Length
        /// check in SendRequest and surfaces as WebRequestException.
        /// </summary>
        internal abstract string GetOverriddenUrl();

        #region "IDisposable Support"
        /// <summary>
        /// The disposing flag is not consulted, so the trace manager is released on both the
        /// Dispose path and the finalizer path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                m_clsTraceManaged.Dispose();
                disposedValue = true;
            }
        }

        ~WebRequestBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        protected ClsTraceManaged ClsTrace()
        {
            return m_clsTraceManaged;
        }

        /// <summary>
        /// Constructor - creates and prepares an empty request for sending to a
        /// license server. Automatically adds common parameters (such as the build version)
        /// but does not send any.
        /// </summary>
        public WebRequestBase()
        {
            // Created before anything else so that the finalizer, which disposes it, finds it set
            // even if a later constructor step throws.
            m_clsTraceManaged = new ClsTraceManaged();
            // Create the request packet as XML with an empty root element.
            // The root element name is obtained from a derived type.
            m_xmlRequestDoc = new XmlDocument();
            XmlDeclaration xmlDeclaration = m_xmlRequestDoc.CreateXmlDeclaration("1.0", null, null);
            // The document is still empty here, so root is null and InsertBefore appends. The
            // declaration therefore becomes the first child, ahead of the root added below.
            XmlElement root = m_xmlRequestDoc.DocumentElement;
            m_xmlRequestDoc.InsertBefore(xmlDeclaration, root);

            // This virtual call runs before the derived constructor body, so RequestNodeName
            // overrides must not rely on derived fields. The revoke classes return constants.
            m_xmlRequestNode = m_xmlRequestDoc.CreateElement(RequestNodeName);
            // Common parameters are added as soon as the root exists, so they always come before
            // anything a caller adds later.
            m_xmlRequestDoc.AppendChild(m_xmlRequestNode);

            // We add these as the common params, since we expect to send
            // them with every request.
            AddCommonParams();
        }

        #region "Add parameter methods"
        /// <summary>
        /// Adds one or more Server Codes to the request document. If more than one
        /// server code is supplied in the string, they must be separated by a colon.
        /// </summary>
        /// <param name="serverCode">One or more server codes, separated by colons</param>
        public void AddServerCodeParam(string serverCode)
        {
            // If we don't have a separator then we'll just get the original back.
            string[] serverCodes = serverCode.Split(':');

            // Each segment becomes its own Servercode element, in input order. Empty segments, as
            // from "a::b" or a trailing colon, still produce an element. A null serverCode throws
            // at Split.
            foreach (string svrcode in serverCodes)
            {
                // We do the reformatting here in order to make the web service
                // sample programs a little simpler. Later, we'll also strip all `-'
                // characters because the web form was harder without them.
                string tmpserver = ReformatServerCode(svrcode);

                // <Servercode>xxxx</Servercode>
                AddParameter("Servercode", tmpserver);
            }
        }

        // These two params are provided for maintenance. They are not sent with every request,
        // since the server already knows most of the details. Passing them here allows the
        // details to be correctly managed, should a customer change his details such as move
        // premises and / or change contact person.
        public void AddCustomerNameParam(string customerName)
        {
            // <CustomerName>xxxxxx</CustomerName>
            AddParameter("CustomerName", customerName);
        }

        public void AddProductVersionParam()
        {
            // <Version>xxxxxx</Version>
            AddParameter("Version", Versioning.MajorVersion);
        }

        public void AddBuildVersionParam()
        {
            // <Build>xxxxxx</Build>
            AddParameter("Build", Versioning.BuildStamp);
        }

        public void AddTimeZoneParam()
        {
            // <TimeZone>xxx</TimeZone>
            // UTC time required
            TimeSpan utcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
            AddParameter("TimeZone", ((int)utcOffset.TotalMinutes).ToString());
        }

        public void AddGeographicLocationParam()
        {
            // <GeographicLocation>xxx</GeographicLocation>
            AddParameter("GeographicLocation", RegionInfo.CurrentRegion.GeoId.ToString());
        }

        /// <summary>
        /// Eight zero-padded hex digits: LCID 1033 is sent as "00000409".
        /// </summary>
        public void AddLocaleParam()
        {
            // <Locale>XXXXXX</Locale>
            AddParameter("Locale", CultureInfo.CurrentCulture.LCID.ToString("X8"));
        }

        /// <summary>
        /// Sent as domain, dot, user name, e.g. "CORP.user". Any failure leaves the element out
        /// instead of failing construction.
        /// </summary>
        private void AddUsernameParam()
        {
            try
            {
                string value = Environment.UserDomainName + "." + Environment.UserName;
                // <Username>xxxxxx</Username>
                AddParameter("Username", value);
            }
            catch
            {
                // ignore any failures
            }
        }

        /// <summary>
        /// GetHostEntry("") resolves the local host. When name resolution fails, no ComputerName
        /// element is written.
        /// </summary>
        private void AddComputerNameParam()
        {
            try
            {
                // <ComputerName>xxxxxx</ComputerName>
                string value = Dns.GetHostEntry("").HostName;
                AddParameter("ComputerName", value);
            }
            catch
            {
                // ignore any failures
            }
        }

        /// <summary>
        /// UserPrincipal.Current needs a reachable directory context. Without one it throws and the
        /// element is skipped.
        /// </summary>
        private void AddDefaultEmailParam()
        {
            // <DefaultEmail>xxxxxx</DefaultEmail>
            try
            {
                string email = UserPrincipal.Current.EmailAddress;
                AddParameter("DefaultEmail", email);
            }
            catch
            {
                // ignore any failures
            }
        }

        /// <summary>
        /// Unlike the user and machine lookups, the stored-registration parameters and
        /// AddHDSerialNoParam have no try/catch, so a failure reading ClsConfig propagates out of
        /// the constructor.
        /// </summary>
        public void AddStoredEmailParam()
        {
            // <StoredEmailAddress>xxxxxx</StoredEmailAddress>
            AddParameter("StoredEmailAddress", ClsConfig.RegistrationEmailAddress);
        }

        public void AddStoredCustomerNameParam()
        {
            // <StoredCustomerName>xxxxxx</StoredCustomerName>
            AddParameter("StoredCustomerName", ClsConfig.RegistrationCustomerName);
        }

        public void AddStoredContactNameParam()
        {
            // <StoredContactName>xxxxxx</StoredContactName>
            AddParameter("StoredContactName", ClsConfig.RegistrationContactName);
        }

        public void AddLockCodeParam(string lockCode)
        {
            // <Lockcode>xxxxxx</Lockcode>
            AddParameter("Lockcode", lockCode);
        }

        public void AddRecoveryCodeParam(string lockCode)
        {
            // <Recoverycode>xxxxxx</Recoverycode>
            AddParameter("Recoverycode", lockCode);
        }

        public void AddRevokeLockCodeParam(string lockCode)
        {
            // <RevokeLockcode>xxxxxx</RevokeLockcode>
            AddParameter("RevokeLockcode", lockCode);
        }

        public void AddRevokeRecoveryCodeParam(string lockCode)
        {
            // <RevokeRecoverycode>xxxxxx</RevokeRecoverycode>
            AddParameter("RevokeRecoverycode", lockCode);
        }

        /// <summary>
        /// Hex with no prefix or padding: 255 gives "FF", and -1 gives "FFFFFFFF".
        /// </summary>
        public void AddLockCodeTypeParam(int lockType)
        {
            string code = lockType.ToString("X");

            // <LockcodeType>xxxxxx</LockcodeType>
            AddParameter("LockcodeType", code);
        }

        /// <summary>
        /// Same digits as LockcodeType but with a "0x" prefix: 255 gives "0xFF".
        /// </summary>
        public void AddLockSelectorParam(int lockType)
        {
            string code = string.Format("0x{0}", lockType.ToString("X"));

            // <LockSelector>xxxxxx</LockSelector>
            AddParameter("LockSelector", code);
        }

        public void AddEmailParam(string email)
        {
            AddParameter("EmailAddress", email);
        }

        public void AddDebugEmailParam()
        {
            AddParameter("DebugEmailAddress", "debug.user@vendor.example");
        }

        /// <summary>
        /// All codes share one LicenceCodes container, created on first use. Each call adds one
        /// Codes child, so their order follows the calls.
        /// </summary>
        public void AddLicenseCodeParam(string strLicenseCode)
        {
            // LicenseCodes - one or many of.....
            // < Codes >[LicenseCode]</ Codes >

            if (m_licenseCodesNode == null)
            {
                // Licencecodes collection not yet created so create one now
                m_licenseCodesNode = CreateElement("LicenceCodes", m_xmlRequestNode);
            }

            // Create the sub-node `Codes'.
            AddParameter("Codes", strLicenseCode, m_licenseCodesNode);
        }

        // Add Mac Address parameters as multiple entries
        private void AddMacAddressParam()
        {
            try
            {
                // The MacAddress container is added before any interface is checked, so it is sent
                // even when it ends up empty.
                XmlNode addressMacNodes = AddNode("MacAddress");
                if (addressMacNodes != null)
                {
                    NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                    foreach (NetworkInterface ni in allNetworkInterfaces)
                    {
                        // Only interfaces that are up are listed. An empty physical address, as on
                        // loopback, is skipped. Addresses are plain hex without separators, e.g.
                        // "001122AABBCC".
                        if (ni.OperationalStatus == OperationalStatus.Up)
                        {
                            string strAddress = ni.GetPhysicalAddress().ToString();
                            if (!string.IsNullOrEmpty(strAddress))
                            {
                                AddParameter("Address", strAddress, addressMacNodes);
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignore any failures
            }
        }

        /// <summary>
        /// A null list throws inside the try and the exception is swallowed, leaving an empty Wifi
        /// element. Each access point becomes one AP child.
        /// </summary>
        public void AddGeolocationParam(List<WiFiAccessPoint> wifiAccessPoint)
        {
            try
            {
                XmlNode wifiNode = AddNode("Wifi");
                if (wifiNode != null)
                {
                    foreach (WiFiAccessPoint currentAp in wifiAccessPoint)
                    {
                        XmlElement apNode = CreateElement("AP", wifiNode);
                        if (apNode != null)
                        {
                            AddParameter("SSID", currentAp.SSID, apNode);
                            AddParameter("MacAddress", currentAp.MacAddress, apNode);
                            AddParameter("Signal", currentAp.SignalStrength.ToString(), apNode);
                            AddParameter("Channel", currentAp.Channel.ToString(), apNode);
                            // bool.ToString gives "True" or "False"; the VM parameter uses the
                            // same form.
                            AddParameter("Connected", currentAp.Connected.ToString(), apNode);
                        }
                    }
                }
            }
            catch
            {
                // ignore any failures
            }
        }

        /// <summary>
        /// Sends the disk ID, upper-cased, only when both a known "no-net" lock code and its DiskID
        /// entry exist.
        /// </summary>
        public void AddHDSerialNoParam()
        {
            string strLockCode = ClsConfig.GetKnownLockCode("no-net");
            if (!string.IsNullOrEmpty(strLockCode))
            {
                string strDiskSerial = ClsConfig.GetKnownLockIds("no-net", strLockCode, "DiskID");
                if (!string.IsNullOrEmpty(strDiskSerial))
                {
                    // HDSerialNo
                    AddParameter("HDSerialNo", strDiskSerial.ToUpper());
                }
            }
        }

        public void AddVMParam(bool isVirtual)
        {
            AddParameter("VM", isVirtual.ToString());
        }

        public void AddServerName(string serverName)
        {
            // <ServerName>xxxxxx</ServerName>
            AddParameter("ServerName", serverName);
        }
        #endregion

        #region "xml methods"
        protected XmlElement CreateElement(string name)
        {
            return m_xmlRequestDoc.CreateElement(name);
        }

        /// <summary>
        /// parentNode must belong to the request document. A node from another document makes
        /// AppendChild throw ArgumentException.
        /// </summary>
        protected XmlElement CreateElement(string name, XmlNode parentNode)
        {
            // Creates an element, appends it to the parent, and then returns it
            XmlElement retNode = CreateElement(name);
            parentNode.AppendChild(retNode);
            return retNode;
        }

        private XmlNode AddNode(string name)
        {
            return CreateElement(name, m_xmlRequestNode);
        }

        internal void AddParameter(string name, string value)
        {
            AddParameter(name, value, m_xmlRequestNode);
        }

        internal void AddParameter(string name, string value, XmlNode parentNode)
        {
            // Elements with the same name are never replaced. Each call appends a new one, so
            // repeated calls send duplicates.
            CreateElement(name, parentNode).InnerText = value;
        }
        #endregion

        public string GetRequestString()
        {
            // The result includes the XML declaration, because the declaration is a child of the
            // document.
            return (m_xmlRequestDoc.InnerXml);
        }

        /// <summary>
        /// Sets the contents of the XML response message from a string.
        /// This is provided as a way to reconstruct a response from a complete document,
        /// such as from a file or web stream.
        /// Normal usage of this class to request a change in key state will cause the
        /// response to automatically be generated when the request is sent. 
        /// </summary>
        /// <param name="xml">
        /// The text to use as the XML document. This must be text that would be equal to the result
        /// of reading a complete XmlDocument.InnerXml element, such as one returned GetResponse()). 
        /// Do not pass a string read from a file that contains processing elements such
        /// as the XML version statement. Use SaveResults() and ReadResults to save and load
        /// files containing a response node.</param>
        /// <remarks>If the string could not be parsed, a ParseXml exception will be thrown</remarks>
        public void SetResponseString(string xml)
        {
            try
            {
                m_xmlResponseDoc = new XmlDocument();
                // With no resolver, DTDs and external entities in the text are not fetched while
                // loading.
                m_xmlResponseDoc.XmlResolver = null;
                m_xmlResponseDoc.LoadXml(xml);
            }
            catch (XmlException e)
            {
                throw new ParseXmlException(e);
            }
        }

        public void SetResponseNode(XmlNode xml)
        {
            try
            {
                // ImportNode makes a deep copy, so later changes to the caller's node do not reach
                // the response. Pass an element: importing a whole XmlDocument throws
                // InvalidOperationException, which is not an XmlException and escapes unwrapped.
                m_xmlResponseDoc = new XmlDocument();

                // Now we need to import the node into our new document
                XmlNode newNode = m_xmlResponseDoc.ImportNode(xml, true);
                m_xmlResponseDoc.AppendChild(newNode);
            }
            catch (XmlException e)
            {
                throw new ParseXmlException(e);
            }
        }

        /// <summary>
        /// The request is encoded as ASCII, so any character above 127, e.g. in a user or customer
        /// name, is sent as '?'. The reply is read as UTF-8. Failures surface as the wrapper
        /// exceptions below, not as a false return.
        /// </summary>
        public bool SendRequest()
        {
            // Capture request as ASCII and serialize out to a byte array.
            ASCIIEncoding encoding = new ASCIIEncoding();

            // Convert it to ASCII data...
            byte[] rawRequest = encoding.GetBytes(m_xmlRequestDoc.InnerXml);

            // Trace out the request so that we can debug it
            m_clsTraceManaged.Log("XML created:", ClsTraceManaged.LoggingType.debugInfo, m_xmlRequestDoc.InnerXml);

            bool success = false;

            try
            {
                SoapHttpClientProtocol webService = WebService;

                // We allow the real URL to be overridden
                string overriddenUrl = GetOverriddenUrl();
                // Runs on every send, so a URL configured in ClsConfig replaces the default
                // without rebuilding the service.
                if (overriddenUrl.Length > 0)
                    webService.Url = overriddenUrl;

                // Also runs on every send, so proxy settings changed in ClsConfig apply to the
                // next request.
                ConfigureWebProxy(webService);

                byte[] rawResponse = CallRequest(rawRequest);

                // Destroy any previous response.
                m_xmlResponseDoc = new XmlDocument();
                // The previous response is discarded before parsing. If parsing then fails, the
                // response is an empty document and GetResult returns -1.
                m_xmlResponseDoc.XmlResolver = null;
                string strRawXml = Encoding.UTF8.GetString(rawResponse);

                // Parse the XML, placing the contents in the response node
                m_xmlResponseDoc.LoadXml(strRawXml);

                // We may still not have the server response here - we might
                // have just received a <PermissionDenied> element...
                if (!string.IsNullOrEmpty(strRawXml))
                {
                    success = true;
                }
            }
            #region catch
            catch (System.UriFormatException e)
            {
                throw new InvalidUrlException(e);
            }
            catch (System.Net.WebException e)
            {
                throw new LoadPageException(e);
            }
            // Although we catch all unknown exceptions and wrap them into
            // our own, the Xml-related exceptions are picked out so that
            // we can be more explicit when reporting these types of exception
            catch (XmlException e)
            {
                throw new ParseXmlException(e);
            }
            catch (Exception e)
            {
                throw new WebRequestException("Unknown exception" + e.Message, e);
            }
            #endregion

            return success;
        }

        public void SaveRequest(string filepath)
        {
            SaveNode(filepath, m_xmlRequestDoc);
        }

        public void ReadRequest(string filepath)
        {
            m_xmlRequestDoc = ReadDocument(filepath);
            // Later parameters go beneath the nodes of the document just read.
            m_xmlRequestNode = m_xmlRequestDoc.DocumentElement;
            m_licenseCodesNode = m_xmlRequestNode.SelectSingleNode("LicenceCodes");
        }

        public void SaveResults(string filepath)
        {
            SaveNode(filepath, m_xmlResponseDoc);
        }

        public void ReadResults(string filepath)
        {
            m_xmlResponseDoc = ReadDocument(filepath);
        }

        /// <summary>
        /// Output is indented, and an existing file at the path is overwritten. Inside this
        /// namespace the plain names FileNotFoundException and PathTooLongException mean the
        /// wrapper classes declared below, so the System.IO types must be written out in full when
        /// tested.
        /// </summary>
        private static void SaveNode(string filepath, XmlDocument document)
        {
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                using (XmlWriter output = XmlWriter.Create(filepath, settings))
                {
                    document.WriteTo(output);
                }
            }

            #region catch
            catch (IOException e)
            {
                // Note that you can't use is and as together (I tried)
                if (e is System.IO.FileNotFoundException)
                    throw new FileNotFoundException(e);
                else if (e is System.IO.PathTooLongException)
                    throw new PathTooLongException(e);
                else if (e is FileLoadException)
                    throw new LoadFileException(e);
                else
                    throw new WebRequestException("Unknown failure " + e.Message, e);
            }
            // Xml-related exceptions are picked out so that
            // we can be more explicit when reporting these types of exception
            catch (XmlException e)
            {
                throw new ParseXmlException(e);
            }
            catch (Exception e)
            {
                throw new WebRequestException("Unknown failure " + e.Message, e);
            }
            #endregion
        }

        private static XmlDocument ReadDocument(string filepath)
        {
            // Read a request from file
            XmlReader reader = null;
            XmlDocument xmlDocument = null;

            try
            {
                // The finally block closes the reader on both the success and the failure path.
                // Here too, System.IO.FileNotFoundException is named in full to avoid the wrapper
                // class of the same name.
                reader = XmlReader.Create(filepath);
                xmlDocument = new XmlDocument();
                xmlDocument.Load(reader);
            }
            #region catch
            catch (System.IO.FileNotFoundException e)
            {
                throw new FileNotFoundException(e);
            }
            catch (FileLoadException e)
            {
                throw new LoadFileException(e);
            }
            catch (Exception e)
            {
                throw new WebRequestException("Unknown failure " + e.Message, e);
            }
            #endregion
            #region finally
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            #endregion

            return xmlDocument;
        }

        /// <summary>
        /// The HTTP Request can have many possible results. This function obtains the
        /// result code returned in the `<Result>' element in the response packet. If
        /// we could not obtain this result for any reason, the returned result is -1.
        /// </summary>
        /// <returns>The result code (only returns useful values if could not send request).</returns>
        public int GetResult()
        {
            // The Result element will always be present and contain the HTTP return
            // code. If we could not parse the incoming packet (or send the request)
            // then we return -1 instead.            

            XmlNode resultNode;

            if ((resultNode = GetResultNode()) == null)
            {
                return -1;  // can't be a valid result...
            }
            else
            {
                // The Result text must be a whole number within Int16 range. Any other text makes
                // Convert throw FormatException or OverflowException.
                return (System.Convert.ToInt16(resultNode.InnerText));
            }
        }

        public bool IsSuccess()
        {
            // Only exactly 2 counts as success. The -1 returned for a missing Result never does.
            return GetResult() == 2;
        }

        public string GetResultReason()
        {
            XmlNode resultNode = GetResultNode();

            if (resultNode == null)
            {
                return "";
            }
            else
            {
                // The reason is an attribute of Result, not a child element. A missing attribute
                // gives "".
                XmlNode reasonNode = resultNode.Attributes.GetNamedItem("Reason");

                return (reasonNode == null) ? "" : reasonNode.Value;
            }
        }

        /// <summary>
        /// As we expect to use most of these parameters across all requests, they
        /// are added here to save duplicating this code in deriving classes.
        /// There's no reason why this couldn't be put into the constructor.
        /// </summary>
        private void AddCommonParams()
        {
            // The order of these calls is the element order at the start of every request.
            AddProductVersionParam();
            AddBuildVersionParam();
            AddTimeZoneParam();
            AddGeographicLocationParam();
            AddLocaleParam();
            AddUsernameParam();
            AddComputerNameParam();
            AddDefaultEmailParam();
            AddStoredEmailParam();
            AddStoredCustomerNameParam();
            AddStoredContactNameParam();
            AddMacAddressParam();
            AddHDSerialNoParam();
        }

        /// <summary>
        /// To make the end user's task easier, we will re-format the server code
        /// as: 5A22-FF56-MNPR-4AJL-QRS2 in order to take away the burden of inserting
        /// proper formatting. We do this by taking out the `-' and then inserting
        /// it back in again in the right place whatever the user enters as the
        /// server code.
        /// For backwards compatibility we also accept codes without the dashes in.
        /// </summary>
        /// <param name="serverCode"></param>
        internal static string ReformatServerCode(string serverCode)
        {
            // Blank out any minus signs we find.
            string code = serverCode.Replace("-", "");

            // If we don't have 24 characters then don't bother trying to reformat
            // at this point, since this string is invalid. 

            // Replace the `-' in the hard coded positions
            if (code.Length == 24)
            {
                // Dashes are inserted from the highest position down, so each earlier index still
                // counts characters of the undashed string. For example,
                // "AAAABBBBCCCCDDDDEEEEFFFF" becomes "AAAA-BBBB-CCCC-DDDD-EEEE-FFFF". Any length
                // other than 24 after stripping comes back undashed: "AB-CD" gives "ABCD". A null
                // code throws at Replace.
                code = code.Insert(20, "-");
                code = code.Insert(16, "-");
                code = code.Insert(12, "-");
                code = code.Insert(8, "-");
                code = code.Insert(4, "-");
            }

            return code;
        }

        private XmlNode GetResultNode()
        {
            // The path is relative to the document node, so the response root must be named
            // ResponseNodeName with Result as a direct child. A response must exist first:
            // m_xmlResponseDoc is null until one is received, set or read.
            string resultPath = ResponseNodeName + "/Result";
            XmlNode result = m_xmlResponseDoc.SelectSingleNode(resultPath);
            return result;
        }

        public string GetResponse()
        {
            // Null until a response has been received, set or read from a file.
            if (m_xmlResponseDoc != null)
            {
                return (m_xmlResponseDoc.InnerXml);
            }
            else
            {
                return null;
            }
        }

        private static void ConfigureWebProxy(SoapHttpClientProtocol webService)
        {
            string proxyServerName = GetProxyServerName();

            // With no proxy name the service keeps whatever proxy it already has.
            if (string.IsNullOrEmpty(proxyServerName))
                return;

            string proxyPortNumber = GetProxyPortNumber();

            // For example, "proxy" and "8080" give "proxy:8080". With no port, the name alone is
            // used. The second WebProxy argument makes local addresses bypass the proxy.
            if (!string.IsNullOrEmpty(proxyPortNumber))
                proxyServerName += ":" + proxyPortNumber;

            IWebProxy proxy = new WebProxy(proxyServerName, true);

            string proxyUsername = GetProxyUsername();
            string proxyPassword = GetProxyPassword();

            // Credentials are attached when either value is present. An empty counterpart is
            // passed on as it is.
            if (!string.IsNullOrEmpty(proxyUsername) || !string.IsNullOrEmpty(proxyPassword))
            {
                ICredentials credentials = new NetworkCredential(proxyUsername, proxyPassword);
                // Expect100Continue is set through ServicePointManager, so it applies to the whole
                // process and is not restored. It affects every later HTTP request, not only this
                // proxy.
                proxy.Credentials = credentials;

                // Issue FDQLD-A0T24J - proxy fails with Expect100Continue error
                System.Net.ServicePointManager.Expect100Continue = false; 
            }

            webService.Proxy = proxy;

        }

        private static string GetProxyServerName()
        {
            return ClsConfig.ProxyServerName;
        }

        private static string GetProxyPortNumber()
        {
            return ClsConfig.ProxyPortNumber;
        }

        private static string GetProxyUsername()
        {
            return ClsConfig.ProxyUsername;
        }

        private static string GetProxyPassword()
        {
            return ClsConfig.ProxyPassword;
        }



    }

    /// <summary>
    /// Represents general errors. These are simply wrappers around the more specific
    /// exceptions raised by the Web request code.
    /// </summary>
    public class WebRequestException : System.ApplicationException
    {
        public WebRequestException(string error)
            : base(error)
        {
        }

        public WebRequestException(string error, Exception innerException)
            : base(error, innerException)
        {
        }
    }

    public class InvalidUrlException : WebRequestException
    {
        public InvalidUrlException(Exception innerException)
            : base("Invalid URL format", innerException)
        {
        }
    }

    public class LoadPageException : WebRequestException
    {
        public LoadPageException(Exception innerException)
            : base("Connection failed", innerException)
        {
        }
    }

    public class LoadFileException : WebRequestException
    {
        public LoadFileException(Exception innerException)
            : base("Error loading file", innerException)
        {
        }
    }

    public class ParseXmlException : WebRequestException
    {
        public ParseXmlException(Exception innerException)
            : base("Error parsing XML ", innerException)
        {
        }
    }

    public class FileNotFoundException : WebRequestException
    {
        public FileNotFoundException(Exception innerException)
            : base("Could not find file", innerException)
        {
        }
    }

    public class PathTooLongException : WebRequestException
    {
        public PathTooLongException(Exception innerException)
            : base("Path name is too long", innerException)
        {
        }
    }
}
