using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Annotation.Exceptions
{
    /// <summary>
    /// Thrown when the document cannot be opened because it is corrupted or damaged.
    /// </summary>
    [ComVisible(false)]
    public class CorruptedOrDamagedFileException : GalnoRasAnnotationException
    {
        public CorruptedOrDamagedFileException(string message) : base(message)
        {
        }

        public CorruptedOrDamagedFileException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
