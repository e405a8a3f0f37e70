/// <summary>
/// Reads a fixed 18-byte little-endian record of seven unsigned fields in declared order; only the
/// fifth, a 16-bit value, is exposed, through GetSize.
/// </summary>
internal sealed class Header5
{
    private ushort word1;

    private ushort word2;

    private ushort word3;

    private uint dword1;

    private ushort size;

    private uint dword2;

    private ushort word4;

    internal void ReadFrom(System.IO.BinaryReader reader)
    {
        this.word1 = reader.ReadUInt16();
        this.word2 = reader.ReadUInt16();
        this.word3 = reader.ReadUInt16();
        this.dword1 = reader.ReadUInt32();
        this.size = reader.ReadUInt16();
        this.dword2 = reader.ReadUInt32();
        this.word4 = reader.ReadUInt16();
    }

    internal int GetSize()
    {
        // The value is widened to int, so it ranges from 0 to 65535.
        return this.size;
    }
}
