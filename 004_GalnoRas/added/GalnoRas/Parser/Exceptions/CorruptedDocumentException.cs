using System;

namespace GalnoRas.Parser.Exceptions
{
    /// <summary>
    /// The document is corrupted and cannot be read.
    /// </summary>
    public class CorruptedDocumentException : GalnoRasParserException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CorruptedDocumentException"/> class.
        /// </summary>
        public CorruptedDocumentException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CorruptedDocumentException"/> class with a message.
        /// </summary>
        public CorruptedDocumentException(string message)
            : base(message)
        {
        }
    }
}
