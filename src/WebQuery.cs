/*
 * Sends a KeyfileUpdate request through the CLSLicensing service's Query call, reading the answer
 * under the same "Licensing" root that activation uses, at the configured licence service URL.
 * Parameters carry the dongle code, dongle type and an expiry date.
 */
using System;

namespace GalroFen.Web
{
    public class WebQuery : WebRequestBase
    {
        // Create GalroFen call to Web service
        private CLSLicensing.CLSLicensing m_CLSLicensing;
        /// <summary>
        /// Failure to build the service proxy is rethrown as WebRequestException, keeping the
        /// original as the inner exception.
        /// </summary>
        public WebQuery()
        {
            try
            {
                m_CLSLicensing = new CLSLicensing.CLSLicensing();
            }
            catch (Exception ex)
            {
                //exceptions from this constructor need to be reported upwards
                throw new WebRequestException("Exception in WebQuery: new CLSLicensing.CLSLicensing() -> " + ex.Message, ex);
            }
        }

        internal override string RequestNodeName
        {
            get { return "KeyfileUpdate"; }
        }
        internal override string ResponseNodeName
        {
            get { return "Licensing"; }
        }
        internal override System.Web.Services.Protocols.SoapHttpClientProtocol WebService
        {
            get { return m_CLSLicensing; }
        }
        internal override string GetOverriddenUrl()
        {
            return GalroFen.Utilities.ClsConfig.LicenseServiceURL;
        }
        internal override byte[] CallRequest(byte[] xmlText)
        {
            return m_CLSLicensing.Query(xmlText);
        }

        /// <summary>
        /// The unsigned 64-bit code is written in decimal form, so its full range fits without sign
        /// issues.
        /// </summary>
        public void AddDongleCodeParam(UInt64 dongleCode)
        {
            AddParameter("DongleCode", dongleCode.ToString());
        }

        public void AddDongleCodeTypeParam(int type)
        {
            AddParameter("DongleType", type.ToString());
        }

        /// <summary>
        /// Only the calendar date is sent; any time-of-day part of the value is dropped by the
        /// format.
        /// </summary>
        public void AddExpiryParam(DateTime date)
        {
            AddParameter("Expiry", date.ToString("yyyyMMdd")); //Format YYYYMMDD (example – 20091225)
        }
    }
}
