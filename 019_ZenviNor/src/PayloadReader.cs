/*
 * Replaces the caller's header with a FillRegionKey built from it, keyed by one little-endian
 * 32-bit integer from the stream; returns true whenever that read completes.
 */
using System.IO;

internal sealed class PayloadReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, System.IO.Stream stream)
    {
        var variable = new FillRegionKey(header);
        var binaryReader = new BinaryReader(stream);

        variable.SetKey(binaryReader.ReadInt32());

        header = variable;
        return true;
    }
}
