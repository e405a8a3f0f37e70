using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Exceptions
{
    /// <summary>
    /// Thrown when the given password does not open the document.
    /// </summary>
    [ComVisible(false)]
    public class IncorrectPasswordException : GalnoRasRedactionException
    {
        public IncorrectPasswordException()
        {
        }
    }
}
