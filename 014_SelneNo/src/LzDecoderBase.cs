/// <summary>
/// Keeps the string table of an LZW-style decoder and writes table strings into output buffers that
/// may end partway through a string. Each entry stores its last byte in Flags, its length minus one
/// in Y, the string's first byte in Kind, and in Offset the distance back to its prefix entry.
/// Walking back by Offset until the code turns negative therefore yields the string from its last
/// byte to its first. When a string does not fit before the limit, WriteEntry records the overflow
/// in pendingLength and pendingCode, and FlushPending later writes those tail bytes at the start of
/// a new buffer. Subclasses supply CreateDictionary.
/// </summary>
internal abstract class LzDecoderBase : LzwCoder
{
    private int pendingLength;
    private int pendingCode;
    private int currentCode;
    private int previousCode;
    private BoundsRecord2[] table;
    private int tableSize;

    protected abstract ResultInfo CreateDictionary();

    private bool isFirstCode = true;

    protected LzDecoderBase(int codeSize, EncoderKind kind)
        : base(codeSize, kind)
    {
    }

    public virtual void OnReset()
    {
    }

    private static void AddEntry(byte value, BoundsRecord2[] entries, ref int count, int code, int firstCode)
    {
        // New entries are ignored once the table is full, and also when the code is negative.
        if (count < entries.Length)
        {
            // Codes from firstCode upward name table strings. For example, a prefix of length 2 (Y
            // = 1) gives a new entry with Y = 2 that keeps the prefix's first byte.
            if (code >= firstCode)
            {
                int prefixIndex = code - firstCode;
                BoundsRecord2 prefix = entries[prefixIndex];
                entries[count] = new BoundsRecord2
                {
                    Flags = value,
                    Y = prefix.Y + 1,
                    Offset = count - prefixIndex,
                    Kind = prefix.Kind
                };
                count++;
                return;
            }

            if (code >= 0)
            {
                // Codes below firstCode are single bytes. Setting Offset to count + code + 1 makes
                // count minus Offset negative, which ends any walk back at this entry.
                entries[count] = new BoundsRecord2
                {
                    Flags = value,
                    Offset = count + code + 1,
                    Y = 1,
                    Kind = (byte)code
                };
                count++;
            }
        }
    }

    private void FlushPending(byte[] buffer, ref int position, int limit)
    {
        if (this.pendingLength > 0)
        {
            BoundsRecord2[] entries = this.table;
            BoundsRecord2 entry = entries[this.pendingCode];
            int skipped = 0;
            int code = this.pendingCode;
            // Tail bytes that still do not fit are left pending for a further call and counted in
            // skipped.
            while (this.pendingLength > limit)
            {
                this.pendingLength--;
                code -= entry.Offset;
                skipped++;
                if (code < 0)
                {
                    break;
                }

                entry = entries[code];
            }

            position = this.pendingLength - 1;
            while (position >= 0)
            {
                buffer[position--] = entry.Flags;
                code -= entry.Offset;
                if (code < 0)
                {
                    break;
                }

                entry = entries[code];
            }

            position = this.pendingLength;
            this.pendingLength = skipped;
        }
    }

    private byte WriteEntry(int code, byte[] buffer, ref int position, int limit)
    {
        BoundsRecord2 entry = this.table[code];
        int end = position + entry.Y;
        int written = entry.Y + 1;
        // For example, a 3-byte string (Y = 2) at position 10 with limit 12 has end 12. One byte
        // stays pending, two are written, and position becomes 12.
        if (end >= limit)
        {
            this.pendingLength = end - limit + 1;
            written -= this.pendingLength;
            this.pendingCode = code;
            while (end >= limit)
            {
                end--;
                code -= entry.Offset;
                if (code < 0)
                {
                    break;
                }

                entry = this.table[code];
            }
        }
        else
        {
            this.pendingLength = 0;
            buffer[end--] = entry.Flags;
            code -= entry.Offset;
        }

        while (code >= 0)
        {
            entry = this.table[code];
            buffer[end--] = entry.Flags;
            code -= entry.Offset;
        }

        // The first byte is written last, at the starting position.
        buffer[position] = entry.Kind;
        position = position + written;
        return entry.Kind;
    }
}
