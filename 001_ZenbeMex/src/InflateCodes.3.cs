/*
 * Decodes the Huffman-coded symbols of one DEFLATE block into the circular output window owned by
 * an Inflater3. Init installs the literal/length and distance tables. Process is a resumable state
 * machine: it copies the bit buffer, input position and window position into locals, and writes
 * them back to the stream and blocks objects before every return, so a later call continues where
 * input or window space ran out. When at least 258 bytes of window space and 10 input bytes are
 * available, Process hands work to InflateFast, which decodes many symbols without per-byte
 * checks. Return values are 0 for progress, 1 for end of block, -3 for bad data and -2 for a bad
 * state.
 */
using System;

sealed class InflateCodes
{
    /// <summary>
    /// State kept between calls: 0 start, 1 decode literal/length, 2 length extra bits, 3 decode
    /// distance, 4 distance extra bits, 5 copy match, 6 write literal, 7 finish block, 8 block
    /// done, 9 data error.
    /// </summary>
    internal int mode;
    internal int length;
    /// <summary>
    /// Table and base row being walked. A code can first hit a link row that points into a
    /// subtable, which changes both fields; need holds the number of bits to look up at that level.
    /// </summary>
    internal int[] tree;
    internal int treeIndex;
    internal int need;
    internal int literal;

    /// <summary>
    /// Count of extra bits still to read after a length or distance base, taken from the low four
    /// bits of the table op.
    /// </summary>
    internal int extraBits;
    internal int distance;
    internal byte literalBits;
    internal byte distanceBits;
    internal int[] literalTree;
    internal int literalTreeIndex;
    internal int[] distanceTree;
    internal int distanceTreeIndex;

    internal InflateCodes() { }

    /// <summary>
    /// InflateMask[n] equals (1 &lt;&lt; n) - 1 and keeps the low n bits. For example,
    /// InflateMask[5] is 31.
    /// </summary>
    private static readonly int[] InflateMask = { 0, 1, 3, 7, 15, 31, 63, 127, 255, 511, 1023, 2047, 4095, 8191, 16383, 32767, 65535 };

    /// <summary>
    /// Must run before Process for each new block. It resets mode to 0 and keeps the tables as an
    /// array plus a base row index, because several tables share one array.
    /// </summary>
    internal void Init(int literalBitCount, int distanceBitCount, int[] literalCodes, int literalCodesIndex, int[] distanceCodes, int distanceCodesIndex) { mode = 0; literalBits = (byte)literalBitCount; distanceBits = (byte)distanceBitCount; literalTree = literalCodes; literalTreeIndex = literalCodesIndex; distanceTree = distanceCodes; distanceTreeIndex = distanceCodesIndex; tree = null; }

    internal int Process(Inflater3 blocks, int result)
    {
        ZStreamState stream;
        int write, bitCount, input;
        int bitBuffer;

        stream = blocks.stream; input = stream.GetNextInIndex(); int available = stream.GetAvailIn();
        bitBuffer = blocks.bitBuffer; bitCount = blocks.bitCount;
        write = blocks.windowEnd;
        // Free window bytes ahead of write. When write is behind the reader, one byte is held back
        // so that a full window is never confused with an empty one. For example, with windowSize
        // 32768 and readPosition 100, write 50 gives 49 and write 200 gives 32568.
        int space = (write < blocks.readPosition ? blocks.readPosition - write - 1 : blocks.windowSize - write);

        while (true)
        {
            switch (mode)
            {
                case 0:
                    // InflateFast neither checks input bounds nor window space for each symbol. It
                    // may only run with room for the longest match (258 bytes) and enough input
                    // bytes for one full symbol.
                    if (space >= 258 && available >= 10)
                    {
                        // InflateFast reads and updates the shared fields rather than these
                        // locals, so they are saved first and reloaded afterwards.
                        blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                        stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                        blocks.windowEnd = write;
                        result = InflateFast(literalBits, distanceBits, literalTree, literalTreeIndex, distanceTree, distanceTreeIndex, blocks, stream);
                        input = stream.GetNextInIndex(); available = stream.GetAvailIn();
                        bitBuffer = blocks.bitBuffer; bitCount = blocks.bitCount;
                        write = blocks.windowEnd;
                        space = (write < blocks.readPosition ? blocks.readPosition - write - 1 : blocks.windowSize - write);

                        // InflateFast returns 1 at the end-of-block code, which moves to mode 7.
                        // Any other nonzero result is an error and moves to mode 9.
                        if (result != 0) { mode = result == 1 ? 7 : 9; break; }
                    }

                    need = literalBits; tree = literalTree; treeIndex = literalTreeIndex;

                    mode = 1;
                    break;
                case 1:
                    int lengthNeed = need;
                    // Pulls whole bytes into bitBuffer above the bits already held. With no input
                    // left, state is saved and the method returns through Flush; mode is
                    // unchanged, so the next call retries this step. Consuming a byte sets result
                    // to 0, which reports progress.
                    while (bitCount < lengthNeed)
                    {
                        if (available != 0) { result = 0; }
                        else
                        {
                            blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                            stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                            blocks.windowEnd = write;
                            return blocks.Flush(result);
                        }
                        available--;
                        bitBuffer |= (stream.GetInput()[input++] & 0xFF) << bitCount;
                        bitCount += 8;
                    }

                    // Each table row is three ints: op, code length in bits, and value. The row
                    // index is multiplied by 3 to reach the op.
                    int lengthIndex = (treeIndex + (bitBuffer & InflateMask[lengthNeed])) * 3;
                    // Drops the bits of the matched code, which can be fewer than the bits looked
                    // up.
                    bitBuffer = BitOps.ShiftRightUnsigned(bitBuffer, tree[lengthIndex + 1]);
                    bitCount -= tree[lengthIndex + 1];

                    int lengthOp = tree[lengthIndex];
                    // op 0 is a literal whose byte is the row value.
                    if (lengthOp == 0)
                    { literal = tree[lengthIndex + 2]; mode = 6; break; }
                    // Bit 16 marks a length base: the low four bits give the extra-bit count, and
                    // the value is the base length.
                    if ((lengthOp & 16) != 0) { extraBits = lengthOp & 15; length = tree[lengthIndex + 2]; mode = 2; break; }
                    // With bit 64 clear, the row links to a subtable. op is that subtable's lookup
                    // width, and the value is its offset from the current row; mode stays 1, so
                    // the next loop round looks up there.
                    if ((lengthOp & 64) == 0) { need = lengthOp; treeIndex = lengthIndex / 3 + tree[lengthIndex + 2]; break; }
                    // Bit 32 is the end-of-block code.
                    if ((lengthOp & 32) != 0) { mode = 7; break; }

                    // Any other op is invalid. Mode 9 makes every later call return -3 as well.
                    mode = 9;
                    stream.SetMessage(StringTable2.Lookup(-2076453622));
                    result = -3;
                    blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                    stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                    blocks.windowEnd = write;
                    return blocks.Flush(result);

                case 2:
                    int lengthExtra = extraBits;
                    while (bitCount < lengthExtra)
                    {
                        if (available != 0) { result = 0; }
                        else
                        {
                            blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                            stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                            blocks.windowEnd = write;
                            return blocks.Flush(result);
                        }
                        available--;
                        bitBuffer |= (stream.GetInput()[input++] & 0xFF) << bitCount;
                        bitCount += 8;
                    }

                    // Adds the extra bits to the base. For example, base 11 with one extra bit set
                    // to 1 gives length 12.
                    length += bitBuffer & InflateMask[lengthExtra];
                    bitBuffer >>= lengthExtra;
                    bitCount -= lengthExtra;

                    // Distance decoding always starts from the root of the distance table.
                    need = distanceBits; tree = distanceTree; treeIndex = distanceTreeIndex;
                    mode = 3;
                    break;

                case 3:
                    int distanceNeed = need;
                    while (bitCount < distanceNeed)
                    {
                        if (available != 0) { result = 0; }
                        else
                        {
                            blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                            stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                            blocks.windowEnd = write;
                            return blocks.Flush(result);
                        }
                        available--;
                        bitBuffer |= (stream.GetInput()[input++] & 0xFF) << bitCount;
                        bitCount += 8;
                    }

                    int distanceIndex = (treeIndex + (bitBuffer & InflateMask[distanceNeed])) * 3;
                    bitBuffer >>= tree[distanceIndex + 1];
                    bitCount -= tree[distanceIndex + 1];

                    int distanceOp = tree[distanceIndex];
                    // Distance rows have no literal or end codes: bit 16 gives a base with extra
                    // bits, and bit 64 clear is a subtable link.
                    if ((distanceOp & 16) != 0) { extraBits = distanceOp & 15; distance = tree[distanceIndex + 2]; mode = 4; break; }
                    if ((distanceOp & 64) == 0) { need = distanceOp; treeIndex = distanceIndex / 3 + tree[distanceIndex + 2]; break; }

                    // Any other distance op is invalid.
                    mode = 9;
                    stream.SetMessage(StringTable2.Lookup(-2076453592));
                    result = -3;
                    blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                    stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                    blocks.windowEnd = write;
                    return blocks.Flush(result);

                case 4:
                    int distanceExtra = extraBits;
                    while (bitCount < distanceExtra)
                    {
                        if (available != 0) { result = 0; }
                        else
                        {
                            blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                            stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                            blocks.windowEnd = write;
                            return blocks.Flush(result);
                        }
                        available--;
                        bitBuffer |= (stream.GetInput()[input++] & 0xFF) << bitCount;
                        bitCount += 8;
                    }

                    // Same as for lengths: base plus extra bits gives the distance back from the
                    // write position.
                    distance += bitBuffer & InflateMask[distanceExtra];
                    bitBuffer >>= distanceExtra;
                    bitCount -= distanceExtra;

                    mode = 5;
                    break;

                case 5:
                    // Source position in the circular window. For example, with windowSize 32768,
                    // write 10 and distance 20, from starts at -10 and becomes 32758.
                    int from = write - distance;
                    while (from < 0) { from += blocks.windowSize; }

                    // Copies byte by byte because source and destination may overlap. When
                    // distance is less than length, bytes written earlier in this copy are read
                    // again, which repeats the pattern.
                    while (length != 0)
                    {
                        // When the window is full, write wraps to 0 if the reader has moved off 0.
                        // Otherwise Flush is called to free space. If there is still no room,
                        // state is saved and the method returns with mode 5 and the remaining
                        // length kept, so the copy resumes on the next call.
                        if (space == 0)
                        {
                            if (write == blocks.windowSize && blocks.readPosition != 0) { write = 0; space = (write < blocks.readPosition ? blocks.readPosition - write - 1 : blocks.windowSize - write); }
                            if (space == 0)
                            {
                                blocks.windowEnd = write; result = blocks.Flush(result); write = blocks.windowEnd;
                                space = (write < blocks.readPosition ? blocks.readPosition - write - 1 : blocks.windowSize - write);
                                if (write == blocks.windowSize && blocks.readPosition != 0) { write = 0; space = (write < blocks.readPosition ? blocks.readPosition - write - 1 : blocks.windowSize - write); }
                                if (space == 0)
                                {
                                    blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                                    stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                                    blocks.windowEnd = write;
                                    return blocks.Flush(result);
                                }
                            }
                        }

                        blocks.window[write++] = blocks.window[from++]; space--;
                        // The source also wraps at the end of the window.
                        if (from == blocks.windowSize) { from = 0; }
                        length--;
                    }
                    mode = 0;
                    break;
                case 6:
                    // Same full-window handling as the copy step; mode stays 6 until the literal
                    // fits.
                    if (space == 0)
                    {
                        if (write == blocks.windowSize && blocks.readPosition != 0) { write = 0; space = (write < blocks.readPosition ? blocks.readPosition - write - 1 : blocks.windowSize - write); }
                        if (space == 0)
                        {
                            blocks.windowEnd = write; result = blocks.Flush(result); write = blocks.windowEnd;
                            space = (write < blocks.readPosition ? blocks.readPosition - write - 1 : blocks.windowSize - write);
                            if (write == blocks.windowSize && blocks.readPosition != 0) { write = 0; space = (write < blocks.readPosition ? blocks.readPosition - write - 1 : blocks.windowSize - write); }
                            if (space == 0)
                            {
                                blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                                stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                                blocks.windowEnd = write;
                                return blocks.Flush(result);
                            }
                        }
                    }
                    result = 0;

                    // The literal is truncated to a byte when stored.
                    blocks.window[write++] = (byte)literal; space--;

                    mode = 0;
                    break;
                case 7:
                    // If a whole unused byte sits in the bit buffer, it is handed back to the
                    // input, so the next block starts reading at that byte.
                    if (bitCount > 7)
                    {
                        bitCount -= 8; available++; input--;
                    }
                    blocks.windowEnd = write; result = blocks.Flush(result); write = blocks.windowEnd;
                    space = (write < blocks.readPosition ? blocks.readPosition - write - 1 : blocks.windowSize - write);
                    // Mode 8 is reached only once all window output has been flushed. Until then
                    // the call returns, and mode 7 is repeated on the next call.
                    if (blocks.readPosition != blocks.windowEnd)
                    {
                        blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                        stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                        blocks.windowEnd = write;
                        return blocks.Flush(result);
                    }
                    mode = 8;
                    break;
                case 8:
                    // Returns 1 so the caller knows this block's codes are finished.
                    result = 1;
                    blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                    stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                    blocks.windowEnd = write;
                    return blocks.Flush(result);
                case 9:
                    result = -3;
                    blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                    stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                    blocks.windowEnd = write;
                    return blocks.Flush(result);
                default:
                    // A mode outside 0 to 9 reports -2.
                    result = -2;
                    blocks.bitBuffer = bitBuffer; blocks.bitCount = bitCount;
                    stream.SetAvailIn(available); stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                    blocks.windowEnd = write;
                    return blocks.Flush(result);
            }
        }
    }

    /// <summary>
    /// Decodes symbols straight into the window while at least 258 bytes of space and 10 input
    /// bytes remain. Process only calls it after checking both. It returns 0 when those minimums
    /// stop holding, 1 at end of block, and -3 on a bad code. Before every return, whole unused
    /// bytes are given back to the input and all positions are saved to the stream and blocks
    /// objects.
    /// </summary>
    internal int InflateFast(int literalBitCount, int distanceBitCount, int[] literalCodes, int literalCodesIndex, int[] distanceCodes, int distanceCodesIndex, Inflater3 blocks, ZStreamState stream)
    {
        int bitCount, copyLength, write, op, from, bitBuffer, available;
        int input = stream.GetNextInIndex(); available = stream.GetAvailIn(); bitBuffer = blocks.bitBuffer; bitCount = blocks.bitCount;
        write = blocks.windowEnd;
        int space = (write < blocks.readPosition ? blocks.readPosition - write - 1 : blocks.windowSize - write);
        int literalMask = InflateMask[literalBitCount]; int distanceMask = InflateMask[distanceBitCount];
        int tableIndex;
        int matchDistance;
        int[] table;
        int code;

        do
        {
            // Refills to at least 20 bits without checking available, relying on the input minimum
            // checked by the caller and by the outer loop. Twenty bits cover a longest code plus
            // its length extra bits.
            while (bitCount < 20) { available--; bitBuffer |= (stream.GetInput()[input++] & 0xFF) << bitCount; bitCount += 8; }
            code = bitBuffer & literalMask;
            table = literalCodes;
            tableIndex = literalCodesIndex;
            // A literal found at the first lookup is written at once, skipping the inner loop.
            if ((op = table[(tableIndex + code) * 3]) == 0)
            {
                bitBuffer >>= table[(tableIndex + code) * 3 + 1];
                bitCount -= table[(tableIndex + code) * 3 + 1];
                blocks.window[write++] = (byte)table[(tableIndex + code) * 3 + 2];
                space--;
                continue;
            }
            do
            {
                bitBuffer >>= table[(tableIndex + code) * 3 + 1];
                bitCount -= table[(tableIndex + code) * 3 + 1];
                if ((op & 16) != 0)
                {
                    op &= 15;
                    // The length is the base plus its extra bits, read from the same buffer
                    // because the earlier refill already covered them.
                    copyLength = table[(tableIndex + code) * 3 + 2] + (bitBuffer & InflateMask[op]);
                    bitBuffer >>= op;
                    bitCount -= op;
                    // At least 15 bits are needed for the distance code.
                    while (bitCount < 15) { available--; bitBuffer |= (stream.GetInput()[input++] & 0xFF) << bitCount; bitCount += 8; }
                    code = bitBuffer & distanceMask;
                    table = distanceCodes;
                    tableIndex = distanceCodesIndex;
                    op = table[(tableIndex + code) * 3];
                    while (true)
                    {
                        bitBuffer >>= table[(tableIndex + code) * 3 + 1];
                        bitCount -= table[(tableIndex + code) * 3 + 1];
                        if ((op & 16) != 0)
                        {
                            op &= 15;
                            // Distance extra bits can exceed what is left after the code, so more
                            // bytes may be read here.
                            while (bitCount < op) { available--; bitBuffer |= (stream.GetInput()[input++] & 0xFF) << bitCount; bitCount += 8; }
                            matchDistance = table[(tableIndex + code) * 3 + 2] + (bitBuffer & InflateMask[op]);
                            bitBuffer >>= op;
                            bitCount -= op;
                            // Space is reduced by the whole match up front. The outer loop
                            // condition then sees the space left after the copy.
                            space -= copyLength;
                            // The source lies before write without wrapping. The first two bytes
                            // are copied here; a match is at least 3 bytes, so copyLength stays
                            // positive.
                            if (write >= matchDistance)
                            {
                                from = write - matchDistance;
                                // At distance 1, source and destination overlap by one byte.
                                // Copying byte by byte makes the second byte repeat the first.
                                if (write - from > 0 && 2 > (write - from))
                                { blocks.window[write++] = blocks.window[from++]; blocks.window[write++] = blocks.window[from++]; copyLength -= 2; }
                                else
                                {
                                    Array.Copy(blocks.window, from, blocks.window, write, 2);
                                    write += 2; from += 2; copyLength -= 2;
                                }
                            }
                            else
                            {
                                // The source has wrapped: it is moved into the tail of the window.
                                // If the match runs past the window end, the tail part is copied
                                // first and the copy continues from index 0.
                                from = write - matchDistance;
                                do { from += blocks.windowSize; } while (from < 0);
                                op = blocks.windowSize - from;
                                if (copyLength > op)
                                {
                                    copyLength -= op;
                                    // Byte-by-byte copy when the overlap would make a block copy
                                    // read bytes not yet written. Array.Copy keeps the old bytes
                                    // when ranges overlap, which would not repeat the pattern.
                                    if (write - from > 0 && op > (write - from))
                                    {
                                        do { blocks.window[write++] = blocks.window[from++]; } while (--op != 0);
                                    }
                                    else
                                    {
                                        Array.Copy(blocks.window, from, blocks.window, write, op);
                                        write += op; from += op; op = 0;
                                    }
                                    from = 0;
                                }
                            }
                            // Remaining bytes of the match. For example, distance 3 and length 10
                            // repeat the last three bytes, so the copy goes byte by byte; a
                            // distance as large as the length or more allows one Array.Copy.
                            if (write - from > 0 && copyLength > (write - from))
                            {
                                do { blocks.window[write++] = blocks.window[from++]; } while (--copyLength != 0);
                            }
                            else
                            {
                                Array.Copy(blocks.window, from, blocks.window, write, copyLength);
                                write += copyLength; from += copyLength; copyLength = 0;
                            }
                            break;
                        }
                        // A distance subtable link: the next row is the row value plus the next op
                        // bits of input, counted from the current code.
                        if ((op & 64) == 0)
                        {
                            code += table[(tableIndex + code) * 3 + 2];
                            code += bitBuffer & InflateMask[op];
                            op = table[(tableIndex + code) * 3];
                            continue;
                        }

                        stream.SetMessage(StringTable2.Lookup(-2076453592));

                        // Returns whole buffered bytes to the input, but never more than this call
                        // consumed. For example, with 19 buffered bits and 12 bytes consumed, 2
                        // bytes go back and 3 bits remain.
                        copyLength = stream.GetAvailIn() - available;
                        copyLength = (bitCount >> 3) < copyLength ? bitCount >> 3 : copyLength;
                        available += copyLength; input -= copyLength; bitCount -= copyLength << 3;
                        blocks.bitBuffer = bitBuffer;
                        blocks.bitCount = bitCount;
                        stream.SetAvailIn(available);
                        stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                        blocks.windowEnd = write;
                        return -3;
                    }
                    break;
                }

                // A literal/length subtable link. If the linked row is a literal, it is written
                // and the outer loop continues; otherwise the inner loop handles the row.
                if ((op & 64) == 0)
                {
                    code += table[(tableIndex + code) * 3 + 2];
                    code += bitBuffer & InflateMask[op];
                    if ((op = table[(tableIndex + code) * 3]) == 0)
                    {
                        bitBuffer >>= table[(tableIndex + code) * 3 + 1];
                        bitCount -= table[(tableIndex + code) * 3 + 1];

                        blocks.window[write++] = (byte)table[(tableIndex + code) * 3 + 2];
                        space--;
                        break;
                    }
                    continue;
                }
                // End-of-block code: the buffered bytes are returned to the input and 1 is
                // returned.
                if ((op & 32) != 0)
                {
                    copyLength = stream.GetAvailIn() - available;
                    copyLength = (bitCount >> 3) < copyLength ? bitCount >> 3 : copyLength;
                    available += copyLength; input -= copyLength; bitCount -= copyLength << 3;
                    blocks.bitBuffer = bitBuffer;
                    blocks.bitCount = bitCount;
                    stream.SetAvailIn(available);
                    stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                    blocks.windowEnd = write;
                    return 1;
                }

                // Any other literal/length op is invalid.
                stream.SetMessage(StringTable2.Lookup(-2076453622));

                copyLength = stream.GetAvailIn() - available;
                copyLength = (bitCount >> 3) < copyLength ? bitCount >> 3 : copyLength;
                available += copyLength; input -= copyLength; bitCount -= copyLength << 3;
                blocks.bitBuffer = bitBuffer;
                blocks.bitCount = bitCount;
                stream.SetAvailIn(available);
                stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
                blocks.windowEnd = write;
                return -3;
            }
            while (true);
        }
        while (space >= 258 && available >= 10);

        // The loop ended because there was less than 258 bytes of window space or less than 10
        // input bytes. Unused whole bytes are given back so that Process can continue with checked
        // reads.
        copyLength = stream.GetAvailIn() - available;
        copyLength = (bitCount >> 3) < copyLength ? bitCount >> 3 : copyLength;
        available += copyLength; input -= copyLength; bitCount -= copyLength << 3;
        blocks.bitBuffer = bitBuffer;
        blocks.bitCount = bitCount;
        stream.SetAvailIn(available);
        stream.SetTotalIn(stream.GetTotalIn() + (input - stream.GetNextInIndex())); stream.SetNextInIndex(input);
        blocks.windowEnd = write;
        return 0;
    }
}
