/*
 * Writes only the shared header for a cache key and always reports success.
 */
using System.IO;

internal sealed class ValidityWriter : BinaryPayloadWriter {
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer) {
        BinaryPayloadWriter.WriteHeader(key, writer);
        return true;
    }
}
