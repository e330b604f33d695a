using System.Configuration;

namespace GalroFen.Utilities
{
    /// <summary>
    /// The library's settings, read from the host program's appSettings each time they are asked
    /// for. The key is the member's name; a missing key gives "", which keeps a service's built-in
    /// URL and leaves the proxy unset.
    /// </summary>
    public static class ClsConfig
    {
        public enum Product
        {
        }

        public static string LicenseServiceURL { get { return Read("LicenseServiceURL"); } }
        public static string RevokeServiceURL { get { return Read("RevokeServiceURL"); } }
        public static string MessageServiceURL { get { return Read("MessageServiceURL"); } }

        public static string ProxyServerName { get { return Read("ProxyServerName"); } }
        public static string ProxyPortNumber { get { return Read("ProxyPortNumber"); } }
        public static string ProxyUsername { get { return Read("ProxyUsername"); } }
        public static string ProxyPassword { get { return Read("ProxyPassword"); } }

        public static string RegistrationEmailAddress { get { return Read("RegistrationEmailAddress"); } }
        public static string RegistrationCustomerName { get { return Read("RegistrationCustomerName"); } }
        public static string RegistrationContactName { get { return Read("RegistrationContactName"); } }

        public static string GetKnownLockCode(string lockType)
        {
            return Read("KnownLockCode." + lockType);
        }

        public static string GetKnownLockIds(string lockType, string lockCode, string idName)
        {
            return Read("KnownLockIds." + lockType + "." + lockCode + "." + idName);
        }

        /// <summary>
        /// Opens the configuration file on every call instead of using ConfigurationManager.AppSettings:
        /// under Mono, System.Web.Services replaces that section reader with the web one as soon as a
        /// service proxy is created, and the host program's appSettings are no longer seen.
        /// </summary>
        internal static string Read(string key)
        {
            KeyValueConfigurationElement setting = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[key];
            return setting == null ? "" : setting.Value;
        }
    }
}
