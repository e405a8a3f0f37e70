using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Viewer.Exceptions
{
    /// <summary>
    /// Thrown when the font content is not of the format it claims.
    /// </summary>
    [ComVisible(false)]
    public class InvalidFontFormatException : GalnoRasViewerException
    {
        public InvalidFontFormatException() : base(null)
        {
        }

        public InvalidFontFormatException(string message) : base(message)
        {
        }
    }
}
