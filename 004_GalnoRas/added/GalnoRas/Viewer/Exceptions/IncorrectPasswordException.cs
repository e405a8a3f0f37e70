using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Exceptions
{
    /// <summary>
    /// Thrown when the given password does not open the document.
    /// </summary>
    [ComVisible(false)]
    public class IncorrectPasswordException : GalnoRasViewerException
    {
        public IncorrectPasswordException() : base(null)
        {
        }

        public IncorrectPasswordException(string message) : base(message)
        {
        }
    }
}
