using System.IO;

namespace GalnoRas.Annotation.Options
{
    /// <summary>
    /// Represents method that releases stream for specified page. 
    /// </summary>
    /// <param name="pageNumber">Number of page.</param>
    /// <param name="pageStream">Stream of page content.</param>
    public delegate void ReleasePageStream(int pageNumber, Stream pageStream);
}
