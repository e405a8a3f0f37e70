using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.HtmlCss.Exceptions
{
    /// <summary>
    /// Thrown when the image content is not of the format it claims.
    /// </summary>
    [ComVisible(false)]
    public class InvalidImageFormatException : Exception
    {
        public InvalidImageFormatException(string message) : base(message)
        {
        }

        public InvalidImageFormatException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
