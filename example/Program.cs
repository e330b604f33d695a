// Example host program for GalroFen.Web: prints and saves the notices for a language and a
// product, then asks the licence service to activate a dongle and prints its answer.
// Usage: mono Example.exe LANGUAGE PRODUCT VERSION DONGLECODE   (e.g. en-GB Draw 2.1.300 4242)
using System;
using System.IO;
using GalroFen.Utilities;
using GalroFen.Web;

namespace GalroFen.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("Usage: Example.exe LANGUAGE PRODUCT VERSION DONGLECODE");
                return 2;
            }

            Directory.CreateDirectory(FileLocation.LicenseFolder);
            using (Notifications notifications = new Notifications())
            {
                notifications.AddLanguageParam(args[0]);
                notifications.AddProductDetails(args[1], new Version(args[2]), null, null, null, null, null, null);
                notifications.SendRequest();
                foreach (Notice notice in notifications.Notices())
                {
                    Console.WriteLine("Notice: " + notice.Title + " - " + notice.Message);
                    notice.SaveToFile();
                }
            }

            using (WebActivation activation = new WebActivation())
            {
                activation.AddDongleCodeParam(UInt64.Parse(args[3]));
                activation.SendRequest();
                Console.WriteLine("Activation: result " + activation.GetResult() + ", " + activation.GetResultReason());
            }
            return 0;
        }
    }
}
