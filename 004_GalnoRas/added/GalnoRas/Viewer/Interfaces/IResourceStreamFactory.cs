using System.IO;
using GalnoRas.Viewer.Results;

namespace GalnoRas.Viewer.Interfaces
{
    /// <summary>
    /// Creates the streams a page's resources are written to, the URLs that refer to them, and takes
    /// the streams back when done.
    /// </summary>
    public interface IResourceStreamFactory
    {
        Stream CreateResourceStream(int pageNumber, Resource resource);

        string CreateResourceUrl(int pageNumber, Resource resource);

        void ReleaseResourceStream(int pageNumber, Resource resource, Stream resourceStream);
    }
}
