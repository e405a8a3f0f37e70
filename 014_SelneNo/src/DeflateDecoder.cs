/*
 * Decodes DEFLATE-compressed data from a bit stream into a byte list. DecodeAll reads 3-bit block
 * headers and sends each block to the stored, fixed-Huffman or dynamic-Huffman reader. Each reader
 * returns the new output offset, and the loop stops on the final-block bit, on a cleared
 * canContinue flag, or when the offset passes the output count. Dynamic blocks build
 * HuffmanDecoder instances from canonical code lengths: a 256-slot direct table for codes of up to
 * 8 bits, plus per-prefix binary trees for longer codes. A back-reference that points before the
 * start of the output clears canContinue instead of throwing, and Reset sets the flag again.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using SelneNo.CoreExceptions.Compressors;

internal sealed class DeflateDecoder : SelneNo.DisposableObject
{
    /// <summary>
    /// Looked up with an n-bit value and then shifted right by 8 - n, which reverses the bit order
    /// so that Huffman codes can be compared most significant bit first.
    /// </summary>
    private static readonly byte[] reversedBits;
    /// <summary>
    /// Sort keys that move the code-length code lengths, read in stream order, into symbol order
    /// inside ReadCodeLengthDecoder.
    /// </summary>
    private static readonly int[] codeLengthOrder;
    /// <summary>
    /// Indexed by length symbol minus 257. The base plus the extra bits read from the stream gives
    /// the copy length.
    /// </summary>
    private static readonly int[] lengthBase;
    private static readonly int[] lengthExtraBits;
    /// <summary>
    /// Indexed by the distance code. The base plus the extra bits gives how far back in the output
    /// a copy starts.
    /// </summary>
    private static readonly int[] distanceBase;
    private static readonly int[] distanceExtraBits;
    private readonly BitStreamReader2 reader;
    private SelneNo.StreamContainer container;
    /// <summary>
    /// Reused for every stored block's four header bytes: LEN and then NLEN, both little-endian.
    /// </summary>
    private readonly byte[] storedHeader = new byte[4];
    /// <summary>
    /// Cleared when a back-reference reaches before the output start. Both the block loops and
    /// DecodeAll stop once it is false.
    /// </summary>
    private bool canContinue = true;
    public DeflateDecoder(SelneNo.StreamContainer streamContainer)
    {
        container = streamContainer;
        reader = new BitStreamReader2(streamContainer);
    }
    /// <summary>
    /// Reports only the canContinue flag. It does not track the final-block bit, which callers of
    /// DecodeBlock must test on the returned header.
    /// </summary>
    public bool HasMoreBlocks()
    {
        return this.canContinue;
    }
    public void Reset()
    {
        canContinue = true;
        reader.ResetBitPosition();
    }
    /// <summary>
    /// Bit 0 of the header is the final-block flag and bits 1 and 2 give the block type. For
    /// example, header 5 (binary 101) is a final dynamic block, because (5 &gt;&gt; 1) &amp; 3 = 2.
    /// The output list must already be large enough: the readers write through its indexer and
    /// never add elements.
    /// </summary>
    public int DecodeAll(IList<byte> output, int offset, int count)
    {
        int header;
        do
        {
            header = reader.ReadBits(3);
            switch ((header >> 1) & 3)
            {
                case 0 /* Uncompressed */:
                    offset = ReadStoredBlock(output, offset);
                    break;
                case 1 /* FixedCompressed */:
                    offset = ReadFixedBlock(output, offset);
                    break;
                case 2 /* DynamicCompressed */:
                    offset = ReadDynamicBlock(output, offset);
                    break;
                case 3 /* Reserved */:
                    throw new ArgumentException(StringDecoder.DecodeString(312530849));
            }
        }
        while ((header & 1) != 1 && canContinue && (offset <= output.Count));
        return offset;
    }
    /// <summary>
    /// Decodes exactly one block into output and returns the raw 3-bit header, so the caller can
    /// check bit 0 to know whether more blocks follow.
    /// </summary>
    public int DecodeBlock(byte[] output, ref int offset)
    {
        int header = reader.ReadBits(3);
        switch ((header >> 1) & 3)
        {
            case 0 /* Uncompressed */:
                offset = ReadStoredBlock(output, offset);
                break;
            case 1 /* FixedCompressed */:
                offset = ReadFixedBlock(output, offset);
                break;
            case 2 /* DynamicCompressed */:
                offset = ReadDynamicBlock(output, offset);
                break;
            case 3 /* Reserved */:
                throw new ArgumentException(StringDecoder.DecodeString(312530849));
        }
        return header;
    }
    /// <summary>
    /// Hands the stream container back to ImageStreamCache and drops the reference before the base
    /// class does its own cleanup.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        ImageStreamCache.GetInstance().ReleaseContainer(container);
        container = null;
        base.ReleaseManagedResources();
    }
    /// <summary>
    /// Literal/length codes 286 and 287 are reserved in deflate and cause an exception.
    /// </summary>
    private static void ValidateLengthCode(int code)
    {
        if ((code == 286) || (code == 287))
        {
            throw new DeflateCompressorException(StringDecoder.DecodeString(312530777) + code);
        }
    }
    /// <summary>
    /// Distance codes 30 and 31 are reserved in deflate and cause an exception.
    /// </summary>
    private static void ValidateDistanceCode(int code)
    {
        if ((code == 30) || (code == 31))
        {
            throw new DeflateCompressorException(StringDecoder.DecodeString(312530777) + code);
        }
    }
    /// <summary>
    /// A stored block holds LEN raw bytes, and NLEN must be LEN's one's complement. For example,
    /// LEN 0x0010 requires NLEN 0xFFEF, because ~0xFFEF &amp; 0xFFFF = 0x0010.
    /// </summary>
    private int ReadStoredBlock(IList<byte> output, int offset)
    {
        reader.ReadBytes(storedHeader, 0, 4);
        int length = storedHeader[0] | (storedHeader[1] << 8);
        int complement = storedHeader[2] | (storedHeader[3] << 8);
        if (length != (~complement & 65535))
        {
            throw new DeflateCompressorException(StringDecoder.DecodeString(312530786));
        }
        this.reader.ReadBytes(output, offset, length);
        offset += length;
        return offset;
    }
    /// <summary>
    /// Reads the fixed Huffman code incrementally at 7, then 8, then 9 bits. At 7 bits, 0 is
    /// end-of-block and 1 to 23 are length codes 257 to 279. At 8 bits, 48 to 191 are literals 0 to
    /// 143 and 192 to 199 are length codes 280 to 287. At 9 bits, 400 to 511 are literals 144 to
    /// 255. Any other value throws.
    /// </summary>
    private int ReadFixedBlock(IList<byte> output, int offset)
    {
        int symbol, length;
        BitStreamReader2 bits = reader;
        SymbolKind kind;
        do
        {
            symbol = bits.ReadBits(7);
            symbol = reversedBits[symbol] >> 1;
            if (symbol == 0)
            {
                kind = SymbolKind.End;
            }
            else if (symbol >= 1 && symbol <= 23)
            {
                kind = SymbolKind.Reference;
                // Turns the 7-bit code into an index into the length tables, so code 1 (length
                // symbol 257) becomes index 0.
                symbol--;
            }
            else
            {
                symbol = (symbol << 1) | bits.ReadBits(1);
                if (symbol >= 48 && symbol <= 191)
                {
                    kind = SymbolKind.Literal;
                    symbol -= 48;
                }
                else if (symbol >= 192 && symbol <= 199)
                {
                    kind = SymbolKind.Reference;
                    // Maps 192 to index 23, which continues the length-table indexing after the
                    // 7-bit codes' 0 to 22. Code 199 becomes index 30.
                    symbol -= 169;
                }
                else
                {
                    symbol = (symbol << 1) | bits.ReadBits(1);
                    if (symbol >= 400 && symbol <= 511)
                    {
                        kind = SymbolKind.Literal;
                        // For example, 400 - 256 = 144, the first literal with a 9-bit code.
                        symbol -= 256;
                    }
                    else
                    {
                        throw new DeflateCompressorException(StringDecoder.DecodeString(312530726) + symbol);
                    }
                }
            }
            switch (kind)
            {
                case SymbolKind.Literal:
                    ValidateLengthCode(symbol);
                    // Writes through the indexer at offset, so the output must already have a slot
                    // there.
                    output[offset] = (byte)symbol;
                    ++offset;
                    break;
                case SymbolKind.Reference:
                    int extraBits, distanceCode, chunk, extra, distance, source;
                    int lengthIndex = symbol;
                    extraBits = lengthExtraBits[lengthIndex];
                    extra = (extraBits > 0) ? (bits.ReadBits(extraBits)) : (0);
                    length = lengthBase[lengthIndex] + extra;
                    ValidateLengthCode(length);
                    // Fixed-block distance codes are 5 bits long. Reversing with a shift of 3 puts
                    // them most significant bit first, as the fixed code requires.
                    distanceCode = bits.ReadBits(5);
                    distanceCode = reversedBits[distanceCode] >> 3;
                    ValidateDistanceCode(distanceCode);
                    extraBits = distanceExtraBits[distanceCode];
                    extra = (extraBits > 0) ? (bits.ReadBits(extraBits)) : (0);
                    distance = distanceBase[distanceCode] + extra;
                    source = offset - distance;
                    // A positive overlap means the copy reads bytes it is also producing. The copy
                    // then runs in chunks of distance bytes, so each chunk reads only data that is
                    // already written. For example, distance 3 and length 7 copy 3, then 3, then 1
                    // byte.
                    int overlap = length - distance;
                    if (source > -1)
                    {
                        if (overlap <= 0)
                        {
                            ArrayUtils.CopyElements<byte>(output, source, output, offset, length);
                            offset += length;
                        }
                        else
                        {
                            chunk = distance;
                            while (length > 0)
                            {
                                length -= chunk;
                                if (length < 0)
                                {
                                    // The last chunk is shortened by the overshoot. In the example
                                    // above, length reaches -2, so the chunk becomes 3 - 2 = 1.
                                    chunk -= -length;
                                }
                                ArrayUtils.CopyElements<byte>(output, source, output, offset, chunk);
                                offset += chunk;
                            }
                        }
                    }
                    else
                    {
                        // A distance larger than the bytes written so far stops decoding quietly.
                        // The block loop ends and the caller sees canContinue false.
                        this.canContinue = false;
                    }
                    break;
                default:
                    throw new DeflateCompressorException(StringDecoder.DecodeString(312530737) + kind);
                case SymbolKind.End:
                    break;
            }
        }
        while ((kind != SymbolKind.End) && this.canContinue);
        return offset;
    }
    /// <summary>
    /// The dynamic block header gives the literal/length count (5 bits + 257), the distance count
    /// (5 bits + 1) and the code-length code count (4 bits + 4). The code-length decoder is then
    /// used to read both the literal and the distance code lengths.
    /// </summary>
    private int ReadDynamicBlock(IList<byte> output, int offset)
    {
        int literalCount = reader.ReadBits(5) + 257;
        int distanceCount = reader.ReadBits(5) + 1;
        int codeLengthCount = reader.ReadBits(4) + 4;
        HuffmanDecoder codeLengthDecoder = ReadCodeLengthDecoder(codeLengthCount);
        HuffmanDecoder literalDecoder = ReadCodeLengths(codeLengthDecoder, literalCount);
        HuffmanDecoder distanceDecoder = ReadCodeLengths(codeLengthDecoder, distanceCount);
        // Passing literalCount lets ReadCompressedData reject symbols that lie beyond the table
        // this block declared.
        return this.ReadCompressedData(output, offset, literalDecoder, distanceDecoder, literalCount);
    }
    private int ReadCompressedData(IList<byte> output, int offset, HuffmanDecoder literalDecoder, HuffmanDecoder distanceDecoder, int literalCount)
    {
        int length, symbol, chunk;
        long source;
        int extraBits;
        SymbolKind kind;
        int extra, distanceCode, distance;
        var bits = this.reader;
        do
        {
            // Dynamic symbols come straight from the decoder: 0 to 255 are literals, 256 ends the
            // block, and higher values are length codes.
            symbol = literalDecoder.ReadSymbol();
            if (symbol == 256)
            {
                kind = SymbolKind.End;
            }
            else if (symbol >= 0 && symbol <= 255)
            {
                kind = SymbolKind.Literal;
            }
            else if (symbol >= 257 && symbol <= literalCount)
            {
                kind = SymbolKind.Reference;
            }
            else
            {
                throw new DeflateCompressorException(StringDecoder.DecodeString(312530726) + symbol);
            }
            switch (kind)
            {
                case SymbolKind.Literal:
                    ValidateLengthCode(symbol);
                    output[offset] = (byte)symbol;
                    ++offset;
                    break;
                case SymbolKind.Reference:
                    // Length symbols start at 257, so symbol 265, for example, uses table index 8.
                    int lengthIndex = (symbol - 257);
                    extraBits = lengthExtraBits[lengthIndex];
                    extra = (extraBits > 0) ? (bits.ReadBits(extraBits)) : (0);
                    length = lengthBase[lengthIndex] + extra;
                    ValidateLengthCode(length);
                    distanceCode = distanceDecoder.ReadSymbol();
                    ValidateDistanceCode(distanceCode);
                    extraBits = distanceExtraBits[distanceCode];
                    extra = extraBits > 0 ? bits.ReadBits(extraBits) : 0;
                    distance = distanceBase[distanceCode] + extra;
                    // Computed as a long so that it matches the long-based clamp arithmetic below.
                    source = (long)(offset - distance);
                    int overlap = length - distance;
                    if (source > -1)
                    {
                        if (overlap <= 0)
                        {
                            // The copy is clamped to the bytes between source and the end of the
                            // output, but offset still advances by the full length. An overshoot
                            // therefore ends the loop through the check offset <= output.Count.
                            ArrayUtils.CopyElements<byte>(output, source, output, offset, GeometryHelper3.Clamp(length, 0L, output.Count - source));
                            offset += length;
                        }
                        else
                        {
                            chunk = distance;
                            while (length > 0)
                            {
                                length -= chunk;
                                if (length < 0)
                                {
                                    chunk -= -length;
                                }
                                // A chunk that would read or write past the output is skipped
                                // without moving offset, while length keeps shrinking so the loop
                                // still ends.
                                if (output.Count >= source + chunk && output.Count >= offset + chunk)
                                {
                                    ArrayUtils.CopyElements<byte>(output, source, output, offset, GeometryHelper3.Clamp(chunk, 0L, output.Count - source));
                                    offset += chunk;
                                }
                            }
                        }
                    }
                    else
                    {
                        this.canContinue = false;
                    }
                    break;
                default:
                    throw new DeflateCompressorException(StringDecoder.DecodeString(312530737) + kind);
                case SymbolKind.End:
                    break;
            }
        }
        while ((kind != SymbolKind.End) && (this.canContinue && (offset <= output.Count)));
        return offset;
    }
    /// <summary>
    /// Reads count 3-bit lengths in stream order; unread positions stay 0. Sorting a copy of
    /// codeLengthOrder with lengths as the companion array moves each length to the index of the
    /// symbol it belongs to.
    /// </summary>
    private HuffmanDecoder ReadCodeLengthDecoder(int count)
    {
        var lengths = new int[codeLengthOrder.Length];
        int i;
        for (i = 0; i < count; i++)
        {
            lengths[i] = reader.ReadBits(3);
        }
        var order = new int[codeLengthOrder.Length];
        // BlockCopy counts bytes, hence four per int. Sorting a copy leaves the static order table
        // untouched.
        System.Buffer.BlockCopy(codeLengthOrder, 0, order, 0, codeLengthOrder.Length * 4);
        Array.Sort(order, lengths);
        return BuildDecoder(lengths);
    }
    /// <summary>
    /// Decodes a run-length coded list of code lengths. Codes 0 to 15 are lengths taken as they
    /// are. Code 16 repeats the previous length 3 to 6 times, code 17 writes 3 to 10 zeros and code
    /// 18 writes 11 to 138 zeros. For example, code 18 with extra bits 127 writes 138 zeros. Zeros
    /// are produced just by advancing index, since the new array already holds zeros.
    /// </summary>
    private HuffmanDecoder ReadCodeLengths(HuffmanDecoder codeLengthDecoder, int count)
    {
        int index, repeat;
        int[] lengths = new int[count];
        var bits = reader;
        index = 0;
        while (index < count)
        {
            var code = codeLengthDecoder.ReadSymbol();
            switch (code)
            {
                case 0:
                    index++;
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    lengths[index++] = code;
                    break;
                case 16:
                {
                    repeat = bits.ReadBits(2);
                    repeat += 3;
                    int previous = lengths[index - 1];
                    // Repeating a zero is the same as skipping, so only non-zero lengths are
                    // written out.
                    if (previous != 0)
                    {
                        for (int i = 0; i < repeat; i++)
                        {
                            lengths[index++] = previous;
                        }
                    }
                    else
                    {
                        index += repeat;
                    }
                    break;
                }
                case 17:
                    repeat = bits.ReadBits(3);
                    index += 3 + repeat;
                    break;
                case 18:
                    repeat = bits.ReadBits(7);
                    index += 11 + repeat;
                    break;
                default:
                    throw new DeflateCompressorException(StringDecoder.DecodeString(312530646) + code);
            }
        }
        return this.BuildDecoder(lengths);
    }
    /// <summary>
    /// Builds a canonical Huffman decoder. It counts codes per length, derives the first code of
    /// each length, and gives consecutive codes to symbols in index order. For example, lengths
    /// {2,1,3,3} give first codes 0, 2 and 6 for lengths 1, 2 and 3. Symbol 1 gets 0, symbol 0 gets
    /// 10, and symbols 2 and 3 get 110 and 111.
    /// </summary>
    private HuffmanDecoder BuildDecoder(int[] lengths)
    {
        int maxLength, length, symbolIndex, codeLength, bitCount;
        HuffmanEntry[] entries;
        int minLength, i, code;
        var count = lengths.Length;
        minLength = int.MaxValue;
        maxLength = 0;
        // At least 16 slots, so any length from 1 to 15 is a valid index even when there are fewer
        // symbols.
        var lengthCounts = new int[Math.Max(count, 16)];
        for (i = 0; i < count; i++)
        {
            length = lengths[i];
            if (length != 0)
            {
                if (length > maxLength)
                {
                    maxLength = length;
                }
                if (length < minLength)
                {
                    minLength = length;
                }
                lengthCounts[length]++;
            }
        }
        int[] nextCodes = new int[maxLength + 1];
        int nextCode = 0;
        // Slot 0 is never counted because zero lengths are skipped. Keeping it 0 makes the first
        // length-1 code 0.
        lengthCounts[0] = 0;
        for (bitCount = 1; bitCount <= maxLength; bitCount++)
        {
            nextCode = (nextCode + lengthCounts[bitCount - 1]) << 1;
            nextCodes[bitCount] = nextCode;
        }
        entries = null;
        DeflateDecoder.HuffmanNode[] trees = null;
        // The direct table is allocated only when some code has 8 bits or fewer, and the trees
        // only when some code is longer. Canonical codes grow in value with length, so each short
        // code gets its own slot in one 256-entry table.
        if (minLength <= 8)
        {
            entries = new HuffmanEntry[256];
        }
        if (maxLength > 8)
        {
            trees = new HuffmanNode[256];
        }
        for (symbolIndex = 0; symbolIndex < count; symbolIndex++)
        {
            codeLength = lengths[symbolIndex];
            if (codeLength != 0)
            {
                code = nextCodes[codeLength];
                if (codeLength <= 8)
                {
                    if (entries != null)
                    {
                        entries[code].SetLength(codeLength);
                        entries[code].SetValue(symbolIndex);
                    }
                }
                else
                {
                    var extraLength = codeLength - 8;
                    // The top 8 bits pick the tree, and only the remaining extraLength bits are
                    // walked inside it. A 10-bit code, for example, uses tree code >> 2 and then 2
                    // more bits.
                    var prefix = code >> extraLength;
                    DeflateDecoder.HuffmanNode.Insert(ref trees[prefix], code, extraLength, symbolIndex);
                }
                nextCodes[codeLength]++;
            }
        }
        // With all lengths zero, minLength stays int.MaxValue; the decoder constructor clamps it
        // to 8.
        return new HuffmanDecoder(entries, trees, minLength, maxLength, reader);
    }
    private enum SymbolKind
    {
        Literal,
        Reference,
        End
    }
    /// <summary>
    /// A direct-table slot. Its length is 0 when no code of 8 bits or fewer maps there, which never
    /// equals a read length of 1 or more.
    /// </summary>
    private struct HuffmanEntry
    {
        private int value;
        private int length;
        public int GetValue()
        {
            return this.value;
        }
        public void SetValue(int newValue)
        {
            this.value = newValue;
        }
        public int GetLength()
        {
            return this.length;
        }
        public void SetLength(int newLength)
        {
            this.length = newLength;
        }
    }
    /// <summary>
    /// A binary trie node for the bits of a code after its first 8. Leaves hold the symbol and drop
    /// their child array.
    /// </summary>
    private sealed class HuffmanNode
    {
        private int symbol;
        private bool isLeaf;
        private HuffmanNode[] children;
        private HuffmanNode()
        {
            this.children = new HuffmanNode[2];
        }
        public bool IsLeaf()
        {
            return this.isLeaf;
        }
        private void SetLeaf(bool leaf)
        {
            this.isLeaf = leaf;
            if (leaf)
            {
                this.children = null;
            }
        }
        public int Symbol()
        {
            return this.symbol;
        }
        private void SetSymbol(int value)
        {
            this.symbol = value;
        }
        /// <summary>
        /// Creates the root if needed, then walks the low length bits of code from the most
        /// significant down, creating missing children. The node reached at the end becomes a leaf
        /// holding value.
        /// </summary>
        public static void Insert(ref DeflateDecoder.HuffmanNode root, int code, int length, int value)
        {
            if (root == null)
            {
                root = new DeflateDecoder.HuffmanNode();
            }
            var node = root;
            do
            {
                length--;
                int bit = (code >> length) & 1;
                var child = node.GetChild(bit);
                if (child == null)
                {
                    child = new DeflateDecoder.HuffmanNode();
                    node.SetChild(bit, child);
                }
                node = child;
            }
            while (length > 0);
            node.SetSymbol(value);
            node.SetLeaf(true);
        }
        public DeflateDecoder.HuffmanNode GetChild(int index)
        {
            return this.children[index];
        }
        private void SetChild(int index, DeflateDecoder.HuffmanNode child)
        {
            this.children[index] = child;
        }
    }
    private sealed class HuffmanDecoder
    {
        private readonly int minLength;
        private readonly int maxLength;
        private readonly HuffmanEntry[] entries;
        private readonly HuffmanNode[] trees;
        private readonly BitStreamReader2 reader;
        public HuffmanDecoder(HuffmanEntry[] entries, HuffmanNode[] trees, int minLength, int maxLength, BitStreamReader2 reader)
        {
            this.entries = entries;
            this.trees = trees;
            // Capped at 8 so that the first read never goes beyond the width of the direct table
            // or of the reversal lookup.
            this.minLength = Math.Min(minLength, 8);
            this.maxLength = maxLength;
            this.reader = reader;
        }
        /// <summary>
        /// Reads minLength bits and reverses them to most-significant-first. It then adds one bit
        /// at a time until a direct-table slot whose stored length equals the bits read so far
        /// matches. After 8 bits without a match, the 8-bit prefix selects a tree for the remaining
        /// bits.
        /// </summary>
        public int ReadSymbol()
        {
            int length = minLength;
            int code = reader.ReadBits(length);
            code = DeflateDecoder.reversedBits[code] >> (8 - length);
            for (; length < 8; length++)
            {
                if (entries[code].GetLength() == length)
                {
                    return entries[code].GetValue();
                }
                int bit = reader.ReadBits(1);
                code = (code << 1) | bit;
            }
            if (entries[code].GetLength() == length)
            {
                return entries[code].GetValue();
            }
            return this.ReadFromTree(trees[code]);
        }
        /// <summary>
        /// Reads one bit per level and follows child 0 or 1 until it reaches a leaf.
        /// </summary>
        private int ReadFromTree(HuffmanNode root)
        {
            HuffmanNode node = root;
            int bit;
            for (; !node.IsLeaf(); node = node.GetChild(bit))
            {
                bit = reader.ReadBits(1);
            }
            return node.Symbol();
        }
    }
}
