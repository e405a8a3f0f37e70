/*
 * Writes an IndexedRecord as four values in a fixed order. Any other Record3 makes the cast throw.
 */
using System.IO;

internal sealed class TokenWriter2 : RecordWriterBase2
{
    internal override void Write(Record3 record, BinaryWriter writer)
    {
        IndexedRecord h = (IndexedRecord)record;
        writer.Write(h.d());
        writer.Write(h.v());
        writer.Write(h.c());
        writer.Write(h.t());
    }
}
