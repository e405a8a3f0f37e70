using System.IO;

/// <summary>
/// Reads a raw data block from a stream.
/// </summary>
internal sealed class FontTableReader : RawLoaderBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FontTableReader"/> class.
    /// </summary>
    public FontTableReader()
    {
    }

    /// <summary>
    /// Reads the block from the input stream.
    /// </summary>
    /// <param name="stream">The input stream to load raw data from.</param>
    /// <returns>Loaded block.</returns>
    protected override BlockWriter ParseTable(Stream stream)
    {
        long length = RawLoaderBase.aaqe(stream, ref aaqd);
        //read data after calculations
        byte[] data = new byte[length];
        stream.Read(data, 0, data.Length);
        BlockWriter block = new eld(1668246642, data);
        return block;
    }
}
