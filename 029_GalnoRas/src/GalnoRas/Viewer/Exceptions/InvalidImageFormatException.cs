using System;

namespace GalnoRas.Viewer.Exceptions
{
    /// <summary>
    /// Represents the exception, thrown if an image is not in supported format
    /// </summary>
    public class InvalidImageFormatException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidImageFormatException" /> class
        /// </summary>
        /// <param name="message">Exception message</param>
        public InvalidImageFormatException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidImageFormatException" /> class
        /// </summary>
        /// <param name="message">Exception message</param>
        public InvalidImageFormatException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
