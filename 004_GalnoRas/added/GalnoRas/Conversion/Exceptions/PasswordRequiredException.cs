using System.Runtime.InteropServices;

namespace GalnoRas.Conversion.Exceptions
{
    /// <summary>
    /// Thrown when the source document is encrypted and no password was given.
    /// </summary>
    [ComVisible(false)]
    public class PasswordRequiredException : GalnoRasConversionException
    {
        public PasswordRequiredException()
        {
        }
    }
}
