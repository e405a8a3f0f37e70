/*
 * Reads a length-prefixed bitmap header from a BinaryReader into a ucu. The leading 32-bit size
 * picks the field layout, and the stream is always left just past the declared size.
 */
using System.IO;

internal abstract class BitmapHeader
{
    public abstract void WriteTo(BinaryWriter writer);

    public abstract int GetHeaderSize();

    public abstract int GetImageSize();

    protected BitmapHeader()
    {
    }

    public static ucu Read(BinaryReader reader)
    {
        long position = reader.BaseStream.Position;
        int size = reader.ReadInt32();
        ucu header = new ucu();
        // Size 12 reads four 16-bit fields, 12 bytes counting the size. Size 16 reads two 32-bit
        // and two 16-bit fields. Any other size also reads six 32-bit fields, 40 bytes in all.
        switch (size)
        {
            case 12:
                header.ekcu((int)reader.ReadUInt16());
                header.ekcv((int)reader.ReadUInt16());
                header.ekcu(reader.ReadUInt16());
                header.ekcv(reader.ReadUInt16());
                break;
            default:
                header.ekcu(reader.ReadInt32());
                header.ekcv(reader.ReadInt32());
                header.ekcu(reader.ReadUInt16());
                header.ekcv(reader.ReadUInt16());
                if (size != 16)
                {
                    header.ekcu((gsv)(int)reader.ReadUInt32());
                    header.ekcu(reader.ReadUInt32());
                    header.ekda(reader.ReadInt32());
                    header.ekdb(reader.ReadInt32());
                    header.ekcv(reader.ReadUInt32());
                    header.ekda(reader.ReadUInt32());
                }
                break;
        }
        // The size field counts itself, so this skips any unread tail: a 108-byte header reads 40
        // bytes and skips the other 68.
        reader.BaseStream.Position = position + size;
        return header;
    }
}
