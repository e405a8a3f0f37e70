using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Creates <see cref="Stream"/> for particular document page index.
    /// </summary>
    /// <param name="pageNumber">Page number. Page numeration starts with 0.</param>
    /// <returns>Returns a stream which can be written by <see cref="PageStreamFactory"/>.</returns>
    [ComVisible(false)]
    public delegate Stream CreatePageStream(int pageNumber);
}
