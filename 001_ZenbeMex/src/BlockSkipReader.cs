/*
 * Skips a header by reading its 16-bit size and advancing the stream past it.
 */
using System.IO;

internal sealed class BlockSkipReader
{
    internal BlockSkipReader(BinaryReader reader)
    {
        reader.ReadUInt16();
        ushort PhysicalHeaderSize = reader.ReadUInt16();
        reader.BaseStream.Position += PhysicalHeaderSize;
    }
}
