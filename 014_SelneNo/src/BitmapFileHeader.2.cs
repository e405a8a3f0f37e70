/// <summary>
/// Holds a five-field header and reads or writes it in one fixed order: a 16-bit signature, a
/// 32-bit size, two 16-bit reserved fields and a 32-bit data offset, 14 bytes in all.
/// </summary>
internal sealed class BitmapFileHeader
{
    internal uint fileSize;
    internal ushort reserved1;
    internal ushort reserved2;
    internal uint dataOffset;
    internal ushort signature = 19778;
    internal BitmapFileHeader()
    {
    }

    internal void ReadHeader(global::System.IO.BinaryReader reader)
    {
        signature = reader.ReadUInt16();
        fileSize = reader.ReadUInt32();
        reserved1 = reader.ReadUInt16();
        reserved2 = reader.ReadUInt16();
        dataOffset = reader.ReadUInt32();
        return ;
    }

    internal void WriteHeader(global::System.IO.BinaryWriter writer)
    {
        // Each field is cast to the signed type of the same width, so the bytes written match what
        // ReadHeader reads.
        writer.Write((short)signature);
        writer.Write((int)fileSize);
        writer.Write((short)reserved1);
        writer.Write((short)reserved2);
        writer.Write((int)dataOffset);
        return ;
    }
}
