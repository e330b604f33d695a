/*
 * Builds a request that groups Feature elements (Name, Version) under one Configuration element
 * per server code, and reads features and a server name back from a response document. Request and
 * response both use the root name "CleanRequest", so the same paths serve building and reading.
 * The web-service members all throw InvalidOperationException, so this class only works on XML it
 * assembles or is given. Server codes pass through ReformatServerCode whenever a FeatureData is
 * built, both when adding and when reading features back.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace GalroFen.Web
{
    public class CleaningFile : WebRequestBase
    {
        /// <summary>
        /// One feature entry as carried in the XML: its group's server code plus the feature's Name
        /// and Version attributes.
        /// </summary>
        public struct FeatureData
        {
            public string Servercode;
            public string Name;
            public string Version;

            public FeatureData(string servercode, string name, string version)
            {
                // The server code is normalised on construction, so AddFeature matches and creates
                // groups by the reformatted value rather than the caller's raw string.
                Servercode = ReformatServerCode(servercode);
                Name = name;
                Version = version;
            }
        }

        internal override string RequestNodeName
        {
            get { return "CleanRequest"; }
        }
        internal override string ResponseNodeName
        {
            get { return "CleanRequest"; }
        }
        internal override System.Web.Services.Protocols.SoapHttpClientProtocol WebService
        {
            get { throw new System.InvalidOperationException(); }
        }
        internal override string GetOverriddenUrl()
        {
            throw new System.InvalidOperationException();
        }
        internal override byte[] CallRequest(byte[] xmlText)
        {
            throw new System.InvalidOperationException();
        }

        /// <summary>
        /// Reads the ServerName child of the response root and returns null rather than throwing
        /// when the response lacks it.
        /// </summary>
        public string GetServerName()
        {
            string xmlPath = ResponseNodeName + "/ServerName";
            XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
            if (node == null)
            {
                return null;
            }
            return node.InnerText;
        }

        /// <summary>
        /// Creates a new Configuration group directly under the request node, tagged with the
        /// server code that AddFeature later searches for.
        /// </summary>
        private XmlNode AddServerCode(string serverCode)
        {
            XmlElement element = CreateElement("Configuration");
            m_xmlRequestNode.AppendChild(element);
            element.SetAttribute("Servercode", serverCode);
            return element;
        }

        public void AddFeature(FeatureData feature)
        {
            // Searches the whole request subtree for a group with the same server code, so
            // features sharing a code land in one group; adding (S1,A) then (S1,B) gives one
            // Configuration with two Feature children, while a new code starts a new group.
            XmlNode parent = m_xmlRequestNode.SelectSingleNode("descendant::Configuration[@Servercode='" + feature.Servercode + "']");

            if (parent == null)
            {
                parent = AddServerCode(feature.Servercode);
            }
            XmlElement element = CreateElement("Feature", parent);
            element.SetAttribute("Name", feature.Name);
            element.SetAttribute("Version", feature.Version);
        }
        /// <summary>
        /// Lazy iterator: nothing is read until enumeration, and each step walks the current
        /// response document, yielding one FeatureData per child of each Configuration element.
        /// </summary>
        public System.Collections.IEnumerable Features()
        {
            XmlNodeList nodes = m_xmlResponseDoc.SelectNodes(ResponseNodeName + "/Configuration");
            System.Collections.IEnumerator enumerator = nodes.GetEnumerator();
            while (enumerator.MoveNext())
            {
                XmlElement element = (XmlElement)enumerator.Current;

                // Each child is read as a Feature, with its Name and Version attributes paired
                // with the group's Servercode attribute.
                string servercode = element.Attributes["Servercode"].InnerText;

                System.Collections.IEnumerator featureEnumerator = element.GetEnumerator();
                while (featureEnumerator.MoveNext())
                {
                    XmlElement featureElement = (XmlElement)featureEnumerator.Current;

                    string name = featureElement.Attributes["Name"].InnerText;
                    string version = featureElement.Attributes["Version"].InnerText;

                    FeatureData feature = new FeatureData(servercode, name, version);
                    yield return feature;
                }
            }
        }
    }
}
