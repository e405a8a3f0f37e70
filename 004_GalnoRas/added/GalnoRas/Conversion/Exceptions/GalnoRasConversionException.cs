using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Exceptions
{
    /// <summary>
    /// Represents GalnoRas.Conversion general exception.
    /// </summary>
    [ComVisible(false)]
    public class GalnoRasConversionException : Exception
    {
        public GalnoRasConversionException()
        {
        }

        public GalnoRasConversionException(string message) : base(message)
        {
        }

        public GalnoRasConversionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
