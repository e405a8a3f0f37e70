/*
 * Expands a packed buffer into fixed-width rows. The 8-byte header is copied as is, then two-byte
 * entry headers are read, and the bit stream after them gives one signed unary delta per output
 * byte. Each entry yields one row: its two header bytes, then count bytes, each a prediction from
 * the entry's Scale and the table word for that column, plus the delta.
 */
using System;

/// <summary>
/// Rebuilds rows of pixel data from per-row headers and unary-coded deltas.
/// </summary>
internal sealed class ImageEncoder
{
    public static byte[] ProcessPixelData(WordTable table, byte[] data, ushort count, ushort divisor)
    {
        BigEndianReader reader = new BigEndianReader(data);
        reader.ReadUInt16();
        ushort entryCount = reader.ReadUInt16();
        reader.ReadUInt32();

        EntryHeader[] entries = new EntryHeader[entryCount];
        for (int i = 0; i < entryCount; i++)
        {
            entries[i] = default(EntryHeader);
            entries[i].Scale = reader.ReadByte();
            entries[i].Info = reader.ReadByte();
        }

        BitReader2 bitReader = new BitReader2(data, true);
        bitReader.SetPosition(reader.GetPosition());

        // Row length is the two header bytes plus count, rounded up to a multiple of four; count 5
        // gives 7, rounded to 8.
        int rowSize = (count + 2 + 4 - 1) & -4;
        byte[] result = new byte[8 + entries.Length * rowSize];

        int offset = 0;
        for (; offset < 8; offset++)
        {
            result[offset] = data[offset];
        }

        foreach (EntryHeader entry in entries)
        {
            result[offset] = entry.Scale;
            result[offset + 1] = entry.Info;
            offset += 2;

            for (int i = 0; i < count; i++)
            {
                // Scale 2, word 100, divisor 10: (12800 + 5) / 10 = 1280.5, plus 32 is 1312.5,
                // over 64 is 20.5, truncated to 20; the sum with the delta is cast to a byte,
                // which wraps modulo 256.
                int predicted = (int)(((64d * entry.Scale * table.GetWord(i) + divisor / 2d) / divisor + 32d) / 64d);
                int delta = ReadSignedUnary(bitReader);
                result[i + offset] = (byte)(predicted + delta);
            }

            offset += rowSize - 2;
        }

        if (offset != result.Length)
        {
            throw new InvalidOperationException(StringDecoder.DecodeString(312652245));
        }

        return result;
    }

    /// <summary>
    /// Counts 1 bits up to the first 0; a nonzero count reads one more bit, and a 0 there makes it
    /// negative, so 1,1,0,0 gives -2 and a lone 0 gives 0.
    /// </summary>
    private static sbyte ReadSignedUnary(BitReader2 bitReader)
    {
        sbyte value = 0;
        while (bitReader.ReadBit())
        {
            value++;
        }

        if (value != 0 && !bitReader.ReadBit())
        {
            value *= -1;
        }

        return value;
    }

    private struct EntryHeader
    {
        public byte Scale;
        public byte Info;
    }
}
