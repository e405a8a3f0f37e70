// Stand-in for the Evlavel in-house logon library ComponentLogon (absent): sign-in is not rebuilt, so the host program sets the logged-on handler code.
namespace ComponentLogon
{
    public class LogonHandler
    {
        /// <summary>
        /// The handler code of the logged-on user; empty while nobody is logged on.
        /// </summary>
        public static string sHandler = string.Empty;
    }
}
