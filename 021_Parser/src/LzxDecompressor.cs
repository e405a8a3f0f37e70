/*
 * Rebuilds a window of output bytes from a bit stream of Huffman-coded literals and
 * back-references, running the whole decode from the constructor. Decompress loops over chunks.
 * When a block is used up, ReadBlockHeader reads a block type and size, and for coded blocks it
 * reads code lengths that BuildDecodeTable turns into lookup tables kept in the shared
 * DocumentState2. DecodeChunk then hands off to DecodeAligned, DecodeVerbatim or CopyUncompressed,
 * which write into buffer. Each chunk is copied to outputBuffer, where values after 0xE8 bytes may
 * be rewritten. A previous decompressor supplies a deep copy of its state and its buffer as
 * history for matches reaching before position zero.
 */
using System;
using System.IO;
using GalnoRas.Parser.Exceptions;

/// <summary>
/// Implements LZX block decompression.
/// </summary>
internal sealed class LzxDecompressor
{
    /// <summary>
    /// Indexed by distance slot (the match symbol minus 256, shifted right by three), this gives
    /// how many extra bits DecodeOffset and DecodeAlignedOffset take for that slot; the count rises
    /// by one every two slots.
    /// </summary>
    private static readonly short[] distanceExtraBitCounts =
    {
        0,
        0,
        0,
        0,
        1,
        1,
        2,
        2,
        3,
        3,
        4,
        4,
        5,
        5,
        6,
        6,
        7,
        7,
        8,
        8,
        9,
        9,
        10,
        10,
        11,
        11,
        12,
        12,
        13,
        13,
    };

    /// <summary>
    /// Base value per distance slot; the decoders subtract 2 and add the extra bits, so slot 6
    /// (base 9, 2 extra bits) covers distances 7 to 10.
    /// </summary>
    private static readonly int[] distanceEncodingCodeSpace =
    {
        1,
        2,
        3,
        4,
        5,
        7,
        9,
        13,
        17,
        25,
        33,
        49,
        65,
        97,
        129,
        193,
        257,
        385,
        513,
        769,
        1_025,
        1_537,
        2_049,
        3_073,
        4_097,
        6_145,
        8_193,
        12_289,
        16_385,
        24_577,
    };

    /// <summary>
    /// Working window the decoders write into, sized by blockTable.eqh(); matches copy from earlier
    /// bytes here, and a following decompressor reads it as history.
    /// </summary>
    private readonly byte[] buffer;
    /// <summary>
    /// Copy of buffer that WriteOutputRange reads; TranslateE8 rewrites only this copy, so buffer
    /// keeps the raw bytes that later matches copy from.
    /// </summary>
    private readonly byte[] outputBuffer;
    private readonly BlockTable blockTable;
    private readonly BitReader stream;
    /// <summary>
    /// Decompressor for the preceding window, or null; it supplies starting state, history bytes
    /// and a fallback block type.
    /// </summary>
    private readonly LzxDecompressor container;

    /// <summary>
    /// Number of bytes decoded so far, which is also the next index in buffer to write and the
    /// default end for WriteOutputRange.
    /// </summary>
    private int outputOffset;
    /// <summary>
    /// Holds block header values, decode tables, the three recent distances and counters; a
    /// predecessor's state is deep-copied, so changes here stay local.
    /// </summary>
    private DocumentState2 state;

    public LzxDecompressor(int columnCount, Stream input, BlockTable table, LzxDecompressor previous)
    {
        this.blockTable = table;
        this.container = previous;

        this.stream = new BitReader(input);
        this.buffer = new byte[table.eqh()];
        this.outputBuffer = new byte[this.buffer.Length];
        // The copy lets decoding continue from the predecessor's tables, recent distances and
        // unfinished block without altering the predecessor.
        this.state = !(previous is null) ? previous.state.DeepCopy() : new DocumentState2();
        this.state.ColumnCount(columnCount);

        // Decoding finishes inside the constructor, so output is ready once the object exists, and
        // corrupt input throws CorruptedDocumentException from here.
        this.Decompress();
    }

    public int GetPosition() => this.outputOffset;

    public void SetPosition(int position) => this.outputOffset = position;

    public void WriteOutput(Stream output) => this.WriteOutputRange(output, default, default);

    public void WriteOutputFrom(Stream output, int start) => this.WriteOutputRange(output, start, default);

    /// <summary>
    /// Writes outputBuffer[start..end) byte by byte and then flushes; a null start means 0 and a
    /// null end means the current position, so WriteOutput writes everything decoded.
    /// </summary>
    public void WriteOutputRange(Stream output, int? start, int? end)
    {
        int from = !start.HasValue ? 0 : start.Value;
        int to = !end.HasValue ? this.GetPosition() : end.Value;

        for (int index = from; index < to; index++)
        {
            output.WriteByte(this.outputBuffer[index]);
        }
        output.Flush();
    }

    // Lengths are encoded as prefix code, so we need to decode the actual
    // lengths from array of integers (which holds values of each prefix).
    private static short[] BuildDecodeTable(int tableSize, int tableBits, int symbolCount, short[] lengths)
    {
        // The first 2^tableBits entries map each tableBits-bit prefix straight to a symbol; the
        // rest holds node pairs for longer codes, e.g. tableBits 6 gives 64 direct entries in a
        // 104-entry pretree table.
        var table = new short[tableSize];

        var fillEnd = 1u << tableBits;
        var increment = fillEnd >> 1;
        var position = 0u;
        var bitLength = 1u;

        // Codes are placed in canonical order, shorter lengths first and ascending symbol within a
        // length; a code of length L fills increment = 2^(tableBits-L) entries. With tableBits 6,
        // a length-1 symbol fills 0–31 and a length-2 symbol then fills 32–47.
        for (; bitLength <= tableBits; bitLength++)
        {
            for (short symbol = 0; symbol < symbolCount; symbol++)
            {
                // Symbols past the end of lengths count as unused, as do zero lengths, since
                // bitLength starts at 1.
                if (lengths.Length > symbol && lengths[symbol] == bitLength)
                {
                    // Space in the bottom half is handled by advancing by half,
                    // so we follow in computing the increment up the tree
                    // (i.e. double one way, then half the other).
                    long index = position;
                    position += increment;
                    // Checked before filling, so lengths whose codes need more than fillEnd
                    // entries are rejected as corrupt rather than written beyond the direct area.
                    CheckOverflow(fillEnd, position);

                    long count = increment;
                    while (count-- > 0L)
                    {
                        table[index++] = symbol;
                    }
                }
            }

            increment >>= 1;
        }

        // A position short of fillEnd means some codes are longer than tableBits or entries are
        // left unused; FillLongCodes clears the rest and places longer codes, resuming at
        // bitLength tableBits+1.
        if (position != fillEnd)
        {
            FillLongCodes(tableBits, symbolCount, lengths, table, new CodeRange(position, bitLength));
        }

        return table;
    }

    private static void FillLongCodes(int tableBits, int symbolCount, short[] lengths, short[] table, CodeRange range)
    {
        uint fillEnd = 1u << tableBits;
        var increment = 32768u;
        // Node pairs sit at nextNode*2 and nextNode*2+1; starting at fillEnd/2 puts the first pair
        // at fillEnd, right after the direct entries.
        var nextNode = fillEnd >> 1;
        uint position = range.CodeCount();
        uint bitLength = range.BitLength();

        // Unused direct entries are zeroed so the walk below can tell a fresh slot (0) from one
        // already pointing at a node.
        ClearRange(table, fillEnd, position);
        // Positions move to 16-bit fixed point so codes up to 16 bits can be placed; 32768 is half
        // a direct entry, the share of a code one bit longer than tableBits, and it halves with
        // each longer length.
        position <<= 16;
        fillEnd <<= 16;

        for (; bitLength <= 16u; bitLength++)
        {
            for (short symbol = 0; symbol < symbolCount; symbol++)
            {
                if (lengths.Length > symbol && lengths[symbol] == bitLength)
                {
                    long leaf = position >> 16;
                    // Walks one level per bit beyond tableBits, choosing each child with a bit of
                    // position below its top 16 bits.
                    for (var bit = 0; bit < bitLength - tableBits; bit++)
                    {
                        // A node pair is created only for a zero slot and only while the pair fits
                        // in the table; otherwise the walk follows what the slot holds.
                        if (table[leaf] == 0 && (nextNode << 1) + 1u < table.Length)
                        {
                            table[(int)nextNode << 1] = 0;
                            table[((int)nextNode << 1) + 1] = 0;
                            table[leaf] = (short)nextNode++;
                        }

                        // The child index is the node number doubled, plus one when the code's
                        // next bit is set.
                        leaf = table[leaf] << 1;
                        if (((position >> (15 - bit)) & 1u) != 0u)
                        {
                            leaf++;
                        }
                    }

                    // The leaf reached stores the symbol, which DecodeSymbol treats as final
                    // because it is below symbolCount.
                    table[leaf] = symbol;

                    position += increment;

                    CheckOverflow(fillEnd, position);
                }
            }

            increment >>= 1;
        }
    }

    /// <summary>
    /// Checks whether position is greater than upperLimit. If it is, the table overflows and the data is corrupted.
    /// </summary>
    /// <param name="upperLimit">upperLimit</param>
    /// <param name="position">position</param>
    private static void CheckOverflow(uint upperLimit, uint position)
    {
        if (position > upperLimit)
        {
            throw new CorruptedDocumentException(ResourceStrings.azv(844098824));
        }
    }

    /// <summary>
    /// Fills the given array with zeros.
    /// </summary>
    /// <param name="array">Array to fill.</param>
    /// <param name="end">The maximum index in the array, exclusive.</param>
    /// <param name="start">The start index in the array, inclusive.</param>
    private static void ClearRange(short[] array, uint end, uint start)
    {
        for (uint index = start; index < end; index++)
        {
            array[index] = 0;
        }
    }

    /// <summary>
    /// Writes a value repeatedly into an array.
    /// </summary>
    /// <param name="array">array</param>
    /// <param name="start">start index</param>
    /// <param name="count">the number of repetitions</param>
    /// <param name="value">the value</param>
    /// <returns>the index after the written values</returns>
    private static int FillRepeated(short[] array, int start, int count, short value)
    {
        var index = start;
        // Stops at the array end, so an overlong run is cut short and the returned index equals
        // array.Length, which ends ReadLengths' loop.
        for (var written = 0; written < count && index < array.Length; index++, written++)
        {
            array[index] = value;
        }

        return index;
    }

    private void Decompress()
    {
        // Loops until the window is full or a chunk adds nothing; a header is read only when
        // PageCount, the rest of the current block, is zero, so an unfinished block continues in
        // the next decompressor through the copied state.
        var decoded = 0;
        do
        {
            if (this.state.PageCount() == 0)
            {
                this.ReadBlockHeader();
            }

            decoded = this.DecodeChunk();
            // A zero result means no progress, and looping on would never end.
            if (decoded <= 0)
            {
                break;
            }
        }
        while (this.GetPosition() < this.blockTable.eqh());
    }

    private int DecodeChunk()
    {
        int end;
        int remaining;
        // Clamps the chunk to the window end and keeps the overflow; position 30000 with 8000 left
        // in the block and a 32768-byte window gives end 32768 and remaining 5232.
        if (this.GetPosition() + this.state.PageCount() > this.blockTable.eqh())
        {
            end = (int)this.blockTable.eqh();
            remaining = this.GetPosition() + this.state.PageCount() - (int)this.blockTable.eqh();
        }
        else
        {
            end = this.GetPosition() + this.state.PageCount();
            remaining = 0;
        }

        var start = this.GetPosition();
        this.DecodeBlock(end);
        // PageCount is overwritten with remaining, replacing whatever the decoder left in it.
        this.state.PageCount(remaining);
        // Raw bytes are copied first, so translation edits outputBuffer while buffer keeps the
        // untranslated bytes.
        for (var index = start; index < this.GetPosition(); index++)
        {
            this.outputBuffer[index] = this.buffer[index];
        }

        var current = this.state;

        var flags = current.Flags();

        // Flags counts decoded chunks; translation runs only while the counter is at most 32767
        // and the header gave a nonzero SectionCount.
        current.Flags(flags + 1);

        if (this.state.Flags() <= 32_767 && this.state.SectionCount() != 0)
        {
            this.ApplyTranslation(start);
        }

        // Returns the bytes this chunk added, which Decompress uses to detect a stall.
        return this.GetPosition() - start;
    }

    private void DecodeBlock(int end)
    {
        // A block type matching no case decodes nothing, leaves the position unchanged and makes
        // Decompress stop on the zero result.
        switch (this.state.Metadata())
        {
            case BlockType.Dynamic:
                this.DecodeAligned(end, this.GetHistory());
                break;
            case BlockType.Fixed:
                this.DecodeVerbatim(end, this.GetHistory());
                break;
            case BlockType.Uncompressed:
                this.CopyUncompressed();
                break;
        }
    }

    private void ReadBlockHeader()
    {
        // Reads the translation header once per state, ahead of the first block.
        this.ReadTranslationHeader();

        // The type comes from ebn(3); the size is ebn(16) shifted left by 8 plus ebn(8), so reads
        // of 1 and 0 give 256. PageCount starts at that size and DecodeChunk lowers it chunk by
        // chunk.
        this.state.Metadata((BlockType)this.stream.ebn(3));
        this.state.RowCount((this.stream.ebn(16) << 8) + this.stream.ebn(8));
        this.state.PageCount(this.state.RowCount());

        // A type value above 3 falls back to the predecessor's type when one exists; without one
        // it stays as read and DecodeBlock decodes nothing.
        if ((int)this.state.Metadata() > 3 && this.container is not null)
        {
            this.state.Metadata(this.container.state.Metadata());
        }

        // Dynamic blocks carry an 8-symbol aligned tree before the main and length trees; Fixed
        // blocks carry only the main and length trees.
        if (this.state.Metadata() == BlockType.Dynamic)
        {
            this.ReadAlignedTree();
        }

        if (this.state.Metadata() == BlockType.Dynamic || this.state.Metadata() == BlockType.Fixed)
        {
            this.ReadMainTree();
            this.ReadLengthTree();

            // A nonzero code length for symbol 0xE8 in the main tree turns translation on; this
            // class only ever sets IsEncrypted, never clears it.
            if (this.state.SenaryTable()[0xe8] != 0)
            {
                this.state.IsEncrypted(true);
            }
        }
        else if (this.state.Metadata() == BlockType.Uncompressed)
        {
            // Uncompressed blocks turn translation on and reload the three recent distances
            // straight from the stream.
            this.state.IsEncrypted(true);

            if (this.stream.fjg() > 16)
            {
                this.stream.ebm(-1);
            }

            // Each distance is a 4-byte int via BitConverter, stored most-recent-first in
            // MajorVersion, MinorVersion and Revision, the order UseRecentOffset reads them in.
            this.state.MajorVersion(BitConverter.ToInt32(this.stream.ebm(4, 4), 0));
            this.state.MinorVersion(BitConverter.ToInt32(this.stream.ebm(4, 4), 0));
            this.state.Revision(BitConverter.ToInt32(this.stream.ebm(4, 4), 0));
        }
    }

    private void ReadTranslationHeader()
    {
        // IsCompressed serves as a once-only flag, set before the flag bit is read, so a 0 bit
        // still stops later lookups.
        if (this.state.IsCompressed())
        {
            return;
        }

        this.state.IsCompressed(true);

        if (this.stream.ebn(1) != 1)
        {
            return;
        }

        // The size is two ebn(16) reads, the first shifted left by 16; Max turns a result that
        // wraps negative into 0, which keeps translation off.
        this.state.SectionCount(System.Math.Max(0, (this.stream.ebn(16) << 16) + this.stream.ebn(16)));
    }

    private byte[] GetHistory()
    {
        // Matches reaching before position 0 read from the predecessor's window; the first
        // decompressor uses what stream.ebm() returns instead.
        if (this.container?.buffer is not null)
        {
            return this.container.buffer;
        }

        return this.stream.ebm();
    }

    private void ReadLengthTree()
    {
        var pretreeLengths = this.ReadPretreeLengths();
        // Pretree: 20 symbols with 6 direct bits; 104 entries leave 40 beyond the 64 direct ones
        // for node pairs.
        var pretree = BuildDecodeTable(104, 6, 20, pretreeLengths);

        // The 249 length-tree lengths are decoded as deltas against the values already in
        // SecondaryTable, so lengths carry over from earlier blocks.
        this.ReadLengths(0, 249, this.state.SecondaryTable(), pretree, pretreeLengths);

        // PrimaryTable drives DecodeLength; 4112 entries are 4096 direct for 12 bits plus 16 for
        // node pairs.
        this.state.PrimaryTable(BuildDecodeTable(4112, 12, 249, this.state.SecondaryTable()));
    }

    private void ReadMainTree()
    {
        // Main-tree lengths come in two runs with separate pretrees: the 256 literal symbols, then
        // the match symbols from 256 to the end of SenaryTable.
        var pretreeLengths = this.ReadPretreeLengths();
        var pretree = BuildDecodeTable(104, 6, 20, pretreeLengths);

        this.ReadLengths(0, 256, this.state.SenaryTable(), pretree, pretreeLengths);

        pretreeLengths = this.ReadPretreeLengths();
        pretree = BuildDecodeTable(104, 6, 20, pretreeLengths);

        this.ReadLengths(256, this.state.SenaryTable().Length, this.state.SenaryTable(), pretree, pretreeLengths);

        // Built for 512 symbols with 12 direct bits; 4596 entries leave 500 beyond the 4096 direct
        // ones for longer codes.
        this.state.QuinaryTable(BuildDecodeTable(4596, 12, 512, this.state.SenaryTable()));
    }

    private void ReadAlignedTree()
    {
        // Each of the 8 aligned lengths comes straight from ebn(3), with no pretree; its table has
        // 128 direct entries for 7 bits plus 16 for node pairs.
        this.state.QuaternaryTable(new short[8]);
        for (var index = 0; index < this.state.QuaternaryTable().Length; index++)
        {
            this.state.QuaternaryTable()[index] = (short)this.stream.ebn(3);
        }

        this.state.TertiaryTable(BuildDecodeTable(144, 7, 8, this.state.QuaternaryTable()));
    }

    private short[] ReadPretreeLengths()
    {
        var lengths = new short[20];
        for (var index = 0; index < lengths.Length; index++)
        {
            // One ebn(4) call per pretree length, with no delta coding.
            lengths[index] = (short)this.stream.ebn(4);
        }

        return lengths;
    }

    // Decodes code lengths from the pretree.
    private void ReadLengths(int start, int end, short[] lengths, short[] pretree, short[] pretreeLengths)
    {
        var index = start;

        while (index < end)
        {
            int code = this.DecodeSymbol(pretree, pretreeLengths, 6, 20);

            // Pretree symbols 0–16 are deltas and 17–19 are run codes; anything higher is rejected
            // as corrupt.
            if (code > 19)
            {
                throw new CorruptedDocumentException(ResourceStrings.azv(844098855));
            }

            // Symbol 17 writes a run of zeros 4 plus ebn(4) long; symbol 18 writes one 20 plus
            // ebn(5) long.
            if (code == 17)
            {
                int run = this.stream.ebn(4) + 4;
                index = FillRepeated(lengths, index, run, 0);
            }
            else if (code == 18)
            {
                int run = this.stream.ebn(5) + 20;
                index = FillRepeated(lengths, index, run, 0);
            }
            else if (code == 19)
            {
                // Symbol 19 writes a short run (4 plus ebn(1)) of one length, taken as a delta
                // from the old value at the run's first index.
                int run = this.stream.ebn(1) + 4;
                code = this.DecodeSymbol(pretree, pretreeLengths, 6, 20);
                code = lengths[index] - code;
                if (code < 0)
                {
                    code += 17;
                }

                index = FillRepeated(lengths, index, run, (short)code);
            }
            else
            {
                // New length = (old - delta) mod 17: old 3 with symbol 5 gives -2 + 17 = 15, and
                // old 8 with symbol 2 gives 6.
                code = lengths[index] - code;
                if (code < 0)
                {
                    code += 17;
                }

                lengths[index] = (short)code;
                index++;
            }
        }
    }

    private int DecodeSymbol(short[] table, short[] lengths, int tableBits, int symbolCount)
    {
        // Starts the tree walk at depth tableBits.
        return this.DecodeSymbol(table, lengths, tableBits, tableBits, symbolCount);
    }

    /// <summary>
    /// Decodes the next prefix code corresponding to some Huffman code.
    /// </summary>
    /// <param name="table">The tree of prefix codes that maps codes to their symbols.</param>
    /// <param name="lengths">The map for symbols to code lengths.</param>
    /// <param name="tableBits">The number of bits looked up directly in the table.</param>
    /// <param name="start">Starting bit depth in the tree.</param>
    /// <param name="symbolCount">Maximum symbol count in the tree.</param>
    /// <returns>The Huffman code.</returns>
    private int DecodeSymbol(short[] table, short[] lengths, int tableBits, int start, int symbolCount)
    {
        // ebo(tableBits) indexes the direct part of the table; a value there at or above
        // symbolCount is a node number, not a symbol.
        int symbol = table[this.stream.ebo(tableBits)];
        if (symbol >= symbolCount)
        {
            // Each step doubles the node number and adds fji(depth) to pick a child, following the
            // node pairs FillLongCodes laid out.
            var depth = start;
            do
            {
                depth++;
                symbol <<= 1;
                symbol += this.stream.fji(depth);
                symbol = table[symbol];
            }
            while (symbol >= symbolCount);
        }

        // After the lookup through ebo and fji, ebn is called once with the found symbol's code
        // length.
        this.stream.ebn(lengths[symbol]);
        return symbol;
    }

    private void ApplyTranslation(int start)
    {
        // Runs only when RowCount exceeds 6 and a block header has set IsEncrypted.
        if (this.state.RowCount() > 6 && this.state.IsEncrypted())
        {
            this.TranslateE8(start);
        }
    }

    private void TranslateE8(int start)
    {
        var index = start;
        // Stops 10 bytes short of the position, so the 4 bytes after an 0xE8 byte always lie
        // inside decoded data.
        while (index < this.GetPosition() - 10)
        {
            if (this.buffer[index] != 0xE8)
            {
                index++;
            }
            else
            {
                long value = BitConverter.ToInt32(this.buffer, index + 1);
                // Only values in [-index, SectionCount) are rewritten: non-negative ones become
                // value - index, negative ones value + SectionCount. At index 100 with
                // SectionCount 1000, 250 becomes 150, -50 becomes 950, and 1200 stays.
                if (value >= -index && value < this.state.SectionCount())
                {
                    long translated = value >= 0 ? value - index : value + this.state.SectionCount();
                    this.outputBuffer[index + 1] = (byte)translated;
                    this.outputBuffer[index + 2] = (byte)(translated >> 8);
                    this.outputBuffer[index + 3] = (byte)(translated >> 16);
                    this.outputBuffer[index + 4] = (byte)(translated >> 24);
                }

                // The four value bytes are skipped whether or not they changed, so they are never
                // checked as 0xE8 themselves.
                index += 5;
            }
        }
    }

    private void CopyUncompressed()
    {
        // Copies fjh() bytes until the block's remainder ends or the position reaches RowCount;
        // position 100, PageCount 50 and RowCount 120 copy 20 bytes and leave PageCount 30.
        if (this.GetPosition() + this.state.PageCount() <= this.state.RowCount())
        {
            for (var index = this.GetPosition(); index < this.GetPosition() + this.state.PageCount(); index++)
            {
                this.buffer[index] = this.stream.fjh();
            }

            this.SetPosition(this.GetPosition() + this.state.PageCount());
            this.state.PageCount(0);
        }
        else
        {
            for (var index = this.GetPosition(); index < this.state.RowCount(); index++)
            {
                this.buffer[index] = this.stream.fjh();
            }

            this.state.PageCount(this.state.PageCount() - (this.state.RowCount() - this.GetPosition()));
            this.SetPosition(this.state.RowCount());
        }
    }

    private void DecodeAligned(int end, byte[] history)
    {
        for (var index = this.GetPosition(); index < end; index++)
        {
            // Data whose ebo(12) value is not below the main table's length is rejected as corrupt
            // before decoding.
            if (this.stream.ebo(12) >= this.state.QuinaryTable().Length)
            {
                throw new CorruptedDocumentException(ResourceStrings.azv(844099012));
            }

            int symbol = this.DecodeSymbol(this.state.QuinaryTable(), this.state.SenaryTable(), 12, 512);
            // Symbols below 256 are literal bytes; above that, the low 3 bits of symbol-256 give
            // the length header and the bits above them give the distance slot.
            if (symbol < 0x100)
            {
                this.buffer[index] = (byte)symbol;
            }
            else
            {
                symbol -= 0x100;
                var length = this.DecodeLength(symbol);
                // Lengths start at 2, so header 0 means 2, and header 7 plus a length-tree symbol
                // of 10 means 19.
                length += 2;
                var offset = symbol >> 3;
                // Slots 0–2 reuse a recent distance; higher slots decode a new one and push it to
                // the front of the three-entry list.
                if (offset > 2)
                {
                    offset = this.DecodeAlignedOffset(offset);

                    // save last three distances;
                    this.state.Revision(this.state.MinorVersion());
                    this.state.MinorVersion(this.state.MajorVersion());
                    this.state.MajorVersion(offset);
                }
                else
                {
                    offset = this.UseRecentOffset(offset);
                }

                // last is the final index the match writes; the loop's increment then moves index
                // one past it.
                var last = index + length - 1;

                // When the match would end past end, the position is set to end and the match is
                // not copied.
                if (last > end)
                {
                    this.SetPosition(end);
                    return;
                }

                this.CopyMatch(offset, length, history, index);

                index = last;
            }
        }

        this.SetPosition(end);
    }

    // Computes the length by decoding the next prefix code.
    private int DecodeLength(int symbol)
    {
        // Headers 0–6 are the length itself; header 7 adds a length-tree symbol, giving 7 to 255.
        var length = symbol & 7;
        if (length != 7)
        {
            return length;
        }

        var extra = this.DecodeSymbol(this.state.PrimaryTable(), this.state.SecondaryTable(), 12, 249);
        length += extra;
        return length;
    }

    // Decodes the next prefix code from the aligned tree and computes the copy distance.
    private int DecodeAlignedOffset(int slot)
    {
        int extraBits = distanceExtraBitCounts[slot];
        var offset = distanceEncodingCodeSpace[slot] - 2;
        // With more than 3 extra bits, the high bits come from ebn and the low 3 from the aligned
        // tree: slot 10 (base 33, 4 bits) gives 31 + (v << 3) + aligned, so v 1 and aligned 5 give
        // 44.
        if (extraBits > 3)
        {
            extraBits -= 3;
            var value = this.stream.ebn(extraBits);
            offset += value << 3;
            var aligned = this.DecodeSymbol(this.state.TertiaryTable(), this.state.QuaternaryTable(), 7, 7, 512);
            offset += aligned;
        }
        else if (extraBits == 3)
        {
            var aligned = this.DecodeSymbol(this.state.TertiaryTable(), this.state.QuaternaryTable(), 7, 7, 512);
            offset += aligned;
        }
        else if (extraBits > 0)
        {
            var value = this.stream.ebn(extraBits);
            offset += value;
        }
        else
        {
            // Slots with no extra bits yield 1; DecodeAligned reaches this only with slot 3.
            offset = 1;
        }

        return offset;
    }

    private void DecodeVerbatim(int end, byte[] history)
    {
        for (var index = this.GetPosition(); index < end; index++)
        {
            // Same loop as DecodeAligned, but DecodeOffset takes every distance's extra bits from
            // ebn and uses no aligned tree.
            var symbol = this.DecodeSymbol(this.state.QuinaryTable(), this.state.SenaryTable(), 12, 512);
            if (symbol < 0x100)
            {
                this.buffer[index] = (byte)symbol;
            }
            else
            {
                symbol -= 0x100;

                var length = this.DecodeLength(symbol);
                length += 2;

                int last;
                var offset = this.DecodeOffset(symbol);

                last = index + length - 1;

                if (last > end)
                {
                    this.SetPosition(end);
                    return;
                }

                this.CopyMatch(offset, length, history, index);

                index = last;
            }
        }

        this.SetPosition(end);
    }

    // Computes the backwards distance by decoding the next prefix code.
    private int DecodeOffset(int symbol)
    {
        var offset = symbol >> 3;
        // Slot 3 yields distance 1 and slots 4 and up give base - 2 plus extra bits (slot 4: 3
        // plus one bit, so 3 or 4); either way the new distance goes to the front and the oldest
        // is dropped.
        if (offset > 2)
        {
            if (offset != 3)
            {
                int extraBits = distanceExtraBitCounts[offset];

                long value = this.stream.ebn(extraBits);

                offset = (int)(distanceEncodingCodeSpace[offset] - 2 + value);
            }
            else
            {
                offset = 1;
            }

            // save last three distances
            this.state.Revision(this.state.MinorVersion());
            this.state.MinorVersion(this.state.MajorVersion());
            this.state.MajorVersion(offset);
        }
        else
        {
            offset = this.UseRecentOffset(offset);
        }

        return offset;
    }

    private int UseRecentOffset(int index)
    {
        int offset;

        // Index 0 reuses the newest distance unchanged; 1 or 2 swaps that entry with the newest,
        // so the list (10, 20, 30) with index 2 returns 30 and becomes (30, 20, 10).
        if (index == 0)
        {
            offset = this.state.MajorVersion();
        }
        else
        {
            switch (index)
            {
                case 1:
                    offset = this.state.MinorVersion();
                    this.state.MinorVersion(this.state.MajorVersion());
                    this.state.MajorVersion(offset);
                    break;
                default:
                    offset = this.state.Revision();
                    this.state.Revision(this.state.MajorVersion());
                    this.state.MajorVersion(offset);
                    break;
            }

        }
        return offset;
    }

    private void CopyMatch(int offset, int length, byte[] history, int position)
    {
        var remaining = length;
        var target = position;

        // source is where the match starts in this window; a negative value lies in history,
        // counted back from its end.
        var source = target - offset;
        // When the whole match is inside the window, the copy runs forward byte by byte, so a
        // distance shorter than the length repeats the pattern; distance 1 repeats one byte.
        if (source >= 0)
        {
            this.CopyBytes(this.buffer, remaining, target, source, this.buffer.Length);
            return;
        }

        // It is probable some of the required bytes are in the buffer, but some are in the previous buffer
        // Try and mitigate this case
        if (remaining + source <= 0)
        {
            // The whole match lies before position 0, so it is copied from history, bounded by the
            // shorter of the two arrays.
            source = history.Length + source;
            if (source >= 0)
            {
                this.CopyBytes(history, remaining, target, source, System.Math.Min(history.Length, this.buffer.Length));
                return;
            }
        }
        else
        {
            // The match straddles position 0: bytes from the mapped history index up to history's
            // end come first, then copying continues from buffer index 0.
            source = history.Length + source;
            if (source >= 0)
            {
                while (source < System.Math.Min(history.Length, this.buffer.Length) && target < this.buffer.Length)
                {
                    this.buffer[target] = history[source];
                    target++;
                    source++;
                }
            }

            remaining = remaining + source - history.Length;
            source = 0;
            this.CopyBytes(this.buffer, remaining, target, source, this.buffer.Length);
        }
    }

    private void CopyBytes(byte[] source, int count, int targetStart, int sourceStart, int limit)
    {
        var target = targetStart;
        var from = sourceStart;
        // Copies forward one byte at a time, stopping once count is used up, target passes the
        // window end, or the source index passes the end of source.
        while (count > 0 && sourceStart < limit && targetStart < this.buffer.Length)
        {
            if (target >= this.buffer.Length || from >= source.Length)
            {
                return;
            }

            this.buffer[target] = source[from];
            count--;
            target++;
            from++;
        }
    }

    /// <summary>
    /// Carries the code-space position and bit length where BuildDecodeTable stopped into
    /// FillLongCodes.
    /// </summary>
    private struct CodeRange
    {
        private readonly uint codeCount;
        private readonly uint bitLength;

        public CodeRange(uint codeCount, uint bitLength)
        {
            this.codeCount = codeCount;
            this.bitLength = bitLength;
        }

        public uint CodeCount() => this.codeCount;

        public uint BitLength() => this.bitLength;
    }
}
