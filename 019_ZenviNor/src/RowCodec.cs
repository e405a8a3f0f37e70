/*
 * Rebuilds row-based pixel data from a predicted, bit-coded form. The input is an 8-byte header
 * with the row count, two bytes per row, then a bit stream of per-pixel corrections.
 */
using System;

internal sealed class RowCodec
{
    public static byte[] RebuildPixelData(LookupTable16 table, byte[] data, ushort width, ushort divisor)
    {
        BigEndianReader2 reader = new BigEndianReader2(data);
        reader.ReadUInt16();
        ushort rowCount = reader.ReadUInt16();
        reader.ReadUInt32();

        BytePair[] rows = new BytePair[rowCount];
        for (int row = 0; row < rowCount; row++)
        {
            rows[row].firstByte = reader.ReadByte();
            rows[row].secondByte = reader.ReadByte();
        }

        BitReader2 bits = new BitReader2(data, true);
        bits.Seek(reader.GetPosition());

        // Each row holds its two bytes plus width pixels, rounded up to a multiple of 4. For width
        // 5 that is (5 + 2 + 3) & -4 = 8 bytes.
        int stride = (width + 2 + 4 - 1) & -4;
        byte[] result = new byte[8 + rows.Length * stride];
        int offset = 0;
        for (; offset < 8; offset++)
        {
            result[offset] = data[offset];
        }

        foreach (BytePair pair in rows)
        {
            result[offset] = pair.firstByte;
            result[offset + 1] = pair.secondByte;
            offset += 2;
            for (int column = 0; column < width; column++)
            {
                // For firstByte 10, table value 3 and divisor 2: (1920 + 1) / 2 = 960.5, plus 32
                // gives 992.5, divided by 64 gives 15.5, and truncation gives 15.
                int predicted = (int)(((64d * pair.firstByte * table.GetUnsignedValue(column) + divisor / 2d) / divisor + 32d) / 64d);
                int delta = ReadSignedRun(bits);
                result[column + offset] = (byte)(predicted + delta);
            }
            offset += stride - 2;
        }

        if (offset != result.Length)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923720027));
        }
        return result;
    }

    private static sbyte ReadSignedRun(BitReader2 bits)
    {
        // A run of 1 bits ended by a 0 bit gives the magnitude. A nonzero run is followed by one
        // sign bit, where 0 means negative, so bits 1 1 0 0 decode to -2.
        sbyte count = 0;
        while (bits.ReadBit())
        {
            count++;
        }
        if (count != 0 && !bits.ReadBit())
        {
            count *= -1;
        }
        return count;
    }

    private struct BytePair
    {
        public byte firstByte;
        public byte secondByte;
    }
}
