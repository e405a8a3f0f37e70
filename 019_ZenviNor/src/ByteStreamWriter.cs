/*
 * Writes only the shared header for the key, adds no body bytes, and reports success.
 */
using System.IO;

internal sealed class ByteStreamWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        return true;
    }
}
