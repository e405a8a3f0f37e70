/*
 * Compresses byte streams with an LZW dictionary that can optionally accept inexact matches of
 * palette colours, and builds Huffman code lengths and codes from symbol frequencies. It also
 * walks a character segment backwards one code point at a time, renders a report from a header, a
 * formatted body, entries and a footer, and exposes parts of a document writer through a shared
 * conversion context. The LZW encoder keeps a flat trie in an int array that persists across
 * Encode calls, so a pending prefix carries over to the next call until WriteCode flushes it.
 * Initialize must run before Encode. The Huffman builder fills its shared node array in place:
 * frequencies become codes and parent links become bit lengths.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Codes go out through the abstract EmitCode. codeTable is a trie in which each node takes
/// nodeStride ints: slot 0 holds the node's emitted code, and slot k holds the child for byte k-1
/// as an offset relative to that slot, with 0 meaning no child. For example, with 8 position-state
/// bits there are 256 roots, the stride is 257, root i sits at offset 257*i and holds code i, and
/// new nodes are placed after the roots.
/// </summary>
internal abstract class LzwColorEncoder : CodecBase5
{
    /// <summary>
    /// Set to lossiness times 10, so it ranges from 0 to 10000. When it is 0, Encode uses the exact
    /// path.
    /// </summary>
    readonly int maxError;
    readonly ZenviNor.IColorPalette palette;
    /// <summary>
    /// Stays -1 in the short constructor, so no palette index counts as transparent.
    /// </summary>
    readonly int transparentIndex = -1;
    /// <summary>
    /// nextCodeIndex is -1 until ResetTable runs, and Encode throws while it is -1. rootCount is 2
    /// to the power of the position-state bits, and nodeStride is one slot more than that.
    /// </summary>
    int nextCodeIndex = -1, rootCount, nodeStride;
    int[] codeTable;
    /// <summary>
    /// nextNodeOffset is where the next new node is written. currentPrefix is the node offset of
    /// the string matched so far, kept between calls.
    /// </summary>
    int nextNodeOffset, currentPrefix;
    bool started;
    public void Initialize()
    {
        // Codes start one bit wider than a root symbol, so there is room above the roots for the
        // control codes and the new entries.
        SetCodeBits(GetPosStateBits() + 1);
        rootCount = (1 << GetPosStateBits());
        nodeStride = rootCount + 1;
        ResetTable();
        ResetMaxCode();
        started = false;
    }

    /// <summary>
    /// The argument is ignored. This emits the code stored in the pending prefix node, which
    /// flushes the string left unfinished by the last Encode call.
    /// </summary>
    public virtual void WriteCode(int value)
    {
        EmitCode(codeTable[currentPrefix]);
    }
    
    public void Encode(byte[] inputBytes, int length)
    {
        if (inputBytes == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923700193));
        }

        if (nextCodeIndex == -1)
        {
            throw new ZenviNor.CadExceptions.Compressors.LzwCompressorException(ResourceStrings2.GetString(-923318051));
        }

        if (length > 0)
        {
            int num = 0;
            // On the very first call this emits the GetPosStateCount value, then starts the prefix
            // at the root node of the first byte, which is consumed without lookup.
            if (!started)
            {
                EmitCode(GetPosStateCount());
                currentPrefix = inputBytes[0] * nodeStride;
                num = 1;
                started = true;
            }

            int[] table = codeTable;
            int prefix = currentPrefix;
            IToggleable interruption = AmbientContextHolder.GetCurrent();
            // The inexact path runs only when the output mode is Lossy and an error budget exists.
            // The exact path also checks the ambient interruption on every byte.
            if (GetOutput() == BitOrder.Lossy && maxError > 0)
            {
                var state = default(LzwColorEncoder.ColorOffset);
                state.Red = 0;
                state.Green = 0;
                state.Blue = 0;
                // Set so that the first search starts at num, the first byte not yet part of the
                // prefix.
                int position = num - 1;
                LzwColorEncoder.Match2 match;
                while (true)
                {
                    // The carried colour error passed in is zero for every search. The result's
                    // Position is the first byte the match does not cover.
                    match = FindBestMatch(inputBytes, length, position + 1, prefix, 0uL, state);
                    position = match.Position;
                    // The input ran out inside a match, so the matched node stays pending for the
                    // next call or for WriteCode.
                    if (position >= length)
                    {
                        break;
                    }

                    int value = inputBytes[position];
                    // The new child for the next byte is hung under the matched node. It gets the
                    // next code after GetEndCode, and its node is laid out at (rootCount +
                    // nextCodeIndex) * nodeStride.
                    int node = match.Code + value + 1;
                    table[node] = nextNodeOffset - node;
                    table[nextNodeOffset] = GetEndCode() + nextCodeIndex++;
                    nextNodeOffset = (rootCount + nextCodeIndex) * nodeStride;
                    EmitCode(table[match.Code]);
                    if (nextCodeIndex > GetMaxCode())
                    {
                        GrowCodeBits();
                    }

                    // At 12-bit width, reaching the maximum code emits the reset code, advances
                    // the bit width, and clears the trie back to roots only.
                    if (GetCodeBits() == 12 && nextCodeIndex == GetMaxCode())
                    {
                        EmitCode(GetPosStateCount());
                        AdvanceCodeBits();
                        ResetTable();
                    }

                    // The mismatching byte starts the next string as its root, so the next search
                    // begins one position further on.
                    prefix = value * nodeStride;
                }

                prefix = match.Code;
            }
            else
            {
                while (num < length)
                {
                    if (interruption != null && interruption.IsInterrupted())
                    {
                        throw new ZenviNor.CadExceptions.OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                    }

                    int value = inputBytes[num];
                    int node = prefix + value + 1;
                    int offset = table[node];
                    // A nonzero offset means the string plus this byte is already in the
                    // dictionary, so the match is extended without emitting anything.
                    if (offset != 0)
                    {
                        prefix = node + offset;
                    }
                    else
                    {
                        table[node] = nextNodeOffset - node;
                        table[nextNodeOffset] = GetEndCode() + nextCodeIndex++;
                        nextNodeOffset = (rootCount + nextCodeIndex) * nodeStride;
                        // This emits the code of the longest known string, which is stored in slot
                        // 0 of the prefix node.
                        EmitCode(table[prefix]);
                        if (nextCodeIndex > GetMaxCode())
                        {
                            GrowCodeBits();
                        }

                        if (GetCodeBits() == 12 && nextCodeIndex == GetMaxCode())
                        {
                            EmitCode(GetPosStateCount());
                            AdvanceCodeBits();
                            ResetTable();
                        }

                        prefix = value * nodeStride;
                    }

                    num++;
                }
            }

            currentPrefix = prefix;
        }
    }

    /// <summary>
    /// Colours are read as packed ints with red, green and blue in bits 16 to 23, 8 to 15 and 0 to
    /// 7, and alpha is ignored. A transparent and an opaque pixel return 33554432, which is larger
    /// than any allowed maxError, so such a pair never matches. Two transparent pixels cost 0.
    /// </summary>
    static uint ColorDistance(int first, int second, bool trans1, bool trans2, LzwColorEncoder.ColorOffset offset)
    {
        if (trans1 != trans2)
        {
            return 33554432u;
        }

        if (trans1)
        {
            return 0u;
        }

        int num = (first >> 16) & 255;
        int num2 = (first >> 8) & 255;
        int num3 = first & 255;
        int num4 = (second >> 16) & 255;
        int num5 = (second >> 8) & 255;
        int num6 = second & 255;
        int num7 = num - num4 + offset.Red;
        int num8 = num2 - num5 + offset.Green;
        int num9 = num3 - num6 + offset.Blue;
        // The squared distance is computed with the full carried error and again with half of it,
        // and the smaller one is returned. For example, red 200 against 190 with a carried offset
        // of -20 gives 100 with the full offset and 0 with half, so 0 is returned.
        int num10 = num - num4 + offset.Red / 2;
        int num11 = num2 - num5 + offset.Green / 2;
        int num12 = num3 - num6 + offset.Blue / 2;
        uint num13 = (uint)(num7 * num7 + num8 * num8 + num9 * num9);
        uint num14 = (uint)(num10 * num10 + num11 * num11 + num12 * num12);
        if (num13 >= num14)
        {
            return num14;
        }

        return num13;
    }
    
    /// <summary>
    /// The next offset is this pixel's per-channel difference plus three quarters of the previous
    /// offset, with integer division truncating toward zero. A difference of 10 with a previous
    /// offset of 8 gives 16, and a previous offset of -5 adds -3. Transparency on either side
    /// resets the offset to zero.
    /// </summary>
    static LzwColorEncoder.ColorOffset DiffuseError(int first, int second, bool trans1, bool trans2, LzwColorEncoder.ColorOffset offset)
    {
        if (trans1 || trans2)
        {
            var result = default(LzwColorEncoder.ColorOffset);
            result.Red = 0;
            result.Green = 0;
            result.Blue = 0;
            return result;
        }

        var num = (first >> 16) & 255;
        var num2 = (first >> 8) & 255;
        var num3 = first & 255;
        var num4 = (second >> 16) & 255;
        var num5 = (second >> 8) & 255;
        var num6 = second & 255;
        var result2 = default(LzwColorEncoder.ColorOffset);
        result2.Red = (short)(num - num4 + offset.Red * 3 / 4);
        result2.Green = (short)(num2 - num5 + offset.Green * 3 / 4);
        result2.Blue = (short)(num3 - num6 + offset.Blue * 3 / 4);
        return result2;
    }
    
    void ResetTable()
    {
        // The table is allocated once at 4095 nodes and cleared in place on later resets, so node
        // offsets stay valid within the same array.
        if (null == codeTable)
        {
            codeTable = new int[4095 * nodeStride];
        }
        else
        {
            Array.Clear(codeTable, 0, codeTable.Length);
        }

        for (int i = 0; i < rootCount; i++)
        {
            // Each root's code equals its byte value.
            codeTable[nodeStride * i] = i;
        }

        nextCodeIndex = 0;
        nextNodeOffset = rootCount * nodeStride;
    }
    
    /// <summary>
    /// Searches the trie depth first from a prefix node. Every child whose palette colour lies
    /// within maxError of the input pixel is followed recursively, with the accumulated cost and
    /// the diffused error passed down. The longest match wins, and between matches of equal length
    /// the lower total cost wins. The default result is the prefix itself at the unchanged
    /// position, which means the match ends here.
    /// </summary>
    LzwColorEncoder.Match2 FindBestMatch(byte[] input, int maxIn, int position, int prefix, ulong cost, LzwColorEncoder.ColorOffset state)
    {
        var result = default(LzwColorEncoder.Match2);
        result.Code = prefix;
        result.Position = position;
        result.Cost = cost;
        if (position > maxIn - 1)
        {
            return result;
        }

        int num = input[position];
        int num2 = palette.GetArgb32Color(num);
        for (int i = 1; i < nodeStride; i++)
        {
            int num3 = codeTable[prefix + i];
            if (num3 != 0)
            {
                int num5 = prefix + i + num3;
                // The child in slot i stands for palette index i-1. An exact index match costs 0
                // without computing any distance.
                int i2 = i - 1;
                int num4 = palette.GetArgb32Color(i2);
                uint num6 = ((num == i2) ? 0u : ColorDistance(num2, num4, num == transparentIndex, i2 == transparentIndex, state));
                if (num6 <= maxError)
                {
                    var state2 = DiffuseError(num2, num4, num == transparentIndex, i2 == transparentIndex, state);
                    var match = FindBestMatch(input, maxIn, position + 1, num5, cost + num6, state2);
                    if (match.Position > result.Position || (match.Position == result.Position && match.Cost < result.Cost))
                    {
                        result = match;
                    }
                }
            }
        }

        return result;
    }
    protected abstract void EmitCode(int code);
    /// <summary>
    /// Throws if lossiness lies outside 0 to 1000.
    /// </summary>
    protected LzwColorEncoder(int codeSize, BitOrder bitOrder, int lossiness, ZenviNor.IColorPalette colorPalette, int transparentColorIndex) : base(codeSize, bitOrder)
    {
        if (lossiness < 0 || lossiness > 1000)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923700188));
        }

        maxError = lossiness * 10;
        palette = colorPalette;
        transparentIndex = transparentColorIndex;
    }
    /// <summary>
    /// No palette is set and maxError stays 0, so this instance always encodes exactly.
    /// </summary>
    protected LzwColorEncoder(int codeSize, BitOrder bitOrder) : base(codeSize, bitOrder)
    {
    }
    /// <summary>
    /// Code is a node offset into codeTable, not an emitted code. Position is the first input index
    /// not covered, and Cost is the summed colour distance.
    /// </summary>
    internal struct Match2
    {
        public int Code;
        public int Position;
        public ulong Cost;
    }

    /// <summary>
    /// The per-channel colour error carried from one matched pixel to the next along a match.
    /// </summary>
    internal struct ColorOffset
    {
        public short Red;
        public short Green;
        public short Blue;
    }
}

/// <summary>
/// Enumerates a character segment from its last character to its first. Each yielded item holds a
/// code point as its width and a start index as its height. A new enumerator is created for each
/// enumeration.
/// </summary>
internal sealed class CodePointEnumerable : IEnumerable<Extents2>, System.Collections.IEnumerable
{
    private sealed class CodePointEnumerator : IEnumerator<Extents2>, IDisposable, System.Collections.IEnumerator
    {
        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public Extents2 Current
        {
            get
            {
                return current;
            }
        }

        void SetCurrent(Extents2 value)
        {
            current = value;
        }

        public int GetCharIndex()
        {
            return charIndex;
        }

        void SetCharIndex(int value)
        {
            charIndex = value;
        }

        public int GetCodePointIndex()
        {
            return codePointIndex;
        }

        void SetCodePointIndex(int value)
        {
            codePointIndex = value;
        }
        
        public void Dispose()
        {
        }
        
        public CodePointEnumerator(CharSegment2 segment)
        {
            text = segment;
            position = text.GetLength() - 1;
        }
        
        /// <summary>
        /// Current is cleared before any read, so after a false return it is null. A character that
        /// is not a low surrogate is yielded alone, with its own index as the height.
        /// </summary>
        public bool MoveNext()
        {
            SetCurrent(null);
            if (position < 0)
            {
                return false;
            }

            char c = text[position];
            position--;
            SetCharIndex(GetCharIndex() + 1);
            SetCodePointIndex(GetCodePointIndex() + 1);
            if (!char.IsLowSurrogate(c))
            {
                var extents = new Extents2();
                extents.SetWidth(c);
                extents.SetHeight(position + 1);
                SetCurrent(extents);
                return true;
            }

            // A low surrogate is combined with the character before it, and the height is that
            // character's index. For example, in "a" followed by a surrogate pair, the first call
            // yields the full code point with height 1 and the next call yields 'a' with height 0.
            // char.ConvertToUtf32 throws if the two characters do not form a valid pair. A lone
            // low surrogate at index 0 ends the enumeration.
            if (position >= 0)
            {
                char c2 = text[position];
                position--;
                var extents2 = new Extents2();
                extents2.SetWidth(char.ConvertToUtf32(c2, c));
                extents2.SetHeight(position + 1);
                SetCurrent(extents2);
                // A pair advances the character count by two but the code-point count by one.
                SetCharIndex(GetCharIndex() + 1);
                return true;
            }

            return false;
        }
        
        public void Reset()
        {
            position = text.GetLength() - 1;
            SetCurrent(null);
            SetCharIndex(-1);
            SetCodePointIndex(-1);
        }
        readonly CharSegment2 text;
        int position;
        Extents2 current;
        int charIndex;
        int codePointIndex;
    }

    public IEnumerator<Extents2> GetEnumerator()
    {
        return new CodePointEnumerator(text);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    public CodePointEnumerable(CharSegment2 segment)
    {
        text = segment;
    }
    readonly CharSegment2 text;
}

internal sealed partial class ReportDocument
{
    /// <summary>
    /// Holds an optional header, an optional body format, a body, a list of named entries and an
    /// optional footer, and renders them to text.
    /// </summary>
    public NameKey GetHeader()
    {
        return header;
    }

    internal void SetHeader(NameKey value)
    {
        header = value;
    }

    public StringTag GetBodyFormat()
    {
        return bodyFormat;
    }

    public void SetBodyFormat(StringTag value)
    {
        bodyFormat = value;
    }

    public BooleanFlag2 GetFooter()
    {
        return footer;
    }

    internal void SetFooter(BooleanFlag2 value)
    {
        footer = value;
    }

    public PropertyBag2[] ToArray()
    {
        return GetEntries().ToItemArray();
    }

    public int CountEntries()
    {
        return GetEntries().GetCount();
    }

    internal ConfigSettings GetBody()
    {
        return body;
    }

    internal void SetBody(ConfigSettings value)
    {
        body = value;
    }

    internal ItemList3 GetEntries()
    {
        return entries;
    }

    internal void SetEntries(ItemList3 value)
    {
        entries = value;
    }

    /// <summary>
    /// Titles must be unique. Adding an item whose title is already present throws, and so does
    /// adding a null item.
    /// </summary>
    public void Add(PropertyBag2 item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923404723));
        }

        if (Contains(item.GetTitle()))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923404718), ResourceStrings2.GetString(-923404779));
        }

        GetEntries().AddItem(item);
    }

    /// <summary>
    /// A null or empty key throws rather than returning null. Otherwise the lookup is delegated to
    /// the entry list.
    /// </summary>
    public PropertyBag2 Find(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923404774));
        }

        return GetEntries().FindByName(key);
    }

    public bool Contains(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923404305));
        }

        return Find(key) != null;
    }

    public void Remove(PropertyBag2 item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923404300));
        }

        GetEntries().RemoveItem(item);
    }

    public void Clear()
    {
        GetEntries().ClearItems();
    }

    /// <summary>
    /// The body's name is inserted into the body format's {0} if a format is set. The result is
    /// then itself used as a format string with the rendered entries as {0}, so any other braces in
    /// it make string.Format throw a FormatException. The header and the footer are each separated
    /// by a newline.
    /// </summary>
    internal new string ToString()
    {
        var stringBuilder = new StringBuilder();
        if (GetHeader() != null)
        {
            stringBuilder.Append(GetHeader().GetName());
            stringBuilder.Append('\n');
        }

        string text = GetBody().GetName();
        if (GetBodyFormat() != null)
        {
            text = string.Format(GetBodyFormat().GetName(), text);
        }

        var stringBuilder2 = new StringBuilder();
        // Each entry is written as an opening part built from its display string and attribute
        // string, then its name, then a closing part and a newline.
        foreach (PropertyBag2 current in GetEntries())
        {
            stringBuilder2.AppendFormat(ResourceStrings2.GetString(-923404295), (object)ResourceStrings2.GetString(-923406719), current.ToDisplayString(), current.GetAttributeString());
            stringBuilder2.Append(current.GetName());
            stringBuilder2.AppendFormat(ResourceStrings2.GetString(-923408371), (object)ResourceStrings2.GetString(-923406719));
            stringBuilder2.Append('\n');
        }

        stringBuilder.AppendFormat(text, stringBuilder2);
        if (GetFooter() != null)
        {
            stringBuilder.Append('\n');
            stringBuilder.Append(GetFooter().GetName());
        }

        return stringBuilder.ToString();
    }
    
    /// <summary>
    /// Each part is copied through its own Clone or CopyItems method, and a part that is null stays
    /// null in the copy.
    /// </summary>
    internal ReportDocument Clone()
    {
        var copy = new ReportDocument();
        copy.SetHeader(GetHeader() != null ? GetHeader().Clone() : null);
        copy.SetFooter(GetFooter() != null ? GetFooter().CloneFlag() : null);
        copy.SetBodyFormat(GetBodyFormat() != null ? (StringTag)GetBodyFormat().Clone() : null);
        copy.SetBody(GetBody() != null ? (ConfigSettings)GetBody().Clone() : null);
        copy.SetEntries(GetEntries() != null ? GetEntries().CopyItems() : null);
        return copy;
    }
    public ReportDocument(NameKey header, BooleanFlag2 footer, StringTag bodyFormat)
    {
        SetHeader(header);
        SetFooter(footer);
        SetBodyFormat(bodyFormat);
        // The body and the entry list always start as new empty objects. The header, footer and
        // format may be null.
        SetBody(new ConfigSettings());
        SetEntries(new ItemList3());
    }
    ConfigSettings body;
    ItemList3 entries;
    NameKey header;
    StringTag bodyFormat;
    BooleanFlag2 footer;
}

/// <summary>
/// Gives the conversion code one place to reach the document writer's parts, the render options, a
/// state controller, a name validator and a running id.
/// </summary>
internal sealed class ConversionContext
{
    /// <summary>
    /// This is the only getter that checks for a missing writer and returns null. The other
    /// forwarding getters dereference the writer directly.
    /// </summary>
    internal TextNoteWriter GetFrame()
    {
        if (writer == null)
        {
            return null;
        }

        return writer.GetResources();
    }

    /// <summary>
    /// Pre-increments the counter, so the first call returns 1, the next returns 2, and so on.
    /// </summary>
    internal int NextId()
    {
        return ++idCounter;
    }

    internal RenderOptions GetOptions()
    {
        return options;
    }

    internal ResourceCache4 GetWriter()
    {
        return writer.GetContentCounter();
    }

    internal ContentCollector GetStyle()
    {
        return writer.GetPageTree();
    }

    internal ResourceRegistry3 GetLayout()
    {
        return writer.GetCatalog();
    }

    internal SkipListTable GetMetrics()
    {
        return writer.GetAnnotations();
    }

    internal AuditRecord GetPalette()
    {
        return writer.GetMetadata();
    }

    internal ManifestWriter4 GetResources()
    {
        return writer.GetPageExporter();
    }

    internal DocumentEncryptionHandler GetSettings()
    {
        return writer.GetMetadataBlock();
    }

    internal RenderStateController GetLink()
    {
        return stateController;
    }

    internal bool IsEnabled()
    {
        return options.IsActive();
    }

    internal DocumentWriter3 GetContext()
    {
        return writer;
    }

    internal NameValidator2 GetCatalog()
    {
        return nameValidator;
    }

    public ConversionContext(DocumentWriter3 documentWriter, RenderOptions renderOptions)
    {
        writer = documentWriter;
        // The controller receives this context before options and the validator are assigned.
        // Anything it reads through GetOptions during its own construction is therefore null.
        stateController = new RenderStateController(this);
        options = renderOptions;
        nameValidator = new NameValidator2();
    }

    int idCounter;
    readonly DocumentWriter3 writer;
    readonly RenderStateController stateController;
    readonly RenderOptions options;
    NameValidator2 nameValidator;
}

/// <summary>
/// Builds a Huffman tree from the frequencies in treeNodes, where each symbol n uses slots 2n and
/// 2n+1. Slot 2n holds the frequency and later the bit-reversed code. Slot 2n+1 holds the parent
/// index and later the bit length. treeSpec supplies the symbol count, extra bits, the maximum
/// length and an optional static tree used for cost comparison.
/// </summary>
internal sealed class HuffmanEncoder
{
    public static sbyte[] GetDistanceCodeTable()
    {
        return distanceCodeTable;
    }

    public static int[] GetExtraLengthBits()
    {
        return extraLengthBits;
    }

    public static int[] GetLengthBaseValues()
    {
        return lengthBaseValues;
    }

    public static sbyte[] GetDistanceCodeIndexTable()
    {
        return distanceCodeIndexTable;
    }

    public static int[] GetDistanceBaseValues()
    {
        return distanceBaseValues;
    }

    public static int[] GetCodeLengthOrder()
    {
        return codeLengthOrder;
    }

    public static int[] GetCodeLengthBase()
    {
        return codeLengthBase;
    }

    /// <summary>
    /// Values below 256 index the table directly. Larger values use 256 plus the value shifted
    /// right by 7, so 1000 maps to entry 263.
    /// </summary>
    public static int GetDistanceCode(int i)
    {
        if (i >= 256)
        {
            return distanceCodes[256 + (i >> 7)];
        }

        return distanceCodes[i];
    }

    /// <summary>
    /// Symbols with a nonzero frequency go into a 1-based min-heap. Symbols with zero frequency get
    /// parent and length 0.
    /// </summary>
    public void BuildTree(HuffmanTree tree)
    {
        var array = treeNodes;
        var array2 = treeSpec.staticTree;
        int elementCount = treeSpec.elementCount;
        int num = -1;
        tree.heapLength = 0;
        tree.heapMax = 573;
        int num2;
        for (num2 = 0; num2 < elementCount; num2++)
        {
            if (array[num2 * 2] != 0)
            {
                num = num2;
                tree.heap[++tree.heapLength] = num;
                tree.depth[num2] = 0;
            }
            else
            {
                array[num2 * 2 + 1] = 0;
            }
        }

        // At least two leaves are guaranteed by adding symbols with frequency 1. Each addition
        // reduces optimalLength, and staticLength by that symbol's static length, because the
        // added symbol is never actually sent.
        while (tree.heapLength < 2)
        {
            int num3;
            if (num >= 2)
            {
                num3 = 0;
            }
            else
            {
                num3 = num + 1;
                num = num3;
            }

            int node = num3;
            tree.heap[++tree.heapLength] = node;
            array[node * 2] = 1;
            tree.depth[node] = 0;
            tree.optimalLength--;
            if (array2 != null)
            {
                tree.staticLength -= array2[node * 2 + 1];
            }
        }

        maxCode = num;
        for (num2 = tree.heapLength / 2; num2 >= 1; num2--)
        {
            tree.SiftDown(array, num2);
        }

        // This repeatedly removes the two smallest nodes and joins them under a new internal node
        // numbered from elementCount upward. Both children are stored downward from heapMax, so
        // the upper part of the heap lists the nodes from the root outward. For example,
        // frequencies A=5, B=2 and C=1 first join C and B into a node of 3, then join that node
        // and A into a root of 8.
        int num6 = elementCount;
        do
        {
            num2 = tree.heap[1];
            tree.heap[1] = tree.heap[tree.heapLength--];
            tree.SiftDown(array, 1);
            int num10 = tree.heap[1];
            tree.heap[--tree.heapMax] = num2;
            tree.heap[--tree.heapMax] = num10;
            array[num6 * 2] = (short)(array[num2 * 2] + array[num10 * 2]);
            tree.depth[num6] = (sbyte)(Math.Max((byte)tree.depth[num2], (byte)tree.depth[num10]) + 1);
            array[num10 * 2 + 1] = (short)num6;
            array[num2 * 2 + 1] = (short)num6;
            tree.heap[1] = num6++;
            tree.SiftDown(array, 1);
        } while (tree.heapLength >= 2);

        // The last node left is the root, stored at the lowest sorted slot, where
        // GenerateBitLengths starts its walk.
        tree.heap[--tree.heapMax] = tree.heap[1];
        GenerateBitLengths(tree);
        GenerateCodes(array, num, tree.bitLengthCount);
    }

    /// <summary>
    /// Reverses the low len bits. Tracing code 0b011 with len 3: the accumulator goes through 2, 6
    /// and 12, and 12 shifted right once gives 0b110.
    /// </summary>
    private static int ReverseBits(int code, int len)
    {
        int num = 0;
        do
        {
            num |= (code & 1);
            code = (int)((uint)code >> 1);
            num <<= 1;
            len--;
        }
        while (len > 0);

        return (int)((uint)num >> 1);
    }

    /// <summary>
    /// Assigns canonical codes, where the first code of each length is (previous first code + count
    /// at the previous length) &lt;&lt; 1. With one code of length 1 and two of length 2, the codes
    /// are 0, 10 and 11. Each code is then stored bit-reversed, ready to be written least
    /// significant bit first.
    /// </summary>
    private static void GenerateCodes(short[] tree, int max_code, short[] bl_count)
    {
        short[] array = new short[16];
        short num = 0;
        for (int i = 1; i <= 15; i++)
        {
            num = (short)((num + bl_count[i - 1]) << 1);
            array[i] = num;
        }

        for (int j = 0; j <= max_code; j++)
        {
            int num2 = tree[j * 2 + 1];
            if (num2 != 0)
            {
                tree[j * 2] = (short)ReverseBits(array[num2]++, num2);
            }
        }
    }

    /// <summary>
    /// Walks the sorted nodes from the root outward, so each parent's length is already set before
    /// its children. A node's length is its parent's length plus one, capped at maxLength, and
    /// every capped node is counted as overflow.
    /// </summary>
    private void GenerateBitLengths(HuffmanTree tree)
    {
        var array = treeNodes;
        var array2 = treeSpec.staticTree;
        int[] array3 = treeSpec.extraBits;
        int extraBase = treeSpec.extraBase;
        int maxLength = treeSpec.maxLength;
        int num = 0;
        for (int i = 0; i <= 15; i++)
        {
            tree.bitLengthCount[i] = 0;
        }

        array[tree.heap[tree.heapMax] * 2 + 1] = 0;
        int num2;
        int num3;
        int num4;
        int num5;
        short i2;
        for (num2 = tree.heapMax + 1; num2 < 573; num2++)
        {
            int num6 = tree.heap[num2];
            num3 = array[array[num6 * 2 + 1] * 2 + 1] + 1;
            if (num3 > maxLength)
            {
                num3 = maxLength;
                num++;
            }

            array[num6 * 2 + 1] = (short)num3;
            // Only leaves add to the bit-length counts and to the cost totals, each weighted by
            // frequency times (length + extra bits).
            if (num6 <= maxCode)
            {
                tree.bitLengthCount[num3]++;
                num5 = 0;
                if (num6 >= extraBase)
                {
                    num5 = array3[num6 - extraBase];
                }

                i2 = array[num6 * 2];
                tree.optimalLength += i2 * (num3 + num5);
                if (array2 != null)
                {
                    tree.staticLength += i2 * (array2[num6 * 2 + 1] + num5);
                }
            }
        }

        if (num == 0)
        {
            return;
        }

        // Each round takes one leaf from the deepest length below the maximum that has one and
        // puts two at the next length, then removes one from the maximum. This keeps the code
        // complete, and overflow goes down by two each round.
        do
        {
            num3 = maxLength - 1;
            while (tree.bitLengthCount[num3] == 0)
            {
                num3--;
            }

            tree.bitLengthCount[num3]--;
            tree.bitLengthCount[num3 + 1] = (short)(tree.bitLengthCount[num3 + 1] + 2);
            tree.bitLengthCount[maxLength]--;
            num -= 2;
        }
        while (num > 0);

        // The new counts are handed back out from the longest length down, walking the heap from
        // its least frequent end. optimalLength is corrected by frequency times the change in
        // length.
        num3 = maxLength;
        while (num3 != 0)
        {
            num4 = tree.bitLengthCount[num3];
            while (num4 != 0)
            {
                int num6 = tree.heap[num2 = num2 - 1];
                if (num6 <= maxCode)
                {
                    if (array[num6 * 2 + 1] != num3)
                    {
                        tree.optimalLength = (int)(tree.optimalLength + ((long)num3 - (long)array[num6 * 2 + 1]) * array[num6 * 2]);
                        array[num6 * 2 + 1] = (short)num3;
                    }

                    num4--;
                }
            }

            num3--;
        }
    }

    public short[] treeNodes;
    public int maxCode;
    public CodeTable5 treeSpec;
    static readonly sbyte[] distanceCodeTable;
    static readonly int[] extraLengthBits;
    static readonly int[] lengthBaseValues;
    static readonly sbyte[] distanceCodeIndexTable;
    static readonly int[] distanceBaseValues;
    static readonly int[] codeLengthOrder;
    static readonly int[] codeLengthBase;
    static readonly sbyte[] distanceCodes;
}

/// <summary>
/// Adds a label and an optional flag to the base extra properties when serializing.
/// </summary>
internal sealed class LabeledProperties : ZenviNor.FileFormats.GLB.ExtraProperties
{
    string label;
    System.Nullable<bool> optionalFlag;
    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    /// <summary>
    /// The base properties are written first. The flag is passed along with an unset nullable as
    /// its default value.
    /// </summary>
    internal override void WriteProperties(ValueWriter5 writer)
    {
        base.WriteProperties(writer);
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.WriteValue(writer, ResourceStrings2.GetString(-923354450), (object)label);
        ZenviNor.FileFormats.GLB.IO.JsonSerializable.WriteValue(writer, ResourceStrings2.GetString(-923354489), optionalFlag, default(System.Nullable<bool>));
    }
}
