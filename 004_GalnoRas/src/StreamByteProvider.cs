using System.Linq;

/// <summary>
/// Provides access to buffered stream data.
/// </summary>
internal sealed class StreamByteProvider : IStreamSource2, IContentProvider
{
    /// <summary>
    /// Buffered stream data.
    /// </summary>
    private readonly BufferedStream source;

    /// <summary>
    /// Initializes a new instance of the <see cref="StreamByteProvider"/> class.
    /// </summary>     
    /// <param name="source">The buffered data.</param>
    internal StreamByteProvider(BufferedStream source)
    {
        this.source = source;
    }

    /// <summary>
    /// Gets <see cref="System.IO.Stream"/> instance.
    /// </summary>   
    public System.IO.Stream __n260eadd7d85e3e68faea7a3f()
    {
        // Each call wraps the source in a new ChainedStream.
        return new ChainedStream(this.source);
    }

    /// <summary>
    /// Gets the content built from the stream bytes.
    /// </summary>
    public PdfObject GetContent()
    {
        try
        {
            return new Asn1Converter(StreamUtility.ToByteArray(this.__n260eadd7d85e3e68faea7a3f()));
        }
        catch (System.IO.IOException e)
        {
            // Only IOException is wrapped, with its message prefixed. Other exceptions pass
            // through unchanged.
            throw new ConversionException4("IOException converting stream to byte array: " + e.Message, e);
        }
    }
}
