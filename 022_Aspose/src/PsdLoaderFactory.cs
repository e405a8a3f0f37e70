using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.Sources;

/// <summary>
/// Creates loaders for RLE compressed image data.
/// </summary>
internal sealed class PsdLoaderFactory : IPsdCompressionLoader
{
    public PsdLoaderFactory()
    {
    }

    /// <summary>
    /// Gets the compression method.
    /// </summary>
    /// <returns>The compression method.</returns>
    public CompressionMethod GetCompressionMethod()
    {
        // This factory is only for RLE data, so the method is fixed.
        return CompressionMethod.RLE;
    }

    /// <summary>
    /// Creates a new loader.
    /// </summary>
    /// <param name="streamContainer">Representing StreamContainer.</param>
    /// <param name="headerOffset">Representing header offset.</param>
    /// <param name="header">The header.</param>
    /// <param name="host">The host.</param>
    /// <param name="dataSource">The data source.</param>
    /// <param name="channelSource">The channel source.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <returns>Returns new loader.</returns>
    public IPsdRasterLoader CreateLoader(StreamContainer streamContainer, long headerOffset, PsdHeader2 header, IRasterBlockWriter host, StreamSource dataSource, StreamSource channelSource, LoadOptions loadOptions)
    {
        // Every call builds a new reader; nothing is cached between calls.
        return new RasterImageReader(streamContainer, headerOffset, header, host, dataSource, channelSource, loadOptions);
    }
}
