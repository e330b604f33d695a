/*
 * Sends a LicenseActivation request through the CLSLicensing service's Activate call and reads the
 * answer under the "Licensing" root, with the endpoint taken from the configured licence service
 * URL. Callers add the dongle code and dongle type as parameters before sending.
 */
using System;
using System.Xml;   //needed for XmlElement

namespace GalroFen.Web
{
    public class WebActivation : WebRequestBase
    {
        // Create GalroFen call to Web service
        private CLSLicensing.CLSLicensing m_CLSLicensing;
        /// <summary>
        /// Failure to build the service proxy is rethrown as WebRequestException, keeping the
        /// original as the inner exception.
        /// </summary>
        public WebActivation()
        {
            try
            {
                m_CLSLicensing = new CLSLicensing.CLSLicensing();
            }
            catch (Exception ex)
            {
                //exceptions from this constructor need to be reported upwards
                throw new WebRequestException("Exception in WebActivation: new CLSLicensing.CLSLicensing() -> " + ex.Message, ex);
            }
        }

        internal override string RequestNodeName
        {
            get { return "LicenseActivation"; }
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
            return m_CLSLicensing.Activate(xmlText);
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
        /// Creates an element named name through the base class's two-argument CreateElement,
        /// passing parentNode along.
        /// </summary>
        private XmlElement AddNode(string name, XmlNode parentNode)
        {
            return CreateElement(name, parentNode);
        }

    }
}
