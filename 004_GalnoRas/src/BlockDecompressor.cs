/*
 * Decodes a bit-packed, block-structured compressed stream into a byte array, and the constructor
 * does all of the decoding. Each block header picks uncompressed, verbatim or aligned coding.
 * Verbatim and aligned blocks rebuild canonical Huffman lookup tables from delta-coded length
 * lists, then expand literals and back-references into _window. After each chunk the new bytes are
 * copied into _output, where 0xE8 call operands may be rewritten, and WriteWindow emits _output. A
 * chained decompressor starts from a clone of its parent's DecoderState and reads back-references
 * that reach before its own start from the parent's window.
 */
using System;
using System.IO;
using GalnoRas.Parser.Exceptions;

internal sealed class BlockDecompressor
{
    /// <summary>
    /// Per position slot (main symbol minus 256, shifted right by 3): the count of extra offset
    /// bits, used by ReadAlignedOffset and ReadVerbatimOffset.
    /// </summary>
    private static readonly short[] ExtraBits;
    /// <summary>
    /// Per position slot: the base offset; both offset readers subtract 2 from it before adding the
    /// extra bits.
    /// </summary>
    private static readonly int[] PositionBase;
    private readonly BitReader3 _reader;
    private readonly BlockIndex _blockIndex;
    /// <summary>
    /// Previous decompressor in a chain: its state seeds ours, its block type replaces header types
    /// above 3, and its window serves as match history.
    /// </summary>
    private readonly BlockDecompressor _parent;
    private readonly DecoderState _state;
    /// <summary>
    /// Raw decoded bytes, sized to the index limit; back-references copy from here, so translation
    /// never writes into it.
    /// </summary>
    private readonly byte[] _window;
    /// <summary>
    /// Same length as _window; gets each chunk's bytes plus any call-address rewrites, and is what
    /// WriteWindow writes.
    /// </summary>
    private readonly byte[] _output;
    /// <summary>
    /// Next index to fill in _window; also the default end for WriteWindow.
    /// </summary>
    private int _position;

    public BlockDecompressor(int windowBits, Stream stream, BlockIndex frequencies, BlockDecompressor parentDictionary)
    {
        _blockIndex = frequencies;
        _parent = parentDictionary;
        _reader = new BitReader3(stream);
        _window = new byte[frequencies.Limit()];
        _output = new byte[_window.Length];
        // A chained decompressor continues from a clone of its parent's state (trees, repeated
        // offsets, header flags) rather than a fresh one.
        _state = parentDictionary == null ? new DecoderState() : parentDictionary._state.Clone();
        _state.SetWindowBits(windowBits);
        // Decoding runs to completion here, so the object is fully filled once constructed.
        DecompressAll();
    }

    public int GetPosition()
    {
        return _position;
    }

    public void SetPosition(int value)
    {
        _position = value;
    }

    public void WriteWindow(Stream stream)
    {
        WriteWindow(stream, null, null);
    }

    public void WriteWindow(Stream stream, int start)
    {
        WriteWindow(stream, start, null);
    }

    /// <summary>
    /// Writes _output[start..end), with start defaulting to 0 and end to the current position, then
    /// flushes; e.g. start 10 and no end after 100 decoded bytes writes 90 bytes.
    /// </summary>
    public void WriteWindow(Stream stream, int? start, int? end)
    {
        int streamStart = start.HasValue ? start.Value : 0;
        int streamEnd = end.HasValue ? end.Value : GetPosition();
        for (int i = streamStart; i < streamEnd; ++i)
            stream.WriteByte(_output[i]);
        stream.Flush();
    }

    /// <summary>
    /// Builds a canonical Huffman lookup table whose first 2^maxTreeCodeLength entries are indexed
    /// directly by that many peeked bits. Codes are assigned shortest length first, and by symbol
    /// index within a length. A symbol of length L fills 2^(max-L) consecutive entries; e.g. with
    /// max 6 a length-2 code covers 16 entries. BuildLongCodes runs only when the direct entries
    /// are not all used.
    /// </summary>
    private static short[] BuildDecodeTable(int tableSize, int maxTreeCodeLength, int numCodes, short[] treeCodeLenTable)
    {
        CodeCounts codeParameters;
        var decodeTable = new short[tableSize];
        {
            uint nextCode = 0;
            int codeLength = 1;
            for (uint bitmask = (uint)(1 << maxTreeCodeLength) >> 1; codeLength <= maxTreeCodeLength; ++codeLength, bitmask >>= 1)
            {
                for (short currentCodeIndex = 0; currentCodeIndex < numCodes; ++currentCodeIndex)
                {
                    if (treeCodeLenTable.Length > currentCodeIndex && treeCodeLenTable[currentCodeIndex] == codeLength)
                    {
                        int currentTableElement = (int)nextCode;
                        nextCode += bitmask;
                        // Lengths whose codes need more than 2^max entries are corrupt and throw.
                        CheckOverflow((uint)(1 << maxTreeCodeLength), nextCode);
                        uint repeat = bitmask;
                        while (repeat-- > 0)
                            decodeTable[currentTableElement++] = currentCodeIndex;
                    }
                }
            }
            // codeLength leaves the loop at maxTreeCodeLength + 1, the first length BuildLongCodes
            // handles.
            codeParameters = new CodeCounts(nextCode, (uint)codeLength);
        }
        if (codeParameters.NextCode != 1u << maxTreeCodeLength)
            BuildLongCodes(maxTreeCodeLength, numCodes, treeCodeLenTable, decodeTable, codeParameters);
        return decodeTable;
    }

    /// <summary>
    /// Hangs codes longer than maxTreeCodeLen off direct entries as binary trees. nextCode is
    /// scaled by 2^16, so its bits above 16 name the direct entry and the following bits pick the
    /// child at each extra level. Nodes are numbered from 2^(max-1) upward, and a node's children
    /// sit at 2*node and 2*node+1, just past the direct area. This keeps node numbers at or above
    /// DecodeSymbol's codeOffset, e.g. 2048 and up for the main table against 512.
    /// </summary>
    private static void BuildLongCodes(int maxTreeCodeLen, int numCodes, short[] treeCodeLenTable,
        short[] huffTable, CodeCounts codeParameters)
    {
        var tableMask = (uint)(1 << maxTreeCodeLen);
        var halfMask = tableMask >> 1;
        var nextCode = codeParameters.NextCode;
        var bitOrder = codeParameters.CodeLength;
        // Direct entries not claimed by short codes are zeroed; a zero entry then means no node
        // yet.
        ClearTable(huffTable, tableMask, nextCode);
        nextCode <<= 16;
        tableMask <<= 16;
        uint codeIncrement = 32768;
        for (; bitOrder <= 16; bitOrder++)
        {
            for (short currentCodeIndex = 0; currentCodeIndex < numCodes; currentCodeIndex++)
            {
                if (treeCodeLenTable.Length <= currentCodeIndex || treeCodeLenTable[currentCodeIndex] != bitOrder)
                    continue;
                long huffIndex = nextCode >> 16;
                for (int hIndex = 0; hIndex < bitOrder - (maxTreeCodeLen); ++hIndex)
                {
                    // Allocates a fresh node with zeroed children when this entry has none and the
                    // pair still fits in the table.
                    if (huffTable[huffIndex] == 0 && (halfMask << 1) + 1 < huffTable.Length)
                    {
                        huffTable[(halfMask << 1)] = 0;
                        huffTable[(halfMask << 1) + 1] = 0;
                        huffTable[huffIndex] = (short)halfMask++;
                    }
                    huffIndex = huffTable[huffIndex] << 1;
                    if (((nextCode >> (15 - hIndex)) & 1) != 0)
                        ++huffIndex;
                }
                // The leaf reached by the walk holds the symbol.
                huffTable[huffIndex] = currentCodeIndex;
                nextCode += codeIncrement;
                CheckOverflow(tableMask, nextCode);
            }
            // Each longer length advances nextCode by half as much.
            codeIncrement >>= 1;
        }
    }

    /// <summary>
    /// Throws when the running code passes the limit, meaning the lengths over-fill the code space.
    /// </summary>
    static void CheckOverflow(uint codeLength, uint compCode)
    {
        if (compCode > codeLength)
            throw new CorruptedDocumentException("Table overflow");
    }

    /// <summary>
    /// Zeros entries from 'from' up to but not including 'to'.
    /// </summary>
    private static void ClearTable(short[] table, uint to, uint from)
    {
        for (var i = from; i < to; i++)
            table[i] = 0;
    }

    /// <summary>
    /// Writes codeLength into up to numCodeLengths entries and returns the index after the last one
    /// written; e.g. starting at 250 with 10 requested in a 256-entry table writes 6 and returns
    /// 256.
    /// </summary>
    private static int FillLengths(short[] treeCodeLengthTable, int currentCodeLengthIndex,
        int numCodeLengths, short codeLength)
    {
        int i = currentCodeLengthIndex;
        for (int j = 0; (j < numCodeLengths && i < treeCodeLengthTable.Length); ++i, ++j)
            treeCodeLengthTable[i] = codeLength;
        return i;
    }

    /// <summary>
    /// Reads a header whenever the current block is used up, then decodes. Stops when a chunk
    /// produces nothing or the position reaches the index limit.
    /// </summary>
    private void DecompressAll()
    {
        var readCount = 0;
        do
        {
            if (_state.GetBlockRemaining() == 0)
                ReadBlockHeader();
            readCount = DecompressChunk();
            if (readCount <= 0)
                break;
        } while (GetPosition() < _blockIndex.Limit());
    }

    /// <summary>
    /// Decodes to the end of the current block, capped at the index limit; the part past the cap
    /// stays in blockRemaining for the next call. E.g. position 100, 50 remaining and limit 120
    /// give target 120 with 30 left; with limit 200 the target is 150 with 0 left. Returns the
    /// bytes produced, and zero ends DecompressAll.
    /// </summary>
    private int DecompressChunk()
    {
        int decompressedBytesCount;
        int blockRemaining;
        if (this.GetPosition() + _state.GetBlockRemaining() > _blockIndex.Limit())
        {
            decompressedBytesCount = (int)_blockIndex.Limit();
            blockRemaining = this.GetPosition() + _state.GetBlockRemaining() - (int)_blockIndex.Limit();
        }
        else
        {
            decompressedBytesCount = this.GetPosition() + _state.GetBlockRemaining();
            blockRemaining = 0;
        }
        var startPosition = this.GetPosition();

        DecompressBlock(decompressedBytesCount);
        _state.SetBlockRemaining(blockRemaining);
        // The raw chunk is copied first so that translation rewrites only _output.
        for (var i = startPosition; i < this.GetPosition(); ++i)
            _output[i] = _window[i];

        _state.SetFramesRead(_state.GetFramesRead() + 1);
        // Translation is tried only for the first 32767 chunks and only when the stream header
        // gave a nonzero file size.
        if (_state.GetFramesRead() <= 32767 && _state.GetIntelFileSize() != 0)
            ApplyIntelTranslation(startPosition);

        return this.GetPosition() - startPosition;
    }

    /// <summary>
    /// Any other block type decodes nothing, which leaves the position unchanged and so stops
    /// DecompressAll.
    /// </summary>
    private void DecompressBlock(int decompressedBytesCount)
    {
        switch (_state.GetBlockType())
        {
            case BlockType.Aligned:
                DecodeAlignedBlock(decompressedBytesCount, GetReferenceData());
                break;
            case BlockType.Verbatim:
                DecodeVerbatimBlock(decompressedBytesCount, GetReferenceData());
                break;
            case BlockType.Uncompressed:
                CopyUncompressedBlock();
                break;
        }
    }

    /// <summary>
    /// Reads in bit-stream order: the one-time stream header, a 3-bit type and a 24-bit length (16
    /// then 8 bits). Then come the aligned tree for aligned blocks, main and length trees for
    /// aligned or verbatim blocks, or the three repeated offsets for uncompressed blocks.
    /// </summary>
    private void ReadBlockHeader()
    {
        ReadStreamHeader();
        _state.SetBlockType((BlockType)_reader.ReadBits(3));
        _state.SetBlockLength((_reader.ReadBits(16) << 8) + _reader.ReadBits(8));
        _state.SetBlockRemaining(_state.GetBlockLength());

        // Types above 3 fall back to the parent's block type when there is a parent.
        if ((int)_state.GetBlockType() > 3 && _parent != null)
            _state.SetBlockType(_parent._state.GetBlockType());

        if (_state.GetBlockType() == BlockType.Aligned)
            ReadAlignedTree();
        if (_state.GetBlockType() == BlockType.Aligned || _state.GetBlockType() == BlockType.Verbatim)
        {
            ReadMainTree();
            ReadLengthTree();
            // Symbol 232 is the literal for byte 0xE8, the byte TranslateCallAddresses scans for;
            // a nonzero length means it can occur, which switches translation on.
            if (_state.GetMainLengths()[232] != 0)
                _state.SetIntelStarted(true);
        }

        if (_state.GetBlockType() == BlockType.Uncompressed)
        {
            _state.SetIntelStarted(true);

            // With more than 16 bits buffered, steps the reader back one byte before the
            // byte-aligned reads.
            if (_reader.GetBitCount() > 16)
                _reader.SkipBytes(-1);

            // R0, R1 and R2 are read as three 4-byte integers in that order.
            _state.SetR0(BitConverter.ToInt32(_reader.ReadBytes(4, 4), 0));
            _state.SetR1(BitConverter.ToInt32(_reader.ReadBytes(4, 4), 0));
            _state.SetR2(BitConverter.ToInt32(_reader.ReadBytes(4, 4), 0));
        }
    }

    /// <summary>
    /// Runs once per state, and a clone inherits the flag. A set first bit is followed by a 32-bit
    /// file size read as two 16-bit halves, with negatives clamped to 0; a size of 0 disables
    /// translation.
    /// </summary>
    private void ReadStreamHeader()
    {
        if (_state.IsHeaderRead() == false)
        {
            _state.SetHeaderRead(true);
            if (_reader.ReadBits(1) == 1)
                _state.SetIntelFileSize(Math.Max(0, (_reader.ReadBits(16) << 16) + _reader.ReadBits(16)));
        }
    }

    /// <summary>
    /// History for matches reaching before index 0: the parent's window if there is one, otherwise
    /// the reader's data.
    /// </summary>
    private byte[] GetReferenceData()
    {
        return _parent != null && _parent._window != null ? _parent._window : _reader.GetData();
    }

    /// <summary>
    /// Reads a 20-symbol pre-tree with 4-bit lengths and a 6-bit table. Uses it to decode 249
    /// length-tree lengths as deltas against the values already in the state, then builds a 12-bit
    /// table.
    /// </summary>
    private void ReadLengthTree()
    {
        var treeCodeLenTable = ReadPreTreeLengths();
        var nlHuffTable = BuildDecodeTable(104, 6, 20, treeCodeLenTable);

        ReadTreeLengths(0, 249, _state.GetLengthLengths(),
             nlHuffTable, treeCodeLenTable);

        _state.SetLengthTable(BuildDecodeTable(4112,
                                  12, 249, _state.GetLengthLengths()));
    }

    /// <summary>
    /// Main lengths come in two pre-tree passes, literals 0-255 and then 256 to the end, each with
    /// its own pre-tree; the final table covers 512 symbols with 12-bit lookup.
    /// </summary>
    private void ReadMainTree()
    {
        var treeCodeLenTable = ReadPreTreeLengths();
        var nlHuffTable = BuildDecodeTable(104, 6, 20, treeCodeLenTable);

        ReadTreeLengths(0, 256, _state.GetMainLengths(),
             nlHuffTable, treeCodeLenTable);

        treeCodeLenTable = ReadPreTreeLengths();
        nlHuffTable = BuildDecodeTable(104, 6, 20, treeCodeLenTable);
        ReadTreeLengths(256, _state.GetMainLengths().Length, _state.GetMainLengths(), nlHuffTable, treeCodeLenTable);

        _state.SetMainTable(BuildDecodeTable(4596, 12, 512, _state.GetMainLengths()));
    }

    private void ReadAlignedTree()
    {
        // Eight symbols with 3-bit lengths, so no code exceeds the 7-bit direct table.
        _state.SetAlignedLengths(new short[8]);

        for (var i = 0; i < _state.GetAlignedLengths().Length; ++i)
            _state.GetAlignedLengths()[i] = (short)_reader.ReadBits(3);

        _state.SetAlignedTable(BuildDecodeTable(144, 7,
                                       8, _state.GetAlignedLengths()));
    }

    private short[] ReadPreTreeLengths()
    {
        var codeLenTable = new short[20];
        for (int i = 0; i < codeLenTable.Length; ++i)
            codeLenTable[i] = (short)_reader.ReadBits(4);
        return codeLenTable;
    }

    /// <summary>
    /// Decodes pre-tree symbols into outTable[startIndex..endIndex), with runs stopping at the
    /// table end. Symbol 17 writes 4-19 zeros, 18 writes 20-51 zeros, and 19 writes 4 or 5 copies
    /// of one delta-coded length. Symbols 0-16 set the new length to (old - code) mod 17, e.g. old
    /// 3 and code 5 give 15.
    /// </summary>
    private void ReadTreeLengths(int startIndex, int endIndex, short[] outTable, short[] huffTable, short[] lenTreeCodeTable)
    {
        for (int i = startIndex; i < endIndex;)
        {
            var code = DecodeSymbol(huffTable, lenTreeCodeTable, 6, 20);
            if (code > 19)
                throw new CorruptedDocumentException("Tree Code isn't correct.");

            switch (code)
            {
                case 17:
                {
                    int repeat = _reader.ReadBits(4) + 4;
                    i = FillLengths(outTable, i, repeat, 0 );
                    break;
                }

                case 18:
                {
                    int repeat = _reader.ReadBits(5) + 20;
                    i = FillLengths(outTable, i, repeat, 0);
                    break;
                }

                case 19:
                {
                    var repeat = _reader.ReadBits(1) + 4;
                    code = (short)DecodeSymbol
                    (huffTable, lenTreeCodeTable, 6, 20);
                    // The delta for a run uses only the old length at the run's first index.
                    code = (short)(outTable[i] - code);
                    if (code < 0)
                        code += 17;
                    i = FillLengths(outTable, i, repeat, (short)code );
                    break;
                }

                default:
                {
                    code = (short)(outTable[i] - code);
                    if (code < 0)
                        code += 17;
                    outTable[i] = (short)code;
                    ++i;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Tree walks start counting bits from the peek width.
    /// </summary>
    private int DecodeSymbol(short[] huffTable, short[] codeLenTable, int bits, int offset)
    {
        return DecodeSymbol(huffTable, codeLenTable, bits, bits, offset);
    }

    /// <summary>
    /// Looks up the next 'bits' bits. An entry at or above codeOffset is a tree node, walked with
    /// GetBit at off+1, off+2 and so on, each bit choosing child 2*node or 2*node+1. Then consumes
    /// exactly the symbol's code length in bits.
    /// </summary>
    private int DecodeSymbol(short[] huffTable, short[] codeLenTable, int bits, int off, int codeOffset)
    {
        var code = huffTable[_reader.PeekBits(bits)];
        if (code >= codeOffset)
        {
            var rem = off;
            do
            {
                code = huffTable[(code << 1) + _reader.GetBit(++rem)];
            } while (code >= codeOffset);
        }
        _reader.ReadBits(codeLenTable[code]);
        return code;
    }

    private void ApplyIntelTranslation(int frameStart)
    {
        // Skipped for blocks of 6 bytes or fewer and until a header has started translation.
        if (_state.GetBlockLength() > 6 && _state.IsIntelStarted())
            TranslateCallAddresses(frameStart);
    }

    /// <summary>
    /// Scans from frameStart for 0xE8, stopping 10 bytes short of the filled end. A following
    /// 32-bit value v in [-pos, fileSize) becomes v - pos when v &gt;= 0, or v + fileSize when
    /// negative, written low byte first into _output only. E.g. pos 1000 and v 5000 give 4000; v
    /// -200 with size 1000000 gives 999800. The operand is skipped either way.
    /// </summary>
    private void TranslateCallAddresses(int frameStart)
    {
        var pointerPos = frameStart;
        var scanLimit = Math.Min(this.GetPosition(), _window.Length) - 10;
        while (pointerPos < scanLimit)
        {
            if (_window[pointerPos] != 0xE8)
            {
                ++pointerPos;
                continue;
            }

            long addressToConvert = BitConverter.ToInt32(_window, pointerPos + 1);
            if (addressToConvert >= -pointerPos && addressToConvert < _state.GetIntelFileSize())
            {
                var convertedAddress = addressToConvert >= 0
                                           ? addressToConvert - pointerPos
                                           : addressToConvert + _state.GetIntelFileSize();
                _output[pointerPos + 1] = (byte)convertedAddress;
                _output[pointerPos + 2] = (byte)(convertedAddress >> 8);
                _output[pointerPos + 3] = (byte)(convertedAddress >> 16);
                _output[pointerPos + 4] = (byte)(convertedAddress >> 24);
            }
            pointerPos += 5;
        }
    }

    /// <summary>
    /// Reads raw bytes into _window. If the remainder ends within the block length counting from
    /// the current position, all of it is read (capped at the window) and the remainder cleared.
    /// Otherwise bytes are read up to the block length, capped at the window, and the remainder is
    /// reduced by that count.
    /// </summary>
    private void CopyUncompressedBlock()
    {
        if (this.GetPosition() + _state.GetBlockRemaining() <= _state.GetBlockLength())
        {
            var end = Math.Min(this.GetPosition() + _state.GetBlockRemaining(), _window.Length);
            for (var i = this.GetPosition(); i < end; ++i)
                _window[i] = _reader.ReadByte();
            this.SetPosition(Math.Max(this.GetPosition(), end));
            _state.SetBlockRemaining(0);
        }
        else
        {
            var end = Math.Min(_state.GetBlockLength(), _window.Length);
            for (var i = this.GetPosition(); i < end; ++i)
                _window[i] = _reader.ReadByte();
            _state.SetBlockRemaining(_state.GetBlockRemaining() - (end - this.GetPosition()));
            this.SetPosition(end);
        }
    }

    /// <summary>
    /// Below 256 a main symbol is a literal. Otherwise the symbol minus 256 holds a length header
    /// in its low 3 bits and a position slot above them. Slots 0-2 reuse R0-R2, while higher slots
    /// read a new offset and push it into R0. A match whose last byte would land past the target
    /// ends the block at the target without copying.
    /// </summary>
    private void DecodeAlignedBlock(int decompressedBytesCount, byte[] apcBits)
    {
        for (int d = this.GetPosition(); d < decompressedBytesCount; d++)
        {
            if (_reader.PeekBits(12) >= _state.GetMainTable().Length)
                throw new CorruptedDocumentException("Error decompressing aligned block.");

            var code = DecodeSymbol(_state.GetMainTable(), _state.GetMainLengths(), 12, 512);

            if (code < 256)
                _window[d] = (byte)code;
            else
            {
                code -= 256;
                var matchLength = ReadMatchLength(code);
                matchLength += 2;
                var headerIndex = code >> 3;

                if (headerIndex > 2)
                {
                    headerIndex = ReadAlignedOffset(headerIndex);
                    _state.SetR2(_state.GetR1());
                    _state.SetR1(_state.GetR0());
                    _state.SetR0(headerIndex);
                }
                else
                    headerIndex = GetRepeatedOffset(headerIndex);

                // Index of the match's last byte; the loop increment then moves past it, e.g. d 10
                // with length 3 writes 10-12 and resumes at 13.
                var sourceArrayEnd = d + matchLength - 1;
                if (sourceArrayEnd > decompressedBytesCount)
                {
                    this.SetPosition(decompressedBytesCount);
                    return;
                }

                this.CopyMatch(headerIndex, matchLength, apcBits, d);
                d = sourceArrayEnd;
            }
        }
        this.SetPosition(decompressedBytesCount);
    }

    /// <summary>
    /// Low 3 bits 0-6 give the length directly; 7 adds a length-tree symbol, e.g. symbol 10 gives
    /// 17, which callers raise by 2 to 19.
    /// </summary>
    private int ReadMatchLength(int code)
    {
        var extraLength = code & 7;
        if (extraLength == 7)
        {
            var len = DecodeSymbol(_state.GetLengthTable(), _state.GetLengthLengths(), 12, 249);
            extraLength += len;
        }
        return extraLength;
    }

    /// <summary>
    /// Starts from PositionBase - 2. More than 3 extra bits: the high ones are read verbatim and
    /// shifted left 3, plus an aligned-tree symbol for the low 3. Exactly 3 uses only the aligned
    /// symbol, 1-2 are read verbatim, and 0 gives offset 1.
    /// </summary>
    private int ReadAlignedOffset(int headerIndex)
    {
        var extraBits = ExtraBits[headerIndex];
        var offsetForLookup = PositionBase[headerIndex] - 2;

        if (extraBits > 3)
        {
            extraBits -= 3;
            var we = _reader.ReadBits(extraBits);
            offsetForLookup += we << 3;

            var extraCode = DecodeSymbol(_state.GetAlignedTable(), _state.GetAlignedLengths(), 7, 7, 512);
            offsetForLookup += extraCode;
        }
        else if (extraBits == 3)
        {
            var extraCode = DecodeSymbol(_state.GetAlignedTable(), _state.GetAlignedLengths(), 7, 7, 512);
            offsetForLookup += extraCode;
        }
        else if (extraBits > 0)
        {
            var extra = _reader.ReadBits(extraBits);
            offsetForLookup += extra;
        }
        else
            offsetForLookup = 1;

        return offsetForLookup;
    }

    private void DecodeVerbatimBlock(int decompressedBytesCount, byte[] testBits)
    {
        for (var d = this.GetPosition(); d < decompressedBytesCount; d++)
        {
            var code = DecodeSymbol(_state.GetMainTable(), _state.GetMainLengths(), 12, 512);

            if (code < 256)
                _window[d] = (byte)code;
            else
            {
                code -= 256;
                var matchLength = ReadMatchLength(code);
                matchLength += 2;

                var headerIndex = ReadVerbatimOffset(code);
                var sourceArrayEnd = d + matchLength - 1;
                if (sourceArrayEnd > decompressedBytesCount)
                {
                    this.SetPosition(decompressedBytesCount);
                    return;
                }

                CopyMatch(headerIndex, matchLength, testBits, d);
                d = sourceArrayEnd;
            }
        }
        this.SetPosition(decompressedBytesCount);
    }

    /// <summary>
    /// Slot 3 means offset 1, and higher slots add ExtraBits raw bits to PositionBase - 2; either
    /// way the new offset is pushed so R0 moves to R1 and R1 to R2. Slots 0-2 take a repeated
    /// offset.
    /// </summary>
    private int ReadVerbatimOffset(int code)
    {
        var headerIndex = code >> 3;
        if (headerIndex > 2)
        {
            if (headerIndex != 3)
            {
                var setBits = ExtraBits[headerIndex];
                var sx = _reader.ReadBits(setBits);
                headerIndex = (int)(PositionBase[headerIndex] - 2 + sx);
            }
            else
                headerIndex = 1;

            _state.SetR2(_state.GetR1());
            _state.SetR1(_state.GetR0());
            _state.SetR0(headerIndex);
        }
        else
            headerIndex = GetRepeatedOffset(headerIndex);

        return headerIndex;
    }

    /// <summary>
    /// Slot 0 returns R0, slot 1 swaps R0 and R1, and any other slot swaps R0 and R2. E.g. R0 5, R1
    /// 9, R2 20 with slot 2 returns 20 and leaves R0 20, R1 9, R2 5.
    /// </summary>
    private int GetRepeatedOffset(int headerIndex)
    {
        int returnValue;
        switch (headerIndex)
        {
            case 0:
            {
                returnValue = _state.GetR0();
                break;
            }
            case 1:
            {
                returnValue = _state.GetR1();
                _state.SetR1(_state.GetR0());
                _state.SetR0(returnValue);
                break;
            }
            default:
            {
                returnValue = _state.GetR2();
                _state.SetR2(_state.GetR0());
                _state.SetR0(returnValue);
                break;
            }
        }
        return returnValue;
    }

    /// <summary>
    /// A source inside the window copies from there. A source before index 0 maps to the tail of
    /// the reference array, e.g. d 2 with offset 5 starts 3 bytes before its end.
    /// </summary>
    private void CopyMatch(int headerIndex, int matchLen, byte[] apc, int d)
    {
        var destIndex = d;
        var srcIndex = destIndex - headerIndex;
        // Copying forward one byte at a time makes overlapping matches repeat, e.g. offset 1 with
        // length 4 writes the previous byte four times.
        if (srcIndex >= 0)
        {
            CopyBytes(_window, matchLen, destIndex, srcIndex, _window.Length);
            return;
        }

        // The whole match lies in the reference array.
        if (matchLen + srcIndex <= 0)
        {
            srcIndex = apc.Length + srcIndex;
            if (srcIndex >= 0)
                CopyBytes(apc, matchLen, destIndex, srcIndex, Math.Min(apc.Length, _window.Length));
        }
        else
        {
            // The match starts in the reference array and runs into the window. Bytes up to the
            // array's end are copied first, then CopyBytes continues from window index 0 at the
            // destination reached.
            srcIndex = apc.Length + srcIndex;
            if (srcIndex >= 0)
            {
                int maxDelta = Math.Min(apc.Length, _window.Length);
                while (srcIndex < maxDelta && destIndex < _window.Length)
                    _window[destIndex++] = apc[srcIndex++];
            }
            matchLen = matchLen + srcIndex - apc.Length;
            srcIndex = 0;
            CopyBytes(_window, matchLen, destIndex, srcIndex, _window.Length);
        }
    }

    /// <summary>
    /// Copies one byte at a time upward, stopping when matchLen is used up or either index runs
    /// past its array.
    /// </summary>
    private void CopyBytes(byte[] src, int matchLen, int destIndex, int srcIndex, int maxLength)
    {
        var currentDestIndex = destIndex;
        var currentSrcIndex = srcIndex;
        while (matchLen > 0 && srcIndex < maxLength && destIndex < _window.Length)
        {
            if (currentDestIndex >= _window.Length || currentSrcIndex >= src.Length)
                return;

            _window[currentDestIndex] = src[currentSrcIndex];

            --matchLen;
            ++currentDestIndex;
            ++currentSrcIndex;
        }
    }

    /// <summary>
    /// Carries the next free code and the first unhandled length from the direct-table pass into
    /// BuildLongCodes.
    /// </summary>
    private struct CodeCounts
    {
        public CodeCounts(uint nextCode, uint codeLength)
        {
            NextCode = nextCode;
            CodeLength = codeLength;
        }

        public uint NextCode { get; }

        public uint CodeLength { get; }
    }
}
