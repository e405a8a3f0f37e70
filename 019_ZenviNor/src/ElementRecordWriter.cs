/*
 * Writes the shared record header, then serializes the wrapped value with PairSerializer4. A
 * record that is not a ValueWrapper fails the cast.
 */
using System.IO;

internal sealed class ElementRecordWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(record, writer);
        ValueWrapper wrapper = (ValueWrapper)record;
        new PairSerializer4().WriteTo(writer, wrapper.GetValue());
        return true;
    }
}
