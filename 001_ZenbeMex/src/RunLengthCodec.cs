/*
 * Reads and writes numbers in runs, each led by a one-byte header that gives the count and whether
 * the items are single bytes or 16-bit values. EncodeRuns writes only the 0x41 header with an
 * explicit count, so every value goes out as 16 bits.
 */
using System;

internal static class RunLengthCodec
{
    internal static IndexList DecodeRuns(BinaryInput input)
    {
        short code;
        bool isWide;
        int count, i;
        IndexList result = IndexList.Create();
        // Codes 0x40 and 0x41 take the count from the next byte, while 0xB0-0xB7 and 0xB8-0xBF
        // hold a count of 1 to 8 themselves; for example, 0xB2 means three bytes.
        while (input.BaseStream.Position < input.BaseStream.Length)
        {
            code = input.ReadByte();
            if (code == 0x40)
            {
                isWide = false;
                count = input.ReadByte();
            }
            else if (code == 0x41)
            {
                isWide = true;
                count = input.ReadByte();
            }
            else if (code >= 0xB0 && code <= 0xB7)
            {
                isWide = false;
                count = code - 0xB0 + 1;
            }
            else if (code >= 0XB8 && code <= 0XBF)
            {
                isWide = true;
                count = code - 0xB8 + 1;
            }
            else
            {
                // An unknown header byte is stepped back over, which leaves it for the next reader
                // and ends decoding.
                input.BaseStream.Position--;
                break;
            }

            for (i = 0; i < count; i++)
                result.Add(isWide ? input.ReadInt16() : input.ReadByte());
        }

        return result;
    }

    public static void EncodeRuns(ByteWriter writer, short[] values)
    {
        int index = 0;
        while (index < values.Length)
        {
            // A run holds at most 255 values because the count is one byte, so 600 values become
            // runs of 255, 255 and 90.
            int count = Math.Min(0xFF, values.Length - index);
            RunLengthCodec.WriteRunHeader(writer, count);
            for (int i = 0; i < count; i++)
                writer.WriteInt16(values[index++]);
        }
    }

    private static void WriteRunHeader(ByteWriter writer, int count)
    {
        writer.WriteByte(65);
        writer.WriteByte((byte)count);
    }
}
