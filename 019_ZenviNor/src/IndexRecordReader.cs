/*
 * Reads three consecutive little-endian 32-bit integers into a triple, in first, second, third
 * order.
 */
using System.IO;

internal sealed class IndexRecordReader : RecordParserBase
{
    internal override KindedBase ReadPayload(BinaryReader reader)
    {
        IntTriple3 triple = new IntTriple3();
        triple.SetFirst(reader.ReadInt32());
        triple.SetSecond(reader.ReadInt32());
        triple.SetThird(reader.ReadInt32());
        return triple;
    }
}
