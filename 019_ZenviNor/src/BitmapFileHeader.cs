/// <summary>
/// Holds a fixed five-field file header and copies it to and from a binary stream. Read and Write
/// use the same field order, with widths of two, four, two, two and four bytes, fourteen bytes in
/// all.
/// </summary>
internal sealed class BitmapFileHeader
{
    internal BitmapFileHeader()
    {
    }
    internal ushort Signature = 19778;
    internal uint FileSize;
    internal ushort Reserved1;
    internal ushort Reserved2;
    internal uint DataOffset;

    internal void Read(System.IO.BinaryReader binaryReader)
    {
        this.Signature = binaryReader.ReadUInt16();
        this.FileSize = binaryReader.ReadUInt32();
        this.Reserved1 = binaryReader.ReadUInt16();
        this.Reserved2 = binaryReader.ReadUInt16();
        this.DataOffset = binaryReader.ReadUInt32();
    }
    internal void Write(System.IO.BinaryWriter writer)
    {
        writer.Write((short)Signature);
        writer.Write((int)FileSize);
        writer.Write((short)Reserved1);
        writer.Write((short)Reserved2);
        writer.Write((int)DataOffset);
    }
}
