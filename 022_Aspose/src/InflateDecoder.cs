/*
 * Decodes the Huffman-coded symbols of one deflate block into a circular output window, as a
 * resumable state machine. SetTables loads the literal/length and distance tables and resets the
 * state. InflateBlock then pulls input bits and emits literals or back-references, switching to
 * InflateFastBlock whenever there is enough input and window space to skip the per-step checks.
 * When input or window space runs out, the bit buffer, bit count, input position and write
 * position are stored back into the stream and codec, and the state field lets the next call
 * resume the same symbol. Tables are flat int arrays of three-int entries: an operation code, a
 * bit count to consume and a value.
 */
using System;

/// <summary>
/// Decoder state for compressed blocks of a deflate stream.
/// </summary>
internal sealed class InflateDecoder
{
    /// <summary>
    /// Current step: 0 start of symbol, 1 literal/length code, 2 length extra bits, 3 distance
    /// code, 4 distance extra bits, 5 copy, 6 write literal, 7 end of block, 8 done, 9 error.
    /// </summary>
    internal int state;
    internal int copyLength;
    /// <summary>
    /// Table and offset used by the current lookup; they switch from the length table to the
    /// distance table, and to a subtable when an entry links onward.
    /// </summary>
    internal int[] huffmanTable;
    internal int tableOffset;
    /// <summary>
    /// Number of bits indexed by the current lookup, taken from the table bit widths or from a
    /// subtable link.
    /// </summary>
    internal int lookupBits;
    internal int literalValue;
    internal int extraBits;
    internal int copyDistance;
    internal byte lengthBits;
    internal byte distanceBits;
    internal int[] lengthTable;
    internal int lengthTableOffset;
    internal int[] distanceTable;
    internal int distanceTableOffset;

    internal InflateDecoder()
    {
    }

    /// <summary>
    /// Must be called before InflateBlock for each block; it resets the state to 0 so that decoding
    /// starts at a new symbol.
    /// </summary>
    internal void SetTables(int literalBits, int distBits, int[] literalTable, int literalOffset, int[] distTable, int distOffset)
    {
        state = 0;
        lengthBits = (byte)literalBits;
        distanceBits = (byte)distBits;
        lengthTable = literalTable;
        lengthTableOffset = literalOffset;
        distanceTable = distTable;
        distanceTableOffset = distOffset;
        huffmanTable = null;
    }

    internal int InflateBlock(InflateStream stream, int result)
    {
        DeflateCompressor codec = stream.ahrj;
        int inputIndex = codec.InputOffset;
        int available = codec.InputRemaining;
        int bitBuffer = stream.ahrl;
        int bitCount = stream.ahrk;
        int writeIndex = stream.ahrq;
        // Local copies of the stream and codec positions are worked on here and committed only
        // through SaveState, Finish or FinishFast.
        int space = FreeSpace(stream, writeIndex);
        int entry;
        int op;
        int from;

        while (true)
        {
            switch (state)
            {
                case 0:
                    // The fast path needs at least 258 bytes of window space, the longest deflate
                    // match, and 10 input bytes, so that it can refill bits and copy without
                    // checking bounds at each step.
                    if (space >= 258 && available >= 10)
                    {
                        // Positions are saved first because InflateFastBlock reads them from the
                        // stream and codec, and they are reloaded afterwards for the same reason.
                        SaveState(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex);
                        result = InflateFastBlock(lengthBits, distanceBits, lengthTable, lengthTableOffset, distanceTable, distanceTableOffset, stream, codec);
                        inputIndex = codec.InputOffset;
                        available = codec.InputRemaining;
                        bitBuffer = stream.ahrl;
                        bitCount = stream.ahrk;
                        writeIndex = stream.ahrq;
                        space = FreeSpace(stream, writeIndex);

                        if (result != 0)
                        {
                            // A result of 1 means the fast path met the end-of-block code; any
                            // other non-zero result is an error.
                            state = result == 1 ? 7 : 9;
                            break;
                        }
                    }

                    // Falls through to the step-by-step decoder when the fast path was skipped or
                    // stopped with result 0.
                    lookupBits = lengthBits;
                    huffmanTable = lengthTable;
                    tableOffset = lengthTableOffset;
                    state = 1;
                    break;

                case 1:
                    if (!NeedBits(codec, lookupBits, ref bitBuffer, ref bitCount, ref available, ref inputIndex, ref result))
                    {
                        return Finish(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, result);
                    }

                    // Entries are three ints wide, so the index is tripled; the low lookupBits
                    // bits of the buffer select the entry.
                    entry = (tableOffset + (bitBuffer & BitMaskTable.Masks[lookupBits])) * 3;
                    bitBuffer >>= huffmanTable[entry + 1];
                    bitCount -= huffmanTable[entry + 1];
                    op = huffmanTable[entry];

                    // Operation 0 marks a literal whose byte value is the entry's third int.
                    if (op == 0)
                    {
                        literalValue = huffmanTable[entry + 2];
                        state = 6;
                        break;
                    }

                    // Bit 16 set marks a length base value, with the extra-bit count in the low
                    // four bits.
                    if ((op & 16) != 0)
                    {
                        extraBits = op & 15;
                        copyLength = huffmanTable[entry + 2];
                        state = 2;
                        break;
                    }

                    // With bit 64 clear the entry links to a subtable: op gives the subtable's
                    // index width and the third int gives its offset relative to this entry.
                    if ((op & 64) == 0)
                    {
                        lookupBits = op;
                        tableOffset = entry / 3 + huffmanTable[entry + 2];
                        break;
                    }

                    // Bits 64 and 32 together mark the end of the block; bit 64 alone is an
                    // invalid code and yields -3.
                    if ((op & 32) != 0)
                    {
                        state = 7;
                        break;
                    }

                    state = 9;
                    codec.Label = StringTable.DecodeString(2109706215);
                    result = -3;
                    return Finish(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, result);

                case 2:
                    if (!NeedBits(codec, extraBits, ref bitBuffer, ref bitCount, ref available, ref inputIndex, ref result))
                    {
                        return Finish(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, result);
                    }

                    // Example: a base length of 11 with 1 extra bit that is set gives a copy
                    // length of 12.
                    copyLength += bitBuffer & BitMaskTable.Masks[extraBits];
                    bitBuffer >>= extraBits;
                    bitCount -= extraBits;

                    lookupBits = distanceBits;
                    huffmanTable = distanceTable;
                    tableOffset = distanceTableOffset;
                    state = 3;
                    break;

                case 3:
                    if (!NeedBits(codec, lookupBits, ref bitBuffer, ref bitCount, ref available, ref inputIndex, ref result))
                    {
                        return Finish(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, result);
                    }

                    entry = (tableOffset + (bitBuffer & BitMaskTable.Masks[lookupBits])) * 3;
                    bitBuffer >>= huffmanTable[entry + 1];
                    bitCount -= huffmanTable[entry + 1];
                    op = huffmanTable[entry];

                    if ((op & 16) != 0)
                    {
                        extraBits = op & 15;
                        copyDistance = huffmanTable[entry + 2];
                        state = 4;
                        break;
                    }

                    // As with lengths, an entry with bit 64 clear follows a subtable link; any
                    // other entry without bit 16 is an invalid distance code.
                    if ((op & 64) == 0)
                    {
                        lookupBits = op;
                        tableOffset = entry / 3 + huffmanTable[entry + 2];
                        break;
                    }

                    state = 9;
                    codec.Label = StringTable.DecodeString(2109705989);
                    result = -3;
                    return Finish(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, result);

                case 4:
                    if (!NeedBits(codec, extraBits, ref bitBuffer, ref bitCount, ref available, ref inputIndex, ref result))
                    {
                        return Finish(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, result);
                    }

                    copyDistance += bitBuffer & BitMaskTable.Masks[extraBits];
                    bitBuffer >>= extraBits;
                    bitCount -= extraBits;
                    state = 5;
                    break;

                case 5:
                    from = writeIndex - copyDistance;
                    // Distances that reach before the start of the window wrap around to its end.
                    while (from < 0)
                    {
                        from += stream.ahro;
                    }

                    // Bytes are copied one at a time so that a distance shorter than the length
                    // repeats recent output; distance 1 with length 4 writes the previous byte
                    // four times.
                    while (copyLength != 0)
                    {
                        if (!EnsureSpace(stream, ref writeIndex, ref space, ref result))
                        {
                            return Finish(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, result);
                        }

                        stream.ahrn[writeIndex++] = stream.ahrn[from++];
                        space--;

                        // The source index wraps at the window end, just as the write index does
                        // in EnsureSpace.
                        if (from == stream.ahro)
                        {
                            from = 0;
                        }

                        copyLength--;
                    }

                    state = 0;
                    break;

                case 6:
                    if (!EnsureSpace(stream, ref writeIndex, ref space, ref result))
                    {
                        return Finish(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, result);
                    }

                    result = 0;
                    stream.ahrn[writeIndex++] = (byte)literalValue;
                    space--;
                    state = 0;
                    break;

                case 7:
                    // When more than 7 bits are buffered, one whole byte is handed back to the
                    // input, because it was read ahead past the end of the block.
                    if (bitCount > 7)
                    {
                        bitCount -= 8;
                        available++;
                        inputIndex--;
                    }

                    // Output is flushed; while the window's read and write positions still differ,
                    // the call returns and this step runs again on the next call.
                    stream.ahrq = writeIndex;
                    result = stream.ahrv(result);
                    writeIndex = stream.ahrq;
                    space = FreeSpace(stream, writeIndex);

                    if (stream.ahrp != stream.ahrq)
                    {
                        return Finish(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, result);
                    }

                    state = 8;
                    break;

                case 8:
                    // The block end is reported as 1; the state stays at 8, so later calls return
                    // 1 again.
                    result = 1;
                    return Finish(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, result);

                case 9:
                    result = -3;
                    return Finish(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, result);

                default:
                    // An unknown state value gives -2.
                    result = -2;
                    return Finish(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, result);
            }
        }
    }

    internal int InflateFastBlock(int literalBits, int distBits, int[] literalTable, int literalOffset, int[] distTable, int distOffset, InflateStream stream, DeflateCompressor codec)
    {
        int inputIndex = codec.InputOffset;
        int available = codec.InputRemaining;
        int bitBuffer = stream.ahrl;
        int bitCount = stream.ahrk;
        int writeIndex = stream.ahrq;
        int space = FreeSpace(stream, writeIndex);
        int literalMask = BitMaskTable.Masks[literalBits];
        int distMask = BitMaskTable.Masks[distBits];

        do
        {
            // Refilled to at least 20 bits, enough for a literal/length code and its extra bits,
            // without checking for end of input; this relies on the 10-byte minimum in the loop
            // condition.
            while (bitCount < 20)
            {
                available--;
                bitBuffer |= (codec.InputBuffer[inputIndex++] & 255) << bitCount;
                bitCount += 8;
            }

            int tableIndex = bitBuffer & literalMask;
            int[] table = literalTable;
            int tableBase = literalOffset;
            int entry = (tableBase + tableIndex) * 3;
            int op = table[entry];

            // Common case: a literal is written and the loop moves straight on to the next symbol.
            if (op == 0)
            {
                bitBuffer >>= table[entry + 1];
                bitCount -= table[entry + 1];
                stream.ahrn[writeIndex++] = (byte)table[entry + 2];
                space--;
                continue;
            }

            while (true)
            {
                bitBuffer >>= table[entry + 1];
                bitCount -= table[entry + 1];

                if ((op & 16) != 0)
                {
                    op &= 15;
                    int count = table[entry + 2] + (bitBuffer & BitMaskTable.Masks[op]);
                    bitBuffer >>= op;
                    bitCount -= op;

                    // Refilled to at least 15 bits before the distance code is looked up.
                    while (bitCount < 15)
                    {
                        available--;
                        bitBuffer |= (codec.InputBuffer[inputIndex++] & 255) << bitCount;
                        bitCount += 8;
                    }

                    tableIndex = bitBuffer & distMask;
                    table = distTable;
                    tableBase = distOffset;
                    entry = (tableBase + tableIndex) * 3;
                    op = table[entry];

                    while (true)
                    {
                        bitBuffer >>= table[entry + 1];
                        bitCount -= table[entry + 1];

                        if ((op & 16) != 0)
                        {
                            break;
                        }

                        if ((op & 64) != 0)
                        {
                            codec.Label = StringTable.DecodeString(2109705989);
                            return FinishFast(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, -3);
                        }

                        tableIndex += table[entry + 2];
                        tableIndex += bitBuffer & BitMaskTable.Masks[op];
                        entry = (tableBase + tableIndex) * 3;
                        op = table[entry];
                    }

                    op &= 15;
                    // Distance extra bits may still be missing after the distance code is
                    // consumed, so a further refill runs here.
                    while (bitCount < op)
                    {
                        available--;
                        bitBuffer |= (codec.InputBuffer[inputIndex++] & 255) << bitCount;
                        bitCount += 8;
                    }

                    int distance = table[entry + 2] + (bitBuffer & BitMaskTable.Masks[op]);
                    bitBuffer >>= op;
                    bitCount -= op;
                    // Space is charged for the whole copy up front.
                    space -= count;

                    int from = writeIndex - distance;
                    // When the source lies inside the window before the write position, the first
                    // two bytes are copied separately and deducted, since a deflate match is at
                    // least 3 bytes long.
                    if (writeIndex >= distance)
                    {
                        // Distance 1 is copied byte by byte so that the second byte repeats the
                        // first one just written; Array.Copy would read the old value instead.
                        if (writeIndex - from > 0 && 2 > writeIndex - from)
                        {
                            stream.ahrn[writeIndex++] = stream.ahrn[from++];
                            stream.ahrn[writeIndex++] = stream.ahrn[from++];
                        }
                        else
                        {
                            Array.Copy(stream.ahrn, from, stream.ahrn, writeIndex, 2);
                            writeIndex += 2;
                            from += 2;
                        }

                        count -= 2;
                    }
                    else
                    {
                        // A source before index 0 is wrapped by adding the window length.
                        do
                        {
                            from += stream.ahro;
                        }
                        while (from < 0);

                        // Number of bytes from the source to the window end; when the copy is
                        // longer, this tail is copied first and the rest continues from index 0.
                        int tail = stream.ahro - from;
                        if (count > tail)
                        {
                            count -= tail;
                            if (writeIndex - from > 0 && tail > writeIndex - from)
                            {
                                do
                                {
                                    stream.ahrn[writeIndex++] = stream.ahrn[from++];
                                }
                                while (--tail != 0);
                            }
                            else
                            {
                                Array.Copy(stream.ahrn, from, stream.ahrn, writeIndex, tail);
                                writeIndex += tail;
                            }

                            from = 0;
                        }
                    }

                    // Bytes are copied one at a time whenever the source trails the write position
                    // by less than count, so overlapping matches repeat their pattern; distance 2
                    // over the bytes a, b with count 4 writes a, b, a, b.
                    if (writeIndex - from > 0 && count > writeIndex - from)
                    {
                        do
                        {
                            stream.ahrn[writeIndex++] = stream.ahrn[from++];
                        }
                        while (--count != 0);
                    }
                    else
                    {
                        Array.Copy(stream.ahrn, from, stream.ahrn, writeIndex, count);
                        writeIndex += count;
                    }

                    break;
                }

                // Bit 64 on a length entry means end of block if bit 32 is also set, and an
                // invalid code otherwise.
                if ((op & 64) != 0)
                {
                    if ((op & 32) != 0)
                    {
                        return FinishFast(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, 1);
                    }

                    codec.Label = StringTable.DecodeString(2109706215);
                    return FinishFast(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, -3);
                }

                // Follows a subtable link; a literal found there is written and ends this symbol.
                tableIndex += table[entry + 2];
                tableIndex += bitBuffer & BitMaskTable.Masks[op];
                entry = (tableBase + tableIndex) * 3;
                op = table[entry];

                if (op == 0)
                {
                    bitBuffer >>= table[entry + 1];
                    bitCount -= table[entry + 1];
                    stream.ahrn[writeIndex++] = (byte)table[entry + 2];
                    space--;
                    break;
                }
            }
        }
        while (space >= 258 && available >= 10);

        // Input or window space fell below the fast-path minimums, so control returns to
        // InflateBlock with 0.
        return FinishFast(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex, 0);
    }

    /// <summary>
    /// Returns the bytes that can be written before reaching the read position, keeping one byte
    /// free so that a full window differs from an empty one, or up to the window end when the write
    /// position is ahead. Example with a 32768-byte window and read position 100: write position 50
    /// gives 49, and write position 200 gives 32568.
    /// </summary>
    private static int FreeSpace(InflateStream stream, int writeIndex)
    {
        return writeIndex < stream.ahrp ? stream.ahrp - writeIndex - 1 : stream.ahro - writeIndex;
    }

    /// <summary>
    /// Adds input bytes above the bits already held, lowest bit first, until need bits are held; it
    /// returns false when input runs out, keeping the bytes already added so the next call can
    /// resume. Example: with 3 bits held and 9 needed, one byte is read, leaving 11 bits.
    /// </summary>
    private static bool NeedBits(DeflateCompressor codec, int need, ref int bitBuffer, ref int bitCount, ref int available, ref int inputIndex, ref int result)
    {
        while (bitCount < need)
        {
            if (available == 0)
            {
                return false;
            }

            // result becomes 0 once any input byte has been consumed.
            result = 0;
            available--;
            bitBuffer |= (codec.InputBuffer[inputIndex++] & 255) << bitCount;
            bitCount += 8;
        }

        return true;
    }

    /// <summary>
    /// Makes room for one output byte: wraps the write position to 0 when it is at the window end
    /// and the read position is not 0, otherwise flushes through ahrv and tries the wrap again.
    /// False means the window is still full, and the result of the flush is passed back.
    /// </summary>
    private static bool EnsureSpace(InflateStream stream, ref int writeIndex, ref int space, ref int result)
    {
        if (space != 0)
        {
            return true;
        }

        if (writeIndex == stream.ahro && stream.ahrp != 0)
        {
            writeIndex = 0;
            space = FreeSpace(stream, writeIndex);
        }

        if (space != 0)
        {
            return true;
        }

        stream.ahrq = writeIndex;
        result = stream.ahrv(result);
        writeIndex = stream.ahrq;
        space = FreeSpace(stream, writeIndex);

        if (writeIndex == stream.ahro && stream.ahrp != 0)
        {
            writeIndex = 0;
            space = FreeSpace(stream, writeIndex);
        }

        return space != 0;
    }

    private static void SaveState(InflateStream stream, DeflateCompressor codec, int bitBuffer, int bitCount, int available, int inputIndex, int writeIndex)
    {
        stream.ahrl = bitBuffer;
        stream.ahrk = bitCount;
        codec.InputRemaining = available;
        // TotalRead grows by the bytes consumed since the codec's offset was last stored, so the
        // positions passed in must come from the same pass.
        codec.TotalRead += inputIndex - codec.InputOffset;
        codec.InputOffset = inputIndex;
        stream.ahrq = writeIndex;
    }

    private static int Finish(InflateStream stream, DeflateCompressor codec, int bitBuffer, int bitCount, int available, int inputIndex, int writeIndex, int result)
    {
        SaveState(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex);
        // Output is flushed on every return through this method, and the flush result is what the
        // caller sees.
        return stream.ahrv(result);
    }

    /// <summary>
    /// Gives whole bytes still held in the bit buffer back to the input, but never more than this
    /// call consumed, and returns code without flushing. Example: 19 bits held after consuming 5
    /// bytes hands back 2 bytes, leaving 3 bits.
    /// </summary>
    private static int FinishFast(InflateStream stream, DeflateCompressor codec, int bitBuffer, int bitCount, int available, int inputIndex, int writeIndex, int code)
    {
        int unused = codec.InputRemaining - available;
        unused = bitCount >> 3 < unused ? bitCount >> 3 : unused;
        available += unused;
        inputIndex -= unused;
        bitCount -= unused << 3;

        SaveState(stream, codec, bitBuffer, bitCount, available, inputIndex, writeIndex);
        return code;
    }
}
