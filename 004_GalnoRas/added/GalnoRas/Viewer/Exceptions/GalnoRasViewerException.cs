using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Exceptions
{
    /// <summary>
    /// Represents GalnoRas.Viewer general exception.
    /// </summary>
    [ComVisible(false)]
    public class GalnoRasViewerException : Exception
    {
        public GalnoRasViewerException(string message) : base(message)
        {
        }

        public GalnoRasViewerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
