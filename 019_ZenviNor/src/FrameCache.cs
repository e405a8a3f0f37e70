/*
 * Reads a run of offset pairs followed by big-endian 16-bit tail values, then serves them by one
 * continuous index across both parts.
 */
using System;

internal sealed class FrameCache
{
    internal OffsetPair[] items;
    internal short[] tailValues;

    internal FrameCache(BinaryStreamReader reader, int count, int total)
    {
        // Negative counts become zero and total is raised to at least count, so the tail array
        // length is never negative.
        count = Math.Max(0, count);
        total = Math.Max(count, total);
        items = new OffsetPair[count];
        for (int j = 0; j < items.Length; j++)
        {
            items[j] = new OffsetPair(reader);
        }
        tailValues = new short[total - count];
        for (int j = 0; j < tailValues.Length; j++)
        {
            tailValues[j] = reader.ReadBigEndianInt16();
        }
    }

    internal OffsetPair GetItem(int index)
    {
        if (index < items.Length)
        {
            return items[index];
        }
        // Past the pairs, the last pair's Id is reused with a tail value. With count 2 and total
        // 4, index 3 gives tailValues[1]. An index beyond the tail gives 0, and an empty items
        // array throws.
        OffsetPair last = items[items.Length - 1];
        short value = 0;
        if (index - items.Length < tailValues.Length)
        {
            value = tailValues[index - items.Length];
        }
        return new OffsetPair(last.Id, value);
    }
}
