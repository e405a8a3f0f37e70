using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Annotation.Exceptions
{
    /// <summary>
    /// Represents GalnoRas.Annotation general exception.
    /// </summary>
    [ComVisible(false)]
    public class GalnoRasAnnotationException : Exception
    {
        public GalnoRasAnnotationException()
        {
        }

        public GalnoRasAnnotationException(string message) : base(message)
        {
        }

        public GalnoRasAnnotationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
