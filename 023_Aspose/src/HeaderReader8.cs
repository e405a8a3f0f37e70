/*
 * Reads two 32-bit integers from the stream into a SizeInfo built from the record, then returns it
 * through ref.
 */
using System.IO;

internal sealed class HeaderReader8 : ChunkHandler
{
    public HeaderReader8()
    {
    }

    internal override bool ReadHeader(ref Record2 record, Stream stream)
    {
        var info = new SizeInfo(record);

        var reader = new BinaryReader(stream);

        info.d(reader.ReadInt32());
        info.v(reader.ReadInt32());

        record = info;
        return true;
    }
}
