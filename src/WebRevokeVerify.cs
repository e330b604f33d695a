/*
 * Builds and sends the verify step of a licence revocation. The request is rooted at
 * RevokationVerify and can carry Ticket and PermissionTicket elements. It goes out through the
 * LicenceRevoke client's RevokeVerify operation, using the same overridable RevokeServiceURL as
 * the initiate step.
 */
using System;
using LR = GalroFen.Web.LicenseRevoke;

namespace GalroFen.Web
{
    public class WebRevokeVerify : WebRequestBase
    {
        // Web service object
        private LR.LicenceRevoke mRevokeService;

        public WebRevokeVerify()
        {
            try
            {
                mRevokeService = new LR.LicenceRevoke();
            }
            catch ( Exception e)
            {
                throw new WebRequestException("Exception in WebRevokeVerify: new LicenceRevoke -> " + e.Message, e);
            }
        }

        internal override string RequestNodeName
        {
            get { return "RevokationVerify"; }
        }
        
        internal override string ResponseNodeName
        {
            get { return "RevokationVerifyResult"; }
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
            // SendRequest decodes these response bytes as UTF-8 and parses them, and GetResult and
            // IsSuccess then read the Result element under RevokationVerifyResult.
            return mRevokeService.RevokeVerify(xmlText);
        }

        public void AddRevocationTicketParam( string ticket )
        {
            AddParameter("Ticket", ticket);
        }

        public void AddPermissionTicketParam( string ticket )
        {
            // This element name is the same one that WebRevokeInitiate reads from its response.
            AddParameter("PermissionTicket", ticket);
        }
        
    }

}
