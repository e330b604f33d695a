using System;
using System.Diagnostics;

namespace GalroFen.Utilities
{
    /// <summary>
    /// Writes the library's log entries through System.Diagnostics.Trace, so the host program
    /// chooses where they go with its trace listeners.
    /// </summary>
    public class ClsTraceManaged : IDisposable
    {
        public enum LoggingType
        {
            Debug,
            debugInfo,
            Informational,
            Error
        }

        public void Log(string message, LoggingType type)
        {
            Trace.WriteLine(message, type.ToString());
        }

        public void Log(string message, LoggingType type, string details)
        {
            Trace.WriteLine(message + " " + details, type.ToString());
        }

        public void Dispose()
        {
            Trace.Flush();
        }
    }
}
