using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Exceptions
{
    /// <summary>
    /// Thrown when the load options given for the source document are not valid.
    /// </summary>
    [ComVisible(false)]
    public class InvalidQuavaLioptionsException : GalnoRasConversionException
    {
        public InvalidQuavaLioptionsException(string message) : base(message)
        {
        }
    }
}
