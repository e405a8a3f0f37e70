using System;

namespace GalnoRas.Parser.Exceptions
{
    /// <summary>
    /// An invalid password has been provided to open a document.
    /// </summary>
    public class InvalidPasswordException : GalnoRasParserException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidPasswordException"/> class.
        /// </summary>
        public InvalidPasswordException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidPasswordException"/> class with a message.
        /// </summary>
        public InvalidPasswordException(string message)
            : base(message)
        {
        }
    }
}
