/*
 * Decodes the literal/length and distance codes of one DEFLATE block into a circular output
 * window, as a resumable state machine. Init stores the two code tables and their root bit widths.
 * Inflate then steps through the mode field, pulling input bits from the Codebook and writing
 * bytes into window.bcmb. When enough input and output room remain, Inflate hands off to
 * InflateFast, which decodes many symbols without per-byte checks. Whenever input or output runs
 * short, SaveState writes the local bit buffer, counts and indices back to the window and stream,
 * and mode, length, distance and literal stay in fields so the next call resumes where it stopped.
 */
using System;

internal sealed class Inflater
{
    /// <summary>
    /// Indexed by a bit count; every use ANDs the bit buffer with bitMasks[n] and then shifts out n
    /// bits, so it takes the next n bits.
    /// </summary>
    private static readonly int[] bitMasks;

    /// <summary>
    /// State of Inflate: 0 chooses the path, 1 and 3 decode length and distance codes, 2 and 4 read
    /// their extra bits, 5 copies a match, 6 writes a literal, 7 and 8 finish the block, and 9 is
    /// an error; any other value returns -2.
    /// </summary>
    private int mode;

    private int length;

    /// <summary>
    /// Table and base entry index for the code now being decoded, with need giving how many bits
    /// index it; they move to a subtable when an entry links onward.
    /// </summary>
    private int[] tree;

    private int treeIndex;

    private int need;

    private int literal;

    private int extraBits;

    private int distance;

    private byte literalBits;

    private byte distanceBits;

    private int[] literalTree;

    private int literalTreeIndex;

    private int[] distanceTree;

    private int distanceTreeIndex;

    /// <summary>
    /// Must run before Inflate for each block, since it resets mode to 0 so decoding starts at the
    /// path choice. Each table entry is three ints: op, the number of bits the code uses, and a
    /// value.
    /// </summary>
    internal void Init(int literalBitCount, int distanceBitCount, int[] literalTable, int literalTableIndex, int[] distanceTable, int distanceTableIndex, Codebook stream)
    {
        mode = 0;
        literalBits = (byte)literalBitCount;
        distanceBits = (byte)distanceBitCount;
        literalTree = literalTable;
        literalTreeIndex = literalTableIndex;
        distanceTree = distanceTable;
        distanceTreeIndex = distanceTableIndex;
        tree = null;
    }

    internal int Inflate(SlidingWindow window, Codebook stream, int result)
    {
        int entry;
        int op;
        int needed;
        int source;
        // Working copies of stream and window positions; every return path writes them back
        // through SaveState so the caller sees the input consumed and the output produced.
        int inputIndex = stream.abbw;
        int available = stream.abbx;
        int bitBuffer = window.bclz;
        int bitCount = window.bcly;
        int writeIndex = window.bcme;
        int space = GetSpace(window, writeIndex);
        while (true)
        {
            switch (mode)
            {
            case 0:
                // The fast path skips per-symbol bounds checks, so it runs only with at least 258
                // bytes of output room and 10 input bytes; otherwise decoding goes on bit by bit
                // below.
                if (space >= 258 && available >= 10)
                {
                    SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                    result = InflateFast(literalBits, distanceBits, literalTree, literalTreeIndex, distanceTree, distanceTreeIndex, window, stream);
                    // InflateFast saved its own state, so the locals are reloaded before
                    // continuing.
                    inputIndex = stream.abbw;
                    available = stream.abbx;
                    bitBuffer = window.bclz;
                    bitCount = window.bcly;
                    writeIndex = window.bcme;
                    space = GetSpace(window, writeIndex);
                    if (result != 0)
                    {
                        // A result of 1 means the end-of-block code was met; any other nonzero
                        // value is an error.
                        mode = result == 1 ? 7 : 9;
                        break;
                    }
                }
                need = literalBits;
                tree = literalTree;
                treeIndex = literalTreeIndex;
                mode = 1;
                break;
            case 1:
                needed = need;
                // When input runs out, state is saved and mode stays at 1, so a later call with
                // more input retries the same code using need.
                if (!PullBits(stream, needed, ref bitBuffer, ref bitCount, ref available, ref inputIndex, ref result))
                {
                    SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                    return window.bcmj(stream, result);
                }
                // Entries are three ints wide, so the entry index is multiplied by 3; for example
                // treeIndex 0 and low bits 5 give entry 15, and the bit count at entry + 1 is
                // dropped from the buffer.
                entry = (treeIndex + (bitBuffer & bitMasks[needed])) * 3;
                bitBuffer >>= tree[entry + 1];
                bitCount -= tree[entry + 1];
                op = tree[entry];
                // op 0 is a literal byte; bit 0x10 marks a length base with op & 0xF extra bits;
                // op without 0x40 links to a subtable indexed by op more bits; 0x40 with 0x20 ends
                // the block.
                if (op == 0)
                {
                    literal = tree[entry + 2];
                    mode = 6;
                    break;
                }
                if ((op & 0x10) != 0)
                {
                    extraBits = op & 0xF;
                    length = tree[entry + 2];
                    mode = 2;
                    break;
                }
                if ((op & 0x40) == 0)
                {
                    need = op;
                    // The subtable starts tree[entry + 2] entries past this one; the next pass
                    // reads need bits against it without changing mode.
                    treeIndex = entry / 3 + tree[entry + 2];
                    break;
                }
                if ((op & 0x20) != 0)
                {
                    mode = 7;
                    break;
                }
                mode = 9;
                stream.abcd = "invalid literal/length code";
                result = -3;
                SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                return window.bcmj(stream, result);
            case 2:
                needed = extraBits;
                if (!PullBits(stream, needed, ref bitBuffer, ref bitCount, ref available, ref inputIndex, ref result))
                {
                    SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                    return window.bcmj(stream, result);
                }
                // Extra bits are added to the base length; for example base 11 with a single extra
                // bit of 1 gives 12.
                length += bitBuffer & bitMasks[needed];
                bitBuffer >>= needed;
                bitCount -= needed;
                need = distanceBits;
                tree = distanceTree;
                treeIndex = distanceTreeIndex;
                mode = 3;
                break;
            case 3:
                needed = need;
                if (!PullBits(stream, needed, ref bitBuffer, ref bitCount, ref available, ref inputIndex, ref result))
                {
                    SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                    return window.bcmj(stream, result);
                }
                entry = (treeIndex + (bitBuffer & bitMasks[needed])) * 3;
                bitBuffer >>= tree[entry + 1];
                bitCount -= tree[entry + 1];
                op = tree[entry];
                // Distance entries use the same op layout, but have no literal or end-of-block
                // case.
                if ((op & 0x10) != 0)
                {
                    extraBits = op & 0xF;
                    distance = tree[entry + 2];
                    mode = 4;
                    break;
                }
                if ((op & 0x40) == 0)
                {
                    need = op;
                    treeIndex = entry / 3 + tree[entry + 2];
                    break;
                }
                mode = 9;
                stream.abcd = "invalid distance code";
                result = -3;
                SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                return window.bcmj(stream, result);
            case 4:
                needed = extraBits;
                if (!PullBits(stream, needed, ref bitBuffer, ref bitCount, ref available, ref inputIndex, ref result))
                {
                    SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                    return window.bcmj(stream, result);
                }
                distance += bitBuffer & bitMasks[needed];
                bitBuffer >>= needed;
                bitCount -= needed;
                mode = 5;
                break;
            case 5:
                // A distance reaching before index 0 wraps to the end of the circular window of
                // size bcmc.
                source = writeIndex - distance;
                while (source < 0)
                {
                    source += window.bcmc;
                }
                while (length != 0)
                {
                    // Bytes go one at a time so a source that overlaps the output repeats bytes
                    // just written; if room runs out, length keeps the remainder and mode 5
                    // resumes the copy on the next call.
                    if (!EnsureSpace(window, stream, ref writeIndex, ref space, ref result))
                    {
                        SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                        return window.bcmj(stream, result);
                    }
                    window.bcmb[writeIndex++] = window.bcmb[source++];
                    space--;
                    if (source == window.bcmc)
                    {
                        source = 0;
                    }
                    length--;
                }
                mode = 0;
                break;
            case 6:
                // The literal is held in a field, so a call that stops here for lack of room
                // writes it on the next call.
                if (!EnsureSpace(window, stream, ref writeIndex, ref space, ref result))
                {
                    SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                    return window.bcmj(stream, result);
                }
                result = 0;
                window.bcmb[writeIndex++] = (byte)literal;
                space--;
                mode = 0;
                break;
            case 7:
                // A whole byte still held in the bit buffer is handed back to the input, since
                // decoding of this block is over.
                if (bitCount > 7)
                {
                    bitCount -= 8;
                    available++;
                    inputIndex--;
                }
                window.bcme = writeIndex;
                result = window.bcmj(stream, result);
                writeIndex = window.bcme;
                space = GetSpace(window, writeIndex);
                // If bcmd and bcme still differ after bcmj, the call returns with mode 7 so the
                // check repeats next time; only when they match does mode move to 8 and the result
                // become 1.
                if (window.bcmd != window.bcme)
                {
                    SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                    return window.bcmj(stream, result);
                }
                mode = 8;
                break;
            case 8:
                result = 1;
                SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                return window.bcmj(stream, result);
            case 9:
                result = -3;
                SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                return window.bcmj(stream, result);
            default:
                result = -2;
                SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                return window.bcmj(stream, result);
            }
        }
    }

    internal void Reset(Codebook stream)
    {
    }

    /// <summary>
    /// Decodes symbols until output room drops below 258 or input below 10, then returns 0; it
    /// returns 1 at end of block and -3 on a bad code. Input and output are not checked per symbol,
    /// relying on those thresholds, which the do-while and Inflate both test before decoding.
    /// </summary>
    internal int InflateFast(int lengthBitCount, int distanceBitCount, int[] lengthTable, int lengthTableIndex, int[] distanceTable, int distanceTableIndex, SlidingWindow window, Codebook stream)
    {
        int inputIndex = stream.abbw;
        int available = stream.abbx;
        int bitBuffer = window.bclz;
        int bitCount = window.bcly;
        int writeIndex = window.bcme;
        int space = GetSpace(window, writeIndex);
        int lengthMask = bitMasks[lengthBitCount];
        int distanceMask = bitMasks[distanceBitCount];
        do
        {
            // Keeps at least 20 bits buffered before a length code; bytes are read without
            // checking available, which the loop condition covers.
            while (bitCount < 20)
            {
                available--;
                bitBuffer |= (stream.abbv[inputIndex++] & 0xFF) << bitCount;
                bitCount += 8;
            }
            int index = bitBuffer & lengthMask;
            int[] table = lengthTable;
            int tableIndex = lengthTableIndex;
            int entry = (tableIndex + index) * 3;
            int op = table[entry];
            if (op == 0)
            {
                bitBuffer >>= table[entry + 1];
                bitCount -= table[entry + 1];
                window.bcmb[writeIndex++] = (byte)table[entry + 2];
                space--;
                continue;
            }
            while (true)
            {
                bitBuffer >>= table[entry + 1];
                bitCount -= table[entry + 1];
                if ((op & 0x10) != 0)
                {
                    op &= 0xF;
                    int copyLength = table[entry + 2] + (bitBuffer & bitMasks[op]);
                    bitBuffer >>= op;
                    bitCount -= op;
                    // At least 15 bits are loaded before the distance code; its extra bits are
                    // topped up separately below.
                    while (bitCount < 15)
                    {
                        available--;
                        bitBuffer |= (stream.abbv[inputIndex++] & 0xFF) << bitCount;
                        bitCount += 8;
                    }
                    index = bitBuffer & distanceMask;
                    table = distanceTable;
                    tableIndex = distanceTableIndex;
                    entry = (tableIndex + index) * 3;
                    op = table[entry];
                    while (true)
                    {
                        bitBuffer >>= table[entry + 1];
                        bitCount -= table[entry + 1];
                        if ((op & 0x10) != 0)
                        {
                            break;
                        }
                        if ((op & 0x40) != 0)
                        {
                            stream.abcd = "invalid distance code";
                            SaveFastState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                            return -3;
                        }
                        // Subtable link: the next index is the link offset plus the next op bits,
                        // counted from the same tableIndex base.
                        index += table[entry + 2];
                        index += bitBuffer & bitMasks[op];
                        entry = (tableIndex + index) * 3;
                        op = table[entry];
                    }
                    op &= 0xF;
                    while (bitCount < op)
                    {
                        available--;
                        bitBuffer |= (stream.abbv[inputIndex++] & 0xFF) << bitCount;
                        bitCount += 8;
                    }
                    int copyDistance = table[entry + 2] + (bitBuffer & bitMasks[op]);
                    bitBuffer >>= op;
                    bitCount -= op;
                    // Room is reduced by the whole match before the copy, which relies on the 258
                    // bytes of room checked for this iteration.
                    space -= copyLength;
                    CopyMatch(window, ref writeIndex, copyDistance, copyLength);
                    break;
                }
                if ((op & 0x40) != 0)
                {
                    if ((op & 0x20) != 0)
                    {
                        SaveFastState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                        return 1;
                    }
                    stream.abcd = "invalid literal/length code";
                    SaveFastState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
                    return -3;
                }
                index += table[entry + 2];
                index += bitBuffer & bitMasks[op];
                entry = (tableIndex + index) * 3;
                op = table[entry];
                // A literal reached through a subtable is written here, ending this symbol.
                if (op == 0)
                {
                    bitBuffer >>= table[entry + 1];
                    bitCount -= table[entry + 1];
                    window.bcmb[writeIndex++] = (byte)table[entry + 2];
                    space--;
                    break;
                }
            }
        }
        while (space >= 258 && available >= 10);
        SaveFastState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
        return 0;
    }

    /// <summary>
    /// Copies copyLength bytes from copyDistance back, wrapping through the window end when the
    /// source falls before index 0. Overlapping ranges are copied byte by byte so repeated patterns
    /// propagate; Array.Copy is used only when the source does not run into the destination. For
    /// example writeIndex 5, distance 3, length 10: two bytes go by Array.Copy, then 8 remain with
    /// a gap of 3, so the byte loop runs.
    /// </summary>
    private static void CopyMatch(SlidingWindow window, ref int writeIndex, int copyDistance, int copyLength)
    {
        int source = writeIndex - copyDistance;
        if (writeIndex >= copyDistance)
        {
            if (writeIndex - source > 0 && 2 > writeIndex - source)
            {
                window.bcmb[writeIndex++] = window.bcmb[source++];
                window.bcmb[writeIndex++] = window.bcmb[source++];
            }
            else
            {
                Array.Copy(window.bcmb, source, window.bcmb, writeIndex, 2);
                writeIndex += 2;
                source += 2;
            }
            copyLength -= 2;
        }
        else
        {
            // The source wraps by the window size; tail counts the bytes from source to the window
            // end, which are copied first before the copy continues at index 0.
            do
            {
                source += window.bcmc;
            }
            while (source < 0);
            int tail = window.bcmc - source;
            if (copyLength > tail)
            {
                copyLength -= tail;
                if (writeIndex - source > 0 && tail > writeIndex - source)
                {
                    do
                    {
                        window.bcmb[writeIndex++] = window.bcmb[source++];
                    }
                    while (--tail != 0);
                }
                else
                {
                    Array.Copy(window.bcmb, source, window.bcmb, writeIndex, tail);
                    writeIndex += tail;
                }
                source = 0;
            }
        }
        if (writeIndex - source > 0 && copyLength > writeIndex - source)
        {
            do
            {
                window.bcmb[writeIndex++] = window.bcmb[source++];
            }
            while (--copyLength != 0);
        }
        else
        {
            Array.Copy(window.bcmb, source, window.bcmb, writeIndex, copyLength);
            writeIndex += copyLength;
        }
    }

    /// <summary>
    /// Room before writing must stop: one short of bcmd when the write index is behind it, else up
    /// to the window end; for example bcmd 100 and writeIndex 40 give 59, and writeIndex 200 with
    /// bcmc 1000 gives 800.
    /// </summary>
    private static int GetSpace(SlidingWindow window, int writeIndex)
    {
        return writeIndex < window.bcmd ? window.bcmd - writeIndex - 1 : window.bcmc - writeIndex;
    }

    /// <summary>
    /// Adds whole bytes until at least needed bits are buffered; returns false if input runs out,
    /// keeping any bytes already taken in the buffer. result becomes 0 once a byte is consumed;
    /// otherwise it keeps the caller's value.
    /// </summary>
    private static bool PullBits(Codebook stream, int needed, ref int bitBuffer, ref int bitCount, ref int available, ref int inputIndex, ref int result)
    {
        while (bitCount < needed)
        {
            if (available == 0)
            {
                return false;
            }
            result = 0;
            available--;
            bitBuffer |= (stream.abbv[inputIndex++] & 0xFF) << bitCount;
            bitCount += 8;
        }
        return true;
    }

    /// <summary>
    /// With no room left, first wraps the write index to 0 when it sits at the window end and bcmd
    /// is not 0. If that gives no room, it calls window.bcmj with the current result, recomputes
    /// from the bcme it leaves, and wraps again. False means output is still blocked.
    /// </summary>
    private static bool EnsureSpace(SlidingWindow window, Codebook stream, ref int writeIndex, ref int space, ref int result)
    {
        if (space != 0)
        {
            return true;
        }
        if (writeIndex == window.bcmc && window.bcmd != 0)
        {
            writeIndex = 0;
            space = GetSpace(window, writeIndex);
        }
        if (space != 0)
        {
            return true;
        }
        window.bcme = writeIndex;
        result = window.bcmj(stream, result);
        writeIndex = window.bcme;
        space = GetSpace(window, writeIndex);
        if (writeIndex == window.bcmc && window.bcmd != 0)
        {
            writeIndex = 0;
            space = GetSpace(window, writeIndex);
        }
        return space != 0;
    }

    private static void SaveState(SlidingWindow window, Codebook stream, int bitBuffer, int bitCount, int available, int inputIndex, int writeIndex)
    {
        window.bclz = bitBuffer;
        window.bcly = bitCount;
        stream.abbx = available;
        // abby grows by the input bytes used since the stored start index.
        stream.abby += inputIndex - stream.abbw;
        stream.abbw = inputIndex;
        window.bcme = writeIndex;
    }

    /// <summary>
    /// Gives back whole bytes still in the bit buffer, but no more than were read during this call;
    /// for example abbx 50, available 40 and bitCount 19 return 2 bytes and leave 3 bits.
    /// </summary>
    private static void SaveFastState(SlidingWindow window, Codebook stream, int bitBuffer, int bitCount, int available, int inputIndex, int writeIndex)
    {
        int unused = stream.abbx - available;
        unused = bitCount >> 3 < unused ? bitCount >> 3 : unused;
        available += unused;
        inputIndex -= unused;
        bitCount -= unused << 3;
        SaveState(window, stream, bitBuffer, bitCount, available, inputIndex, writeIndex);
    }
}
