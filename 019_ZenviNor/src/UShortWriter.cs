/*
 * Writes the shared header and then the pen style cut to 16 bits and written as a 4-byte uint, so
 * 0x10005 becomes 5. It always reports success.
 */
using System.IO;

internal sealed class UShortWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey key, BinaryWriter writer)
    {
        BinaryPayloadWriter.WriteHeader(key, writer);
        PenKey penKey = (PenKey)key;
        writer.Write((uint)(ushort)penKey.GetPenStyle());
        return true;
    }
}
