/*
 * Builds and sends the initiate step of a licence revocation. The base class assembles an XML
 * request under a RevokationInitiate root, and SendRequest posts it through the LicenceRevoke
 * client's RevokeInitiate operation. GetPermissionTicket then reads the PermissionTicket from the
 * response.
 */
using System;
using System.Xml;
using LR = GalroFen.Web.LicenseRevoke;

namespace GalroFen.Web
{
    /// <summary>
    /// Class to set lock codes that are being revoked to INITIATE.  Part of the five stage revoke process
    /// </summary>
    /// <remarks></remarks>
    public class WebRevokeInitiate : WebRequestBase
    {
        // Web service object
        private LR.LicenceRevoke mRevokeService;

        public WebRevokeInitiate()
        {
            try
            {
                // Any failure while creating the SOAP client, including reading its configured
                // URL, is rethrown as WebRequestException with the original kept as the inner
                // exception.
                mRevokeService = new LR.LicenceRevoke();
            }
            catch (Exception e)
            {
                throw new WebRequestException("Exception in WebRevokeInitiate: new LicenceRevoke -> " + e.Message, e);
            }
        }

        internal override string RequestNodeName
        {
            // The base constructor reads this before this class's constructor body runs, so the
            // value must not depend on fields set there.
            get { return "RevokationInitiate"; }
        }

        internal override string ResponseNodeName
        {
            get { return "RevokationInitiateResult"; }
        }

        internal override System.Web.Services.Protocols.SoapHttpClientProtocol WebService
        {
            get { return mRevokeService; }
        }

        internal override string GetOverriddenUrl()
        {
            return Utilities.ClsConfig.RevokeServiceURL;
        }

        internal override byte[] CallRequest(byte[] xmlText)
        {
            return mRevokeService.RevokeInitiate(xmlText);
        }

        public string GetPermissionTicket()
        {
            // Needs a response already loaded by SendRequest, SetResponseString, SetResponseNode
            // or ReadResults; if the element is absent, an empty string is returned.
            string resultPath = ResponseNodeName + "/PermissionTicket";
            XmlNode result = m_xmlResponseDoc.SelectSingleNode(resultPath);
            if (result == null)
            {
                return "";
            }
            else
            {
                return result.InnerText;
            }
        }

    }
}
