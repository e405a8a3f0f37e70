using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Exceptions
{
    /// <summary>
    /// Thrown when the converter settings or options do not allow the conversion.
    /// </summary>
    [ComVisible(false)]
    public class InvalidConverterSettingsException : GalnoRasConversionException
    {
        public InvalidConverterSettingsException(string message) : base(message)
        {
        }
    }
}
