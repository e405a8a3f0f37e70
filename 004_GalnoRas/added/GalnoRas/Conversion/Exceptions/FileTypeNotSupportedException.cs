using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Exceptions
{
    /// <summary>
    /// Thrown when the file type of the source document is not supported.
    /// </summary>
    [ComVisible(false)]
    public class FileTypeNotSupportedException : GalnoRasConversionException
    {
        public FileTypeNotSupportedException(string message) : base(message)
        {
        }
    }
}
