using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Exceptions
{
    /// <summary>
    /// Thrown when the image content is not of the format it claims.
    /// </summary>
    [ComVisible(false)]
    public class InvalidImageFormatException : GalnoRasViewerException
    {
        public InvalidImageFormatException() : base(null)
        {
        }

        public InvalidImageFormatException(string message) : base(message)
        {
        }
    }
}
