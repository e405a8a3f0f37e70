using System;

namespace GalnoRas.Parser.Exceptions
{
    /// <summary>
    /// There is no parser for a document format.
    /// </summary>
    public class UnsupportedDocumentFormatException : GalnoRasParserException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnsupportedDocumentFormatException"/> class.
        /// </summary>
        public UnsupportedDocumentFormatException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnsupportedDocumentFormatException"/> class with a message.
        /// </summary>
        public UnsupportedDocumentFormatException(string message)
            : base(message)
        {
        }
    }
}
