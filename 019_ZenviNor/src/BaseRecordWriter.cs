/*
 * Writes only the shared record header for the entry and always reports success.
 */
using System.IO;

internal sealed class BaseRecordWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey entry, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(entry, writer);
        return true;
    }
}
