/*
 * Replaces the caller's header with a PathRecord wrapping it, whose flags come from one 32-bit
 * little-endian value read from the stream; it always reports success.
 */
using System;
using System.IO;

internal sealed class ChunkReader3 : StreamHeaderCodec
{
    internal override System.Boolean ReadInto(ref PacketHeader3 header, System.IO.Stream stream)
    {
        var record = new PathRecord(header);
        BinaryReader reader = new System.IO.BinaryReader(stream);
        record.SetFlags(reader.ReadUInt32());
        header = record;
        return true;
    }
}
