/// <summary>
/// Decodes the Huffman-coded literal, length and distance symbols of one compressed block into a
/// circular output window held by InflateBlocks. Init stores the two decoding tables, and Process
/// is then called repeatedly. Process runs a resumable state machine whose place is kept in mode,
/// so it can stop when input runs out or the window fills and continue on the next call. Bit
/// buffer, bit count and write position live in blocks between calls; they are copied into locals
/// on entry and written back before every return. When enough window and input are free, Process
/// hands off to ProcessFast, which reports back through the same shared fields.
/// </summary>
internal sealed class InflateCodes
{
    /// <summary>
    /// Decoder states stored in mode. Start, LenExt, DistExt and Wash fall through to the next case
    /// with goto; the others break to re-enter the switch with a new mode, or return.
    /// </summary>
    private const int Start = 0, Len = 1, LenExt = 2, Dist = 3, DistExt = 4, Copy = 5, Lit = 6
        , Wash = 7, End = 8, BadCode = 9;

    /// <summary>
    /// Status codes: ZOk to continue, ZStreamEnd once the end-of-block code has been handled, and
    /// the two negative values for an unknown mode or for bad code data.
    /// </summary>
    private const int ZOk = 0, ZStreamEnd = 1, ZStreamError = -2, ZDataError = -3;

    /// <summary>
    /// Entry n has the low n bits set, so bitBuffer &amp; InflateMask[n] keeps the next n unread
    /// bits; for example InflateMask[5] is 0x1f. Indexes run from 0 to 16, so no single masked read
    /// is wider than 16 bits.
    /// </summary>
    private static readonly int[] InflateMask = {
        0x00000000, 
        0x00000001, 0x00000003, 0x00000007, 0x0000000f, 0x0000001f, 
        0x0000003f, 0x0000007f, 0x000000ff, 0x000001ff, 
        0x000003ff, 0x000007ff, 0x00000fff, 0x00001fff, 0x00003fff, 
        0x00007fff, 0x0000ffff
    };

    private int mode; // current decoding state

    private int len; // length of the match

    private int[] tree; // table to decode code

    /// <summary>
    /// Offset into tree counted in entries, not ints. Each entry is three ints (operation, bit
    /// length, value), so entry k starts at tree[k * 3].
    /// </summary>
    private int treeIndex;

    private int need; // bits needed

    private int lit; // literal value

    private int extraBits; // extra bits to read

    private int dist; // distance back to copy from

    private byte lbits; // bits in literal/length tree

    private byte dbits; // bits in distance tree

    private int[] ltree; // literal/length tree

    /// <summary>
    /// Entry offsets of the root tables inside ltree and dtree. Len and Dist restart from these for
    /// each new symbol, and subtable links move treeIndex away from them.
    /// </summary>
    private int ltreeIndex;

    private int[] dtree; // distance tree

    private int dtreeIndex;

    internal InflateCodes()
    {
    }

    // called with number of bits/pointer to code values
    internal void Init(int lengthBits, int distanceBits, int[] lengthTree, int lengthTreeIndex, int[] distanceTree, int distanceTreeIndex, CompressionStream stream)
    {
        // Each block starts decoding at Start. tree is cleared because Start reloads it from ltree
        // before the first lookup.
        mode = Start;
        lbits = (byte)lengthBits;
        dbits = (byte)distanceBits;
        ltree = lengthTree;
        ltreeIndex = lengthTreeIndex;
        dtree = distanceTree;
        dtreeIndex = distanceTreeIndex;
        tree = null;
    }

    /// <summary>
    /// Every exit writes the locals back to stream and blocks, passes the current result to
    /// blocks.edlf, and returns what that call gives. Until a byte of input is taken, result is the
    /// value the caller passed in.
    /// </summary>
    internal int Process(InflateBlocks blocks, CompressionStream stream, int result)
    {
        int outputIndex, bitCount, inputIndex;
        int bitBuffer = 0;
        bitCount = 0;
        inputIndex = 0;
        // On entry inputOffset and inputAvailable are copied out. inputOffset stays as the
        // baseline for counting consumed bytes until the state is next stored.
        inputIndex = stream.inputOffset;
        int available = stream.inputAvailable;

        bitBuffer = blocks.edkv;
        bitCount = blocks.edku;
        outputIndex = blocks.edla;
        // Free window bytes before the write position would reach edkz. When the write index is
        // behind edkz, the gap stops one short of it; otherwise it runs to the end edky. Example
        // with edky 32768: index 40 and edkz 100 give 59; index 32000 and edkz 100 give 768.
        int space = outputIndex < blocks.edkz ? blocks.edkz - outputIndex - 1 : blocks.edky - outputIndex;
        /* copy input/output information to locals (UPDATE macro restores) */

        for (;;)
            switch (mode)
            {
                case Start:
                    {
                        // The fast path is taken only when a whole longest match of 258 bytes fits
                        // and ten input bytes are present. These are the amounts ProcessFast reads
                        // and writes without checking.
                        if (space >= 258 && available >= 10)
                        {
                            // ProcessFast reads and writes the shared fields, so the locals are
                            // stored first and reloaded afterwards. Skipping either side would
                            // lose consumed bits or decode them a second time.
                            blocks.edkv = bitBuffer;
                            blocks.edku = bitCount;
                            stream.inputAvailable = available;
                            // totalIn grows by the bytes taken since inputOffset was last stored,
                            // and only then is inputOffset moved, so each byte is counted once.
                            stream.totalIn += inputIndex - stream.inputOffset;
                            stream.inputOffset = inputIndex;
                            blocks.edla = outputIndex;
                            result = ProcessFast(lbits, dbits, ltree, ltreeIndex, dtree, dtreeIndex, blocks, stream);

                            inputIndex = stream.inputOffset;
                            available = stream.inputAvailable;
                            bitBuffer = blocks.edkv;
                            bitCount = blocks.edku;
                            outputIndex = blocks.edla;
                            space = outputIndex < blocks.edkz ? blocks.edkz - outputIndex - 1 : blocks.edky - outputIndex;
                            // ZStreamEnd from the fast path means the end-of-block code was read,
                            // so Wash finishes the block; any other non-ZOk status is treated as
                            // bad data. The break re-enters the switch with the new mode.
                            if (result != ZOk)
                            {
                                mode = result == ZStreamEnd ? Wash : BadCode;
                                break;
                            }
                        }

                        // Each symbol starts at the literal/length root table and peeks lbits
                        // bits.
                        need = lbits;
                        tree = ltree;
                        treeIndex = ltreeIndex;
                        mode = Len;
                    }
                    goto case Len;
                case Len:
                    {
                        // Peek need bits, pulling whole bytes in least-significant-bit first. Each
                        // byte is shifted left by bitCount and ORed in: with 3 bits held, the next
                        // byte fills bits 3 to 10 and bitCount becomes 11.
                        int bits = need;
                        for (; bitCount < bits;)
                        {
                            // A byte being available resets result to ZOk. If input runs out
                            // first, the caller's result is passed on and the state is saved. The
                            // next call then resumes in this mode with the bits collected so far.
                            if (available != 0)
                                result = ZOk;
                            else
                            {
                                blocks.edkv = bitBuffer;
                                blocks.edku = bitCount;
                                stream.inputAvailable = available;
                                stream.totalIn += inputIndex - stream.inputOffset;
                                stream.inputOffset = inputIndex;
                                blocks.edla = outputIndex;
                                return blocks.edlf(stream, result);
                            }
                            available--;
                            bitBuffer |= (stream.inputBuffer[inputIndex++] & 0xff) << bitCount;
                            bitCount += 8;
                        }
                        // Index the table with the peeked bits, then drop only the entry's own bit
                        // length. A code shorter than need leaves its extra peeked bits for the
                        // next symbol.
                        int entryIndex = (treeIndex + (bitBuffer & InflateMask[bits])) * 3;

                        bitBuffer >>= tree[entryIndex + 1];
                        bitCount -= tree[entryIndex + 1];
                        int op = tree[entryIndex];
                        // The operation int picks the case: 0 is a literal; bit 16 is a length
                        // base with op & 15 extra bits; bit 64 clear is a link to a subtable of op
                        // bits; bit 64 with bit 32 is end of block; anything else is invalid.
                        if (op == 0)
                        {
                            /* literal */
                            lit = tree[entryIndex + 2];
                            mode = Lit;
                            break;
                        }
                        if ((op & 16) != 0)
                        {
                            /* length */
                            extraBits = op & 15;
                            len = tree[entryIndex + 2];
                            mode = LenExt;
                            break;
                        }
                        if ((op & 64) == 0)
                        {
                            /* next table */
                            need = op;
                            // entryIndex / 3 equals treeIndex plus the code just read, so the
                            // subtable base is relative to the current entry. Example: treeIndex
                            // 0, code 5 and stored value 300 give a new treeIndex of 305. mode
                            // stays Len, so the break re-enters Len to read op more bits.
                            treeIndex = entryIndex / 3 + tree[entryIndex + 2];
                            break;
                        }
                        if ((op & 32) != 0)
                        {
                            /* end of block */
                            mode = Wash;
                            break;
                        }
                        // For a code matching none of the cases, the message goes into
                        // stream.cbee. mode becomes BadCode so every later call also fails, and
                        // ZDataError is returned through edlf.
                        mode = BadCode;
                        stream.cbee = StringTable2.Lookup(-2076453622);
                        result = ZDataError;
                        blocks.edkv = bitBuffer;
                        blocks.edku = bitCount;
                        stream.inputAvailable = available;
                        stream.totalIn += inputIndex - stream.inputOffset;
                        stream.inputOffset = inputIndex;
                        blocks.edla = outputIndex;
                        return blocks.edlf(stream, result);
                    }

                case LenExt:
                    {
                        /* get extra bits for length */
                        int bits = extraBits;
                        // Collect the length's extra bits. If input runs out, mode stays LenExt
                        // and extraBits is kept, so the next call gathers the rest.
                        for (; bitCount < bits;)
                        {
                            if (available != 0) result = ZOk;
                            else
                            {
                                blocks.edkv = bitBuffer;
                                blocks.edku = bitCount;
                                stream.inputAvailable = available;
                                stream.totalIn += inputIndex - stream.inputOffset;
                                stream.inputOffset = inputIndex;
                                blocks.edla = outputIndex;
                                return blocks.edlf(stream, result);
                            }
                            available--;
                            bitBuffer |= (stream.inputBuffer[inputIndex++] & 0xff) << bitCount;
                            bitCount += 8;
                        }
                        // Add the extra bits to the length base: base 11 with two extra bits
                        // reading 3 gives len 14. Decoding then switches to the distance root
                        // table.
                        len += bitBuffer & InflateMask[bits];
                        bitBuffer >>= bits;
                        bitCount -= bits;
                        need = dbits;
                        tree = dtree;
                        treeIndex = dtreeIndex;
                        mode = Dist;
                    }
                    goto case Dist;
                case Dist:
                    {
                        // This is the same peek-and-consume lookup as in Len, made against the
                        // distance table. Here bit 16 means a distance base and a clear bit 64
                        // links a subtable. Every other op, end-of-block included, is invalid.
                        int bits = need;
                        for (; bitCount < bits;)
                        {
                            if (available != 0) result = ZOk;
                            else
                            {
                                blocks.edkv = bitBuffer;
                                blocks.edku = bitCount;
                                stream.inputAvailable = available;
                                stream.totalIn += inputIndex - stream.inputOffset;
                                stream.inputOffset = inputIndex;
                                blocks.edla = outputIndex;
                                return blocks.edlf(stream, result);
                            }
                            available--;
                            bitBuffer |= (stream.inputBuffer[inputIndex++] & 0xff) << bitCount;
                            bitCount += 8;
                        }
                        int entryIndex = (treeIndex + (bitBuffer & InflateMask[bits])) * 3;

                        bitBuffer >>= tree[entryIndex + 1];
                        bitCount -= tree[entryIndex + 1];

                        int op = tree[entryIndex];

                        if ((op & 16) != 0)
                        {
                            /* distance */
                            extraBits = op & 15;
                            dist = tree[entryIndex + 2];
                            mode = DistExt;
                            break;
                        }
                        if ((op & 64) == 0)
                        {
                            /* next table */
                            need = op;
                            treeIndex = entryIndex / 3 + tree[entryIndex + 2];
                            break;
                        }
                        mode = BadCode;
                        stream.cbee = StringTable2.Lookup(-2076453592);
                        result = ZDataError;
                        blocks.edkv = bitBuffer;
                        blocks.edku = bitCount;
                        stream.inputAvailable = available;
                        stream.totalIn += inputIndex - stream.inputOffset;
                        stream.inputOffset = inputIndex;
                        blocks.edla = outputIndex;
                        return blocks.edlf(stream, result);
                    }

                case DistExt:
                    {
                        /* get extra bits for distance */
                        int bits = extraBits;
                        for (; bitCount < bits;)
                        {
                            if (available != 0) result = ZOk;
                            else
                            {
                                blocks.edkv = bitBuffer;
                                blocks.edku = bitCount;
                                stream.inputAvailable = available;
                                stream.totalIn += inputIndex - stream.inputOffset;
                                stream.inputOffset = inputIndex;
                                blocks.edla = outputIndex;
                                return blocks.edlf(stream, result);
                            }
                            available--;
                            bitBuffer |= (stream.inputBuffer[inputIndex++] & 0xff) << bitCount;
                            bitCount += 8;
                        }
                        // The distance is its base plus op & 15 extra bits, read the same way as
                        // the length's extra bits.
                        dist += bitBuffer & InflateMask[bits];
                        bitBuffer >>= bits;
                        bitCount -= bits;
                        mode = Copy;
                    }
                    goto case Copy;
                case Copy:
                    {
                        /* copy match */
                        int source = outputIndex - dist;
                        while (source < 0) source += blocks.edky; /* modulo window size-"while" instead
                of "if" because of possible
                wrapping */
                        while (len != 0)
                        {
                            // With no free space, the write index first wraps to 0 if it sits at
                            // edky and edkz is non-zero. If that still gives no space, edlf is
                            // called and the index and space are reread from blocks. Only if space
                            // is still zero does the method save state and return; mode stays Copy
                            // with the remaining len, so the copy resumes there.
                            if (space == 0)
                            {
                                if (outputIndex == blocks.edky && blocks.edkz != 0)
                                {
                                    outputIndex = 0;
                                    space = outputIndex < blocks.edkz ? blocks.edkz - outputIndex - 1 : blocks.edky - outputIndex;
                                }
                                if (space == 0)
                                {
                                    blocks.edla = outputIndex;
                                    result = blocks.edlf(stream, result);
                                    outputIndex = blocks.edla;
                                    space = outputIndex < blocks.edkz ? blocks.edkz - outputIndex - 1 : blocks.edky - outputIndex;
                                    if (outputIndex == blocks.edky && blocks.edkz != 0)
                                    {
                                        outputIndex = 0;
                                        space = outputIndex < blocks.edkz ? blocks.edkz - outputIndex - 1 : blocks.edky - outputIndex;
                                    }
                                    if (space == 0)
                                    {
                                        blocks.edkv = bitBuffer;
                                        blocks.edku = bitCount;
                                        stream.inputAvailable = available;
                                        stream.totalIn += inputIndex - stream.inputOffset;
                                        stream.inputOffset = inputIndex;
                                        blocks.edla = outputIndex;
                                        return blocks.edlf(stream, result);
                                    }
                                }
                            }

                            // Bytes are copied singly so an overlapping match repeats its pattern:
                            // with dist 1 and len 5, the last written byte is emitted five times.
                            // source wraps to 0 at edky so reads stay inside the circular window.
                            blocks.edkx[outputIndex++] = blocks.edkx[source++];
                            space--;

                            if (source == blocks.edky) source = 0;
                            len--;
                        }

                        // The match is done. The next symbol starts again at Start, which may take
                        // the fast path.
                        mode = Start;
                        break;
                    }
                case Lit:
                    {
                        // Space is handled as in Copy. The literal is kept in lit, so a call that
                        // returns here for lack of space writes it on the next call.
                        if (space == 0)
                        {
                            if (outputIndex == blocks.edky && blocks.edkz != 0)
                            {
                                outputIndex = 0;
                                space = outputIndex < blocks.edkz ? blocks.edkz - outputIndex - 1 : blocks.edky - outputIndex;
                            }
                            if (space == 0)
                            {
                                blocks.edla = outputIndex;
                                result = blocks.edlf(stream, result);
                                outputIndex = blocks.edla;
                                space = outputIndex < blocks.edkz ? blocks.edkz - outputIndex - 1 : blocks.edky - outputIndex;
                                if (outputIndex == blocks.edky && blocks.edkz != 0)
                                {
                                    outputIndex = 0;
                                    space = outputIndex < blocks.edkz ? blocks.edkz - outputIndex - 1 : blocks.edky - outputIndex;
                                }
                                if (space == 0)
                                {
                                    blocks.edkv = bitBuffer;
                                    blocks.edku = bitCount;
                                    stream.inputAvailable = available;
                                    stream.totalIn += inputIndex - stream.inputOffset;
                                    stream.inputOffset = inputIndex;
                                    blocks.edla = outputIndex;
                                    return blocks.edlf(stream, result);
                                }
                            }
                        }
                        // A byte is about to be written, so result becomes ZOk before the write.
                        result = ZOk;

                        blocks.edkx[outputIndex++] = (byte)lit;
                        space--;

                        mode = Start;
                        break;
                    }
                case Wash:
                    {
                        // If a whole byte is still buffered, one byte is handed back to the input
                        // by moving inputIndex back and raising available; only bitCount drops.
                        if (bitCount > 7)
                        {
                            bitCount -= 8;
                            available++;
                            inputIndex--;
                        }

                        // Output is flushed through edlf. If the write position still differs from
                        // edkz afterwards, the method returns and Wash runs again on the next call
                        // before reaching End.
                        blocks.edla = outputIndex;
                        result = blocks.edlf(stream, result);
                        outputIndex = blocks.edla;
                        space = outputIndex < blocks.edkz ? blocks.edkz - outputIndex - 1 : blocks.edky - outputIndex;
                        if (blocks.edkz != blocks.edla)
                        {
                            blocks.edkv = bitBuffer;
                            blocks.edku = bitCount;
                            stream.inputAvailable = available;
                            stream.totalIn += inputIndex - stream.inputOffset;
                            stream.inputOffset = inputIndex;
                            blocks.edla = outputIndex;
                            return blocks.edlf(stream, result);
                        }
                        mode = End;
                    }
                    goto case End;
                case End:
                    {
                        // End and BadCode do not change mode, so every later call lands here again
                        // and returns the same status.
                        result = ZStreamEnd;

                        blocks.edkv = bitBuffer;
                        blocks.edku = bitCount;
                        stream.inputAvailable = available;
                        stream.totalIn += inputIndex - stream.inputOffset;
                        stream.inputOffset = inputIndex;
                        blocks.edla = outputIndex;
                        return blocks.edlf(stream, result);
                    }
                case BadCode:
                    {
                        result = ZDataError;

                        blocks.edkv = bitBuffer;
                        blocks.edku = bitCount;
                        stream.inputAvailable = available;
                        stream.totalIn += inputIndex - stream.inputOffset;
                        stream.inputOffset = inputIndex;
                        blocks.edla = outputIndex;
                        return blocks.edlf(stream, result);
                    }

                default:
                    // Any mode value outside the constants gives ZStreamError.
                    result = ZStreamError;

                    blocks.edkv = bitBuffer;
                    blocks.edku = bitCount;
                    stream.inputAvailable = available;
                    stream.totalIn += inputIndex - stream.inputOffset;
                    stream.inputOffset = inputIndex;
                    blocks.edla = outputIndex;
                    return blocks.edlf(stream, result);
            }
    }

    internal void Reset(CompressionStream stream)
    {
    }

    /* Called with number of bytes left to write in window at least 258
   (the maximum string length) and number of input bytes available
   at least ten.  The ten bytes are six bytes for the longest length/
   distance pair plus four bytes for overloading the bit buffer. */

    internal int ProcessFast(int lengthBits, int distanceBits, int[] lengthTree, int lengthTreeIndex, int[] distanceTree, int distanceTreeIndex, InflateBlocks blocks
        , CompressionStream stream)
    {
        int bitCount, copyCount, outputIndex, op, source, bitBuffer, available;
        int inputIndex = stream.inputOffset;
        available = stream.inputAvailable;

        bitBuffer = blocks.edkv; /* bit buffer */
        bitCount = blocks.edku; /* bits in bit buffer */
        outputIndex = blocks.edla; /* output index */

        int entryIndex; /* pointer index */

        int[] table; /* source */

        int code; /* source index */

        // This is the same free-space formula as in Process. The do-while below keeps decoding
        // while at least 258 bytes of space and ten input bytes remain, checked again after each
        // symbol.
        int space = outputIndex < blocks.edkz ? blocks.edkz - outputIndex - 1 : blocks.edky - outputIndex;
        int tableIndex, distance;
        // The root-table masks stay fixed for the whole call; for example, lengthBits 9 gives
        // lengthMask 0x1ff.
        int lengthMask = InflateMask[lengthBits];
        int distanceMask = InflateMask[distanceBits];
        do
        {
            /* do until not enough input or output space for fast loop */
            /* assume called with m >= 258 && n >= 10 */
            /* get literal/length code */
            while (bitCount < 20)
            {
                /* max bits for literal/length code */
                available--;
                // Refill to at least 20 bits without testing available. The outer loop runs only
                // while ten or more input bytes remain.
                bitBuffer |= (stream.inputBuffer[inputIndex++] & 0xff) << bitCount;
                bitCount += 8;
            }

            code = bitBuffer & lengthMask;
            table = lengthTree;
            tableIndex = lengthTreeIndex;
            entryIndex = (tableIndex + code) * 3;
            // A literal found directly in the root table is written at once. continue jumps to the
            // outer loop condition, not into the inner decode loop.
            if ((op = table[entryIndex]) == 0)
            {
                /* table lookup */
                bitBuffer >>= table[entryIndex + 1];
                bitCount -= table[entryIndex + 1];
                blocks.edkx[outputIndex++] = (byte)table[entryIndex + 2];
                space--;
                continue;
            }
            do
            {
                // The inner loop follows links for a literal/length code. Each pass drops the
                // current entry's bits, then tests for a length base, an end or invalid flag, or
                // another link.
                bitBuffer >>= table[entryIndex + 1];
                bitCount -= table[entryIndex + 1];

                if ((op & 16) != 0)
                {
                    /* length */
                    op &= 15;
                    // The length is its base plus op extra bits: base 19 with three extra bits
                    // reading 5 gives copyCount 24.
                    copyCount = table[entryIndex + 2] + (bitBuffer & InflateMask[op]);

                    bitBuffer >>= op;
                    bitCount -= op;

                    // Make sure 15 bits are held for the distance root lookup, again without
                    // checking available.
                    while (bitCount < 15)
                    {
                        /* max bits for distance code */
                        available--;
                        bitBuffer |= (stream.inputBuffer[inputIndex++] & 0xff) << bitCount;
                        bitCount += 8;
                    }

                    code = bitBuffer & distanceMask;
                    table = distanceTree;
                    tableIndex = distanceTreeIndex;
                    entryIndex = (tableIndex + code) * 3;
                    op = table[entryIndex];
                    // Distance lookup loop. Bit 16 marks a distance base and bit 64 an error;
                    // anything else is a link, followed the same way as the length links.
                    for (; ; )
                    {
                        bitBuffer >>= table[entryIndex + 1];
                        bitCount -= table[entryIndex + 1];

                        if ((op & 16) != 0)
                        {	// distance
                            /* get extra bits to add to distance base */
                            op &= 15;
                            while (bitCount < op)
                            {
                                /* get extra bits (up to 13) */
                                available--;
                                bitBuffer |= (stream.inputBuffer[inputIndex++] & 0xff) << bitCount;
                                bitCount += 8;
                            }
                            // The match source lies distance bytes behind the write index and may
                            // wrap past the start of the window.
                            distance = table[entryIndex + 2] + (bitBuffer & InflateMask[op]);
                            bitBuffer >>= op;
                            bitCount -= op;

                            // Space is charged for the whole match up front, so the loop condition
                            // sees it after this symbol.
                            space -= copyCount;
                            // When the source lies behind the write index without wrapping, the
                            // first two bytes are copied here, before the general copy below.
                            if (outputIndex >= distance)
                            {
                                /* offset before dest*/
                                source = outputIndex - distance;
                                // With distance 1, the second byte must come from the one just
                                // written, so the bytes are copied singly; otherwise Array.Copy
                                // moves both.
                                if (outputIndex - source > 0 && 2 > outputIndex - source)
                                {
                                    blocks.edkx[outputIndex++] = blocks.edkx[source++];
                                    blocks.edkx[outputIndex++] = blocks.edkx[source++];
                                    copyCount -= 2;
                                }
                                else
                                {
                                    System.Array.Copy(blocks.edkx, source, blocks.edkx, outputIndex, 2);
                                    outputIndex += 2;
                                    source += 2;
                                    copyCount -= 2;
                                }
                            }
                            else
                            {
                                /* wrap pointer */
                                source = outputIndex - distance;
                                do
                                {
                                    source += blocks.edky;
                                }
                                while (source < 0);
                                // op becomes the number of bytes from source to the window end. If
                                // the match is longer, those bytes are copied first and source
                                // restarts at 0 for the rest. Example with edky 32768: write index
                                // 100 and distance 200 give source 32668 and op 100, so a 150-byte
                                // match copies 100 bytes and then 50.
                                op = blocks.edky - source;
                                if (copyCount > op)
                                {
                                    copyCount -= op;
                                    // Overlapping regions are copied byte by byte, for the same
                                    // reason as in the general copy below.
                                    if (outputIndex - source > 0 && op > outputIndex - source)
                                    {
                                        do
                                        {
                                            blocks.edkx[outputIndex++] = blocks.edkx[source++];
                                        }
                                        while (--op != 0);
                                    }
                                    else
                                    {
                                        System.Array.Copy(blocks.edkx, source, blocks.edkx, outputIndex, op);
                                        outputIndex += op;
                                        source += op;
                                        op = 0;
                                    }
                                    source = 0;
                                }
                            }
                            // Copy the rest byte by byte when source is closer behind the write
                            // index than the bytes left. Array.Copy on overlapping regions keeps
                            // the original values and would not repeat the pattern; otherwise one
                            // block copy is used.
                            if (outputIndex - source > 0 && copyCount > outputIndex - source)
                            {
                                do
                                {
                                    blocks.edkx[outputIndex++] = blocks.edkx[source++];
                                }
                                while (--copyCount != 0);
                            }
                            else
                            {
                                System.Array.Copy(blocks.edkx, source, blocks.edkx, outputIndex, copyCount);
                                outputIndex += copyCount;
                                source += copyCount;
                                copyCount = 0;
                            }
                            break;
                        }

                        // For an invalid distance code, unused whole bytes go back to the input
                        // and the state is stored. ZDataError then returns to Process, which
                        // switches to BadCode and reports through edlf.
                        if ((op & 64) != 0)
                        {
                            stream.cbee = StringTable2.Lookup(-2076453592);
                            // Give back whole buffered bytes, but never more than this call
                            // consumed: the minimum of bitCount / 8 and the bytes read. Example:
                            // bitCount 19 with 5 bytes read gives back 2 bytes and leaves bitCount
                            // 3.
                            copyCount = stream.inputAvailable - available;
                            copyCount = (bitCount >> 3) < copyCount ? bitCount >> 3 : copyCount;
                            available += copyCount;
                            inputIndex -= copyCount;
                            bitCount -= copyCount << 3;
                            blocks.edkv = bitBuffer;
                            blocks.edku = bitCount;
                            stream.inputAvailable = available;
                            stream.totalIn += inputIndex - stream.inputOffset;
                            stream.inputOffset = inputIndex;
                            blocks.edla = outputIndex;
                            return ZDataError;
                        }
                        // To follow a distance subtable link, the new entry is tableIndex plus the
                        // accumulated code, the link's stored offset and op more peeked bits.
                        code += table[entryIndex + 2];
                        code += bitBuffer & InflateMask[op];
                        entryIndex = (tableIndex + code) * 3;
                        op = table[entryIndex];
                    }
                    break;
                }

                // Bit 64 on a literal/length entry ends the block when bit 32 is also set; that
                // returns ZStreamEnd after the same byte give-back. Without bit 32 the code is
                // invalid.
                if ((op & 64) != 0)
                {
                    /* 2^6 end of block */
                    if ((op & 32) != 0)
                    {
                        copyCount = stream.inputAvailable - available;
                        copyCount = (bitCount >> 3) < copyCount ? bitCount >> 3 : copyCount;
                        available += copyCount;
                        inputIndex -= copyCount;
                        bitCount -= copyCount << 3;
                        blocks.edkv = bitBuffer;
                        blocks.edku = bitCount;
                        stream.inputAvailable = available;
                        stream.totalIn += inputIndex - stream.inputOffset;
                        stream.inputOffset = inputIndex;
                        blocks.edla = outputIndex;
                        return ZStreamEnd;
                    }
                    stream.cbee = StringTable2.Lookup(-2076453622);
                    copyCount = stream.inputAvailable - available;
                    copyCount = (bitCount >> 3) < copyCount ? bitCount >> 3 : copyCount;
                    available += copyCount;
                    inputIndex -= copyCount;
                    bitCount -= copyCount << 3;
                    blocks.edkv = bitBuffer;
                    blocks.edku = bitCount;
                    stream.inputAvailable = available;
                    stream.totalIn += inputIndex - stream.inputOffset;
                    stream.inputOffset = inputIndex;
                    blocks.edla = outputIndex;
                    return ZDataError;
                }
                // Follow a literal/length subtable link. A literal found there is written, and
                // break leaves for the outer loop's space and input check; any other entry goes
                // round the inner loop again.
                code += table[entryIndex + 2];
                code += bitBuffer & InflateMask[op];
                entryIndex = (tableIndex + code) * 3;

                if ((op = table[entryIndex]) == 0)
                {
                    bitBuffer >>= table[entryIndex + 1];
                    bitCount -= table[entryIndex + 1];

                    blocks.edkx[outputIndex++] = (byte)table[entryIndex + 2];
                    space--;
                    break;
                }
            }
            while (true);
        }
        while (space >= 258 && available >= 10);

        /* not enough input or output--restore pointers and return */
        copyCount = stream.inputAvailable - available;
        // Same give-back of whole bytes as the error exits, before the locals are stored and ZOk
        // is returned.
        copyCount = (bitCount >> 3) < copyCount ? bitCount >> 3 : copyCount;
        available += copyCount;
        inputIndex -= copyCount;
        bitCount -= copyCount << 3;

        blocks.edkv = bitBuffer;
        blocks.edku = bitCount;
        stream.inputAvailable = available;
        stream.totalIn += inputIndex - stream.inputOffset;
        stream.inputOffset = inputIndex;
        blocks.edla = outputIndex;
        return ZOk;
    }
}
