using System.Runtime.InteropServices;

namespace GalnoRas.Merger.Exceptions
{
    /// <summary>
    /// Thrown when the file type of a document, or the operation asked for it, is not supported.
    /// </summary>
    [ComVisible(false)]
    public class FileTypeNotSupportedException : GalnoRasMergerException
    {
        public FileTypeNotSupportedException(string message) : base(message)
        {
        }
    }
}
