using GalnoRas.Viewer.Results;

namespace GalnoRas.Viewer.Interfaces
{
    /// <summary>
    /// Returns the URL a page refers to a resource by.
    /// </summary>
    public delegate string CreateResourceUrl(int pageNumber, Resource resource);
}
