using SelneNo;

internal sealed class TiffStream : PlanarPixelLoader
{
    internal TiffStream(StreamContainer container, long start, PsdHeader header, ColorPalette2 palette)
        : base(container, start, header, palette)
    {
    }

    /// <summary>
    /// Writes data at the specified position.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="start">The start.</param>
    /// <param name="buffer">The buffer.</param>
    /// <param name="length">The length.</param>
    protected override void WriteBuffer(int index, long start, byte[] buffer, int length)
    {
        // The lock pairs the seek with the write so no other user of the same stream can move the
        // position between them.
        lock (GetStream().SyncRoot)
        {
            // Positions are absolute from the stream start, not relative to the loader's start
            // offset.
            GetStream().Seek(start, SeekOrigin.Begin);
            GetStream().Write(buffer, 0, length);
        }
    }
}
