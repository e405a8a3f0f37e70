/*
 * Reads a fixed 18-byte header with BinaryReader, which is little-endian, as seven fields in a set
 * order, and exposes only the record size.
 */
using System.IO;

internal sealed class FileHeader3
{
    internal void ReadHeader(BinaryReader reader)
    {
        word0 = reader.ReadUInt16();
        word1 = reader.ReadUInt16();
        word2 = reader.ReadUInt16();
        dword0 = reader.ReadUInt32();
        // The record size is the fifth field, at byte offset 10.
        recordSize = reader.ReadUInt16();
        dword1 = reader.ReadUInt32();
        word3 = reader.ReadUInt16();
    }

    internal int GetRecordSize()
    {
        return recordSize;
    }

    private ushort word0;

    private ushort word1;

    private ushort word2;

    private uint dword0;

    private ushort recordSize;

    private uint dword1;

    private ushort word3;
}
