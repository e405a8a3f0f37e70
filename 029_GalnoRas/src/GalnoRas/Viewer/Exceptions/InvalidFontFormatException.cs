using System;

namespace GalnoRas.Viewer.Exceptions
{
    /// <summary>
    /// Represents the exception, thrown if font is not in supported format
    /// </summary>
    public class InvalidFontFormatException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidFontFormatException" /> class
        /// </summary>
        /// <param name="message">Exception message</param>
        public InvalidFontFormatException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidFontFormatException" /> class
        /// </summary>
        /// <param name="message">Exception message</param>
        public InvalidFontFormatException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
