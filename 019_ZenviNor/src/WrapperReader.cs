/*
 * Reads no bytes: it wraps the existing header in a ResetClipRecord, replaces the header with it,
 * and reports success.
 */
using System.IO;

internal sealed class WrapperReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        ResetClipRecord record = new ResetClipRecord(header);
        header = record;
        return true;
    }
}
