/*
 * Writes just the shared record header, with no body fields, and always reports success.
 */
using System.IO;

internal sealed class BinaryWriterAdapter2 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(record, writer);
        return true;
    }
}
