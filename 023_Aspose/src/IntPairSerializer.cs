/*
 * Writes an IntPair record as its d() value followed by its v() value, with no prefix.
 */
using System.IO;

internal sealed class IntPairSerializer : RecordWriterBase
{
    public IntPairSerializer()
    {
    }

    internal override void WriteFields(Record3 record, BinaryWriter writer)
    {
        IntPair pair = (IntPair)record;
        writer.Write(pair.d());
        writer.Write(pair.v());
    }
}
