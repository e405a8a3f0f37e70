/*
 * Interns strings so that equal text maps to one shared string instance, either from a char range
 * or from an existing string. Both paths compute the same hash: they start from the length plus a
 * seed taken once from Environment.TickCount, mix in each char with a shift by 7 and an xor, and
 * then fold the result with three subtracting shifts. Entries are chained in buckets picked by
 * hash & mask. New entries go to the head of their chain, and the table doubles once the entry
 * count reaches the mask. DecodeChars reads the mask with a volatile read, and Grow publishes a
 * new mask with a volatile write after swapping in the new array.
 */
using System.Threading;

internal sealed class StringPool : TextDecoderBase2
{
    private static readonly int hashSeed;
    /// <summary>
    /// Number of entries added so far; AddEntry compares it against mask to decide when to grow.
    /// </summary>
    private int count;
    private PoolEntry[] entries;

    static StringPool()
    {
       hashSeed = System.Environment.TickCount;
    }

    public StringPool()
    {
        // Field initializers run before the constructor body, so mask is already 31 here and the
        // table starts with 32 buckets.
        entries = new PoolEntry[mask + 1];
    }

    private int mask = 31;

    public override string DecodeChars(char[] chars, int startIndex, int length)
    {
        // Empty text returns string.Empty without hashing or touching the table.
        if (length == 0)
            return string.Empty;
        int hash = length + hashSeed;
        hash += (hash << 7 ^ chars[startIndex]);
        int index;
        int end;
        for (index = startIndex + 1, end = startIndex + length; index < end; index++)
        {
            hash += (hash << 7 ^ chars[index]);
        }

        hash -= hash >> 17;
        hash -= hash >> 11;
        hash -= hash >> 5;
        int currentMask = Thread.VolatileRead(ref mask);
        // Example: a hash of 100 with mask 31 lands in bucket 100 & 31 = 4.
        int bucket = hash & currentMask;
        PoolEntry entry;

        for (entry = entries[bucket]; entry != null; entry = entry.Next)
        {
            // The stored hash is compared first, so the per-char comparison only runs on likely
            // matches.
            if (entry.Hash == hash && TextEquals(entry.Value, chars, startIndex, length))
                return entry.Value;
        }

        // Interns the text when it has not been interned yet.
        return this.AddEntry(new string(chars, startIndex, length), hash);
    }

    public string Intern(string str)
    {
        if (str == null)
        {
            throw new System.ArgumentNullException(nameof(str));
        }

        int length = str.Length;
        if (length == 0)
        {
            return string.Empty;
        }

        int hash = length + hashSeed;
        for (int i = 0; i < str.Length; i++)
        {
            hash += (hash << 7 ^ (int)str[i]);
        }

        hash -= hash >> 17;
        hash -= hash >> 11;
        hash -= hash >> 5;
        for (PoolEntry entry = entries[hash & mask]; entry != null; entry = entry.Next)
        {
            if (entry.Hash == hash && entry.Value.Equals(str, System.StringComparison.Ordinal))
            {
                return entry.Value;
            }
        }

        return this.AddEntry(str, hash);
    }

    private string AddEntry(string str, int hashcode)
    {
        int bucket = hashcode & mask;
        var entry = new PoolEntry(str, hashcode, entries[bucket]);
        entries[bucket] = entry;
        // The post-increment compares the old count; with mask 31, adding the 32nd entry triggers
        // growth to mask 63 and 64 buckets.
        if (count++ == mask)
            this.Grow();

        return entry.Value;
    }

    private void Grow()
    {
        PoolEntry[] oldEntries = entries;
        // Doubling plus one keeps the mask all ones in binary, so hash & mask stays a valid bucket
        // index.
        int newMask = mask * 2 + 1;
        PoolEntry[] newEntries = new PoolEntry[newMask + 1];
        for (int i = 0; i < oldEntries.Length; i++)
        {
            PoolEntry next;
            for (PoolEntry entry = oldEntries[i]; entry != null; entry = next)
            {
                // Each existing node is relinked into its new bucket instead of being copied; the
                // order within a chain may reverse, which the lookups do not depend on.
                int bucket = entry.Hash & newMask;
                next = entry.Next;
                entry.Next = newEntries[bucket];
                newEntries[bucket] = entry;
            }
        }

        entries = newEntries;
        Thread.VolatileWrite(ref mask, newMask);
    }

    /// <summary>
    /// Ordinal, char-by-char comparison of the string against the char range; a length mismatch
    /// ends it early.
    /// </summary>
    private static bool TextEquals(string str, char[] chars, int startIndex, int length)
    {
        if (str.Length != length)
        {
            return false;
        }

        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] != chars[startIndex + i])
            {
                return false;
            }
        }

        return true;
    }

    private sealed class PoolEntry
    {
        internal readonly string Value;
        internal readonly int Hash;
        /// <summary>
        /// Value and Hash never change after construction; only Next is rewritten, by Grow during
        /// rehashing.
        /// </summary>
        internal PoolEntry Next;

        internal PoolEntry(string str, int hashcode, PoolEntry next)
        {
            this.Value = str;
            this.Hash = hashcode;
            this.Next = next;
        }
    }
}
