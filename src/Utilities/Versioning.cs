namespace GalroFen.Utilities
{
    /// <summary>
    /// The version sent with every request, taken from this library's assembly version.
    /// </summary>
    public static class Versioning
    {
        public static string MajorVersion
        {
            get { return typeof(Versioning).Assembly.GetName().Version.Major.ToString(); }
        }

        public static string BuildStamp
        {
            get { return typeof(Versioning).Assembly.GetName().Version.Build.ToString(); }
        }
    }
}
