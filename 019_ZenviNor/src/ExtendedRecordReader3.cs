/*
 * Wraps the record in a KeyedItem2 keyed by one unsigned 32-bit value read from the stream, and
 * always returns true.
 */
using System.IO;

internal sealed class ExtendedRecordReader3 : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
    {
        KeyedItem2 rec = new KeyedItem2(record);
        BinaryReader reader = new BinaryReader(stream);
        rec.SetKey(reader.ReadUInt32());
        record = rec;
        return true;
    }
}
