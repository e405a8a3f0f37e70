using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Redaction.Options
{
    /// <summary>
    /// Represents callback for saving the document to <see cref="Stream"/> when rasterizing.
    /// </summary>
    /// <param name="pageNumber">Page number. Page numeration starts with 0.</param>
    /// <returns>Returns a <see cref="Stream"/>.</returns>
    [ComVisible(false)]
    public delegate Stream CreatePageStream(int pageNumber);
}
