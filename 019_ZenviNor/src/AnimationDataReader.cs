/*
 * Decodes a pair-array record body from a stream. It wraps the incoming header in a BezierRecord
 * and reads a 32-bit count. The record's flags choose how that many pairs are read, and the new
 * record then replaces the caller's header.
 */
using System.IO;

internal sealed class AnimationDataReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        BezierRecord record = new BezierRecord(header);
        BinaryReader reader = new BinaryReader(stream);
        record.SetCount(reader.ReadInt32());

        // Flag eleven is checked first, so it wins over flag fourteen; with neither set, the pairs
        // are read as floats.
        if (record.GetFlagEleven())
        {
            record.SetItems(RecordArrayReaders.ReadInt32PairArray(record.GetCount(), reader));
        }
        else if (record.GetFlagFourteen())
        {
            record.SetItems(RecordArrayReaders.ReadInt16PairArray(record.GetCount(), reader));
        }
        else
        {
            record.SetItems(RecordArrayReaders.ReadSinglePairArray(record.GetCount(), reader));
        }

        header = record;
        return true;
    }
}
