/// <summary>
/// Keeps the caller's arrays by reference; the readonly fields fix which arrays are held, not their
/// contents, so caller edits show through.
/// </summary>
internal sealed class KeyedBlock
{
    private readonly byte[] pixels;
    private readonly byte[] alphaTemp;
    private readonly bool hasAlpha;
    private readonly TransformMode source;
    private readonly int dataByteStorageBitsCount;

    /// <summary>
    /// Initializes a new instance of the <see cref="KeyedBlock"/> class.
    /// </summary>
    /// <param name="pixels">The pixel data.</param>
    /// <param name="alphaTemp">The alpha data.</param>
    /// <param name="hasAlpha">Whether alpha is present.</param>
    /// <param name="source">The transform mode.</param>
    /// <param name="dataByteStorageBitsCount">The data byte storage bits count.</param>
    public KeyedBlock(byte[] pixels, byte[] alphaTemp, bool hasAlpha, TransformMode source, int dataByteStorageBitsCount)
    {
        this.pixels = pixels;
        this.alphaTemp = alphaTemp;
        this.source = source;
        this.hasAlpha = hasAlpha;
        this.dataByteStorageBitsCount = dataByteStorageBitsCount;
    }
}
