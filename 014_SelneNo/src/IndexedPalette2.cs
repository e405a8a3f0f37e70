/*
 * Reads an indexed table from a big-endian record body, made of a first index, a last index, a
 * bit-size code and packed 16-bit words of entries, and then looks entries up by index.
 */
using System;
using System.Collections.Generic;

internal sealed class IndexedPalette2 : RecordBase
{
    private int firstIndex;
    private int lastIndex;
    private int bitsPerEntry;
    private List<sbyte> values = new List<sbyte>();

    internal IndexedPalette2(long offset) : base(offset)
    {
    }

    public int GetFirstIndex()
    {
        return firstIndex;
    }

    public int GetLastIndex()
    {
        return lastIndex;
    }

    /// <summary>
    /// An index outside firstIndex..lastIndex, or an empty table before ReadBody runs, gives 0;
    /// otherwise the entry is stored at index minus firstIndex.
    /// </summary>
    public sbyte GetIndexValue(int index)
    {
        if (index < firstIndex || index > lastIndex)
        {
            return 0;
        }

        if (values.Count == 0)
        {
            return 0;
        }

        return values[index - GetFirstIndex()];
    }

    internal override void ReadBody(BigEndianReader5 reader)
    {
        reader.Seek(size);
        firstIndex = reader.ReadUInt16();
        lastIndex = reader.ReadUInt16();
        if (lastIndex < firstIndex)
        {
            throw new PipelineException(string.Format(StringTable.GetString(1522870790), firstIndex, lastIndex));
        }

        int bits = reader.ReadUInt16();
        if (bits < 1 || bits > 3)
        {
            throw new PipelineException(string.Format(StringTable.GetString(1522870985), bits));
        }

        // bitsPerEntry keeps the code 1 to 3. The entry width is 2 raised to that code, so 2, 4 or
        // 8 bits, which puts 8, 4 or 2 entries in each word.
        bitsPerEntry = bits;
        int entryBits = (int)Math.Pow(2d, (double)bits);
        int count = lastIndex - firstIndex + 1;
        int entriesPerWord = 16 / entryBits;
        while (values.Count < count)
        {
            ushort word = reader.ReadUInt16();
            // Full words are unpacked while more than one word's worth of entries remains, and the
            // last word yields only the remainder. Example: indices 0 to 9 with code 2 use 4-bit
            // entries, 4 per word, so three words give 4, 4 and 2 entries.
            if (count > values.Count + entriesPerWord)
            {
                for (int i = 0; i < entriesPerWord; i++)
                {
                    int bitOffset = i * entryBits;
                    values.Add(RuleEvaluator.akar(word, bitOffset, entryBits));
                }
            }
            else
            {
                int remaining = count - values.Count;
                for (int i = 0; i < remaining; i++)
                {
                    int bitOffset = i * entryBits;
                    values.Add(RuleEvaluator.akar(word, bitOffset, entryBits));
                }
            }
        }
    }
}
