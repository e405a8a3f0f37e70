using System;

namespace GalnoRas.Parser.Exceptions
{
    /// <summary>
    /// Base exception for all Parser exceptions.
    /// </summary>
    public class GalnoRasParserException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GalnoRasParserException"/> class.
        /// </summary>
        public GalnoRasParserException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GalnoRasParserException"/> class with a message.
        /// </summary>
        public GalnoRasParserException(string message)
            : base(message)
        {
        }
    }
}
