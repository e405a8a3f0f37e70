/// <summary>
/// The tRNS chunk specifies that the image uses simple transparency: either alpha values associated with palette entries (for indexed-colour images) or a single transparent sample value (for greyscale and truecolour images)
/// </summary>
internal sealed class PngTransparencyChunk : PngChunk
{
    public PngTransparencyChunk()
    {
    }

    public override ChunkName ChunkType()
    {
        return ChunkName.tRNS;
    }

    /// <summary>
    /// Parses the chunk.
    /// </summary>
    /// <param name="byteStream">The byte stream.</param>
    /// <param name="length">The length.</param>
    /// <returns>
    /// Parsed chunk instance
    /// </returns>
    protected override ChecksummedBlock LoadCore(BigEndianStream byteStream, int length)
    {
        // The payload is kept raw at the chunk's declared length. Palette alphas and single sample
        // values are not told apart here.
        var tableOfAlphas = new ChunkPayload();
        tableOfAlphas.SetPayload(new byte[length]);
        byteStream.Read(tableOfAlphas.GetPayload3(), 0, tableOfAlphas.GetPayload3().Length);
        return tableOfAlphas;
    }
}
