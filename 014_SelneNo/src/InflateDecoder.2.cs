/*
 * Decodes DEFLATE blocks with a state machine that can stop and resume. Inflate reads bytes from
 * the CompressionEngine's input buffer dhjg into a bit buffer and parses stored, fixed-Huffman and
 * dynamic-Huffman block headers. It writes output into a circular window, and Flush copies that
 * window into the engine's output buffer. When input runs out or the window is full, SaveState
 * writes the local cursors back to fields and to the engine, so the next Inflate call resumes in
 * the same mode. Huffman-coded data goes to codeTree, whose tables treeBuilder builds into the
 * shared huffmanTable.
 */
using System;

internal sealed class InflateDecoder
{
    /// <summary>
    /// These are the decoder states: Inflate switches on mode, and each case either moves to
    /// another state or saves its cursors and returns.
    /// </summary>
    private enum Mode
    {
        Type = 0,
        Lens = 1,
        Stored = 2,
        Table = 3,
        BitTree = 4,
        DistTree = 5,
        Codes = 6,
        Dry = 7,
        Done = 8,
        Bad = 9
    }

    private Mode mode;
    /// <summary>
    /// Holds the bytes of the current stored block that are still to be copied, reduced by each
    /// chunk that is copied.
    /// </summary>
    internal int storedLength;
    /// <summary>
    /// Holds the 14 header bits of a dynamic block: the low 5 bits are the literal/length count
    /// minus 257, the next 5 bits the distance count minus 1, and the top 4 bits the code-length
    /// count minus 4.
    /// </summary>
    internal int blockHeader;
    /// <summary>
    /// Marks the next slot of codeLengths to fill; keeping it in a field lets length decoding
    /// resume after input runs out.
    /// </summary>
    internal int codeIndex;
    /// <summary>
    /// Holds the code-length alphabet lengths first, then the literal/length and distance lengths;
    /// it is set to null after a -3 table error, so the next dynamic block allocates a new array.
    /// </summary>
    internal int[] codeLengths;
    /// <summary>
    /// Is 1 when the current block's header had its final bit set, which sends the decoder to Dry
    /// instead of Type after the block.
    /// </summary>
    internal int isLastBlock;
    internal CompressionEngine stream;
    /// <summary>
    /// Holds unconsumed input bits with the least significant bit first; bitCount tells how many
    /// low bits of bitBuffer are valid.
    /// </summary>
    internal int bitCount;
    internal int bitBuffer;
    /// <summary>
    /// These one-element arrays act as out parameters: treeBuilder writes the lookup width into
    /// bitLength and the table's start index into tableOffset.
    /// </summary>
    internal int[] bitLength = new int[1];
    internal int[] tableOffset = new int[1];
    internal int[] huffmanTable;
    internal byte[] window;
    /// <summary>
    /// readPos is the next window byte to flush and writePos the next one to fill; the bytes from
    /// readPos up to writePos, wrapping at windowSize, are output that has not been flushed yet.
    /// </summary>
    internal int windowSize;
    internal int readPos;
    internal int writePos;
    internal object check;
    internal uint checksum;
    internal InflateCodes2 codeTree = new InflateCodes2();
    internal erf treeBuilder = new erf();
    internal InflateDecoder(CompressionEngine engine, object checkObject, int size)
    {
        // huffmanTable is allocated once and reused by every dynamic block, and the caller chooses
        // the window size.
        this.stream = engine; this.huffmanTable = new int[4320]; this.window = new byte[size]; this.windowSize = size; this.check = checkObject;
        this.mode = Mode.Type; this.Reset();
    }
    /// <summary>
    /// Gives the order in which the 3-bit lengths of the 19 code-length codes appear in a dynamic
    /// header; BitTree stores the i-th length read at this index, so codeLengths ends up indexed by
    /// symbol.
    /// </summary>
    internal static readonly int[] CodeLengthOrder = new int[] { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };
    /// <summary>
    /// Returns the checksum built so far, then rewinds to the start of a new stream; if a check
    /// object is present, it also resets checksum and the engine's dhjr by calling
    /// Adler32Checksum.Update with no data.
    /// </summary>
    internal uint Reset()
    {
        uint result = this.checksum;
        this.mode = Mode.Type; this.bitCount = 0; this.bitBuffer = 0; this.readPos = (this.writePos = 0);
        if (this.check != null) { this.stream.dhjr = (this.checksum = Adler32Checksum.Update(0u, null, 0, 0)); }
        return result;
    }
    /// <summary>
    /// r carries the status in. It comes back unchanged if nothing happens, becomes 0 once any
    /// input byte is read, and is replaced by the state's code on an error or at the end. The loop
    /// works on local copies of the cursors, so SaveState must write them back before every return.
    /// </summary>
    internal int Inflate(int r)
    {
        int t;
        int inPos = this.stream.dhjh;
        int inAvail = this.stream.dhji;
        int bits = this.bitBuffer;
        int bitCnt = this.bitCount;
        int outPos = this.writePos;
        // Counts the bytes that can be written without passing readPos. When the writer is behind
        // the reader, one byte is left as a gap so a full window is not confused with an empty
        // one; otherwise the space runs to the window end. Example: size 100, readPos 40 and
        // outPos 10 give 29.
        int space = (outPos < this.readPos) ? this.readPos - outPos - 1 : this.windowSize - outPos;
        while (true)
        {
            switch (this.mode)
            {
                case Mode.Type:
                    // Each refill loop adds one input byte above the bits already held; when input
                    // is used up, it saves state and returns so the caller can supply more.
                    while (bitCnt < 3)
                    {
                        if (inAvail == 0) { this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r); }
                        r = 0;
                        inAvail--;
                        bits |= (this.stream.dhjg[inPos++] & 255) << bitCnt;
                        bitCnt += 8;
                    }

                    // Bit 0 is the final-block flag, and bits 1 and 2 give the block type.
                    t = bits & 7;
                    this.isLastBlock = t & 1;
                    switch (t >> 1)
                    {
                        case 0:
                            // For a stored block, the 3 header bits are dropped, then the rest of
                            // the partial byte, so the length fields start on a byte boundary.
                            // Example: with 8 bits held, 3 are dropped and then the remaining 5.
                            bits >>= 3;
                            bitCnt -= 3;
                            t = bitCnt & 7;
                            bits >>= t;
                            bitCnt -= t;
                            this.mode = Mode.Lens;
                            break;
                        case 1:
                            int[] fixedLiteralBits = new int[1];
                            int[] fixedDistanceBits = new int[1];
                            int[][] fixedLiteralTable = new int[1][];
                            int[][] fixedDistanceTable = new int[1][];
                            // The fixed tables come back through the one-element arrays, and their
                            // first elements set up codeTree with both table offsets at 0.
                            erf.bbeq(fixedLiteralBits, fixedDistanceBits, fixedLiteralTable, fixedDistanceTable, this.stream);
                            this.codeTree.Initialize(fixedLiteralBits[0], fixedDistanceBits[0], fixedLiteralTable[0], 0, fixedDistanceTable[0], 0);
                            bits >>= 3;
                            bitCnt -= 3;
                            this.mode = Mode.Codes;
                            break;
                        case 2:
                            bits >>= 3;
                            bitCnt -= 3;
                            this.mode = Mode.Table;
                            break;
                        case 3:
                            bits >>= 3;
                            bitCnt -= 3;
                            // Block type 3 is rejected: the state becomes Bad and the status is
                            // -3, with a message taken from StringTable.
                            this.mode = Mode.Bad;
                            this.stream.dhjo = StringTable.GetString(1523547652);
                            r = -3; this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r);
                    }

                    break;

                case Mode.Lens:
                    // This state needs 32 bits: the low 16 are the stored length, and the high 16
                    // must be its ones' complement. Example: length 0x0005 must be paired with
                    // 0xFFFA.
                    while (bitCnt < 32)
                    {
                        if (inAvail == 0) { this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r); }
                        r = 0;
                        inAvail--;
                        bits |= (this.stream.dhjg[inPos++] & 255) << bitCnt;
                        bitCnt += 8;
                    }

                    if ((~bits >> 16 & 65535) != (bits & 65535))
                    {
                        this.mode = Mode.Bad;
                        this.stream.dhjo = StringTable.GetString(1523547903);
                        r = -3; this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r);
                    }

                    this.storedLength = bits & 65535;
                    // The bit count was byte-aligned on entry, so refilling stops at exactly 32
                    // bits, and clearing the buffer drops only the length fields just used.
                    bits = (bitCnt = 0);
                    // A stored block of length zero copies nothing and goes straight to the next
                    // header, or to Dry if it was the final block.
                    this.mode = (this.storedLength != 0) ? Mode.Stored : ((this.isLastBlock != 0) ? Mode.Dry : Mode.Type);
                    break;

                case Mode.Stored:
                    if (inAvail == 0) { this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r); }
                    // When there is no room, writing first wraps to the window start if the reader
                    // has moved off 0; if that fails, the window is flushed to the engine and the
                    // check repeats; if the window is still full, Inflate returns until the caller
                    // drains output.
                    if (space == 0)
                    {
                        if (outPos == this.windowSize && this.readPos != 0)
                        {
                            outPos = 0;
                            space = (outPos < this.readPos) ? this.readPos - outPos - 1 : this.windowSize - outPos;
                        }

                        if (space == 0)
                        {
                            this.writePos = outPos; r = this.Flush(r); outPos = this.writePos;
                            space = (outPos < this.readPos) ? this.readPos - outPos - 1 : this.windowSize - outPos;
                            if (outPos == this.windowSize && this.readPos != 0)
                            {
                                outPos = 0;
                                space = (outPos < this.readPos) ? this.readPos - outPos - 1 : this.windowSize - outPos;
                            }

                            if (space == 0) { this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r); }
                        }
                    }

                    // Copies the largest run that the remaining block length, the available input
                    // and the free window space all allow; the rest of a longer block is copied on
                    // later passes of the loop.
                    r = 0;
                    t = this.storedLength;
                    if (t > inAvail) { t = inAvail; }
                    if (t > space) { t = space; }
                    Array.Copy(this.stream.dhjg, inPos, this.window, outPos, t);
                    inPos += t;
                    inAvail -= t;
                    outPos += t;
                    space -= t;
                    this.storedLength -= t;
                    if (this.storedLength != 0)
                    {
                        break;
                    }

                    this.mode = (this.isLastBlock != 0) ? Mode.Dry : Mode.Type;
                    break;

                case Mode.Table:
                    while (bitCnt < 14)
                    {
                        if (inAvail == 0) { this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r); }
                        r = 0;
                        inAvail--;
                        bits |= (this.stream.dhjg[inPos++] & 255) << bitCnt;
                        bitCnt += 8;
                    }

                    this.blockHeader = t = (bits & 16383);
                    // Counts above 29 are rejected, which limits a block to at most 286
                    // literal/length lengths and 30 distance lengths.
                    if ((t & 31) > 29 || (t >> 5 & 31) > 29)
                    {
                        this.mode = Mode.Bad;
                        this.stream.dhjo = StringTable.GetString(1523547864);
                        r = -3; this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r);
                    }

                    // This is the total number of lengths to decode, at most 258 + 29 + 29 = 316;
                    // an existing array that is large enough is reused, and only the part that
                    // will be filled is cleared.
                    t = 258 + (t & 31) + (t >> 5 & 31);
                    if (this.codeLengths == null || this.codeLengths.Length < t) { this.codeLengths = new int[t]; }
                    else
                    {
                        Array.Clear(this.codeLengths, 0, t);
                    }

                    bits >>= 14;
                    bitCnt -= 14;
                    this.codeIndex = 0;
                    this.mode = Mode.BitTree;
                    break;

                case Mode.BitTree:
                    // Reads 4 plus the top 4-bit count of 3-bit lengths; for example, a count
                    // field of 15 reads all 19.
                    while (this.codeIndex < 4 + (this.blockHeader >> 10))
                    {
                        while (bitCnt < 3)
                        {
                            if (inAvail == 0) { this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r); }
                            r = 0;
                            inAvail--;
                            bits |= (this.stream.dhjg[inPos++] & 255) << bitCnt;
                            bitCnt += 8;
                        }

                        this.codeLengths[CodeLengthOrder[this.codeIndex++]] = bits & 7;
                        bits >>= 3;
                        bitCnt -= 3;
                    }

                    // Codes that the header does not list get length 0.
                    while (this.codeIndex < 19)
                    {
                        this.codeLengths[CodeLengthOrder[this.codeIndex++]] = 0;
                    }

                    // Requests a 7-bit lookup width for the code-length table; bbeo returns the
                    // width in bitLength and the table start in tableOffset, and DistTree reads
                    // both.
                    this.bitLength[0] = 7;
                    t = this.treeBuilder.bbeo(this.codeLengths, this.bitLength, this.tableOffset, this.huffmanTable, this.stream);
                    // Any non-zero result is returned as the status; only -3 also marks the stream
                    // Bad and drops codeLengths.
                    if (t != 0)
                    {
                        r = t;
                        if (r == -3)
                        {
                            this.codeLengths = null;
                            this.mode = Mode.Bad;
                        }

                        this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r);
                    }

                    this.codeIndex = 0;
                    this.mode = Mode.DistTree;
                    break;

                case Mode.DistTree:
                    while (true)
                    {
                        t = this.blockHeader;
                        // The loop stops once every literal/length and distance length has been
                        // filled.
                        if (this.codeIndex >= 258 + (t & 31) + (t >> 5 & 31))
                        {
                            break;
                        }

                        t = this.bitLength[0];
                        // At least the lookup width is gathered before indexing the table; the
                        // matched code's own bit count, read next, may be smaller.
                        while (bitCnt < t)
                        {
                            if (inAvail == 0) { this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r); }
                            r = 0;
                            inAvail--;
                            bits |= (this.stream.dhjg[inPos++] & 255) << bitCnt;
                            bitCnt += 8;
                        }

                        // Each table entry is three ints: slot 1 holds the code's bit count and
                        // slot 2 holds its symbol.
                        t = this.huffmanTable[(this.tableOffset[0] + (bits & BitMasks.masks[t])) * 3 + 1];
                        int code = this.huffmanTable[(this.tableOffset[0] + (bits & BitMasks.masks[t])) * 3 + 2];
                        // Symbols 0 to 15 are lengths themselves; 16 repeats the previous length,
                        // while 17 and 18 write runs of zeros.
                        if (code < 16)
                        {
                            bits >>= t;
                            bitCnt -= t;
                            this.codeLengths[this.codeIndex++] = code;
                        }
                        else
                        {
                            // Symbol 16 takes 2 extra bits and 17 takes 3, both starting from a
                            // count of 3; symbol 18 takes 7 extra bits starting from 11. Example:
                            // symbol 17 with extra bits worth 5 writes 8 zeros.
                            int extraBits = (code == 18) ? 7 : (code - 14);
                            int repeat = (code == 18) ? 11 : 3;
                            while (bitCnt < t + extraBits)
                            {
                                if (inAvail == 0) { this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r); }
                                r = 0;
                                inAvail--;
                                bits |= (this.stream.dhjg[inPos++] & 255) << bitCnt;
                                bitCnt += 8;
                            }

                            bits >>= t;
                            bitCnt -= t;
                            repeat += bits & BitMasks.masks[extraBits];
                            bits >>= extraBits;
                            bitCnt -= extraBits;
                            int index = this.codeIndex;
                            t = this.blockHeader;
                            // Rejects a run that would overflow the lengths array, and a symbol 16
                            // that has no previous length to repeat.
                            if (index + repeat > 258 + (t & 31) + (t >> 5 & 31) || (code == 16 && index < 1))
                            {
                                this.codeLengths = null;
                                this.mode = Mode.Bad;
                                this.stream.dhjo = StringTable.GetString(1523547810);
                                r = -3; this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r);
                            }

                            code = (code == 16) ? this.codeLengths[index - 1] : 0;
                            do
                            {
                                this.codeLengths[index++] = code;
                            }
                            while (--repeat != 0);
                            this.codeIndex = index;
                        }
                    }

                    // tableOffset is reset before the main tables are built, and lookups start at
                    // 9 bits for literals and 6 bits for distances.
                    this.tableOffset[0] = -1;
                    int[] literalBits = new int[]
                    {
                        9
                    };
                    int[] distanceBits = new int[]
                    {
                        6
                    };
                    int[] literalTable = new int[1];
                    int[] distanceTable = new int[1];
                    t = this.blockHeader;
                    // Both tables are built from the one codeLengths array: the first 257 +
                    // low-5-bit count entries are literal/length lengths, and the next 1 +
                    // middle-5-bit count entries are distance lengths.
                    t = this.treeBuilder.bbep(257 + (t & 31), 1 + (t >> 5 & 31), this.codeLengths, literalBits, distanceBits, literalTable, distanceTable, this.huffmanTable, this.stream);
                    if (t != 0)
                    {
                        if (t == -3)
                        {
                            this.codeLengths = null;
                            this.mode = Mode.Bad;
                        }

                        r = t;
                        this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r);
                    }

                    // Both tables live inside huffmanTable, and the start indices returned tell
                    // codeTree where each one begins.
                    this.codeTree.Initialize(literalBits[0], distanceBits[0], this.huffmanTable, literalTable[0], this.huffmanTable, distanceTable[0]);
                    this.mode = Mode.Codes;
                    break;

                case Mode.Codes:
                    // codeTree.Process works from the saved fields, so state must be saved first;
                    // it returns 1 when it finishes the block, and any other value is passed back
                    // to the caller.
                    this.SaveState(bits, bitCnt, inPos, inAvail, outPos); r = this.codeTree.Process(this, r);
                    if (r != 1)
                    {
                        return this.Flush(r);
                    }

                    r = 0;
                    // The locals are reloaded because Process has moved the engine's input
                    // cursors, the bit buffer and writePos.
                    inPos = this.stream.dhjh;
                    inAvail = this.stream.dhji;
                    bits = this.bitBuffer;
                    bitCnt = this.bitCount;
                    outPos = this.writePos;
                    space = (outPos < this.readPos) ? this.readPos - outPos - 1 : this.windowSize - outPos;
                    this.mode = (this.isLastBlock != 0) ? Mode.Dry : Mode.Type;
                    break;

                case Mode.Dry:
                    // Flushing repeats until all window output has reached the engine; the stream
                    // becomes Done only when readPos meets writePos.
                    this.writePos = outPos; r = this.Flush(r); outPos = this.writePos;
                    space = (outPos < this.readPos) ? this.readPos - outPos - 1 : this.windowSize - outPos;
                    if (this.readPos != this.writePos)
                    {
                        this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r);
                    }

                    this.mode = Mode.Done;
                    break;

                case Mode.Done:
                    // Later calls in this state keep returning 1.
                    r = 1; this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r);

                case Mode.Bad:
                    r = -3; this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r);

                default:
                    // Any mode that no case handles returns -2.
                    r = -2; this.SaveState(bits, bitCnt, inPos, inAvail, outPos); return this.Flush(r);
            }
        }
    }
    /// <summary>
    /// dhjj grows by the bytes read since the last save, calculated from the old dhjh, so it must
    /// be updated before dhjh is moved forward.
    /// </summary>
    private void SaveState(int bits, int bitCnt, int inPos, int inAvail, int outPos)
    {
        this.bitBuffer = bits; this.bitCount = bitCnt; this.stream.dhji = inAvail; this.stream.dhjj += inPos - this.stream.dhjh; this.stream.dhjh = inPos; this.writePos = outPos;
    }
    /// <summary>
    /// Resets the state and drops the references to the window and the Huffman table.
    /// </summary>
    internal void Release()
    {
        this.Reset();
        this.window = null;
        this.huffmanTable = null;
    }
    /// <summary>
    /// Copies length bytes to the start of the window and marks them as both written and flushed,
    /// so Flush emits none of them; Array.Copy throws if length is larger than the window.
    /// </summary>
    internal void SetInput(byte[] data, int offset, int length)
    {
        Array.Copy(data, offset, this.window, 0, length);
        this.readPos = (this.writePos = length);
    }
    internal int IsDone()
    {
        // Returns 1 only while the decoder waits in Lens, the byte-aligned point right after a
        // stored-block header; every other state gives 0.
        return (this.mode != Mode.Lens) ? 0 : 1;
    }
    /// <summary>
    /// Copies pending window bytes into the engine's output buffer dhjk starting at dhjl. A wrapped
    /// region takes two passes, first up to the window end and then from 0 to writePos. Example:
    /// size 100, readPos 90 and writePos 10 copy 10 bytes and then 10 more.
    /// </summary>
    internal int Flush(int r)
    {
        for (int pass = 0; pass < 2; pass++)
        {
            int count;
            if (pass == 0)
            {
                count = ((this.readPos <= this.writePos) ? this.writePos : this.windowSize) - this.readPos;
            }
            else
            {
                count = this.writePos - this.readPos;
            }

            if (count == 0)
            {
                return r;
            }

            // The copy is limited by the output room that dhjm reports, so part of the pending
            // output may stay in the window.
            if (count > this.stream.dhjm)
            {
                count = this.stream.dhjm;
            }

            // A status of -5 is cleared to 0 whenever bytes are copied, because the call has made
            // progress.
            if (count != 0 && r == -5)
            {
                r = 0;
            }

            this.stream.dhjm -= count;
            this.stream.dhjn += count;
            if (this.check != null)
            {
                this.stream.dhjr = (this.checksum = Adler32Checksum.Update(this.checksum, this.window, this.readPos, count));
            }

            Array.Copy(this.window, this.readPos, this.stream.dhjk, this.stream.dhjl, count);
            this.stream.dhjl += count;
            this.readPos += count;
            // Only a first pass that reached the window end wraps to 0 and continues; in every
            // other case pass++ ends the loop after one copy.
            if (this.readPos == this.windowSize && pass == 0)
            {
                this.readPos = 0;
                if (this.writePos == this.windowSize)
                {
                    this.writePos = 0;
                }
            }
            else
            {
                pass++;
            }
        }

        return r;
    }
}
