/*
 * Builds a NotificationRequest carrying a language parameter and one Products element that lists
 * each product's version and usage figures, then sends it through
 * CustomerNotifications.GetNotifications. The endpoint comes from the configured message service
 * URL. Reading the NotificationResponse yields one Notice per Notice element, each wrapping its
 * own node. The Products element is created on the first AddProductDetails call and kept in a
 * field, so later calls append to that same element.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace GalroFen.Web
{
    public class Notifications : WebRequestBase
    {
        private XmlNode m_productsNode;
        private CustomerNotifications mNotificationService;
        /// <summary>
        /// The service proxy is built immediately, and any failure is rethrown as
        /// WebRequestException with the original as the inner exception.
        /// </summary>
        public Notifications()
        {
            try
            {
                mNotificationService = new CustomerNotifications();
            }
            catch (Exception ex)
            {
                throw new WebRequestException("Exception in Notifications: new CustomerNotifications -> " + ex.Message, ex);
            }
        }

        internal override string RequestNodeName
        {
            get { return "NotificationRequest"; }
        }
        internal override string ResponseNodeName
        {
            get { return "NotificationResponse"; }
        }
        internal override System.Web.Services.Protocols.SoapHttpClientProtocol WebService
        {
            get { return mNotificationService; }
        }
        internal override string GetOverriddenUrl()
        {
            return GalroFen.Utilities.ClsConfig.MessageServiceURL;
        }
        internal override byte[] CallRequest(byte[] xmlText)
        {
            return mNotificationService.GetNotifications(xmlText);
        }

        // Add the current language so that we can return the Notice for that language
        public void AddLanguageParam(string language)
        {
            AddParameter("Language", language);
        }

        public void AddProductDetails(string product, Version version, string firstAccess, string runCount, string lastAccess, string usageYesterday, string usage30DayAverage, string accessCodesUsed)
        {
            // Lazily creates the single Products container; the field keeps every later product
            // under that same element instead of adding another container.
            if (m_productsNode == null)
            {
                m_productsNode = CreateElement("Products");
                m_xmlRequestNode.AppendChild(m_productsNode);
            }

            XmlElement prodElement = CreateElement("Product");
            prodElement.SetAttribute("name", product);
            prodElement.SetAttribute("version", string.Format("{0}.{1}", version.Major, version.Minor));
            prodElement.SetAttribute("build", version.Build.ToString());
            prodElement.SetAttribute("SU", version.Revision.ToString());

            // Each optional figure is written only when it is non-empty, so null or empty
            // arguments leave the attribute out altogether.
            if (!string.IsNullOrEmpty(firstAccess))
            {
                prodElement.SetAttribute("firstaccess", firstAccess);
            }
            if (!string.IsNullOrEmpty(runCount))
            {
                prodElement.SetAttribute("runcount", runCount);
            }
            if (!string.IsNullOrEmpty(lastAccess))
            {
                prodElement.SetAttribute("lastaccess", lastAccess);
            }
            if (!string.IsNullOrEmpty(usageYesterday))
            {
                prodElement.SetAttribute("usageyesterday", usageYesterday);
            }
            if (!string.IsNullOrEmpty(usage30DayAverage))
            {
                prodElement.SetAttribute("usage30dayaverage", usage30DayAverage);
            }
            if (!string.IsNullOrEmpty(accessCodesUsed))
            {
                // The access codes are sent compressed: "3,4,5,10" becomes "3;115", the seed 3
                // followed by the increments 1, 1 and 5.
                string res = "";
                try
                {
                    res = Compression.Compress(accessCodesUsed);
                }
                catch (Exception compressEx)
                {
                    // A compression failure, for example codes out of ascending order or repeated,
                    // is logged at Debug level only, and the AC attribute is still written, as an
                    // empty string.
                    ClsTrace().Log("Compress Exception:" + compressEx.ToString(), GalroFen.Utilities.ClsTraceManaged.LoggingType.Debug);
                }
                prodElement.SetAttribute("AC", res);
            }

            m_productsNode.AppendChild(prodElement);
        }

        // Return "Notice" objects
        public System.Collections.IEnumerable Notices()
        {
            // Lazy iterator over the current response; each Notice element becomes a new Notice
            // given that node as its response.
            XmlNodeList nodes = m_xmlResponseDoc.SelectNodes(ResponseNodeName + "/Notice");
            System.Collections.IEnumerator enumerator = nodes.GetEnumerator();
            while (enumerator.MoveNext())
            {
                XmlNode node = (XmlNode)enumerator.Current;
                Notice notice = new Notice();
                notice.SetResponseNode(node);
                yield return notice;
            }
        }
    }
}
