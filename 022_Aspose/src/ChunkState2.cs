internal sealed partial class ChunkState2
{
    private h state;
    internal DeflateCompressor CurrentFrame;
    internal int Offset;
    internal uint Crc;
    internal uint Checksum;
    internal int Length;
    internal int Position;
    internal foc Header;
    /// <summary>
    /// Defaults to true; only the one-argument constructor can set it to false.
    /// </summary>
    private bool isLittleEndian = true;

    public ChunkState2()
    {
    }

    public ChunkState2(bool littleEndian)
    {
        isLittleEndian = littleEndian;
    }

    /// <summary>
    /// Static four-byte sequence shared by every instance.
    /// </summary>
    private static readonly byte[] Marker = new byte[] { 0, 0, 255, 255 };
}
