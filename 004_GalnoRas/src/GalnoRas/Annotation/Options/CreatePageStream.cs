using System.IO;

namespace GalnoRas.Annotation.Options
{
    /// <summary>
    /// Represents method that creates new stream for specified page. 
    /// </summary>
    /// <param name="pageNumber">Number of page.</param>
    /// <returns>Page content that written to stream.</returns>
    public delegate Stream CreatePageStream(int pageNumber);
}
