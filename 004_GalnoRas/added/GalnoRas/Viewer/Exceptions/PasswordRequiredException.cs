using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Exceptions
{
    /// <summary>
    /// Thrown when the document is encrypted and no password was given.
    /// </summary>
    [ComVisible(false)]
    public class PasswordRequiredException : GalnoRasViewerException
    {
        public PasswordRequiredException() : base(null)
        {
        }

        public PasswordRequiredException(string message) : base(message)
        {
        }
    }
}
