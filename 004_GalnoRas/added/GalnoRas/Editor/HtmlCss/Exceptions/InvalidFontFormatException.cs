using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.HtmlCss.Exceptions
{
    /// <summary>
    /// Thrown when the font content is not of the format it claims.
    /// </summary>
    [ComVisible(false)]
    public class InvalidFontFormatException : Exception
    {
        public InvalidFontFormatException(string message) : base(message)
        {
        }

        public InvalidFontFormatException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
