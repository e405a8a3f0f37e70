/// <summary>
/// Abstract dictionary decoder. Entries in a shared table each store one string as a chain: its
/// last byte (Second), its first byte (First), its length minus one, and a backward distance (Low)
/// to its prefix entry, with a negative index ending the chain. AddEntry grows the table, and
/// DecodeEntry writes a string back to front into the output, holding bytes at or past the limit in
/// pendingCount and pendingIndex. DecodeEntry overwrites that pending state, so FlushPending has to
/// run first for the held bytes to reach the next buffer.
/// </summary>
internal abstract class LzDictionaryCoder : fhg
{
    private int pendingCount;
    private int pendingIndex;
    private int currentCode;
    private int nextCode;
    private Pair8[] entries;
    private int entryCount;

    protected abstract Flags3 CreateBitReader();

    private bool firstCall = true;

    protected LzDictionaryCoder(int mode, BitOrder bitOrder) : base(mode, bitOrder)
    {
    }

    public virtual void Reset()
    {
    }

    /// <summary>
    /// Adds a dictionary entry built from a prefix and the next byte.
    /// </summary>
    private static void AddEntry(byte value, Pair8[] table, ref int count, int prefix, int limit)
    {
        // A full table silently ignores new entries. A prefix at or above limit refers to entry
        // prefix - limit and extends its string by one byte. A prefix from 0 up to limit is a
        // literal byte and gives a two-byte entry whose Low leads below zero: for count 5 and
        // prefix 65 the walk goes 5 - 71 = -66 and stops. A negative prefix adds nothing.
        if (count < table.Length)
        {
            if (prefix >= limit)
            {
                int prefixIndex = prefix - limit;
                Pair8 previous = table[prefixIndex];
                table[count] = new Pair8 {
                    Second = value,
                    Length = previous.Length + 1,
                    Low = count - prefixIndex,
                    First = previous.First
                };
                count++;
                return;
            }

            if (prefix >= 0)
            {
                table[count] = new Pair8 {
                    Second = value,
                    Low = count + prefix + 1,
                    Length = 1,
                    First = (byte)prefix
                };
                count++;
            }
        }
    }

    /// <summary>
    /// Writes the bytes left over from the previous entry.
    /// </summary>
    private void FlushPending(byte[] output, ref int position, int limit)
    {
        if (pendingCount > 0) {
            Pair8[] table = entries;
            Pair8 entry = table[pendingIndex];
            int skipped = 0;
            int index = pendingIndex;
            // Bytes beyond this buffer's limit are dropped from the tail and counted in skipped;
            // they stay pending because pendingIndex is unchanged, and the next flush writes them
            // from the same entry.
            while (pendingCount > limit) {
                pendingCount--;
                index -= entry.Low;
                skipped++;
                if (index < 0) {
                    break;
                }
                entry = table[index];
            }
            position = pendingCount - 1;
            while (position >= 0) {
                output[position--] = entry.Second;
                index -= entry.Low;
                if (index < 0) {
                    break;
                }
                entry = table[index];
            }
            position = pendingCount;
            pendingCount = skipped;
        }
    }

    /// <summary>
    /// Writes the bytes of a dictionary entry, keeping those beyond the limit for later.
    /// </summary>
    private byte DecodeEntry(int index, byte[] output, ref int position, int limit)
    {
        Pair8 entry = entries[index];
        int end = position + entry.Length;
        int advance = entry.Length + 1;
        // Example: position 10, a four-byte string b0 to b3 and limit 12. Here end is 13, two
        // bytes are held as pending, and the walk skips b3 and b2. Then b1 is written at 11 and b0
        // at 10, position becomes 12 and b0 is returned.
        if (end >= limit) {
            pendingCount = end - limit + 1;
            advance -= pendingCount;
            pendingIndex = index;
            while (end >= limit) {
                end--;
                index -= entry.Low;
                if (index < 0) {
                    break;
                }
                entry = entries[index];
            }
        } else {
            pendingCount = 0;
            output[end--] = entry.Second;
            index -= entry.Low;
        }

        while (index >= 0) {
            entry = entries[index];
            output[end--] = entry.Second;
            index -= entry.Low;
        }

        output[position] = entry.First;
        position = position + advance;
        return entry.First;
    }
}
