using System.IO;
using GalnoRas.Viewer.Results;

namespace GalnoRas.Viewer.Interfaces
{
    /// <summary>
    /// Takes back a resource stream once the resource is written.
    /// </summary>
    public delegate void ReleaseResourceStream(int pageNumber, Resource resource, Stream resourceStream);
}
