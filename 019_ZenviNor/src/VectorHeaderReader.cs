/*
 * Reads a float record from the stream in a fixed order: a single, two 32-bit integers and a point
 * count. That many points follow, read as 16-bit pairs when the record reports compact form and as
 * single-precision pairs otherwise.
 */
using System.IO;

internal sealed class VectorHeaderReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, System.IO.Stream stream)
    {
        RecordBase2[] points = default;
        FloatRecord record = new FloatRecord(header);
        BinaryReader reader = new BinaryReader(stream);
        record.SetFloatValue(reader.ReadSingle());
        record.SetFirstValue(reader.ReadInt32());
        record.SetSecondValue(reader.ReadInt32());
        record.SetPointCount(reader.ReadInt32());
        if (record.IsCompact())
        {
            points = RecordArrayReaders.ReadInt16PairArray(record.GetPointCount(), reader);
            record.SetPoints(points);
        }
        else
        {
            points = RecordArrayReaders.ReadSinglePairArray(record.GetPointCount(), reader);
            record.SetPoints(points);
        }

        // The header passed by reference is replaced with the new record built from it, and the
        // method returns true.
        header = record;
        return true;
    }
}
