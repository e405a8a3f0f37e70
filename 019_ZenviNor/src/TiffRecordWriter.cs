/*
 * Writes the common header, then the target, key id and key data. The target is cut to 16 bits and
 * written as four bytes, so 0x12345 is stored as 0x2345.
 */
using System.IO;

internal sealed class TiffRecordWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(record, writer);
        KeyedBlob blob = (KeyedBlob)record;
        writer.Write((uint)(ushort)blob.GetTarget());
        writer.Write(blob.GetKeyId());
        writer.Write(blob.GetKeyData());
        return true;
    }
}
