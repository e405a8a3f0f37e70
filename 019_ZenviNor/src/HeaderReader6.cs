/// <summary>
/// Recognises a stream by an 8-byte signature and then reads one length-prefixed block from it.
/// Probe decides whether the data matches, and Open reads the block at a fixed offset into a
/// ChunkCollection and leaves the stream just past it. Open does not call Probe itself, so callers
/// are expected to probe first.
/// </summary>
[StringValue]
internal sealed class HeaderReader6 : IStreamProbe
{
    /// <summary>
    /// Reads from the current position without seeking, so the stream must already be at the start
    /// of the signature. Fewer than 8 bytes read gives false.
    /// </summary>
    public bool Probe(ZenviNor.StreamContainer stream, int length)
    {
        bool isPngWithPadding = false;
        byte[] chkArray = new byte[8];
        if (stream.Read(chkArray) == 8)
        {
            int len = BigEndianConverter.ReadInt32BigEndian(chkArray, 0);
            int chk = BigEndianConverter.ReadInt32BigEndian(chkArray, 4);
            // Both big-endian words must equal the two constants; if only one of them matches, the
            // result is still false.
            if (len == 0x3842494D && 0x73686D64 == chk)
            {
                isPngWithPadding = true;
            }
        }
        return isPngWithPadding;
    }
    public ChunkDescriptor Open(ZenviNor.StreamContainer dump, int length)
    {
        // Skips the 8 signature bytes that Probe checked, then reads a 4-byte big-endian length.
        dump.Seek(8, ZenviNor.SeekOrigin.Begin);
        int dumpLen = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(dump, 4), 0);
        long pos = dump.Position;
        // A negative length or one longer than the rest of the stream is rejected before any
        // allocation. For example, a length of 100 at position 12 needs a stream at least 112
        // bytes long.
        if (dumpLen < 0 || dumpLen > dump.Length - pos)
        {
            throw new System.IO.InvalidDataException();
        }
        byte[] paletteData = PsdStreamHelper.ReadExactBytes(dump, dumpLen);
        // The ChunkCollection is built from the byte array alone, so the stream position does not
        // affect how the block is parsed.
        dump.Seek(pos, ZenviNor.SeekOrigin.Begin);
        ChunkCollection result = new ChunkCollection(paletteData);
        // Leaves the stream exactly at pos + length (112 in the example above), the first byte
        // after the block.
        dump.Seek(pos + paletteData.Length, ZenviNor.SeekOrigin.Begin);
        return result;
    }
}
