using System.IO;

namespace GalnoRas.Viewer.Interfaces
{
    /// <summary>
    /// Creates the stream a rendered page is written to.
    /// </summary>
    public delegate Stream CreatePageStream(int pageNumber);
}
