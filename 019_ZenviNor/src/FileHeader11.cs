/*
 * Reads a 24-byte header from a BinaryReader: two 32-bit unsigned values, then two 64-bit ones, in
 * field order.
 */
using System.IO;

internal struct FileHeader11
{
    private uint magic;
    private uint version;
    private ulong offset;
    private ulong length;

    public FileHeader11 ReadFrom(BinaryReader reader)
    {
        magic = reader.ReadUInt32();
        version = reader.ReadUInt32();
        offset = reader.ReadUInt64();
        length = reader.ReadUInt64();
        return this;
    }
}
