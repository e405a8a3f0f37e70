using System.Runtime.InteropServices;

namespace GalnoRas.Comparison.Common.Exceptions
{
    /// <summary>
    /// Thrown when a compared file is encrypted and cannot be opened without its password.
    /// </summary>
    [ComVisible(false)]
    public class PasswordProtectedFileException : DocumentComparisonException
    {
        public PasswordProtectedFileException()
        {
        }
    }
}
