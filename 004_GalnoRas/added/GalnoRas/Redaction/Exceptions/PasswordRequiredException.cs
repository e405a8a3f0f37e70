using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Exceptions
{
    /// <summary>
    /// Thrown when the document is encrypted and no password was given.
    /// </summary>
    [ComVisible(false)]
    public class PasswordRequiredException : GalnoRasRedactionException
    {
        public PasswordRequiredException()
        {
        }
    }
}
