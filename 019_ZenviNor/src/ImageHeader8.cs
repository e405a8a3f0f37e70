/*
 * Reads a fixed-layout header: an association header at the start, then two 32-bit integers at
 * byte 40, leaving the reader 48 bytes past where it began.
 */
using System.IO;

struct ImageHeader8
{
    public ImageHeader8 Read(System.IO.BinaryReader reader)
    {
        long start = reader.BaseStream.Position;
        header = new AssociationHeader().Read(reader);
        reader.BaseStream.Seek(start + 40, SeekOrigin.Begin);
        typeValue = reader.ReadInt32();
        sizeValue = reader.ReadInt32();
        return this;
    }

    public AssociationHeader header;
    public int typeValue;
    public int sizeValue;
}
