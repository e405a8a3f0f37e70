/*
 * Holds several independent internal helpers that share no state with one another. They cover a
 * text value stored as two bytes per char with the high byte first, document steps that walk
 * opcode nodes or OLE elements and emit output, and geometry helpers that build bounding
 * rectangles. Also here are a block writer whose length fields are summed by hand, a line wrapper
 * that splits runs to fit a width, and small wrappers for key bytes, PEM-style text and
 * signatures. Each class is driven from outside. OleObjectImporter, WaveFileWriter, BoundsMeasurer
 * and SignatureEngine fill their fields first and depend on that order in their later calls.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using System.Numerics;
using ZenbeMex;
using ZenbeMex.Math;
using ZenbeMex.Drawing;

/// <summary>
/// Holds text as a string and converts it to and from a byte array of two bytes per char, high byte
/// first; the factory and the cursor methods tag it with number 30.
/// </summary>
internal sealed class PackedString : ByteTokenBase
{
    /// <summary>
    /// The only state: ToString, equality, hashing and the byte encoding all derive from it.
    /// </summary>
    private readonly string text;

    internal PackedString(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077920780));
        }
        int num = data.Length;
        // An odd byte count cannot form whole 16-bit chars, so it is rejected before any decoding.
        if ((num & 1) != 0)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077906522), StringTable2.Lookup(-2077920799));
        }
        int num2 = num / 2;
        char[] array = new char[num2];
        for (int i = 0; i != num2; i++)
        {
            // Pairs are read high byte first: bytes {0x00, 0x41} give (0x00 << 8) | 0x41 = 0x41,
            // the char 'A'; the & 255 keeps only the low eight bits of the second byte.
            array[i] = (char)((data[2 * i] << 8) | (data[2 * i + 1] & 255));
        }
        text = new string(array);
    }

    internal PackedString(char[] chars)
    {
        if (chars == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077921250));
        }
        text = new string(chars);
    }

    public PackedString(string value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077921269));
        }
        text = value;
    }

    /// <summary>
    /// A PackedString comes back as is, and null gives null. An IArchiveHolder that is not itself
    /// an AsnObject is unwrapped, and a byte array is decoded through the factory. Any other input
    /// ends in ArgumentException naming the value's type, including a holder whose Archive result
    /// is not a PackedString.
    /// </summary>
    public static PackedString Parse(object value)
    {
        if (value != null)
        {
            PackedString packedString = value as PackedString;
            if (packedString != null)
            {
                return packedString;
            }
            IArchiveHolder holder = value as IArchiveHolder;
            if (holder != null)
            {
                if (!(value is AsnObject))
                {
                    PackedString archived = holder.Archive() as PackedString;
                    if (archived != null)
                    {
                        return archived;
                    }
                }
            }
            else
            {
                byte[] array = value as byte[];
                if (array != null)
                {
                    try
                    {
                        // Decoding failures arrive as IOException and are rethrown as
                        // ArgumentException carrying the original message, so callers handle one
                        // exception type here.
                        return (PackedString)PackedStringFactory.Instance.EnsureFromBytes(array);
                    }
                    catch (IOException ex)
                    {
                        throw new ArgumentException(StringTable2.Lookup(-2077921280) + ex.Message);
                    }
                }
            }
            throw new ArgumentException(StringTable2.Lookup(-2077904818) + TypeNameFormatter2.akeo(value));
        }
        return null;
    }

    public static PackedString Parse(SourceStream source, bool explicitTag)
    {
        return (PackedString)PackedStringFactory.Instance.EnsureFromSource(source, explicitTag);
    }

    /// <summary>
    /// Unlike Parse, a null node throws, while a non-null node of another type yields null rather
    /// than an exception.
    /// </summary>
    public static PackedString Cast(NodeBase2 node)
    {
        if (node != null)
        {
            PackedString packedString = node as PackedString;
            if (packedString != null)
            {
                return packedString;
            }
            return null;
        }
        throw new ArgumentNullException(StringTable2.Lookup(-2077921195));
    }

    public static PackedString ParseAlternate(SourceStream source, bool explicitTag)
    {
        return (PackedString)PackedStringFactory.Instance.ConvertFromSource(source, explicitTag);
    }

    public override string ToString()
    {
        return text;
    }

    protected override bool EqualsCore(AsnObject other)
    {
        PackedString packedString = other as PackedString;
        return packedString != null && text.Equals(packedString.text);
    }

    protected override int GetHashCodeCore()
    {
        return text.GetHashCode();
    }

    /// <summary>
    /// The tagClass argument is not used; the payload is always built with 0 and 30, the same
    /// number the factory registers.
    /// </summary>
    internal override IFrameSink CreateCursor(int tagClass)
    {
        return new BinaryPayload2(0, 30, GetBytes());
    }

    internal override IFrameSink CreateCursor(int tagClass, int tagType, int tagNumber)
    {
        return new BinaryPayload2(tagType, tagNumber, GetBytes());
    }

    internal sealed override OrderedItem CreateEnumerator()
    {
        return new ByteReader2(0, 30, GetBytes());
    }

    internal sealed override OrderedItem CreateEnumerator(int tagType, int tagNumber)
    {
        return new ByteReader2(tagType, tagNumber, GetBytes());
    }

    /// <summary>
    /// Inverse of the byte-array constructor: 'A' (0x0041) becomes {0x00, 0x41}, so decoding the
    /// result gives back the same text; a new array is built on every call.
    /// </summary>
    private byte[] GetBytes()
    {
        char[] array = text.ToCharArray();
        byte[] array2 = new byte[array.Length * 2];
        for (int i = 0; i != array.Length; i++)
        {
            array2[2 * i] = (byte)(array[i] >> 8);
            array2[2 * i + 1] = (byte)array[i];
        }
        return array2;
    }

    internal static PackedString FromBytes(byte[] data)
    {
        return new PackedString(data);
    }

    internal static PackedString FromChars(char[] chars)
    {
        return new PackedString(chars);
    }

    internal sealed class PackedStringFactory : ValueConverter5
    {
        private PackedStringFactory()
            : base(typeof(PackedString), 30)
        {
        }

        /// <summary>
        /// The single shared instance; because the constructor is private, the type-and-30
        /// registration is created only here.
        /// </summary>
        internal static readonly ValueConverter5 Instance = new PackedStringFactory();
    }
}

/// <summary>
/// Drives an OpcodeParser over the document, reports some node kinds as they pass, and hands each
/// current node to a NodeEmitter.
/// </summary>
internal sealed class OpcodeProcessor : ValidatorBase
{
    private readonly OpcodeParser parser;

    private readonly NodeEmitter emitter;

    private OpcodeProcessor(LayoutContext4 context, bool flag, IDocumentWriter writer)
        : base(context, flag, writer)
    {
        // The parser is given this processor, and both parser and emitter are built here, so they
        // exist before Create starts parsing.
        parser = new OpcodeParser(context.Document(), this);
        emitter = new NodeEmitter(context, false, false, true, false);
    }

    /// <summary>
    /// Builds the processor, runs the parser's aebt step, and returns the result held in anwo.
    /// </summary>
    public static LayoutResult2 Create(LayoutContext4 context, bool flag, IDocumentWriter writer)
    {
        OpcodeProcessor processor = new OpcodeProcessor(context, flag, writer);
        processor.parser.aebt();
        return processor.anwo;
    }

    protected override void Execute()
    {
        // Three codes report the node's bounds. Nine other codes report the emitter's page-footer
        // value, but only when the node's resolvable value is not set. Every other code reports
        // nothing.
        switch (CurrentNode().ewfo())
        {
            case LanguageCode.Code2368:
            case LanguageCode.Code2881:
            case LanguageCode.Code3907:
                ReportNode((IBoundsProvider2)(RecordReader3)CurrentNode().ewfs(), CurrentNode().bqpd());
                break;
            case LanguageCode.Code804:
            case LanguageCode.Code805:
            case LanguageCode.Code1048:
            case LanguageCode.Code1051:
            case LanguageCode.Code1336:
            case LanguageCode.Code1564:
            case LanguageCode.Code2071:
            case LanguageCode.Code2074:
            case LanguageCode.Code2096:
                if (!((ResolvableBase)CurrentNode().ewfs()).IsSet())
                {
                    ReportItem(emitter.GetPageFooter().bmld(), CurrentNode().bqpd());
                }
                break;
        }
        // Runs after the switch in every case, so any report for a node comes before that node is
        // emitted.
        emitter.EmitNode(parser.edos());
    }

    /// <summary>
    /// The current node is whatever the parser's edos returns; it is read again at each use rather
    /// than cached.
    /// </summary>
    private OpcodeNode CurrentNode()
    {
        return parser.edos();
    }
}

/// <summary>
/// Pairs a name with a FontProperties value; both are fixed at construction and neither is checked
/// for null.
/// </summary>
internal sealed class NamedTarget
{
    private readonly string name;

    private readonly FontProperties target;

    public NamedTarget(string name, FontProperties target)
    {
        this.name = name;
        this.target = target;
    }

    internal string GetName()
    {
        return name;
    }

    internal FontProperties GetTarget()
    {
        return target;
    }
}

/// <summary>
/// Groups a key, a position array and a jagged weight array, and compares them element by element.
/// </summary>
internal sealed class SkinBinding : IEquatable<SkinBinding>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly uku key;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Vector3[] positions;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly blh[][] weights;

    /// <summary>
    /// Both arrays must be non-null and of equal length, and the position count is checked against
    /// the bounds 1 and 15. The arrays are stored without copying, so later edits by the caller
    /// change equality and hash results.
    /// </summary>
    public SkinBinding(uku key, Vector3[] positions, blh[][] weights)
    {
        ArgumentChecks2.eprv(positions, StringTable2.Lookup(-2077842330));
        ArgumentChecks2.eprv(weights, StringTable2.Lookup(-2077842282));
        ArgumentChecks2.eprv(positions.Length == weights.Length, StringTable2.Lookup(-2077842247), StringTable2.Lookup(-2077842214));
        ArgumentChecks2.epsb(positions.Length, 1, 15, StringTable2.Lookup(-2077842330));
        this.key = key;
        this.positions = positions;
        this.weights = weights;
    }

    public uku GetKey()
    {
        return key;
    }

    public Vector3[] GetPositions()
    {
        return positions;
    }

    public blh[][] GetWeights()
    {
        return weights;
    }

    /// <summary>
    /// Null or an object of another type gives false before the typed Equals is reached.
    /// </summary>
    public override bool Equals(object obj)
    {
        SkinBinding other = obj as SkinBinding;
        return other != null && Equals(other);
    }

    public override int GetHashCode()
    {
        return HashCombiner3.dwlx(GetKey(), GetPositions(), GetWeights());
    }

    public bool Equals(SkinBinding other)
    {
        // Equality compares the key, the positions and the weight arrays, element by element and in order.
        if (!object.Equals(GetKey(), other.GetKey()) || !System.Linq.Enumerable.SequenceEqual(GetPositions(), other.GetPositions()))
        {
            return false;
        }
        // Outer lengths are compared first so the row loop can index both arrays with the same i.
        if (GetWeights().Length != other.GetWeights().Length)
        {
            return false;
        }
        for (int i = 0; i < GetWeights().Length; i++)
        {
            if (!System.Linq.Enumerable.SequenceEqual(GetWeights()[i], other.GetWeights()[i]))
            {
                return false;
            }
        }
        return true;
    }
}

/// <summary>
/// Handles a rectangle operation with four float operands: x, y, width and height, in that order.
/// </summary>
internal sealed class RectangleTool : OperationBase
{
    public RectangleTool(BlockSource source)
        : base(LayoutKind.Rectangle, source, 4)
    {
    }

    protected override void AddRectangleShape(ItemList<float> values)
    {
        BlockSource source = cqft();
        // Creates the series holder on first use so the figure list below has a container to add
        // to.
        if (source.elmh() == null)
        {
            source.elme(new SeriesHolder());
        }
        RectangleF rect = new RectangleF(values[0], values[1], values[2], values[3]);
        // The rectangle is replaced by the result of the elmg, dsvs, elfp chain before it becomes
        // a figure, so the stored figure uses those returned coordinates.
        rect = cqft().elmg().dsvs().elfp(rect);
        PathFigure item = PathFigure.copg(rect);
        cqft().elmh().cjbq().dbye().aeha().Add(item);
    }
}

/// <summary>
/// Writes a sequence of blocks to a stream, each opened by a length value that counts the whole
/// block, followed by a codestream area.
/// </summary>
internal sealed class WaveFileWriter
{
    private wfn writer;

    private Stream stream;

    private readonly int height;

    private readonly int width;

    private readonly int componentCount;

    private readonly int[] bitDepths;

    /// <summary>
    /// True when any component's depth differs from the first. This adds the channel-map block,
    /// changes the structure length and raises the returned header size.
    /// </summary>
    private readonly bool hasMixedDepths;

    private readonly int codestreamLength;

    public WaveFileWriter(Stream stream, int height, int width, int componentCount, int[] bitDepths, int codestreamLength)
    {
        this.height = height;
        this.width = width;
        this.componentCount = componentCount;
        this.bitDepths = bitDepths;
        this.stream = stream;
        this.codestreamLength = codestreamLength;
        hasMixedDepths = false;
        // Compares components componentCount-1 down to 1 against component 0: depths {8, 8, 12}
        // set the flag, and a single component never enters the loop. bitDepths must hold at least
        // componentCount entries.
        int num = bitDepths[0];
        for (int num2 = componentCount - 1; num2 > 0; num2--)
        {
            if (bitDepths[num2] != num)
            {
                hasMixedDepths = true;
            }
        }
    }

    public int Write()
    {
        try
        {
            writer = new wfn(stream, false);
            // A zero-filled block of codestreamLength bytes is written first and the writer then
            // rewinds to 0, so the markers that follow are written from the start of the stream
            // again.
            byte[] array = new byte[codestreamLength];
            writer.WriteChunk(array, 0, codestreamLength);
            writer.SetPosition(0);
            writer.WriteMarker(12);
            writer.WriteMarker(1783636000);
            writer.WriteMarker(218793738);
            // Header, structure and data are written in this order, each block opened by its own
            // length value.
            WriteHeader();
            WriteStructure();
            WriteData(array);
            writer.Flush();
        }
        catch (Exception exception)
        {
            // Any failure, including one from the stream, is rethrown as InvalidOperationException
            // whose message includes the inner message and stack trace; the inner exception itself
            // is not attached.
            throw new InvalidOperationException(StringTable2.Lookup(-2076508731) + exception.Message + StringTable2.Lookup(-2076895631) + exception.StackTrace);
        }
        // The result is the sum of the block lengths before the codestream bytes: 12 + 20 + 45 + 8
        // = 85. With mixed depths it is 12 + 20 + (53 + componentCount) + 8, which is 85 +
        // componentCount + 8.
        if (hasMixedDepths)
        {
            return 85 + componentCount + 8;
        }
        return 85;
    }

    public void WriteHeader()
    {
        writer.WriteMarker(20);
        writer.WriteMarker(1718909296);
        writer.WriteMarker(1785737760);
        writer.WriteMarker(0);
        writer.WriteMarker(1785737760);
    }

    public void WriteStructure()
    {
        // 45 is 8 + 22 + 15: the structure's own header plus the format and codec blocks. The
        // channel map adds 8 + componentCount, giving 53 + componentCount.
        if (hasMixedDepths)
        {
            writer.WriteMarker(53 + componentCount);
        }
        else
        {
            writer.WriteMarker(45);
        }
        writer.WriteMarker(1785737832);
        WriteFormat();
        WriteCodec();
        if (hasMixedDepths)
        {
            WriteChannelMap();
        }
    }

    public void WriteChannelMap()
    {
        // The length is 8 plus one entry per component, each entry holding that component's depth
        // minus one.
        writer.WriteMarker(8 + componentCount);
        writer.WriteMarker(1651532643);
        for (int i = 0; i < componentCount; i++)
        {
            ((BufferedBinaryStream)writer).WriteInt32(bitDepths[i] - 1);
        }
    }

    public void WriteCodec()
    {
        writer.WriteMarker(15);
        writer.WriteMarker(1668246642);
        ((BufferedBinaryStream)writer).WriteInt32(1);
        ((BufferedBinaryStream)writer).WriteInt32(0);
        ((BufferedBinaryStream)writer).WriteInt32(0);
        if (componentCount > 1)
        {
            writer.WriteMarker(16);
        }
        else
        {
            writer.WriteMarker(17);
        }
    }

    public void WriteFormat()
    {
        writer.WriteMarker(22);
        writer.WriteMarker(1768449138);
        writer.WriteMarker(height);
        writer.WriteMarker(width);
        writer.WriteUInt32(componentCount);
        // With mixed depths, 255 stands in place of a shared depth and the per-component values go
        // into the channel map; otherwise the shared depth minus one is written.
        if (hasMixedDepths)
        {
            ((BufferedBinaryStream)writer).WriteInt32(255);
        }
        else
        {
            ((BufferedBinaryStream)writer).WriteInt32(bitDepths[0] - 1);
        }
        ((BufferedBinaryStream)writer).WriteInt32(7);
        ((BufferedBinaryStream)writer).WriteInt32(1);
        ((BufferedBinaryStream)writer).WriteInt32(0);
    }

    public void WriteData(byte[] data)
    {
        // The length counts the codestreamLength content plus 8, the same 8 included in Write's
        // result.
        writer.WriteMarker(codestreamLength + 8);
        writer.WriteMarker(1785737827);
        for (int i = 0; i < codestreamLength; i++)
        {
            ((BufferedBinaryStream)writer).WriteInt32(data[i]);
        }
    }
}

/// <summary>
/// Reads an OLE object element and remembers its object path. Later it inserts either an OfficeMath
/// node or an embedded OLE package into the document.
/// </summary>
internal sealed class OleObjectImporter
{
    private readonly DocumentContext9 context;

    /// <summary>
    /// Set only when the constructor finds a non-empty source for the object path. Null makes
    /// InsertOleObject fall back to a plain OLE shape.
    /// </summary>
    private readonly PathDataStream mathReader;

    /// <summary>
    /// Filled by ReadAttributes. When its attribute is absent it stays null, which string.Format
    /// renders as an empty string in the keys built from it.
    /// </summary>
    private string objectPath;

    internal OleObjectImporter(DocumentContext9 context)
    {
        this.context = context;
        // Attributes are read before children because the lookup key below depends on objectPath.
        ReadAttributes();
        ReadChildren();
        string key = string.Format(StringTable2.Lookup(-2076583114), objectPath, StringTable2.Lookup(-2076583129));
        DocumentSource source = this.context.eoez().eqce(key);
        if (source == null || source.IsBufferEmpty())
        {
            // With no usable source the reader is moved back to the element and mathReader stays
            // null.
            this.context.eofa().MoveToElement();
            return;
        }
        mathReader = new PathDataStream(source.GetBuffer());
    }

    /// <summary>
    /// Without math data the shape is marked as an OLE object and handed to xdh.eyvl. Otherwise the
    /// property header for the path chooses between math and an embedded package.
    /// </summary>
    internal void InsertOleObject(DocumentContext9 documentContext, CompositeNode parent, Shape shape)
    {
        if (mathReader == null)
        {
            shape.femx(ShapeType.OleObject);
            xdh.eyvl(documentContext, parent, shape);
            return;
        }
        NodeHeader header = FormatHelper3.FindProperty(documentContext, string.Format(StringTable2.Lookup(-2076583083), objectPath));
        if (header.GetKey() == StringTable2.Lookup(-2076583102))
        {
            InsertMath(parent);
        }
        else
        {
            InsertEmbedded(documentContext, parent, shape, header);
        }
    }

    private void InsertEmbedded(DocumentContext9 documentContext, CompositeNode parent, Shape shape, NodeHeader header)
    {
        // Only direct children are checked (isDeep false), so a shape that sits deeper, or has no
        // parent, is attached through eoes before it is changed.
        if (parent == null || !parent.GetChildNodes(NodeType.Any, isDeep: false).Contains(shape))
        {
            documentContext.eoes(parent, shape);
        }
        shape.femx(ShapeType.OleObject);
        Package package = BuildPackage(documentContext, header.GetKey(), header.GetLabel());
        MemoryStream memoryStream = new MemoryStream();
        package.eqce(memoryStream, header.GetKey());
        // The ProgId comes from the header key and is used both on the shape and to open the
        // embedded stream, so the two match.
        string progId = ValueConverter2.bnse(header.GetKey());
        shape.OleFormat.ProgId = progId;
        shape.OleFormat.feeg(new FieldSeparatorOptions(OleEmbedding.OpenFromStream(progId, memoryStream, true)));
    }

    /// <summary>
    /// Builds a package whose descriptor source lists the label, a first entry for contentType, and
    /// one entry for each matching document part. The descriptor is added after the parts.
    /// </summary>
    private Package BuildPackage(DocumentContext9 documentContext, string contentType, string label)
    {
        string text = StringTable2.Lookup(-2076301317);
        Package package = new Package();
        DocumentSource source = new DocumentSource(text);
        AttributeWriter2 attributeWriter = new AttributeWriter2(source, true);
        attributeWriter.bkae(label);
        attributeWriter.cmuy(StringTable2.Lookup(-2076294133), StringTable2.Lookup(-2076294095), contentType, StringTable2.Lookup(-2076294049), StringTable2.Lookup(-2076934812));
        string text2 = string.Format(StringTable2.Lookup(-2076583083), objectPath);
        foreach (NodeHeader item in documentContext.eoga())
        {
            string text3 = item.GetValue();
            // A part qualifies when its value starts with the object-path prefix and does not end
            // with the excluded suffix; with prefix "p/" the value "p/a/b" leaves "a/b".
            if (!text3.EndsWith(StringTable2.Lookup(-2076583023), StringComparison.Ordinal) && text3.StartsWith(text2, StringComparison.Ordinal))
            {
                string text4 = text3.Remove(0, text2.Length);
                // A part whose remainder is not valid after trimming slashes is skipped entirely,
                // including its entry.
                if (StringHelper.IsValid(text4.Trim('/')))
                {
                    DocumentSource source2 = documentContext.eoez().eqce()[string.Format(StringTable2.Lookup(-2076715407), text3)];
                    // A missing source skips only the copy; the entry is still written.
                    if (source2 != null)
                    {
                        package.eqce().dekc(new DocumentSource(text4, source2.GetBuffer()));
                    }
                    attributeWriter.cmuy(StringTable2.Lookup(-2076294133), StringTable2.Lookup(-2076294095), item.GetKey(), StringTable2.Lookup(-2076294049), text4);
                }
            }
        }
        // efsf finishes the descriptor before it is added, so it goes into the package complete.
        attributeWriter.efsf();
        package.eqce().dekc(source);
        return package;
    }

    private void InsertMath(CompositeNode parent)
    {
        if (mathReader != null)
        {
            // Does nothing when mathReader is null. Otherwise it wraps the imported math content
            // in a new OfficeMath appended at the end of parent.
            OfficeMath officeMath = new OfficeMath(context.eoey(), new DefaultSchema());
            officeMath.AppendChild(MathMlImporter.chet(mathReader, context.eoey(), context.eogk().WarningCallback));
            parent.AppendChild(officeMath);
        }
    }

    /// <summary>
    /// Loops over the current element's attributes. One name supplies objectPath, five known names
    /// raise a MajorFormattingLoss warning, and any other name is reported with its local name.
    /// </summary>
    private void ReadAttributes()
    {
        PathDataStream reader = context.eofa();
        while (reader.HasAttributes())
        {
            string text = reader.GetLocalName();
            if (!(text == StringTable2.Lookup(-2076936368)))
            {
                if (text == StringTable2.Lookup(-2076583034) || text == StringTable2.Lookup(-2076307245) || text == StringTable2.Lookup(-2076718425) || text == StringTable2.Lookup(-2076907344) || text == StringTable2.Lookup(-2076903949))
                {
                    context.eoes(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076582973));
                    continue;
                }
                context.eoes(StringTable2.Lookup(-2076582973), reader.GetLocalName());
                continue;
            }
            // Two substrings are removed and slashes trimmed from both ends, so the stored path
            // never starts or ends with '/'.
            objectPath = reader.GetValue().Replace(StringTable2.Lookup(-2076583003), string.Empty).Replace(StringTable2.Lookup(-2076262094), string.Empty)
                .Trim('/');
        }
    }

    private void ReadChildren()
    {
        PathDataStream reader = context.eofa();
        // Iterates child elements until bcub returns false. Two element names only raise a
        // DataLoss warning; every other child is skipped to its end.
        while (reader.bcub(StringTable2.Lookup(-2076936445)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076244482) || reader.GetLocalName() == StringTable2.Lookup(-2076404908))
            {
                context.eoes(WarningType.DataLoss, true, StringTable2.Lookup(-2076582973));
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }
}

/// <summary>
/// Accumulates a bounding rectangle from path callbacks, optionally inflating each piece before it
/// is merged.
/// </summary>
internal sealed class BoundsMeasurer : IAcceptanceRule
{
    /// <summary>
    /// Tells "nothing included yet" apart from a bounds value that happens to be Empty.
    /// </summary>
    private bool hasBounds;

    private RectangleF bounds = RectangleF.Empty;

    private float inflation;

    private bool skipFlatAxes;

    public BoundsMeasurer()
    {
    }

    /// <summary>
    /// Same as Measure with inflation 0, which leaves each rectangle unchanged.
    /// </summary>
    public static RectangleF Measure(PathData path)
    {
        return Measure(path, 0f);
    }

    public static RectangleF Measure(PathData path, float inflation)
    {
        return MeasureCore(path, inflation, false);
    }

    /// <summary>
    /// Like Measure, but a rectangle with zero extent on one axis is not grown along the other
    /// axis; see InflateRect.
    /// </summary>
    public static RectangleF MeasureInflated(PathData path, float inflation)
    {
        return MeasureCore(path, inflation, true);
    }

    /// <summary>
    /// A fresh measurer per call keeps the static methods free of shared state. The path's aegy
    /// drives the callbacks, and a path that reports nothing gives RectangleF.Empty.
    /// </summary>
    private static RectangleF MeasureCore(PathData path, float inflation, bool skipFlatAxes)
    {
        BoundsMeasurer measurer = new BoundsMeasurer();
        measurer.inflation = inflation;
        measurer.skipFlatAxes = skipFlatAxes;
        path.aegy(measurer);
        return measurer.bounds;
    }

    public static RectangleF MeasureLine(PathFigure figure)
    {
        BoundsMeasurer measurer = new BoundsMeasurer();
        figure.copg(measurer);
        return measurer.bounds;
    }

    public static RectangleF MeasureShape(Geometry geometry)
    {
        BoundsMeasurer measurer = new BoundsMeasurer();
        geometry.Contains(measurer);
        return measurer.bounds;
    }

    bool IAcceptanceRule.CanAccept(PathFigure figure)
    {
        return true;
    }

    /// <summary>
    /// Adds the box of the two points only when copl() holds and copj() is positive; it always
    /// returns true.
    /// </summary>
    bool IAcceptanceRule.CanDecline(PathFigure figure)
    {
        if (figure.copl() && figure.copj() > 0)
        {
            Include(GeometryHelper3.evjc(new PointF[2] { figure.coph(), figure.copg() }));
        }
        return true;
    }

    bool IAcceptanceRule.CanHandle(PathShape3 shape)
    {
        Include(GeometryHelper3.evjc(shape.dwdj()));
        return true;
    }

    bool IAcceptanceRule.CanProcess(BezierSegment2 segment)
    {
        RectangleF rectangleF = new bpu().amom(segment);
        Include(rectangleF);
        return true;
    }

    /// <summary>
    /// The first rectangle is taken as is, even if Empty. After that, an Empty bounds is replaced
    /// by the new rectangle, an Empty new rectangle is ignored, and anything else is unioned in.
    /// </summary>
    private void Include(RectangleF rect)
    {
        rect = InflateRect(rect);
        if (hasBounds)
        {
            if (bounds == RectangleF.Empty)
            {
                bounds = rect;
            }
            else if (rect != RectangleF.Empty)
            {
                bounds = RectangleF.Union(bounds, rect);
            }
        }
        else
        {
            bounds = rect;
            hasBounds = true;
        }
    }

    /// <summary>
    /// With skipFlatAxes, a flat rectangle is not stretched along its length. {0, 0, 10, 0} with
    /// inflation 2 has height 0, so x growth is 0 and y growth stays 2, giving {0, -2, 10, 4}.
    /// </summary>
    private RectangleF InflateRect(RectangleF rect)
    {
        float num = inflation;
        float num2 = inflation;
        if (skipFlatAxes)
        {
            num = ((rect.Height == 0f) ? 0f : num);
            num2 = ((rect.Width == 0f) ? 0f : num2);
        }
        return RectangleF.Inflate(rect, num, num2);
    }
}

/// <summary>
/// Pairs cipher parameters with a byte array, keeping its own copy on input and handing out copies.
/// </summary>
internal sealed class ByteWrapper2 : ICipherParameters
{
    private readonly ICipherParameters inner;

    private readonly byte[] data;

    public ByteWrapper2(ICipherParameters inner, byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077778600));
        }
        this.inner = inner;
        // Cloned so later changes to the caller's array do not alter the stored bytes.
        this.data = (byte[])data.Clone();
    }

    public ByteWrapper2(ICipherParameters inner, byte[] data, int offset, int length)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077778603));
        }
        this.inner = inner;
        this.data = new byte[length];
        // Copies length bytes starting at offset. Array.Copy throws if that range runs past the
        // source, and a negative length fails at the allocation above.
        Array.Copy(data, offset, this.data, 0, length);
    }

    private ByteWrapper2(ICipherParameters inner, int length)
    {
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077778622));
        }
        this.inner = inner;
        data = new byte[length];
    }

    /// <summary>
    /// A null array returns inner unwrapped, so a ByteWrapper2 is created only when there are bytes
    /// to attach.
    /// </summary>
    internal static ICipherParameters Wrap(ICipherParameters inner, byte[] data)
    {
        if (data != null)
        {
            ICipherParameters result = new ByteWrapper2(inner, data);
            return result;
        }
        return inner;
    }

    public void CopyTo(byte[] buffer, int offset, int length)
    {
        // The requested length must equal the stored length exactly; copying a 16-byte value with
        // length 8 throws.
        if (data.Length != length)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077778561));
        }
        Array.Copy(data, 0, buffer, offset, length);
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the stored bytes.
    /// </summary>
    public byte[] ToArray()
    {
        return (byte[])data.Clone();
    }

    public int GetLength()
    {
        return data.Length;
    }

    public ICipherParameters GetInner()
    {
        return inner;
    }
}

/// <summary>
/// Passes five table strings to the ResourceBase constructor.
/// </summary>
internal sealed class DefaultLabels : ResourceBase
{
    internal DefaultLabels()
        : base(StringTable2.Lookup(-2076442104), StringTable2.Lookup(-2076438551), StringTable2.Lookup(-2076438909), StringTable2.Lookup(-2076442285), StringTable2.Lookup(-2076442141))
    {
    }
}

internal sealed partial class ValuePair3 : NodeBase2
{
    /// <summary>
    /// Required; the constructor throws ArgumentNullException when it is null.
    /// </summary>
    private readonly xdb primary;

    /// <summary>
    /// Optional; may be null.
    /// </summary>
    private readonly ByteSource2 secondary;

    public ValuePair3(xdb primary, ByteSource2 secondary)
    {
        this.primary = primary ?? throw new ArgumentNullException(StringTable2.Lookup(-2077925627));
        this.secondary = secondary;
    }

    /// <summary>
    /// Returns the same instance when the value is already a ValuePair3, and null for null.
    /// Otherwise it builds one from ArgumentList.amml(value).
    /// </summary>
    public static ValuePair3 FromObject(object value)
    {
        if (value != null)
        {
            ValuePair3 pair = value as ValuePair3;
            if (pair != null)
            {
                return pair;
            }
            return new ValuePair3(ArgumentList.amml(value));
        }
        return null;
    }

    public static ValuePair3 FromStream(SourceStream source, bool explicitTag)
    {
        return new ValuePair3(ArgumentList.amml(source, explicitTag));
    }

    /// <summary>
    /// Uses ammm rather than amml on the same stream.
    /// </summary>
    public static ValuePair3 FromStreamLazy(SourceStream source, bool explicitTag)
    {
        return new ValuePair3(ArgumentList.ammm(source, explicitTag));
    }

    public xdb GetPrimary()
    {
        return primary;
    }

    public ByteSource2 GetSecondary()
    {
        return secondary;
    }

    /// <summary>
    /// Packs the pair into a two-entry collection: primary first as is, then secondary added with
    /// the arguments true and 0.
    /// </summary>
    public override AsnObject Zip()
    {
        ItemList5 items = new ItemList5(2);
        items.eivr(primary);
        items.eivr(true, 0, secondary);
        return new ValueCollection2(items);
    }
}

/// <summary>
/// Wraps text into lines, advancing a running width entry by entry and splitting an entry whose
/// measured width overflows the limit.
/// </summary>
internal sealed class LineWrapper : fcr
{
    public LineWrapper(ITextRenderContext context)
        : base(context)
    {
    }

    /// <summary>
    /// The base flush runs only while bfpd() does not exceed bfpg().
    /// </summary>
    protected override void FlushLine()
    {
        if (bfpd() <= bfpg())
        {
            base.FlushLine();
        }
    }

    /// <summary>
    /// Entries with unit 2 advance the position and index without any width check and return true.
    /// Other entries may be split first and return false.
    /// </summary>
    protected override bool TryAdvanceWord()
    {
        IBorderStyle style = bfpi()[bfpf()];
        if ((int)style.Unit() == 2)
        {
            bfpe(bfpd() + style.Offset());
            int num = bfpf();
            bfoy(num + 1);
            return true;
        }
        // Only an entry whose offset exceeds bfpg() is sent to SplitCurrent, which can still leave
        // it unchanged.
        if (style.Offset() > bfpg())
        {
            SplitCurrent(bfpg());
        }
        // Read again after the split, since SplitCurrent may have replaced the entry at this index
        // with its first part.
        IBorderStyle style2 = bfpi()[bfpf()];
        bfpe(bfpd() + style2.Offset());
        int num2 = bfpf();
        bfoy(num2 + 1);
        return false;
    }

    /// <summary>
    /// Splits the current entry into a part that fits within limit and a remainder inserted right
    /// after it. Units other than 0, and entries whose width already fits, are left unchanged.
    /// </summary>
    private void SplitCurrent(double limit)
    {
        IBorderStyle style = bfpi()[bfpf()];
        if ((int)style.Unit() != 0)
        {
            return;
        }
        if (style.Width() <= bfpg())
        {
            return;
        }
        ProviderBase2 first = new ProviderBase2();
        ProviderBase2 rest = new ProviderBase2();
        double num = 0.0;
        bool flag = false;
        // Children are taken whole while their running total stays within limit. The first child
        // that would overflow is split, and every child after it goes to the remainder.
        foreach (IBorderSet item in ((IEntityList)(object)style).antv())
        {
            if (flag)
            {
                rest.antv(item);
            }
            else if (num + item.Width() <= limit)
            {
                first.antv(item);
                num += item.Width();
            }
            else
            {
                IBorderSet[] array = SplitItem(item, limit - num);
                first.antv(array[0]);
                if (array[1] != null)
                {
                    rest.antv(array[1]);
                }
                flag = true;
            }
        }
        // If nothing spilled into the remainder the list is left as it was, so no empty entry is
        // inserted.
        if (rest.antv().Count != 0)
        {
            bfpi()[bfpf()] = (IBorderStyle)first;
            bfpi().Insert(bfpf() + 1, (IBorderStyle)rest);
        }
    }

    /// <summary>
    /// Splits one child's text at the longest prefix that fits; a child with layout 1 is returned
    /// whole with no remainder.
    /// </summary>
    private IBorderSet[] SplitItem(IBorderSet item, double limit)
    {
        if ((int)item.Layout() == 1)
        {
            return new IBorderSet[2] { item, null };
        }
        StringBuilder stringBuilder = new StringBuilder();
        StringBuilder stringBuilder2 = new StringBuilder();
        bool flag = false;
        foreach (int codePoint in new CodePointEnumerator(item.ToString()))
        {
            if (flag)
            {
                UnicodeHelper2.AppendCodePoint(stringBuilder2, codePoint);
                continue;
            }
            // The width of the whole candidate prefix is measured through CreatePart at each step,
            // rather than summing widths per code point.
            if (CreatePart(item, stringBuilder?.ToString() + UnicodeHelper2.CodePointToString(codePoint)).Width() <= limit)
            {
                UnicodeHelper2.AppendCodePoint(stringBuilder, codePoint);
                continue;
            }
            // If even the first code point is too wide it still goes into the first part, so each
            // split makes progress. With "abcd" where "ab" fits but "abc" does not, the parts are
            // "ab" and "cd"; if "a" alone is too wide, they are "a" and "bcd".
            if (stringBuilder.Length == 0)
            {
                UnicodeHelper2.AppendCodePoint(stringBuilder, codePoint);
            }
            else
            {
                UnicodeHelper2.AppendCodePoint(stringBuilder2, codePoint);
            }
            flag = true;
        }
        // An empty remainder is returned as null, which SplitCurrent checks before adding it.
        return new IBorderSet[2]
        {
            CreatePart(item, stringBuilder.ToString()),
            (stringBuilder2.Length == 0) ? null : CreatePart(item, stringBuilder2.ToString())
        };
    }

    private hfn CreatePart(IBorderSet item, string text)
    {
        return new NamedSourceBinding(item.Document(), item.Style(), text, item.Layout(), RunFactory.dyvq(item.Style(), text, item.HasBorder(), false, bfpj().GetFontFactory(), bfpj().GetGlyphShaper()));
    }

    /// <summary>
    /// Allows a 0.02 tolerance: with bfpd() 99.99, width 0.03 and bfpg() 100, the sum 100.02 is not
    /// above 100.02, so the width does not exceed the limit.
    /// </summary>
    protected override bool ExceedsLimit(double width)
    {
        return bfpd() + width > bfpg() + 0.02;
    }
}

/// <summary>
/// Holds reference text with an optional target and optional cloned list-number options.
/// </summary>
internal sealed class TextReference
{
    private readonly string text;

    private readonly FontProperties target;

    private readonly ListNumberTracker options;

    internal TextReference(string text, FontProperties target)
    {
        this.text = text;
        this.target = target;
    }

    internal TextReference(string text, FontProperties target, ListNumberTracker options)
        : this(text, target)
    {
        // The options are cloned so later changes to the caller's tracker do not reach this
        // reference. This constructor needs a non-null tracker; the two-argument one leaves
        // options null.
        this.options = options.Clone();
    }

    internal string GetText()
    {
        return text;
    }

    /// <summary>
    /// Depends only on StringHelper.IsValid of the text, not on whether a target is present.
    /// </summary>
    internal bool IsResolved()
    {
        return StringHelper.IsValid(GetText());
    }

    internal FontProperties GetTarget()
    {
        return target;
    }

    internal bool HasTarget()
    {
        return GetTarget() != null;
    }

    internal ListNumberTracker GetOptions()
    {
        return options;
    }
}

/// <summary>
/// Finds a block framed by begin and end marker lines for one type name and parses the lines
/// between them as an ArgumentList.
/// </summary>
internal sealed class PemReader
{
    private readonly string beginMarker;

    private readonly string beginMarkerAlternate;

    private readonly string endMarker;

    private readonly string endMarkerAlternate;

    internal PemReader(string type)
    {
        // Each marker is a prefix, the type name and a shared suffix; two prefixes per side let
        // either spelling open or close a block.
        beginMarker = StringTable2.Lookup(-2077836000) + type + StringTable2.Lookup(-2076251330);
        beginMarkerAlternate = StringTable2.Lookup(-2077835784) + type + StringTable2.Lookup(-2076251330);
        endMarker = StringTable2.Lookup(-2077835946) + type + StringTable2.Lookup(-2076251330);
        endMarkerAlternate = StringTable2.Lookup(-2077835807) + type + StringTable2.Lookup(-2076251330);
    }

    /// <summary>
    /// Reads one byte at a time, each byte becoming one char, and CR or LF ends a line. Blank lines
    /// are skipped, because a line end with nothing collected keeps reading.
    /// </summary>
    private string ReadLine(Stream stream)
    {
        StringBuilder stringBuilder = new StringBuilder();
        int num;
        while (true)
        {
            num = stream.ReadByte();
            if (num != 13 && num != 10 && num >= 0)
            {
                stringBuilder.Append((char)num);
                continue;
            }
            if (num < 0 || stringBuilder.Length != 0)
            {
                break;
            }
        }
        // End of stream returns null even when characters were collected, so a last line with no
        // CR or LF is not returned.
        if (num < 0)
        {
            return null;
        }
        return stringBuilder.ToString();
    }

    internal ArgumentList ReadObject(Stream stream)
    {
        StringBuilder stringBuilder = new StringBuilder();
        string text;
        // Lines before the begin marker are discarded; if none matches, the stream is read to its
        // end and the method returns null.
        while ((text = ReadLine(stream)) != null)
        {
            if (TypeNameFormatter2.aker(text, beginMarker) || TypeNameFormatter2.aker(text, beginMarkerAlternate))
            {
                break;
            }
        }
        while ((text = ReadLine(stream)) != null)
        {
            if (TypeNameFormatter2.aker(text, endMarker) || TypeNameFormatter2.aker(text, endMarkerAlternate))
            {
                break;
            }
            // Body lines are joined with no separator before phm.djdd decodes them for parsing.
            stringBuilder.Append(text);
        }
        if (stringBuilder.Length != 0)
        {
            AsnObject asnObject = AsnObject.aszc(phm.djdd(stringBuilder.ToString()));
            // Any parsed object that is not an ArgumentList is rejected with IOException.
            if (!(asnObject is ArgumentList))
            {
                throw new IOException(StringTable2.Lookup(-2077836268));
            }
            return (ArgumentList)asnObject;
        }
        return null;
    }
}

/// <summary>
/// Anchors an outline point with empty text and a zero-based level.
/// </summary>
internal sealed class OutlinedPoint : TextAnchor
{
    private readonly OutlineLevel level;

    public OutlinedPoint(PointF point, int level)
        : base(point, string.Empty)
    {
        // Clamps to 1..9 and then subtracts one: 0 gives 0, 5 gives 4, 12 gives 8.
        level = Math.Min(Math.Max(level, 1), 9);
        this.level = (OutlineLevel)(level - 1);
    }

    public OutlineLevel GetLevel()
    {
        return level;
    }
}

/// <summary>
/// Fixed record that reads three integers at offsets 8, 12 and 16 from its start.
/// </summary>
internal sealed class ExtendedTimestamp : FixedValueRecord
{
    public long ValueAt16;

    public long ValueAt12;

    public long ValueAt8;

    protected internal ExtendedTimestamp(int type, byte[] data, int offset, int length)
        : base(type, data, offset, length)
    {
        // Offsets are relative to offset, the record's position in data; ToString prints the
        // values in reverse order, 16 first.
        ValueAt8 = BinaryRecord.ReadInt(data, offset + 8);
        ValueAt12 = BinaryRecord.ReadInt(data, offset + 12);
        ValueAt16 = BinaryRecord.ReadInt(data, offset + 16);
    }

    public override string ToString()
    {
        return StringTable2.Lookup(-2076716280) + base.ToString() + StringTable2.Lookup(-2076844192) + ValueAt16 + StringTable2.Lookup(-2076844183) + ValueAt12 + StringTable2.Lookup(-2076844183) + ValueAt8 + StringTable2.Lookup(-2076491301);
    }
}

internal sealed class ChartAxis2 : FieldBase2
{
    private string title;

    private sak plotArea;

    /// <summary>
    /// NaN marks a bound that has not been set; checks must use double.IsNaN, since NaN compares
    /// unequal even to itself.
    /// </summary>
    private double minimum = double.NaN;

    private double maximum = double.NaN;

    public ChartAxis2(StyleIndex styleIndex)
        : base(styleIndex)
    {
    }

    internal string GetTitle()
    {
        return title;
    }

    internal void SetTitle(string value)
    {
        title = value;
    }

    internal double GetMinimum()
    {
        return minimum;
    }

    internal void SetMinimum(double value)
    {
        minimum = value;
    }

    internal double GetMaximum()
    {
        return maximum;
    }

    internal void SetMaximum(double value)
    {
        maximum = value;
    }

    /// <summary>
    /// Created on first request from exfe().eclc() and reused afterwards.
    /// </summary>
    public sak GetPlotArea()
    {
        if (plotArea == null)
        {
            plotArea = new sak(exfe().eclc());
        }
        return plotArea;
    }
}

/// <summary>
/// Signs or verifies messages through a ChannelEncoder built from key parameters; Configure must
/// run before either of the other methods, since both use encoder.
/// </summary>
internal sealed class SignatureEngine : IEncryptor
{
    private byte[] keyData;

    private ChannelEncoder encoder;

    public SignatureEngine()
    {
    }

    /// <summary>
    /// Signing takes the key and random source from CipherParameters2, or takes a bare key and uses
    /// KeyFactory.fbkk() as the source. Verification casts the parameters to ByteArrayPart and uses
    /// no random source. In each case the encoder gets the algorithm's bgnp and bgnq values.
    /// </summary>
    public void Configure(bool forSigning, ICipherParameters parameters)
    {
        RandomSource3 random;
        if (forSigning)
        {
            CipherParameters2 withRandom = parameters as CipherParameters2;
            if (withRandom != null)
            {
                KeyParameters3 key = (KeyParameters3)withRandom.copo();
                random = withRandom.copp();
                keyData = key.GetAllParts();
                KeyAlgorithm2 algorithm = key.dmus();
                encoder = new ChannelEncoder(random, (uint)algorithm.bgnp(), (uint)algorithm.bgnq());
            }
            else
            {
                KeyParameters3 key2 = (KeyParameters3)parameters;
                random = KeyFactory.fbkk();
                keyData = key2.GetAllParts();
                KeyAlgorithm2 algorithm2 = key2.dmus();
                encoder = new ChannelEncoder(random, (uint)algorithm2.bgnp(), (uint)algorithm2.bgnq());
            }
        }
        else
        {
            ByteArrayPart publicPart = (ByteArrayPart)parameters;
            random = null;
            keyData = publicPart.GetData();
            KeyAlgorithm2 algorithm3 = publicPart.dmus();
            encoder = new ChannelEncoder(random, (uint)algorithm3.bgnp(), (uint)algorithm3.bgnq());
        }
    }

    /// <summary>
    /// The output buffer takes the encoder's PayloadLimit size, and Seal processes the whole
    /// message into it.
    /// </summary>
    public byte[] Transform(byte[] message)
    {
        byte[] array = new byte[encoder.PayloadLimit()];
        return encoder.Seal(false, array, message, 0, (uint)message.Length, keyData, 0);
    }

    public bool TransformWithKey(byte[] message, byte[] signature)
    {
        // The first byte must equal 48 plus the encoder's order; otherwise the method returns
        // false without calling Verify.
        if (signature[0] != (byte)(48u + encoder.Order()))
        {
            return false;
        }
        // The signature is split after its first byte: with SaltLength 32 and 100 bytes, bytes 1
        // to 32 fill the first array and bytes 33 to 99, 67 in all, fill the second.
        byte[] array = new byte[(int)encoder.SaltLength()];
        byte[] array2 = new byte[signature.Length - (long)encoder.SaltLength() - 1];
        Array.Copy(signature, 1L, array, 0L, (long)encoder.SaltLength());
        Array.Copy(signature, (long)(encoder.SaltLength() + 1u), array2, 0L, signature.Length - encoder.SaltLength() - 1L);
        // A Verify result of 0 counts as a match; any other value gives false.
        return encoder.Verify(false, array2, array, message, keyData, 0) == 0;
    }
}
