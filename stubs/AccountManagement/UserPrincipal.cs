// STAND-IN for System.DirectoryServices.AccountManagement, which Mono does not ship. It is placed
// beside a program that uses GalroFen.Web so that the library loads. No directory context can be
// reached here, so UserPrincipal.Current throws, as the real one does without a directory, and
// WebRequestBase leaves DefaultEmail out of the request.
using System;

namespace System.DirectoryServices.AccountManagement
{
    public class UserPrincipal
    {
        public static UserPrincipal Current
        {
            get { throw new InvalidOperationException("No directory context can be reached."); }
        }

        public string EmailAddress
        {
            get { return null; }
        }
    }
}
