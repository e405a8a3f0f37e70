using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Exceptions
{
    /// <summary>
    /// Thrown when the document format is not supported or the document is damaged.
    /// </summary>
    [ComVisible(false)]
    public class DocumentFormatException : GalnoRasRedactionException
    {
        public DocumentFormatException(string message) : base(message)
        {
        }
    }
}
