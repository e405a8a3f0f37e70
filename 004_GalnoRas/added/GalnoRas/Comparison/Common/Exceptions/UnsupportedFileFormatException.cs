using System.Runtime.InteropServices;

namespace GalnoRas.Comparison.Common.Exceptions
{
    /// <summary>
    /// Thrown when the format of a compared file is not supported; the message names the file.
    /// </summary>
    [ComVisible(false)]
    public class UnsupportedFileFormatException : DocumentComparisonException
    {
        public UnsupportedFileFormatException()
        {
        }

        public UnsupportedFileFormatException(string fileName) : base(fileName)
        {
        }
    }
}
