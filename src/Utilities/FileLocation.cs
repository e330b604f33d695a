namespace GalroFen.Utilities
{
    public static class FileLocation
    {
        /// <summary>
        /// The folder that notices are saved in, from the host program's appSettings
        /// "LicenseFolder". "" means the current folder.
        /// </summary>
        public static string LicenseFolder
        {
            get { return ClsConfig.Read("LicenseFolder"); }
        }
    }
}
