namespace GalnoRas.Metadata.Options
{
    using System.Runtime.InteropServices;
    using System.IO;

    /// <summary>
    /// A function type that should create a stream for a page.
    /// </summary>
    /// <param name="pageNumber">A number of a page.</param>
    [ComVisible(false)]
    public delegate Stream CreatePageStream(int pageNumber);

    /// <summary>
    /// A function type that should release a stream which was created for a page.
    /// </summary>
    /// <param name="pageNumber">A number of a page.</param>
    /// <param name="pageStream">A stream for a page.</param>
    [ComVisible(false)]
    public delegate void ReleasePageStream(int pageNumber, Stream pageStream);
}
