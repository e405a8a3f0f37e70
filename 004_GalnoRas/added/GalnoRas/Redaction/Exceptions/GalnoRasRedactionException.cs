using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Exceptions
{
    /// <summary>
    /// Represents GalnoRas.Redaction general exception.
    /// </summary>
    [ComVisible(false)]
    public class GalnoRasRedactionException : Exception
    {
        public GalnoRasRedactionException()
        {
        }

        public GalnoRasRedactionException(string message) : base(message)
        {
        }
    }
}
