using System.IO;

namespace GalnoRas.Comparison.Common.Delegates
{
    /// <summary>
    /// Represents method that creates new stream for specified page. 
    /// </summary>
    /// <param name="pageNumber">Number of page.</param>
    /// <returns>Page content that written to stream.</returns>
    public delegate Stream CreatePageStream(int pageNumber);
}
