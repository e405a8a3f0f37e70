/*
 * Writes a ValueEntry record as its value followed by its payload.
 */
using System.IO;

internal sealed class EntryWriter : RecordWriterBase
{
    public EntryWriter()
    {
    }

    internal override void WriteEntry(Record3 record, BinaryWriter writer)
    {
        // A record of any other type throws InvalidCastException here.
        ValueEntry entry = (ValueEntry)record;
        writer.Write(entry.GetValue());
        EntryPayloadWriter.Write(writer, entry.GetPayload());
    }
}
