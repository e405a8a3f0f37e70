/*
 * Replaces the header with a pair built from it. The pair's two values are read from the stream as
 * consecutive 32-bit unsigned integers.
 */
using System.IO;

internal sealed class PairRecordReader : StreamHeaderCodec
{
    internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
    {
        var pair = new UintPair2(header);
        var binaryReader = new BinaryReader(stream);
        pair.SetFirstValue(binaryReader.ReadUInt32());
        pair.SetSecondValue(binaryReader.ReadUInt32());
        header = pair;
        return true;
    }
}
