using System.IO;
using GalnoRas.Viewer.Results;

namespace GalnoRas.Viewer.Interfaces
{
    /// <summary>
    /// Creates the stream a page's resource is written to.
    /// </summary>
    public delegate Stream CreateResourceStream(int pageNumber, Resource resource);
}
