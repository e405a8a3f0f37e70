using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Annotation.Exceptions
{
    /// <summary>
    /// Thrown when annotations cannot be read from or added to a document.
    /// </summary>
    [ComVisible(false)]
    public class AnnotatorException : GalnoRasAnnotationException
    {
        public AnnotatorException(string message) : base(message)
        {
        }

        public AnnotatorException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
