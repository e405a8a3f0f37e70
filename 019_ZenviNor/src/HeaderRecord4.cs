/*
 * Reads a fixed 39-byte header through BinaryReader in little-endian order: three bytes, two
 * 16-bit words, then four 64-bit values, in field order.
 */
using System.IO;

internal struct HeaderRecord4
{
    byte byte1;

    byte byte2;

    byte byte3;

    ushort word1;

    ushort word2;

    ulong quad1;

    ulong quad2;

    ulong quad3;

    ulong quad4;

    public HeaderRecord4 ReadHeader(BinaryReader tiffReader)
    {
        byte1 = tiffReader.ReadByte();
        byte2 = tiffReader.ReadByte();
        byte3 = tiffReader.ReadByte();
        word1 = tiffReader.ReadUInt16();
        word2 = tiffReader.ReadUInt16();
        quad1 = tiffReader.ReadUInt64();
        quad2 = tiffReader.ReadUInt64();
        quad3 = tiffReader.ReadUInt64();
        quad4 = tiffReader.ReadUInt64();
        // Returns a copy of the filled struct.
        return this;
    }
}
