/// <summary>
/// Gives a pixel decoder the bytes of one pixel at a time from the data fed to it.
/// </summary>
internal interface ChunkReader
{
    /// <summary>The bytes of the next pixel, moving the offset past them.</summary>
    byte[] Read(byte[] data, ref int offset);

    /// <summary>Drops what is held from the row before.</summary>
    void Reset();

    /// <summary>Takes bytes that end in the middle of a pixel.</summary>
    void Feed(byte[] data, int offset, int length, int count);
}
