namespace GalnoRas.Parser.Options
{
    using System.IO;

    /// <summary>
    /// Post-processing release of created streams.
    /// </summary>
    /// <param name="pageNumber">Page number of page.</param>
    /// <param name="pageStream">Stream with page content.</param>
    public delegate void ReleasePageStream(int pageNumber, Stream pageStream);
}
