/*
 * Builds the body bytes of a record with type code 19, either from a string alone or from a string
 * followed by a count and a table of 16-bit pairs. In the table form, the second number of each
 * pair is replaced by its position in a list of FontSpec entries.
 */
using System;

internal sealed class TextRecord2 : RecordBase3
{
    internal TextRecord2()
    {
        typeCode = 19;
    }

    internal void WriteText(string name)
    {
        // Byte 0 stays 0 here, while WriteGlyphIndices sets it to 1. The string is written
        // starting at offset 1.
        bodyBytes = new byte[5 + name.Length * 2];
        int num = 1;
        num = BinaryCodec.WriteString(bodyBytes, num, name);
    }

    internal void WriteGlyphIndices(RelocatableSection data, Workbook source)
    {
        byte[] array = data.GetData();
        int num = array.Length;
        // For a name of length 3 and an 8-byte table, the size is 5 + 6 + 4 + 8 = 23 bytes.
        bodyBytes = new byte[5 + data.bjzw.Length * 2 + 4 + num];
        bodyBytes[0] = 1;
        int num2 = 1;
        num2 = BinaryCodec.WriteString(bodyBytes, num2, data.bjzw);
        // The count field holds the number of 4-byte entries, for example 2 for 8 bytes.
        Array.Copy(BitConverter.GetBytes(array.Length / 4), 0, bodyBytes, num2, 4);
        num2 += 4;
        for (int i = 0; i < num; i += 4)
        {
            int type = BitConverter.ToUInt16(array, i);
            int num3 = BitConverter.ToUInt16(array, i + 2);
            // Only the first two bytes of each value's four-byte encoding are written, so a -1
            // from a missing match becomes 0xFFFF on a little-endian machine.
            int value = FindFontIndex(num3, source.GetWorksheets());
            Array.Copy(BitConverter.GetBytes(type), 0, bodyBytes, num2, 2);
            num2 += 2;
            Array.Copy(BitConverter.GetBytes(value), 0, bodyBytes, num2, 2);
            num2 += 2;
        }
    }

    private int FindFontIndex(int dxf, Workbook3 dxfs)
    {
        // The first match wins, and -1 is returned when no entry's tjo() equals dxf.
        for (int i = 0; i < dxfs.bcxb().Count; i++)
        {
            FontSpec fontSpec = dxfs.bcxb()[i];
            if (dxf == fontSpec.tjo())
            {
                return i;
            }
        }
        return -1;
    }
}
