/*
 * Decodes LZW codes, read one at a time by a subclass through ReadNextCode, into a caller's byte
 * buffer, up to count bytes per Decode call. Table state is kept across calls, so one instance
 * must decode one stream in order. Each table entry stores its string's last byte, its length
 * minus one, the string's first byte and a backward step to its prefix entry, so a string is
 * written from its end toward its start. When a string does not fit in the remaining space, its
 * tail stays pending and FlushPending writes it at the start of the next call's buffer.
 */
using System;
using System.Collections.Generic;

internal abstract class LzwDecoderBase : CodecBase5
{
    /// <summary>
    /// These hold the number of tail bytes of the last string that did not fit the previous buffer,
    /// and that string's table index.
    /// </summary>
    private int pendingCount;
    private int pendingIndex;
    private int tableCount;
    /// <summary>
    /// A value of -1 means there is no prior code. A value below firstTableCode is a literal byte,
    /// and any other value is firstTableCode plus a table index, the form AddEntry expects.
    /// </summary>
    private int previousCode;
    private ByteCountPair[] table;
    private int firstTableCode;
    /// <summary>
    /// Cleared after the first Decode, which reads the opening code and sets up the table; nothing
    /// here sets it back.
    /// </summary>
    private bool isFirstCall = true;

    protected abstract LayerEntry4 ReadNextCode();

    protected LzwDecoderBase(int codeSize, BitOrder bitOrder) : base(codeSize, bitOrder)
    {
    }

    public virtual void OnReset()
    {
    }

    /// <summary>
    /// The result's Enabled field reports success, Index gives the bytes written from buffer index
    /// 0 onward, and Name carries the error text or null. Any exception, such as indexing past the
    /// buffer, becomes a failed result with its message.
    /// </summary>
    public LayerEntry4 Decode(IList<byte> buffer, int count)
    {
        int code;
        bool success = true;
        int written = 0;
        string error = null;
        try
        {
            if (isFirstCall)
            {
                LayerEntry4 first = ReadNextCode();
                if (!first.Enabled)
                {
                    success = false;
                    error = first.Name;
                }
                else
                {
                    code = first.Index;
                    // A GetPosStateCount() code sets up an empty table sized so that table codes
                    // stay below 4096. A GetClearCode() code ends the call at once, and any other
                    // code is cast to a literal byte and starts the table.
                    if (code == GetPosStateCount())
                    {
                        AdvanceCodeBits();
                        table = new ByteCountPair[4096 - GetEndCode()];
                        tableCount = 0;
                        previousCode = -1;
                        firstTableCode = 1 << GetPosStateBits();
                    }
                    else if (code == GetClearCode())
                    {
                        // With count at zero the loop below is skipped, so this call succeeds with
                        // nothing written.
                        count = 0;
                    }
                    else
                    {
                        AdvanceCodeBits();
                        table = new ByteCountPair[4096 - GetEndCode()];
                        tableCount = 0;
                        previousCode = -1;
                        firstTableCode = 1 << GetPosStateBits();
                        byte literal = (byte)code;
                        buffer[written++] = literal;
                        // previousCode is still -1 here, so AddEntry adds nothing, and the literal
                        // only becomes the prefix of the next entry.
                        AddEntry(literal, table, ref tableCount, previousCode, firstTableCode);
                        previousCode = code;
                    }
                }
                isFirstCall = false;
            }
            else
            {
                // Bytes left over from a string cut off in the last call go first, at buffer index
                // 0, and they set written.
                FlushPending(buffer, ref written, count);
            }
            if (success)
            {
                while (written < count)
                {
                    // This check comes before each read, so once the table holds GetMaxCode()
                    // entries, GrowCodeBits runs before the next code is read.
                    if (tableCount >= GetMaxCode())
                    {
                        GrowCodeBits();
                    }
                    LayerEntry4 next = ReadNextCode();
                    if (!next.Enabled)
                    {
                        success = false;
                        error = next.Name;
                        break;
                    }
                    code = next.Index;
                    if (code == GetPosStateCount())
                    {
                        // This code empties the table and forgets the prefix, so the next literal
                        // adds no entry.
                        AdvanceCodeBits();
                        previousCode = -1;
                        tableCount = 0;
                    }
                    else
                    {
                        if (code == GetClearCode())
                        {
                            // GetClearCode() stops decoding for this call and returns the bytes
                            // written so far with success.
                            break;
                        }
                        if (code < GetPosStateCount())
                        {
                            byte literal = (byte)code;
                            buffer[written++] = literal;
                            AddEntry(literal, table, ref tableCount, previousCode, firstTableCode);
                            previousCode = code;
                        }
                        else
                        {
                            // Table codes start at GetEndCode(); for example, if it returns 258,
                            // code 260 names table entry 2.
                            int entryIndex = code - GetEndCode();
                            if (entryIndex < tableCount)
                            {
                                // A known entry is written out, and its first byte appended to the
                                // previous string forms the new entry.
                                AddEntry(WriteEntry(entryIndex, buffer, ref written, count), table, ref tableCount, previousCode, firstTableCode);
                            }
                            else
                            {
                                // A code not yet in the table is treated as the entry being made
                                // now, the previous string plus its own first byte. That entry is
                                // added first and then written from tableCount - 1, and with no
                                // previous code this is an error.
                                entryIndex = tableCount;
                                if (previousCode >= firstTableCode)
                                {
                                    AddEntry(table[previousCode - firstTableCode].FirstByte, table, ref tableCount, previousCode, firstTableCode);
                                }
                                else if (previousCode >= 0)
                                {
                                    AddEntry((byte)previousCode, table, ref tableCount, previousCode, firstTableCode);
                                }
                                else
                                {
                                    success = false;
                                    error = ResourceStrings2.GetString(-923322574);
                                    break;
                                }
                                WriteEntry(tableCount - 1, buffer, ref written, count);
                            }
                            // Stored relative to firstTableCode rather than GetEndCode(), so
                            // AddEntry can index the table with previousCode - firstTableCode.
                            previousCode = firstTableCode + entryIndex;
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            success = false;
            error = ex.Message;
        }
        LayerEntry4 result = new LayerEntry4();
        result.Enabled = success;
        result.Index = written;
        result.Name = error;
        return result;
    }

    /// <summary>
    /// Appends the previous string plus value while the table has room, and a full table or a
    /// previous of -1 adds nothing. FirstCount is the backward step to the prefix entry: at
    /// entryCount 7 with prefix index 3 it is 4, and 7 - 4 leads back to 3.
    /// </summary>
    private static void AddEntry(byte value, ByteCountPair[] entries, ref int entryCount, int previous, int firstCode)
    {
        if (entryCount < entries.Length)
        {
            if (previous >= firstCode)
            {
                int previousIndex = previous - firstCode;
                ByteCountPair previousEntry = entries[previousIndex];
                ByteCountPair entry;
                entry = new ByteCountPair();
                entry.SecondByte = value;
                entry.SecondCount = previousEntry.SecondCount + 1;
                entry.FirstCount = entryCount - previousIndex;
                entry.FirstByte = previousEntry.FirstByte;
                entries[entryCount++] = entry;
            }
            else if (previous >= 0)
            {
                ByteCountPair entry;
                entry = new ByteCountPair();
                entry.SecondByte = value;
                // With a literal prefix the step drives the index below zero, which ends chain
                // walks: at entryCount 5 with previous 65 it is 71, and 5 - 71 = -66. A
                // SecondCount of 1 marks a two-byte string.
                entry.FirstCount = entryCount + previous + 1;
                entry.SecondCount = 1;
                entry.FirstByte = (byte)previous;
                entries[entryCount++] = entry;
            }
        }
    }

    /// <summary>
    /// Writes the pending tail into buffer[0..pendingCount-1], placing bytes from the highest index
    /// down because the chain yields the string's end first. If more bytes are pending than limit,
    /// the last ones are skipped and stay pending, and position ends at limit.
    /// </summary>
    private void FlushPending(IList<byte> buffer, ref int position, int limit)
    {
        if (pendingCount > 0)
        {
            ByteCountPair[] entries = table;
            ByteCountPair entry = entries[pendingIndex];
            int remaining = 0;
            int index = pendingIndex;
            while (pendingCount > limit)
            {
                pendingCount--;
                index -= entry.FirstCount;
                remaining++;
                if (index < 0)
                {
                    break;
                }
                entry = entries[index];
            }
            position = pendingCount - 1;
            while (position >= 0)
            {
                buffer[position--] = entry.SecondByte;
                index -= entry.FirstCount;
                if (index < 0)
                {
                    break;
                }
                entry = entries[index];
            }
            position = pendingCount;
            pendingCount = remaining;
        }
    }

    /// <summary>
    /// Writes the string of table[index] at position and returns its first byte. For example, a
    /// three-byte string at position 10 with limit 12 has end 12, so pendingCount becomes 1. The
    /// walk then skips the last entry, puts the middle byte at 11 and the first at 10, and position
    /// becomes 12.
    /// </summary>
    private byte WriteEntry(int index, IList<byte> buffer, ref int position, int limit)
    {
        ByteCountPair entry = table[index];
        int end = position + entry.SecondCount;
        int length = entry.SecondCount + 1;
        if (end >= limit)
        {
            pendingCount = end - limit + 1;
            length -= pendingCount;
            pendingIndex = index;
            while (end >= limit)
            {
                end--;
                index -= entry.FirstCount;
                if (index < 0)
                {
                    break;
                }
                entry = table[index];
            }
        }
        else
        {
            pendingCount = 0;
            buffer[end--] = entry.SecondByte;
            index -= entry.FirstCount;
        }
        while (index >= 0)
        {
            entry = table[index];
            buffer[end--] = entry.SecondByte;
            index -= entry.FirstCount;
        }
        // Every entry on a chain carries the same FirstByte, so the entry visited last supplies
        // the string's first byte.
        buffer[position] = entry.FirstByte;
        position = position + length;
        return entry.FirstByte;
    }
}
