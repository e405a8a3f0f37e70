/*
 * Writes a DigestEntry after the shared header: the target cut to 16 bits but stored as a 32-bit
 * value, then version and digest.
 */
using System.IO;

internal sealed class PointRecordWriter2 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(record, writer);
        DigestEntry entry = (DigestEntry)record;
        writer.Write((uint)(ushort)entry.GetTarget());
        writer.Write(entry.GetVersion());
        writer.Write(entry.GetDigest());
        return true;
    }
}
