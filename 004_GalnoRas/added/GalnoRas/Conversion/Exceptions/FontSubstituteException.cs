using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Exceptions
{
    /// <summary>
    /// Thrown when a font substitution cannot be made.
    /// </summary>
    [ComVisible(false)]
    public class FontSubstituteException : GalnoRasConversionException
    {
        public FontSubstituteException(string message) : base(message)
        {
        }
    }
}
