/*
 * Represents one notice read from XML; the web-service members all throw
 * InvalidOperationException, so a Notice gets its data from a response node that
 * Notifications.Notices hands it through SetResponseNode. Each property reads a child under the
 * "Notice" path and substitutes a default when the node is missing or empty, so absent fields mean
 * no restriction or a neutral value. SaveToFile names the output after UniqueID and refuses any
 * resulting path that leaves the licence folder.
 */
using System;
using GalroFen.Utilities;
using System.Xml;
using System.IO;
using System.Globalization;

namespace GalroFen.Web
{
    public class Notice : WebRequestBase
    {
        public Notice()
        {
         }

        internal override string RequestNodeName
        {
            get { return "NotUsed"; }
        }
        internal override string ResponseNodeName
        {
            get { return "Notice"; }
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
        /// Writes the notice's results to "&lt;UniqueID&gt;.ClsMsg" in the licence folder, after
        /// the containment check has passed.
        /// </summary>
        public void SaveToFile()
        {
            string licenseFolder = FileLocation.LicenseFolder;
            string filename = UniqueID;
            string fullPathname = Path.Combine(licenseFolder, filename + ".ClsMsg");
            // UniqueID comes from response XML, so a value holding ".." segments or a rooted path
            // could make Path.Combine point outside the folder; such a value raises
            // InvalidDataException and nothing is written.
            if (!IsInsideFolder(licenseFolder, fullPathname))
            {
                throw new InvalidDataException("Notice UniqueID does not name a location inside the licence folder: " + filename);
            }
            SaveResults(fullPathname);
        }

        /// <summary>
        /// Resolves both paths to absolute form and treats the path as inside when it starts with
        /// the folder path plus a trailing separator; a null or empty folder falls back to the
        /// current directory.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // The trailing separator stops prefix false positives: without it, a folder "C:\Lic"
            // would accept "C:\LicOther\a.ClsMsg" because the plain strings share the prefix.
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(path);
            // Compared case-insensitively, so paths differing only in letter case count as the
            // same folder.
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>
        /// The file name used by SaveToFile; the response must contain a UniqueID node, since
        /// SelectSingleNode returns null otherwise and reading InnerText then throws
        /// NullReferenceException.
        /// </summary>
        public string UniqueID
        {
            get
            {
                string xmlPath = ResponseNodeName + "/UniqueID";
                return m_xmlResponseDoc.SelectSingleNode(xmlPath).InnerText;
            }
        }

        /// <summary>
        /// A missing or empty node gives 0; any other text goes through int.Parse, so non-numeric
        /// text throws FormatException.
        /// </summary>
        public int Type
        {
            get
            {
                string xmlPath = ResponseNodeName + "/Type";
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null || string.IsNullOrEmpty(node.InnerText))
                {
                    return 0;
                }
                return int.Parse(node.InnerText);
            }
        }

        public string Title
        {
            get
            {
                string xmlPath = ResponseNodeName + "/Title";
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null)
                {
                    return string.Empty;
                }
                return node.InnerText;
            }
        }

        /// <summary>
        /// Returns InnerXml rather than InnerText, so markup inside the Message element reaches the
        /// caller intact instead of being reduced to its text.
        /// </summary>
        public string Message
        {
            get
            {
                string xmlPath = ResponseNodeName + "/Message";
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null)
                {
                    return string.Empty;
                }
                return node.InnerXml;
            }
        }

        public string MessageUrl
        {
            get
            {
                string xmlPath = ResponseNodeName + "/Url";  //this node is optional
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null)
                {
                    return string.Empty;
                }
                return node.InnerText;
            }
        }

        /// <summary>
        /// The integer is cast straight to the enum with no range check, so a missing or empty node
        /// gives the enum's 0 value.
        /// </summary>
        public Utilities.ClsConfig.Product Product
        {
            get
            {
                string xmlPath = ResponseNodeName + "/Product";
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null || string.IsNullOrEmpty(node.InnerText))
                {
                    return (Utilities.ClsConfig.Product)0;
                }
                return (Utilities.ClsConfig.Product)(int.Parse(node.InnerText));
            }
        }

        #region attributes
        #region all products
        public DateTime ExpiryStartDate
        {
            get { return GetDateTime(@"/Expiry/Date/From"); }
        }
        /// <summary>
        /// GetDateTime reports a missing or unparseable date as DateTime.MinValue; that is turned
        /// into DateTime.MaxValue here, so a notice without a usable end date never expires, while
        /// a missing start date stays MinValue and sets no lower bound.
        /// </summary>
        public DateTime ExpiryEndDate
        {
            get
            {
                DateTime time = GetDateTime(@"/Expiry/Date/To");
                if (time == DateTime.MinValue)
                {
                    time = DateTime.MaxValue;
                }
                return time;
            }
        }
        /// <summary>
        /// A missing or empty node gives new Version(), which is 0.0, the lowest bound; text
        /// Version cannot parse throws.
        /// </summary>
        public Version VersionFrom
        {
            get
            {
                string xmlPath = ResponseNodeName + "/Expiry/Version/From";
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null || string.IsNullOrEmpty(node.InnerText))
                {
                    return new Version();
                }
                else
                {
                    return new Version(node.InnerText);
                }
            }
        }
        /// <summary>
        /// A missing or empty node gives MaxVersion, so together with VersionFrom's 0.0 default an
        /// absent range covers every version.
        /// </summary>
        public Version VersionTo
        {
            get
            {
                string xmlPath = ResponseNodeName + "/Expiry/Version/To";
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null || string.IsNullOrEmpty(node.InnerText))
                {
                    return MaxVersion;
                }
                else
                {
                    return new Version(node.InnerText);
                }
            }
        }
        /// <summary>
        /// Every component is 65535, the largest value each part can take here, so it compares
        /// greater than or equal to any such version.
        /// </summary>
        public static Version MaxVersion
        {
            get { return new Version(UInt16.MaxValue, UInt16.MaxValue, UInt16.MaxValue, UInt16.MaxValue); }
        }

        /// <summary>
        /// A missing or empty node gives 0; otherwise Convert.ToDecimal parses the text using the
        /// current culture.
        /// </summary>
        public decimal BuildFrom
        {
            get
            {
                string xmlPath = ResponseNodeName + "/Expiry/Build/From";
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null || string.IsNullOrEmpty(node.InnerText))
                {
                    return decimal.Zero;
                }
                else
                {
                    return Convert.ToDecimal(node.InnerText);
                }
            }
        }

        /// <summary>
        /// A missing or empty upper build bound defaults to 9999, paired with BuildFrom's default
        /// of 0.
        /// </summary>
        public decimal BuildTo
        {
            get
            {
                string xmlPath = ResponseNodeName + "/Expiry/Build/To";
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null || string.IsNullOrEmpty(node.InnerText))
                {
                    return 9999m;
                }
                else
                {
                    return Convert.ToDecimal(node.InnerText);
                }
            }
        }

        public string RecallNotice
        {
            get
            {
                string xmlPath = ResponseNodeName + "/RecallNotice";
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null)
                {
                    return string.Empty;
                }
                return node.InnerText;
            }
        }
        #endregion

        /// <summary>
        /// Frequency is read as whole hours, so "6" gives six hours and a missing node gives 24
        /// hours; text Convert.ToInt32 cannot parse throws.
        /// </summary>
        public TimeSpan DisplayFrequency
        {
            get
            {
                string xmlPath = ResponseNodeName + "/Frequency";
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null || string.IsNullOrEmpty(node.InnerText))
                {
                    return new TimeSpan(24, 0, 0);
                }
                return new TimeSpan(Convert.ToInt32(node.InnerText), 0, 0);
            }
        }

        /// <summary>
        /// Only text bool.TryParse accepts counts, that is "true" or "false" in any letter case;
        /// anything else reads as false.
        /// </summary>
        public bool DisplayOnce
        {
            get
            {
                string xmlPath = ResponseNodeName + "/DisplayOnce";
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null || string.IsNullOrEmpty(node.InnerText))
                {
                    return false;
                }
                bool result = false;
                if (bool.TryParse(node.InnerText, out result))
                {
                    return result;
                }
                return false;  //in case the value cannot convert (currently just false or true are valid)
            }
        }

        /// <summary>
        /// A missing or empty node gives null; a name the CultureInfo constructor does not
        /// recognise throws CultureNotFoundException.
        /// </summary>
        public CultureInfo Locale
        {
            get 
            {
                string xmlPath = ResponseNodeName + "/Locale";
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null || string.IsNullOrEmpty(node.InnerText))
                {
                    return null;
                }
                return new CultureInfo(node.InnerText);
            }
        }

        #endregion

        /// <summary>
        /// Prefixes the path with "Notice" and parses the node text with DateTime.ParseExact, using
        /// the node's Format attribute as the exact pattern and Locale as the format provider,
        /// which means the current culture when Locale is null.
        /// </summary>
        private DateTime GetDateTime(string xmlPath)
        {
            DateTime result = DateTime.MinValue;
            try
            {
                xmlPath = ResponseNodeName + xmlPath;
                XmlNode node = m_xmlResponseDoc.SelectSingleNode(xmlPath);
                if (node == null)
                {
                    return result;
                }
                string value = node.InnerText;
                string format = node.Attributes.GetNamedItem("Format").InnerText;
                // Any failure here, such as a missing Format attribute, text not matching the
                // pattern, or an unknown locale, lands in the catch and returns MinValue instead
                // of propagating.
                result = DateTime.ParseExact(value, format, Locale);
            }
            catch
            {
                result = DateTime.MinValue;  
            }
            return result;
        }
    }


}
