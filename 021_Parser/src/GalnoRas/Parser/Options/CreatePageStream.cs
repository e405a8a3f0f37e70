namespace GalnoRas.Parser.Options
{
    using System.IO;

    /// <summary>
    /// Provides pages as streams with fixed filenames.
    /// </summary>
    /// <param name="pageNumber">Page number of page.</param>
    public delegate Stream CreatePageStream(int pageNumber);
}
