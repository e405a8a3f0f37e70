/*
 * Reads one frame from a stream: a target code, a length, and then that many digest bytes. The new
 * entry replaces the caller's chunk, and the method reports success.
 */
using System.IO;

internal sealed class HeaderReader16: FrameReader {
    internal override bool TryReadFrame(ref FileCacheKey chunk, System.IO.Stream bytestream)
    {

        var item = new DigestEntry(chunk);
        var reader = new System.IO.BinaryReader(bytestream);
        // Only the low 16 bits of the 32-bit target field are kept before the enum cast.
        item.SetTarget((EntityCodeKind)(ushort)reader.ReadUInt32());
        item.SetVersion(reader.ReadUInt32());
        item.SetDigest(reader.ReadBytes((int)item.GetVersion()));
        chunk = item;
        return true;
    }
}
