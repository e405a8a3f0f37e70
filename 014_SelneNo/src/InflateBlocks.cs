/*
 * Decodes the block layer of a DEFLATE stream. It also holds a tag-based node filter, a binary
 * writer that picks a per-type write delegate, and a pie shape that draws itself. InflateBlocks
 * pulls bits from a BitInput, reads each block header, and copies stored data or builds Huffman
 * tables for the block. It hands compressed data to an InflateDecoder and stages every output byte
 * in a circular window. Flush then moves those bytes to the stream's output and updates an
 * Adler-32 checksum. Inflate is a resumable state machine: when input or output runs out it saves
 * its position in fields, and the next call continues from that state.
 */
using System.Linq;
using System;
using System.IO;
using SelneNo;
using SelneNo.Extensions;

/// <summary>
/// Block-level inflater. One instance owns the sliding window, the bit accumulator and the current
/// state, and keeps all of them between calls so that a block can be decoded across any number of
/// input and output buffers.
/// </summary>
internal sealed class InflateBlocks
{
    /// <summary>
    /// Entry n has the low n bits set, so buffer &amp; InflateMask[n] takes the next n bits. For
    /// example, InflateMask[3] is 7 and InflateMask[7] is 127.
    /// </summary>
    private static readonly int[] InflateMask = { 0, 1, 3, 7, 15, 31, 63, 127, 255, 511, 1023, 2047, 4095, 8191, 16383, 32767, 65535 };

    // Tables for decoding binary data

    // order of the bit length code lengths
    internal readonly static int[] BorderOrder =
      {
      16, 17, 18, 0, 8, 7, 9, 6, 10, 5,
      11, 4, 12, 3, 13, 2, 14, 1, 15
    };

    #region states

    /// <summary>
    /// The switch in Inflate uses the literal values 0 to 9 as case labels, because static readonly
    /// fields are not compile-time constants. Renumbering these states would therefore
    /// desynchronise them from the switch.
    /// </summary>
    private static readonly int BLOCKS = 0; // Get block type
    private static readonly int LENS = 1; // Get block specific info, "stored" mode only
    private static readonly int STORED = 2; // Processing stored blocks
    private static readonly int TABLE = 3; // Get table lengths
    private static readonly int BTREE = 4; // Get bit lengths tree for a dynamic block
    private static readonly int DTREE = 5; // Get length, distance trees for a dynamic block

    // CODES mode
    // Processing huffman block
    private static readonly int CODES = 6;
    // done (all input consumed, but waiting for writes to complete)
    private static readonly int DRY = 7;
    private static readonly int DONE = 8; // We're done
    private static readonly int BAD = 9; // Got an error--stay here

    #endregion

    /// <summary>
    /// Status codes returned by Inflate and Flush. Z_BUF_ERROR is never produced here: it only
    /// arrives as the caller's result and is turned into Z_OK by Flush once bytes actually move.
    /// </summary>
    private static readonly int Z_OK = 0;
    private static readonly int Z_STREAM_END = 1;
    private static readonly int Z_STREAM_ERROR = -2;
    private static readonly int Z_DATA_ERROR = -3;
    private static readonly int Z_BUF_ERROR = -5;

    /// <summary>
    /// Current state, one of the values above. It persists between calls, so a call that ran out of
    /// input resumes in the same state.
    /// </summary>
    internal int mode;

    /// <summary>
    /// Bytes of the current stored block still to be copied. It is set from the block's length
    /// field and counted down in the STORED state.
    /// </summary>
    internal int pendingCopy;

    /// <summary>
    /// Raw 14-bit dynamic block header. Bits 0-4 give literal/length codes minus 257, bits 5-9 give
    /// distance codes minus 1, and bits 10-13 give code-length codes minus 4.
    /// </summary>
    internal int tableCounts;

    /// <summary>
    /// Next position to fill. In BTREE it indexes BorderOrder; in DTREE it indexes codeLengths.
    /// </summary>
    internal int codeIndex;

    /// <summary>
    /// Code lengths for the current dynamic block: first the 19 code-length code lengths, then the
    /// literal/length and distance lengths. It is set to null after a data error, so the next TABLE
    /// state reallocates it.
    /// </summary>
    internal int[] codeLengths;

    /// <summary>
    /// 1 when the current block header had its final-block bit set. This decides whether finishing
    /// the block leads to DRY or back to BLOCKS.
    /// </summary>
    internal int lastBlock;

    internal BitInput zStream;

    /// <summary>
    /// Number of valid bits in bitBuffer. Bits are appended above the existing ones and consumed
    /// from the low end.
    /// </summary>
    internal int bitCount;

    internal int bitBuffer;

    /// <summary>
    /// Table storage that is allocated once and reused for every dynamic block. Both the
    /// code-length table and the literal/length and distance tables are built into it, three ints
    /// per entry.
    /// </summary>
    internal int[] workArea;

    /// <summary>
    /// Circular output window. Bytes between windowRead and windowWrite are decoded but not yet
    /// flushed. windowWrite is kept one short of windowRead when behind it, so read == write always
    /// means the window is empty.
    /// </summary>
    internal byte[] window;
    internal int windowSize;
    internal int windowRead;
    internal int windowWrite;
    /// <summary>
    /// Only compared with null. When set, every flushed byte is fed into checksum, and the checksum
    /// is mirrored to the stream's Adler property.
    /// </summary>
    internal object checkObject;
    internal long checksum;
    /// <summary>
    /// One-element arrays so that the tree builder can write back the lookup bit count and the
    /// table root index. Both are read back after InflateTreesBits returns.
    /// </summary>
    internal int[] literalBits = new int[1];
    internal int[] tableOffset = new int[1];

    /// <summary>
    /// Decoder for Huffman-coded block data. It is reinitialised with fresh tables for every fixed
    /// or dynamic block and runs in the CODES state.
    /// </summary>
    internal InflateDecoder codes = new InflateDecoder();

    internal HuffmanTreeBuilder trees = new HuffmanTreeBuilder();

    /// <summary>
    /// The size argument fixes the window capacity. Reset must run last because it uses checkObject
    /// to decide whether to initialise the checksum.
    /// </summary>
    internal InflateBlocks(BitInput stream, object check, int size)
    {
        this.zStream = stream;
        this.workArea = new int[4320];
        this.window = new byte[size];
        this.windowSize = size;
        this.checkObject = check;
        this.mode = BLOCKS; // initial state
        this.Reset();
    }

    /// <summary>
    /// If an array is supplied, the checksum accumulated so far is written to it before the state
    /// is cleared. This lets a caller read the old value and restart in one call. Any pending
    /// window bytes are discarded.
    /// </summary>
    internal void Reset(long[] checksumOut = null)
    {
        if (checksumOut != null) checksumOut[0] = this.checksum;
        this.mode = BLOCKS; // initial state
        this.bitCount = 0; // input bit count
        this.bitBuffer = 0; // input bit buffer
        this.windowRead = 0;
        this.windowWrite = 0;

        // Restarts the running checksum from its initial value and publishes it on the stream.
        if (this.checkObject != null)
            this.zStream.Adler = this.checksum = Adler32.UpdateChecksum(0L, (ByteBuffer2)null, 0, 0);
    }

    /// <summary>
    /// Runs the state machine until it must stop for lack of input, lack of window space, an error,
    /// or the end of the final block. The incoming result is returned unchanged if no input byte is
    /// consumed, because every input read overwrites it with Z_OK. Every exit writes the local
    /// cursors back to the fields and the stream, then returns Flush's status.
    /// </summary>
    internal int Inflate(int result)
    {
        int value = 0;

        int buffer;

        int count;

        int inputIndex;

        int available;

        int writeIndex;

        int space;

        // retain locals to avoid pointer indirection
        inputIndex = this.zStream.GetNextInIndex();

        available = this.zStream.GetAvailableIn();

        buffer = this.bitBuffer;
        count = this.bitCount;

        writeIndex = this.windowWrite;

        // Free bytes that can be written contiguously. With windowSize 32768 and windowRead 100:
        // if writeIndex is 50, space is 100 - 50 - 1 = 49; if writeIndex is 200, space is 32768 -
        // 200 = 32568, up to the end of the buffer.
        space = writeIndex < this.windowRead ? this.windowRead - writeIndex - 1 : this.windowSize - writeIndex;

        do
        {
            switch (this.mode)
            {
                // BLOCKS: needs 3 header bits. Bit 0 is the final-block flag and bits 1-2 are the
                // block type.
                case 0:
                    while (count < 3)
                    {
                        if (available != 0)
                        {
                            result = Z_OK;
                        }
                        else
                        {
                            this.bitBuffer = buffer;
                            this.bitCount = count;

                            this.zStream.SetAvailableIn(available);

                            // Adds only the bytes consumed since the stream index was last
                            // synchronised, then moves the index. A later synchronisation
                            // therefore cannot count the same bytes twice.
                            this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                            this.zStream.SetNextInIndex(inputIndex);

                            this.windowWrite = writeIndex;
                            return this.Flush(result);
                        }
                        available--;
                        buffer |= ((this.zStream.GetInput()[inputIndex++] & 0xff) << count);
                        count += 8;
                    }

                    value = buffer & 7;
                    this.lastBlock = value & 1;

                    switch (BitMath4.URShift(value, 1))
                    {
                        // Stored block: drop the 3 header bits, then drop count & 7 more bits so
                        // that the buffer is aligned to a byte boundary before the length fields.
                        // For example, with 10 bits, 7 remain after the header and all 7 are
                        // discarded.
                        case 0:  // stored

                            buffer = BitMath4.URShift(buffer, (3));
                            count -= 3;
                            value = count & 7;
                            buffer = BitMath4.URShift(buffer, (value));
                            count -= value;

                            this.mode = LENS;
                            break;

                        case 1:  // fixed
                            {
                                // Single-element arrays receive the fixed tables' lookup bit
                                // counts and table arrays from InflateTreesFixed. The decoder is
                                // then started at offset 0 of each table.
                                int[] bl = new int[1];
                                int[] bd = new int[1];
                                int[][] tlf = new int[1][];
                                int[][] tdf = new int[1][];

                                HuffmanTreeBuilder.InflateTreesFixed(bl, bd, tlf, tdf, this.zStream);

                                this.codes.Initialize(bl[0], bd[0], tlf[0], 0, tdf[0], 0);

                                buffer = BitMath4.URShift(buffer, (3));
                                count -= 3;

                                this.mode = CODES;
                                break;
                            }
                        case 2:  // dynamic

                            buffer = BitMath4.URShift(buffer, (3));
                            count -= 3;

                            this.mode = TABLE;
                            break;

                        // Block type 3 is not valid. The machine enters BAD, so every later call
                        // returns Z_DATA_ERROR.
                        case 3:  // illegal

                            buffer = BitMath4.URShift(buffer, (3));
                            count -= 3;
                            this.mode = BAD;
                            this.zStream.SetMessage(StringDecoder.DecodeString(313137744));
                            result = Z_DATA_ERROR;

                            this.bitBuffer = buffer;
                            this.bitCount = count;

                            this.zStream.SetAvailableIn(available);

                            this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                            this.zStream.SetNextInIndex(inputIndex);

                            this.windowWrite = writeIndex;
                            return this.Flush(result);

                    }

                    break;

                // LENS: reads the 32 bits holding the stored length and its one's complement.
                case 1:
                    while (count < 32)
                    {
                        if (available != 0)
                        {
                            result = Z_OK;
                        }
                        else
                        {
                            this.bitBuffer = buffer;
                            this.bitCount = count;

                            this.zStream.SetAvailableIn(available);

                            this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                            this.zStream.SetNextInIndex(inputIndex);

                            this.windowWrite = writeIndex;
                            return this.Flush(result);
                        }
                        available--;
                        buffer |= ((this.zStream.GetInput()[inputIndex++] & 0xff) << count);
                        count += 8;
                    }

                    // The high 16 bits must be the bitwise complement of the low 16 bits. For
                    // example, length 0x0005 must be followed by 0xFFFA.
                    if ((BitMath4.URShift(~buffer, 16) & 0xffff) != (buffer & 0xffff))
                    {
                        this.mode = BAD;
                        this.zStream.SetMessage(StringDecoder.DecodeString(313137785));
                        result = Z_DATA_ERROR;
                        this.bitBuffer = buffer;
                        this.bitCount = count;
                        this.zStream.SetAvailableIn(available);

                        this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                        this.zStream.SetNextInIndex(inputIndex);

                        this.windowWrite = writeIndex;
                        return this.Flush(result);
                    }
                    this.pendingCopy = buffer & 0xffff;
                    // The bit buffer is emptied because the stored bytes that follow are copied
                    // straight from the input, not through the bit buffer.
                    buffer = count = 0;

                    // A zero-length stored block ends immediately, going to DRY if it was the last
                    // block and to BLOCKS otherwise.
                    this.mode = this.pendingCopy != 0 ? STORED : (this.lastBlock != 0 ? DRY : BLOCKS);
                    break;

                // STORED: copies raw bytes from input into the window. Each pass copies as much as
                // input, window space and the remaining length allow.
                case 2:
                    if (available == 0)
                    {
                        this.bitBuffer = buffer;
                        this.bitCount = count;
                        this.zStream.SetAvailableIn(available);
                        this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                        this.zStream.SetNextInIndex(inputIndex);
                        this.windowWrite = writeIndex;
                        return this.Flush(result);
                    }

                    // When the contiguous space is used up, the write position wraps to the start
                    // only if the reader has moved off 0. Wrapping while windowRead is 0 would
                    // make write equal read and look like an empty window.
                    if (space == 0)
                    {
                        if (writeIndex == this.windowSize && this.windowRead != 0)
                        {
                            writeIndex = 0;
                            space = writeIndex < this.windowRead ? this.windowRead - writeIndex - 1 : this.windowSize - writeIndex;
                        }
                        if (space == 0)
                        {
                            // Still full: flush to the caller's output to free space, then
                            // recompute space and try the wrap again. If the output buffer takes
                            // nothing, the call returns and the copy resumes later.
                            this.windowWrite = writeIndex;
                            result = this.Flush(result);
                            writeIndex = this.windowWrite;
                            space = writeIndex < this.windowRead ? this.windowRead - writeIndex - 1 : this.windowSize - writeIndex;
                            if (writeIndex == this.windowSize && this.windowRead != 0)
                            {
                                writeIndex = 0;
                                space = writeIndex < this.windowRead ? this.windowRead - writeIndex - 1 : this.windowSize - writeIndex;
                            }
                            if (space == 0)
                            {
                                this.bitBuffer = buffer;
                                this.bitCount = count;
                                this.zStream.SetAvailableIn(available);
                                this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                                this.zStream.SetNextInIndex(inputIndex);
                                this.windowWrite = writeIndex;
                                return this.Flush(result);
                            }
                        }
                    }

                    result = Z_OK;

                    value = this.pendingCopy;

                    // Copies min(pendingCopy, available, space) bytes. For example, with 1000
                    // pending, 300 input and 5000 space, it copies 300 and stays in STORED.
                    if (value > available) value = available;
                    if (value > space) value = space;
                    byte[] data = new byte[value];

                    // The bytes are read through the input's Position and Read rather than by
                    // indexing, into a temporary array that is then placed at writeIndex.
                    this.zStream.GetInput().Position = inputIndex;
                    this.zStream.GetInput().Read(data, 0, value);
                    Array.Copy(data, 0, this.window, writeIndex, value);

                    inputIndex += value;
                    available -= value;

                    writeIndex += value;
                    space -= value;

                    if ((this.pendingCopy -= value) != 0)
                        break;

                    this.mode = this.lastBlock != 0 ? DRY : BLOCKS;
                    break;

                // TABLE: reads the 14-bit dynamic header. More than 29 in either 5-bit count is
                // rejected, so there are at most 286 literal/length codes and 30 distance codes.
                case 3:
                    while (count < 14)
                    {
                        if (available != 0)
                        {
                            result = Z_OK;
                        }
                        else
                        {
                            this.bitBuffer = buffer;
                            this.bitCount = count;
                            this.zStream.SetAvailableIn(available);
                            this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                            this.zStream.SetNextInIndex(inputIndex);
                            this.windowWrite = writeIndex;
                            return this.Flush(result);
                        }

                        available--;
                        buffer |= ((this.zStream.GetInput()[inputIndex++] & 0xff) << count);
                        count += 8;
                    }

                    this.tableCounts = value = (buffer & (0x3fff));

                    if (((value & 0x1f) > 29) || (((value >> 5) & 0x1f) > 29))
                    {
                        this.mode = BAD;
                        this.zStream.SetMessage(StringDecoder.DecodeString(313137684));
                        result = Z_DATA_ERROR;
                        this.bitBuffer = buffer;
                        this.bitCount = count;
                        this.zStream.SetAvailableIn(available);

                        this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                        this.zStream.SetNextInIndex(inputIndex);

                        this.windowWrite = writeIndex;
                        return this.Flush(result);
                    }

                    // Total literal/length plus distance lengths: 257 + HLIT + 1 + HDIST. For
                    // example, HLIT 29 and HDIST 29 give 316 entries.
                    value = 258 + (value & 0x1f) + ((value >> 5) & 0x1f);
                    // The array is reused when it is large enough, but must be zeroed, because the
                    // BTREE state only writes some slots and the builder reads all 19 code-length
                    // slots.
                    if (this.codeLengths == null || this.codeLengths.Length < value)
                    {
                        this.codeLengths = new int[value];
                    }
                    else
                    {
                        for (int i = 0; i < value; i++)
                        {
                            this.codeLengths[i] = 0;
                        }
                    }

                    buffer = BitMath4.URShift(buffer, (14));
                    count -= 14;

                    this.codeIndex = 0;
                    this.mode = BTREE;
                    // C# forbids falling through between cases, so goto case moves on to the next
                    // state without another pass of the outer loop.
                    goto case 4;

                // BTREE: reads 4 + HCLEN 3-bit code lengths in BorderOrder sequence. For example,
                // HCLEN 15 reads all 19, and HCLEN 0 reads 4 and leaves 15 as zero.
                case 4:

                    while (this.codeIndex < 4 + BitMath4.URShift(this.tableCounts, 10))
                    {
                        while (count < 3)
                        {
                            if (available != 0)
                            {
                                result = Z_OK;
                            }
                            else
                            {
                                this.bitBuffer = buffer;
                                this.bitCount = count;

                                this.zStream.SetAvailableIn(available);

                                this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                                this.zStream.SetNextInIndex(inputIndex);

                                this.windowWrite = writeIndex;
                                return this.Flush(result);
                            }
                            available--;
                            buffer |= ((this.zStream.GetInput()[inputIndex++] & 0xff) << count);
                            count += 8;
                        }

                        this.codeLengths[BorderOrder[this.codeIndex++]] = buffer & 7;

                        buffer = BitMath4.URShift(buffer, (3));
                        count -= 3;
                    }

                    while (this.codeIndex < 19)
                    {
                        this.codeLengths[BorderOrder[this.codeIndex++]] = 0;
                    }

                    // Requested lookup width for the code-length table. The builder fills
                    // literalBits and tableOffset, which the DTREE state then uses to index
                    // workArea.
                    this.literalBits[0] = 7;

                    value = this.trees.InflateTreesBits(this.codeLengths, this.literalBits, this.tableOffset, this.workArea, this.zStream);

                    // A data error discards codeLengths and enters BAD. Any other nonzero status
                    // is returned without changing state, so the same BTREE step runs again on the
                    // next call.
                    if (value != 0)
                    {
                        result = value;
                        if (result == Z_DATA_ERROR)
                        {
                            this.codeLengths = null;
                            this.mode = BAD;
                        }
                        this.bitBuffer = buffer;
                        this.bitCount = count;

                        this.zStream.SetAvailableIn(available);

                        this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                        this.zStream.SetNextInIndex(inputIndex);

                        this.windowWrite = writeIndex;
                        return this.Flush(result);
                    }

                    this.codeIndex = 0;
                    this.mode = DTREE;
                    goto case 5;

                // DTREE: decodes literal/length and distance code lengths with the code-length
                // table until codeIndex reaches 258 + HLIT + HDIST.
                case 5:

                    while (true)
                    {
                        value = this.tableCounts;
                        if (this.codeIndex >= 258 + (value & 0x1f) + ((value >> 5) & 0x1f))
                        {
                            break;
                        }

                        value = this.literalBits[0];

                        while (count < value)
                        {
                            if (available != 0)
                            {
                                result = Z_OK;
                            }
                            else
                            {
                                this.bitBuffer = buffer;
                                this.bitCount = count;

                                this.zStream.SetAvailableIn(available);

                                this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                                this.zStream.SetNextInIndex(inputIndex);

                                this.windowWrite = writeIndex;
                                return this.Flush(result);
                            }
                            available--;
                            buffer |= ((this.zStream.GetInput()[inputIndex++] & 0xff) << count);
                            count += 8;
                        }

                        // Each table entry spans three ints: offset +1 holds the code's bit length
                        // and offset +2 its decoded symbol. The index is the root offset plus the
                        // next literalBits bits of input.
                        value = this.workArea[
                          (this.tableOffset[0] + (buffer & InflateMask[value])) * 3 + 1];

                        int code = this.workArea[
                          (this.tableOffset[0] + (buffer & InflateMask[value])) * 3 + 2];

                        // Symbols 0-15 are literal code lengths and consume only the code's own
                        // bits.
                        if (code < 16)
                        {
                            buffer = BitMath4.URShift(buffer, (value));
                            count -= value;
                            this.codeLengths[this.codeIndex++] = code;
                        }
                        else
                        {
                            // code == 16..18
                            int extra = code == 18 ? 7 : code - 14;

                            int repeat;
                            repeat = code == 18 ? 11 : 3;

                            // The code and its extra bits must both be in the buffer before any
                            // are consumed, so that a return for more input leaves the symbol
                            // undecoded for the next call.
                            while (count < (value + extra))
                            {
                                if (available != 0)
                                {
                                    result = Z_OK;
                                }
                                else
                                {
                                    this.bitBuffer = buffer;
                                    this.bitCount = count;

                                    this.zStream.SetAvailableIn(available);

                                    this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                                    this.zStream.SetNextInIndex(inputIndex);

                                    this.windowWrite = writeIndex;
                                    return this.Flush(result);
                                }
                                available--;
                                buffer |= ((this.zStream.GetInput()[inputIndex++] & 0xff) << count);
                                count += 8;
                            }
                            buffer = BitMath4.URShift(buffer, (value));
                            count -= value;

                            repeat += (buffer & InflateMask[extra]);
                            buffer = BitMath4.URShift(buffer, (extra));
                            count -= extra;

                            extra = this.codeIndex;
                            value = this.tableCounts;
                            // Rejects a run that would overrun the expected total, and a
                            // repeat-previous code with no previous length to copy.
                            if (extra + repeat > (258 + (value & 0x1f) + ((value >> 5) & 0x1f)) || (code == 16 && extra < 1))
                            {
                                this.codeLengths = null;
                                this.mode = BAD;
                                this.zStream.SetMessage(StringDecoder.DecodeString(313138634));
                                result = Z_DATA_ERROR;

                                this.bitBuffer = buffer;
                                this.bitCount = count;

                                this.zStream.SetAvailableIn(available);

                                this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                                this.zStream.SetNextInIndex(inputIndex);

                                this.windowWrite = writeIndex;
                                return this.Flush(result);
                            }

                            // The value written is the previous length for symbol 16 and 0 for 17
                            // or 18. The do-while is safe because repeat is at least 3.
                            code = code == 16 ? this.codeLengths[extra - 1] : 0;
                            do
                            {
                                this.codeLengths[extra++] = code;
                            } while ((--repeat) != 0);
                            this.codeIndex = extra;
                        }
                    }

                    this.tableOffset[0] = -1;
                    // Requested lookup widths: 9 bits for the literal/length table and 6 for the
                    // distance table. They are passed as arrays so the builder can return the
                    // widths used, and tl and td receive each table's root offset in workArea.
                    int[] tls = new int[] { 9 };
                    int[] tds = new int[] { 6 };
                    int[] tl = new int[1];
                    int[] td = new int[1];

                    value = this.tableCounts;
                    // The first 257 + HLIT entries of codeLengths are literal/length lengths, and
                    // the next 1 + HDIST are distance lengths.
                    value = this.trees.InflateTreesDynamic(257 + (value & 0x1f), 1 + ((value >> 5) & 0x1f), this.codeLengths, tls, tds, tl, td, this.workArea, this.zStream);

                    if (value != Z_OK)
                    {
                        if (value == Z_DATA_ERROR)
                        {
                            this.codeLengths = null;
                            this.mode = BAD;
                        }
                        result = value;

                        this.bitBuffer = buffer;
                        this.bitCount = count;

                        this.zStream.SetAvailableIn(available);

                        this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                        this.zStream.SetNextInIndex(inputIndex);

                        this.windowWrite = writeIndex;
                        return this.Flush(result);
                    }

                    // Both decode tables live in workArea, distinguished only by their start
                    // offsets tl[0] and td[0].
                    this.codes.Initialize(tls[0], tds[0], this.workArea, tl[0], this.workArea, td[0]);

                    this.mode = CODES;
                    goto case 6;

                // CODES: the fields are brought up to date first, because the decoder reads and
                // advances the shared bit, input and window state through this instance.
                case 6:

                    this.bitBuffer = buffer;
                    this.bitCount = count;

                    this.zStream.SetAvailableIn(available);

                    this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                    this.zStream.SetNextInIndex(inputIndex);
                    this.windowWrite = writeIndex;

                    // Any status other than Z_STREAM_END, meaning the block is not finished, is
                    // returned after a flush and the machine stays in CODES. On the end of the
                    // block, the locals are reloaded from the state the decoder left.
                    if ((result = this.codes.Inflate(this, result)) != Z_STREAM_END)
                    {
                        return (this.Flush(result));
                    }
                    result = Z_OK;

                    inputIndex = this.zStream.GetNextInIndex();
                    available = this.zStream.GetAvailableIn();
                    buffer = this.bitBuffer;
                    count = this.bitCount;
                    writeIndex = this.windowWrite;

                    space = writeIndex < this.windowRead ? this.windowRead - writeIndex - 1 : this.windowSize - writeIndex;

                    if (this.lastBlock == 0)
                    {
                        this.mode = BLOCKS;
                        break;
                    }

                    this.mode = DRY;
                    goto case 7;

                // DRY: all blocks are decoded. The machine stays here, flushing on each call,
                // until the window is drained, meaning windowRead equals windowWrite.
                case 7:
                    this.windowWrite = writeIndex;
                    result = this.Flush(result);
                    writeIndex = this.windowWrite;

                    if (this.windowRead != this.windowWrite)
                    {
                        this.bitBuffer = buffer;
                        this.bitCount = count;
                        this.zStream.SetAvailableIn(available);

                        this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                        this.zStream.SetNextInIndex(inputIndex);

                        this.windowWrite = writeIndex;
                        return this.Flush(result);
                    }
                    this.mode = DONE;
                    goto case 8;

                // DONE: reports Z_STREAM_END on this and every later call.
                case 8:

                    result = Z_STREAM_END;
                    this.bitBuffer = buffer;
                    this.bitCount = count;
                    this.zStream.SetAvailableIn(available);

                    this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                    this.zStream.SetNextInIndex(inputIndex);

                    this.windowWrite = writeIndex;
                    return (this.Flush(result));

                // BAD: every call after a data error reports Z_DATA_ERROR without reading further.
                case 9:

                    result = Z_DATA_ERROR;
                    this.bitBuffer = buffer;
                    this.bitCount = count;

                    this.zStream.SetAvailableIn(available);

                    this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                    this.zStream.SetNextInIndex(inputIndex);

                    this.windowWrite = writeIndex;
                    return (this.Flush(result));

                default:
                    result = Z_STREAM_ERROR;

                    this.bitBuffer = buffer;
                    this.bitCount = count;

                    this.zStream.SetAvailableIn(available);

                    this.zStream.SetTotalIn(this.zStream.GetTotalIn() + (inputIndex - this.zStream.GetNextInIndex()));
                    this.zStream.SetNextInIndex(inputIndex);

                    this.windowWrite = writeIndex;
                    return (this.Flush(result));
            }
        } while (true);
    }

    /// <summary>
    /// Drops the window and table storage. Inflate must not be called afterwards.
    /// </summary>
    internal void Free()
    {
        this.Reset();
        this.window = null;
        this.workArea = null;
    }

    /// <summary>
    /// Copies length bytes into the start of the window and sets read and write to length. The
    /// bytes then serve as history for back references but are not flushed as output. length must
    /// not exceed windowSize.
    /// </summary>
    internal void LoadWindow(byte[] source, int start, int length)
    {
        Array.Copy(source, start, this.window, 0, length);
        this.windowRead = this.windowWrite = length;
    }

    /// <summary>
    /// Returns 1 only when the machine is waiting for a stored block's length fields, and 0 in
    /// every other state.
    /// </summary>
    internal int IsFinished()
    {
        return this.mode == LENS ? 1 : 0;
    }

    // copy as much as possible from the sliding window to the output area
    internal int Flush(int result)
    {
        // Copies in up to two runs. The first runs from windowRead to windowWrite, or to the
        // window end if the writer has wrapped behind the reader. The second runs from the window
        // start to windowWrite.
        int outIndex = this.zStream.GetNextOutIndex();
        int readIndex = this.windowRead;
        int length = (readIndex <= this.windowWrite ? this.windowWrite : this.windowSize) - readIndex;
        if (length > this.zStream.GetAvailableOut())
            length = this.zStream.GetAvailableOut();

        // A caller's Z_BUF_ERROR becomes Z_OK as soon as any byte is delivered.
        if (length != 0 && result == Z_BUF_ERROR)
        {
            result = Z_OK;
        }

        this.zStream.SetAvailableOut(this.zStream.GetAvailableOut() - length);
        this.zStream.SetTotalOut(this.zStream.GetTotalOut() + length);
        // The checksum is updated over exactly the bytes delivered, before they are copied out.
        if (this.checkObject != null)
        {
            this.zStream.Adler = this.checksum = Adler32.UpdateChecksum(this.checksum, this.window, readIndex, length);
        }
        Array.Copy(this.window, readIndex, this.zStream.GetOutput(), outIndex, length);

        outIndex += length;
        readIndex += length;

        // The reader reached the window end, so it wraps to 0. For example, with windowSize 100,
        // read 90, write 20 and 50 output bytes free, the first run copies 10, the second copies
        // 20, and windowRead ends at 20.
        if (readIndex == this.windowSize)
        {
            readIndex = 0;

            // If the writer also stopped at the end, the window is empty, so both positions
            // restart at 0 and the second run copies nothing.
            if (this.windowWrite == this.windowSize)
            {
                this.windowWrite = 0;
            }

            length = this.windowWrite - readIndex;
            if (length > this.zStream.GetAvailableOut())
                length = this.zStream.GetAvailableOut();
            if (length != 0 && result == Z_BUF_ERROR)
            {
                result = Z_OK;
            }

            this.zStream.SetAvailableOut(this.zStream.GetAvailableOut() - length);
            this.zStream.SetTotalOut(this.zStream.GetTotalOut() + length);
            if (this.checkObject != null)
            {
                this.zStream.Adler = this.checksum = Adler32.UpdateChecksum(this.checksum, this.window, readIndex, length);
            }
            Array.Copy(this.window, readIndex, this.zStream.GetOutput(), outIndex, length);

            outIndex += length;
            readIndex += length;
        }

        this.zStream.SetNextOutIndex(outIndex);
        this.windowRead = readIndex;

        return result;
    }
}

/// <summary>
/// Abstract test for whether a tree node is excluded. The only implementation matches the node's
/// name against a fixed list of integer tags.
/// </summary>
internal abstract class ValueFilter2
{
    /// <summary>
    /// Determines whether the specified node is listed.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns>
    ///   <c>true</c> if the specified node is listed; otherwise, <c>false</c>.
    /// </returns>
    public abstract bool IsBlackListed(ITreeNode node);

    /// <summary>
    /// Creates the specified tags.
    /// </summary>
    /// <param name="tags">The tags.</param>
    /// <returns></returns>
    public static ValueFilter2 Create(int[] tags)
    {
        // The tag array is copied into the filter's own list, so later changes to the array have
        // no effect.
        return new ValueListFilter(tags);
    }

    /// <summary>
    /// Class wrapped ids of the tags
    /// </summary>
    private sealed class ValueListFilter : ValueFilter2
    {
        /// <summary>
        /// Searched linearly on every check. Duplicate tags are harmless, and an empty list matches
        /// no node.
        /// </summary>
        private System.Collections.Generic.List<int> ids;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueListFilter"/> class.
        /// </summary>
        /// <param name="tags">The tags.</param>
        public ValueListFilter(params int[] tags)
        {
            this.ids = new System.Collections.Generic.List<int>(tags);
        }

        /// <summary>
        /// Determines whether the specified node is listed.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>
        ///   <c>true</c> if the specified node is listed; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsBlackListed(ITreeNode node)
        {
            // A node is listed when its integer name equals any stored tag.
            return this.ids.IndexOf(node.GetName()) != -1;
        }
    }
}

/// <summary>
/// Provides writing methods for simple types - bool, byte, char, decimal, double, short, int and long.
/// </summary>
/// <typeparam name="T0">Value type</typeparam>
internal sealed class TypedBinaryWriter<T0> : BinaryWriter
{
    /// <summary>
    /// Delegate that writes a single value to the stream.
    /// </summary>
    /// <param name="value">Value to store</param>
    public delegate void WriteDelegate(T0 value);

    /// <summary>
    /// Chosen once in the constructor from T0's type code. It stays null for any type not handled
    /// there, for example float or string.
    /// </summary>
    private WriteDelegate writeAction;

    /// <summary>
    /// Initializes a new instance of the <see cref="TypedBinaryWriter{T0}"/> class.
    /// </summary>
    /// <param name="stream">The stream to write.</param>
    public TypedBinaryWriter(Stream stream)
        : base(stream)
    {
        // Each branch binds the private method whose cast matches T0. Unboxing through object only
        // succeeds for that exact type, so the mapping must stay one-to-one.
        switch (Type.GetTypeCode(typeof(T0)))
        {
            default:
                // Unsupported type: the constructor returns with no write delegate set, while
                // WriteChunks still remains callable.
                return;
            case TypeCode.Boolean:
                this.SetWriteAction((WriteDelegate)this.WriteBoolean);
                break;
            case TypeCode.Byte:
                this.SetWriteAction((WriteDelegate)this.WriteByteValue);
                break;
            case TypeCode.Char:
                this.SetWriteAction((WriteDelegate)this.WriteChar);
                break;
            case TypeCode.Decimal:
                this.SetWriteAction((WriteDelegate)this.WriteDecimal);
                break;
            case TypeCode.Double:
                this.SetWriteAction((WriteDelegate)this.WriteDouble);
                break;
            case TypeCode.Int16:
                this.SetWriteAction((WriteDelegate)this.WriteInt16);
                break;
            case TypeCode.Int32:
                this.SetWriteAction((WriteDelegate)this.WriteInt32);
                break;
            case TypeCode.Int64:
                this.SetWriteAction((WriteDelegate)this.WriteInt64);
                break;
        }
    }

    /// <summary>
    /// Gets the delegate that writes a single value.
    /// </summary>
    /// <value></value>
    public WriteDelegate GetWriteAction()
    {
        return this.writeAction;
    }

    private void SetWriteAction(WriteDelegate write)
    {
        writeAction = write;
    }

    /// <summary>
    /// Writes sub array to the stream
    /// </summary>
    /// <param name="array">Array to store.</param>
    /// <param name="startIndex">The start index.</param>
    /// <param name="count">The count.</param>
    public void WriteChunks(T0[] array, int startIndex, int count)
    {
        // Does not use the per-value delegate. Segments produced by
        // ArrayUtils2.EnumerateByteSegments, called with 4096 as its size argument, are written
        // straight to the underlying stream.
        foreach (ArraySegment<byte> segment in ArrayUtils2.EnumerateByteSegments(array, startIndex, count, 4096))
        {
            this.BaseStream.Write(segment.Array, segment.Offset, segment.Count);
        }
    }

    private void WriteInt32(T0 value)
    {
        // T0 is boxed and unboxed as int, which only succeeds when T0 is int. The other private
        // writers follow the same pattern for their types.
        this.Write((int)((object)value));
    }

    private void WriteByteValue(T0 value)
    {
        this.Write((byte)((object)value));
    }

    private void WriteBoolean(T0 value)
    {
        this.Write((bool)((object)value));
    }

    private void WriteChar(T0 value)
    {
        this.Write((char)((object)value));
    }

    private void WriteDecimal(T0 value)
    {
        this.Write((decimal)((object)value));
    }

    private void WriteDouble(T0 value)
    {
        this.Write((double)((object)value));
    }

    private void WriteInt16(T0 value)
    {
        this.Write((short)((object)value));
    }

    private void WriteInt64(T0 value)
    {
        this.Write((long)((object)value));
    }
}

/// <summary>
/// Pie outline defined by an ellipse's bounding rectangle, a start angle and a sweep angle. It can
/// draw through a drawing context or through GDI+, and compares by value.
/// </summary>
internal sealed class PieShape2 : PenRenderer, IGraphicsPainter
{
    #region Fields

    /// <summary>
    /// Rectangle of the full ellipse. The pie is the part of that ellipse between the two angles.
    /// </summary>
    private RectangleF bounds;

    /// <summary>
    /// Both angles are passed unchanged to Graphics.DrawPie, so they follow its convention: degrees
    /// measured clockwise from the x-axis.
    /// </summary>
    private float startAngle;
    private float sweepAngle;
    #endregion
    #region Accessors

    /// <summary>
    /// Gets rectangle to define elliptical shape.
    /// </summary>
    public RectangleF GetBounds()
    {
        return this.bounds;
    }

    /// <summary>
    /// Sets rectangle to define elliptical shape.
    /// </summary>
    public void SetBounds(RectangleF value)
    {
        this.bounds = value;
    }

    /// <summary>
    /// Gets angle of start point.
    /// </summary>
    public float GetStartAngle()
    {
        return this.startAngle;
    }

    /// <summary>
    /// Sets angle of start point.
    /// </summary>
    public void SetStartAngle(float value)
    {
        this.startAngle = value;
    }

    /// <summary>
    /// Gets angle between start point and end point (sweep).
    /// </summary>
    public float GetSweepAngle()
    {
        return this.sweepAngle;
    }

    /// <summary>
    /// Sets angle between start point and end point (sweep).
    /// </summary>
    public void SetSweepAngle(float value)
    {
        this.sweepAngle = value;
    }

    #endregion
    /// <summary>
    /// Determines if specified object is equal to this pie shape.
    /// </summary>
    /// <param name="obj">The pie shape to test.</param>
    public override bool Equals(object obj)
    {
        if ((Object)obj == null)
            return false;
        if ((Object)this == obj)
            return true;
        // Requires the exact same runtime type, so a subclass instance never equals a base
        // instance even with the same fields.
        if (obj.GetType() != GetType())
            return false;
        return this.EqualsShape((PieShape2)obj);
    }
    /// <summary>
    /// Returns a hash code for this pie shape.
    /// </summary>
    public override int GetHashCode()
    {
        // Folds the base hash with bounds and both angles using the multiplier 397, in the same
        // fields that EqualsShape compares, so equal shapes get equal hashes.
        return ((((base.GetHashCode()
                   * 397) ^ bounds.GetHashCode())
                  * 397 ^ startAngle.GetHashCode()) * 397 ^ sweepAngle.GetHashCode());
    }

    /// <summary>
    /// Draw shape on specified Graphics.
    /// </summary>
    /// <param name="graph">Graphics to draw.</param>
    public void Draw(Graphics graph)
    {
        // Converts the pie into a path and draws it with this shape's pen on the given graphics'
        // drawing context.
        PathRenderer.DrawPath(GdiConverter.CreatePieShape(this.bounds, this.startAngle, this.sweepAngle), this.GetPen(), graph.GetDrawingContext());
    }

    /// <summary>
    /// Getting ellipticel arc rectangle.
    /// </summary>
    /// <param name="graphics"></param>
    /// <returns></returns>
    public override Rectangle MeasureBounds(System.Drawing.Graphics graphics)
    {
        // Converts the logical bounds into device pixels with the current PageUnit. The result is
        // the whole ellipse rectangle, not the tighter pie area.
        return RenderSurfaceBase.ToDeviceRectangle(graphics, PageUnit, this.bounds);
    }

    /// <summary>
    /// Performs graphics primitive drawing
    /// </summary>
    /// <param name="image"></param>
    /// <param name="bitmap"></param>
    /// <param name="graphics"></param>
    /// <param name="pen"></param>
    protected override void DrawPrimitive(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Pen pen)
    {
        // The bounds are converted to a GDI rectangle, and the pen comes from the caller rather
        // than from this shape.
        graphics.DrawPie(pen, RectangleExtensions.ToGdiRectangle(this.bounds), this.startAngle, this.sweepAngle);
    }

    protected bool EqualsShape(PieShape2 other)
    {
        // Value equality also requires the base renderer state to be equal, on top of matching
        // bounds and angles.
        return base.Equals(other) && this.bounds.Equals(other.bounds) && startAngle.Equals(other.startAngle) && sweepAngle.Equals(other.sweepAngle);
    }
}
