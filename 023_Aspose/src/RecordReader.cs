/*
 * Reads one fixed-layout header record from a binary stream: five 16-bit values, then eight single
 * bytes, four of them cast to enums. A name field follows whose size depends on the record length.
 * Its text ends at the first zero byte.
 */
using System.IO;

using System;
using System.Text;

internal sealed class RecordReader : BinaryElementReader
{
    private uint length;
    public RecordReader(uint length)
    {
        this.length = length;
    }
    internal override Record ReadElement(BinaryReader reader)
    {
        long start = reader.BaseStream.Position;
        ObjectHeader header = new ObjectHeader();
        header.SetValue1(reader.ReadInt16());
        header.SetValue2(reader.ReadInt16());
        header.SetValue3(reader.ReadInt16());
        header.SetValue4(reader.ReadInt16());
        header.SetValue5(reader.ReadInt16());
        header.SetByte1(reader.ReadByte());
        header.SetByte2(reader.ReadByte());
        header.SetByte3(reader.ReadByte());
        header.SetColorModel((ColorModel)reader.ReadByte());
        header.SetCompression((Compression2)reader.ReadByte());
        header.SetFilter((Filter)reader.ReadByte());
        header.SetInterlace((Interlace)reader.ReadByte());
        header.SetByte4(reader.ReadByte());
        // The name takes what remains of the record after the 18 fixed bytes, capped at 32. For
        // example, a length of 40 leaves 40 - 18 = 22 bytes; ReadBytes may return fewer at the end
        // of the stream.
        int num = (int)Math.Min(length - (reader.BaseStream.Position - start), 32L);
        header.SetRawName(reader.ReadBytes(num));
        int i;
        // The loop leaves i at the first zero byte, or at the full length if there is none, so
        // ASCII decoding stops there.
        for (i = 0; i < header.GetRawName().Length; i++)
        {
            if (header.GetRawName()[i] == 0)
            {
                break;
            }
        }
        header.SetName(Encoding.ASCII.GetString(header.GetRawName(), 0, i));
        return header;
    }
}
