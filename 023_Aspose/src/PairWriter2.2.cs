/*
 * Writes a pair record as its first value followed by its second, using the writer's matching
 * overloads.
 */
using System.IO;


internal sealed class PairWriter2 : RecordWriterBase
{
    public PairWriter2()
    {
    }

    internal override void Write(Record3 record, BinaryWriter writer)
    {
        PairRecord pair = (PairRecord)record;
        writer.Write(pair.First());
        writer.Write(pair.Second());
    }
}
