/*
 * Reads one unsigned 32-bit value, stores it as an opacity reference on a new record wrapping the
 * original, and returns true unless the read throws.
 */
using System.IO;

internal sealed class UInt32RecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey record, Stream stream)
    {
        ReferenceRecord3 result = new ReferenceRecord3(record);
        BinaryReader reader = new BinaryReader(stream);
        result.SetReference((Opacity)reader.ReadUInt32());
        record = result;
        return true;
    }
}
