/// <summary>
/// Reads a fixed-layout binary header and accepts it only when its first 32-bit value equals the
/// expected magic; any other value makes Parse return null. It keeps only the 16-bit version field,
/// which follows two skipped 32-bit values, and reads past the remaining fields so the stream ends
/// after the header.
/// </summary>
internal sealed class HeaderInfo
{   
    private readonly int version;

    internal HeaderInfo(int version)
    {
        this.version = version;
    }
    
    internal static HeaderInfo Parse(BinaryInput stream)
    {
        uint headerMagic = stream.ReadUInt32();

        // Check header magic

        if (headerMagic != 0x774F4646)
            return null;

        stream.ReadUInt32(); // skip
        stream.ReadUInt32(); // skip

        ushort version = stream.ReadUInt16();
        stream.ReadUInt16(); // skip
        stream.ReadUInt32(); // skip
        stream.ReadUInt16();
        stream.ReadUInt16();
        stream.ReadUInt32(); // skip
        stream.ReadUInt32(); // skip
        stream.ReadUInt32(); // skip
        stream.ReadUInt32(); // skip
        stream.ReadUInt32(); // skip

        return new HeaderInfo(version);
    }

    internal int GetVersion()
    {
        return this.version;
    }
}
