/*
 * Casts the record to ShortPairRecord and writes its two values in order to the stream, always
 * returning true.
 */
using System.IO;

internal sealed class PairRecordSerializer : ValueSerializer
{
    internal override bool WriteTo(RecordBase4 record, Stream stream)
    {
        ShortPairRecord pairRecord = (ShortPairRecord)record;
        BinaryWriter writer = new BinaryWriter(stream);

        writer.Write(pairRecord.First());
        writer.Write(pairRecord.Second());
        return true;
    }
}
