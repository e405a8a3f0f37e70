using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Annotation.Exceptions
{
    /// <summary>
    /// Thrown when the document is encrypted and the given password does not open it.
    /// </summary>
    [ComVisible(false)]
    public class PasswordProtectedFileException : GalnoRasAnnotationException
    {
        public PasswordProtectedFileException(string message) : base(message)
        {
        }

        public PasswordProtectedFileException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
