/// <summary>
/// Decodes an LZW code stream into caller-supplied byte buffers over repeated Decode calls, taking
/// codes from the subclass's ReadCode. Decoded strings live in a table of PixelRange entries, each
/// linked back to its prefix entry, so a string is written from its last byte to its first. When a
/// string does not fit in the current buffer, its unwritten tail is remembered in pendingLength and
/// pendingIndex and delivered by FlushPending at the start of the next call. The first code read
/// must be a clear code or an end code.
/// </summary>
internal abstract class LzwDecoder2 : LzwCodeTable {
    /// <summary>
    /// pendingLength counts trailing bytes of the last string still owed to the caller, and
    /// pendingIndex is that string's table entry; zero means nothing is owed.
    /// </summary>
    private int pendingLength;
    private int pendingIndex;
    private int entryCount;
    /// <summary>
    /// Table strings are kept as firstEntryCode plus their index and literals as their byte value;
    /// -1 after a clear means there is no prefix yet.
    /// </summary>
    private int previousCode;
    /// <summary>
    /// Maximum is an entry's last byte, Minimum its first byte, bzem its length minus one and bzel
    /// the distance back to its prefix entry.
    /// </summary>
    private PixelRange[] entries;
    private int firstEntryCode;
    private bool isFirstBlock = true;

    protected LzwDecoder2(int codeSize, BitWriter3 writer) : base(codeSize, writer) {
    }

    protected abstract BlockResult2 ReadCode();

    public virtual void OnReset() {
    }

    /// <summary>
    /// Returns success in degb, the number of bytes placed in buffer in degc and any error in degd;
    /// it stops once count bytes are written, at an end code, or when ReadCode fails.
    /// </summary>
    public BlockResult2 Decode(byte[] buffer, int count) {
        bool success = true;
        string error = null;
        int written = 0;
        if (isFirstBlock) {
            BlockResult2 first = ReadCode();
            if (!first.degb) {
                success = false;
                error = first.degd;
            } else {
                int code = first.degc;
                if (code == GetClearCode()) {
                    ResetWithLargerCodeSize();
                    // Only a first clear code allocates the table, one slot per code from the
                    // first free code up to 4095.
                    entries = new PixelRange[4096 - GetFirstFreeCode()];
                    entryCount = 0;
                    previousCode = -1;
                    firstEntryCode = 1 << GetMinCodeSize();
                } else if (code == GetEndCode()) {
                    // An end code as the very first code leaves count at zero, so the loop is
                    // skipped and the call succeeds with nothing written.
                    count = 0;
                } else {
                    success = false;
                    error = ResourceStrings2.GetString(-923322471);
                }
            }
            isFirstBlock = false;
        } else {
            // After the first call, bytes left from the previous buffer are delivered first, and
            // written becomes the number flushed.
            FlushPending(buffer, ref written, count);
        }

        if (success) {
            while (written < count) {
                if (entryCount >= GetCode()) {
                    GrowCodeSize();
                }
                BlockResult2 next = ReadCode();
                if (!next.degb) {
                    success = false;
                    error = next.degd;
                    break;
                }
                int code = next.degc;
                if (code == GetClearCode()) {
                    // A clear later in the stream keeps the allocated table and restarts filling
                    // it from index 0.
                    ResetWithLargerCodeSize();
                    previousCode = -1;
                    entryCount = 0;
                } else {
                    if (code == GetEndCode()) {
                        break;
                    }
                    if (code < GetClearCode()) {
                        // A literal writes one byte and adds previous string plus that byte, which
                        // AddEntry skips when there is no previous code.
                        byte value = (byte)code;
                        buffer[written++] = value;
                        AddEntry(value, entries, ref entryCount, previousCode, firstEntryCode);
                        previousCode = code;
                    } else {
                        int entryIndex = code - GetFirstFreeCode();
                        if (entryIndex < entryCount) {
                            // For a code already in the table, WriteString returns the string's
                            // first byte, which completes the entry for previous string plus that
                            // byte.
                            AddEntry(WriteString(entryIndex, buffer, ref written, count), entries, ref entryCount, previousCode, firstEntryCode);
                        } else {
                            // A code not yet in the table must be the entry about to be made,
                            // previous string plus its own first byte, so that entry is added
                            // before it is written; without a previous code this fails.
                            entryIndex = entryCount;
                            if (previousCode >= firstEntryCode) {
                                AddEntry(entries[previousCode - firstEntryCode].Minimum, entries, ref entryCount, previousCode, firstEntryCode);
                            } else if (previousCode >= 0) {
                                AddEntry((byte)previousCode, entries, ref entryCount, previousCode, firstEntryCode);
                            } else {
                                success = false;
                                error = ResourceStrings2.GetString(-923322574);
                                break;
                            }
                            WriteString(entryCount - 1, buffer, ref written, count);
                        }
                        // Kept in table-relative form so the next step can find this entry at
                        // previousCode minus firstEntryCode.
                        previousCode = firstEntryCode + entryIndex;
                    }
                }
            }
        }

        BlockResult2 result;
        result.degb = success;
        result.degc = written;
        result.degd = error;
        return result;
    }

    /// <summary>
    /// Adds previous string plus value unless the table is full or previous is negative. Example:
    /// with firstCode 256, previous literal 65 and count 3, the entry gets bzem 1, Minimum 65 and
    /// bzel 69, so stepping back from index 3 reaches -66 and any backward walk stops.
    /// </summary>
    private static void AddEntry(byte value, PixelRange[] table, ref int count, int previous, int firstCode) {
        if (count < table.Length) {
            if (previous >= firstCode) {
                int previousIndex = previous - firstCode;
                PixelRange previousEntry = table[previousIndex];
                PixelRange entry = default(PixelRange);
                entry.Maximum = value;
                entry.bzem = previousEntry.bzem + 1;
                entry.bzel = count - previousIndex;
                entry.Minimum = previousEntry.Minimum;
                table[count++] = entry;
            } else {
                if (previous >= 0) {
                    PixelRange entry = default(PixelRange);
                    entry.Maximum = value;
                    entry.bzel = count + previous + 1;
                    entry.bzem = 1;
                    entry.Minimum = (byte)previous;
                    table[count++] = entry;
                }
            }
        }
    }

    /// <summary>
    /// If the owed tail is longer than this buffer, bytes are dropped from the string's end until
    /// it fits and stay owed in remaining; pendingIndex is kept because the next flush again drops
    /// from the end. Bytes fill positions pendingLength-1 down to 0, and offset ends as the count
    /// written.
    /// </summary>
    private void FlushPending(byte[] buffer, ref int offset, int count) {
        if (pendingLength > 0) {
            PixelRange entry = entries[pendingIndex];
            int remaining = 0;
            int index = pendingIndex;
            while (pendingLength > count) {
                pendingLength--;
                index -= entry.bzel;
                remaining++;
                if (index < 0) {
                    break;
                }

                entry = entries[index];
            }

            offset = pendingLength - 1;
            while (offset >= 0) {
                buffer[offset--] = entry.Maximum;
                index -= entry.bzel;
                if (index < 0) {
                    break;
                }

                entry = entries[index];
            }

            offset = pendingLength;
            pendingLength = remaining;
        }
    }

    /// <summary>
    /// Writes the string of entry index at offset, clipped at count, and returns its first byte.
    /// Example: a three-byte string (bzem 2) at offset 5 with count 7 would end at position 7, so
    /// pendingLength becomes 1, two bytes are written and offset moves to 7.
    /// </summary>
    private byte WriteString(int index, byte[] buffer, ref int offset, int count) {
        PixelRange entry = entries[index];
        int position = offset + entry.bzem;
        int length = entry.bzem + 1;
        if (position >= count) {
            pendingLength = position - count + 1;
            length -= pendingLength;
            pendingIndex = index;
            while (position >= count) {
                position--;
                index -= entry.bzel;
                if (index < 0) {
                    break;
                }

                entry = entries[index];
            }
        } else {
            pendingLength = 0;
            buffer[position--] = entry.Maximum;
            index -= entry.bzel;
        }

        while (index >= 0) {
            entry = entries[index];
            buffer[position--] = entry.Maximum;
            index -= entry.bzel;
        }

        // The first byte sits in Minimum of the chain's root, so it is written last, at the
        // starting offset.
        buffer[offset] = entry.Minimum;
        offset = offset + length;
        return entry.Minimum;
    }
}
