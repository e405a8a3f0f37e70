using System;

namespace Aspose.PSD.FileFormats.Jpeg2000
{
    /// <summary>
    /// Custom logic exceptions for working with JPEG2000 file format   
    /// </summary>
    public class Jpeg2000CustomException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        internal Jpeg2000CustomException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:System.Exception"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        internal Jpeg2000CustomException(string message, Exception inner)
            : base(message, inner)
        {

        }
  
    }
}
