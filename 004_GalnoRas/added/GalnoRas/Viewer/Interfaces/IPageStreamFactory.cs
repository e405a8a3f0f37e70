using System.IO;

namespace GalnoRas.Viewer.Interfaces
{
    /// <summary>
    /// Creates the stream each rendered page is written to, and takes it back when the page is done.
    /// </summary>
    public interface IPageStreamFactory
    {
        Stream CreatePageStream(int pageNumber);

        void ReleasePageStream(int pageNumber, Stream pageStream);
    }
}
