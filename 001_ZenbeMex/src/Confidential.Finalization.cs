/*
 * Holds several independent helpers. A closed set of three size levels maps each level to fixed
 * widths. A visitor runs an ordered chain of painters over a bitmap and writes the resulting bytes
 * back to the target. A reader pulls successive items from a walker through a one-item lookahead,
 * and a node merger rewrites run formatting inside hyperlink fields. The remaining types are a
 * stream that feeds 4096-byte chunks of an inner stream through a codec, a record factory keyed by
 * a four-byte tag, and key-derivation settings that are read from XML attributes, saved to an
 * element, or defaulted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using ZenbeMex;
using ZenbeMex.Fields;


/// <summary>
/// The constructor is private, so Small, Medium and Large are the only instances, and each width
/// switch below is keyed on their levels 2, 3 and 4.
/// </summary>
sealed class LayoutKind2
{
    private readonly string name;
    private readonly int level;

    LayoutKind2(string name, int level)
    {
        // A null name throws, so every key in byName is non-null.
        this.name = name ?? (throw new ArgumentNullException(StringTable2.Lookup(-2077779801)));
        this.level = level;
    }

    public static readonly LayoutKind2 Small = new LayoutKind2(StringTable2.Lookup(-2077779748), 2);
    public static readonly LayoutKind2 Medium = new LayoutKind2(StringTable2.Lookup(-2077779773), 3);
    public static readonly LayoutKind2 Large = new LayoutKind2(StringTable2.Lookup(-2077779726), 4);

    /// <summary>
    /// Static initializers run in textual order, so this dictionary must stay below the three
    /// instances; placed above them, GetName would be called on null fields.
    /// </summary>
    private static readonly Dictionary<string, LayoutKind2> byName = new Dictionary<string, LayoutKind2>()
    {
        {Small.GetName(), Small},
        {Medium.GetName(), Medium},
        {Large.GetName(), Large},
    };

    /// <summary>
    /// Only the level is passed on; the caller supplies the random source.
    /// </summary>
    internal KeyParameters Create(RandomSource3 random)
    {
        return new KeyParameters(this.level, random);
    }

    internal int GetLevel()
    {
        return this.level;
    }

    public string GetName()
    {
        return this.name;
    }

    /// <summary>
    /// Level 2 gives 1632, level 3 gives 2400 and level 4 gives 3168, which is a step of 768 per
    /// level. The default branch cannot be reached through the three instances.
    /// </summary>
    internal int GetPrimaryWidth()
    {
        switch (this.level)
        {
            case 2:
                return 1632;
            case 3:
                return 2400;
            case 4:
                return 3168;
            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// The widths are 800, 1184 and 1568 for levels 2 to 4, a step of 384 per level.
    /// </summary>
    internal int GetSecondaryWidth()
    {
        switch (this.level)
        {
            case 2:
                return 800;
            case 3:
                return 1184;
            case 4:
                return 1568;
            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// The same value is returned for every level.
    /// </summary>
    internal int GetGutter()
    {
        return 64;
    }

    public override string ToString()
    {
        return this.GetName();
    }
}
    /// <summary>
    /// The visitor selects the appliers, decodes the target into a bitmap, renders the painter
    /// chain and replaces the target's content with the rendered bytes.
    /// </summary>
    sealed class ChainWriter : IEntryVisitor
{
    public ChainWriter()
    {
    }

    public void Process(BrushTarget target, RenderContext6 context, IList<ElementNode3> elements)
    {
        Bitmap2 bitmap = null;
        // When nothing is selected, the method returns before any bitmap is built, so the target
        // is left untouched.
        var appliers = ItemSorter.SelectOrdered(elements, context.cxzc());
        if (appliers.Count == 0)
            return;

        // The format is taken from the target's current content, before armm replaces it, and the
        // same format is passed to every painter.
        ImageFormat3 format = ImageCodecHelper.DetectFormat(target.armm());
        IParagraphLayout layout = context.cxzd();
        // If the bitmap cannot be built from the target, the exception is swallowed and the target
        // keeps its original content.
        try
        {
            bitmap = new Bitmap2(target);
        }
        catch
        {
            if (bitmap != null) bitmap.Dispose();
            return;
        }

        // The finally block disposes the block before the bitmap it wraps.
        BlockNode block = new BlockNode(bitmap);
        try
        {
            int i;
            IBorderPainter[] painters = new IBorderPainter[appliers.Count];
            i = 0;
            // The foreach cast requires every selected applier to be a ShapeApplierBase; any other
            // type throws InvalidCastException here.
            foreach (ShapeApplierBase applier in appliers)
                painters[i++] = applier;

            target.armm(this.RenderChain(block, painters, format, layout));
        }
        finally
        {
            ((IDisposable)block).Dispose();
            bitmap.Dispose();
        }
    }

    /// <summary>
    /// The method is recursive. When the first painter must run alone, it renders on its own block,
    /// and that block is finalized by dzqg and read by dzqh. Those bytes seed a fresh block for the
    /// remaining painters. For example, with [A (Isolated), B, C] and neither B nor C Dependent, A
    /// runs alone and then [B, C] is handled the same way, so B is split off too if it is also
    /// Isolated.
    /// </summary>
    private byte[] RenderChain(BlockNode block, IBorderPainter[] painters, ImageFormat3 format, IParagraphLayout layout)
    {
        byte[] result;

        if (NeedsSeparateFirstPass(painters))
        {
            painters[0].Render(block, format, layout);
            block.dzqg();
            byte[] firstPass = block.dzqh();
            {
                int i;
                // The intermediate block is disposed after the recursive call returns, and the
                // result is returned only after the finally block has run.
                BlockNode nextBlock = new BlockNode(firstPass);
                try
                {
                    IBorderPainter[] rest = new IBorderPainter[painters.Length - 1];
                    for (i = 1; i < painters.Length; i++)
                    {
                        rest[i - 1] = painters[i];
                    }

                    result = this.RenderChain(nextBlock, rest, format, layout);
                }
                finally
                {
                    ((IDisposable)nextBlock).Dispose();
                }

                return result;
            }
        }

        // Without a split, all painters draw in array order on one shared block, which is
        // finalized once.
        foreach (var painter in painters)
            painter.Render(block, format, layout);

        block.dzqg();
        return block.dzqh();
    }

    /// <summary>
    /// The result is true only when there are at least two painters, the first reports Isolated,
    /// and no later painter reports Dependent. For example, [Isolated, Dependent] gives false, so
    /// both share one block.
    /// </summary>
    private static bool NeedsSeparateFirstPass(IBorderPainter[] painters)
    {
        if (painters.Length < 2)
            return false;

        if (painters[0].GetDefaultValue() != DefaultPropertyValue.Isolated)
            return false;

        for (int i = 1; i < painters.Length; i++)
            if (painters[i].GetDefaultValue() == DefaultPropertyValue.Dependent)
                return false;

        return true;
    }
}
    /// <summary>
    /// The class adds no behaviour of its own; it only passes fixed settings to FilteredSelector.
    /// The flag checker combines three preset checkers with one built from two value kinds.
    /// </summary>
    sealed class FormatProfile : FilteredSelector
{
    internal FormatProfile() : base(StringTable2.Lookup(-2076439218), false, ValueKind3.cjcz, ArrayHelper3.ejlc(new IFlagChecker[]
    {
        ArrayHelper3.ejko,
        ArrayHelper3.ejkp,
        ArrayHelper3.ejkr,
        ArrayHelper3.ejlc(new ValueKind3[] { ValueKind3.cjed, ValueKind3.cjee }),
    })) { }
}
    /// <summary>
    /// Each item comes from walker.GetPrevious into a single-item lookahead. A Read method that
    /// takes the item clears the lookahead, and one that does not recognize it leaves it for the
    /// next call, so the order of the calls decides which method sees which item.
    /// </summary>
    sealed class TokenReader
{
    private readonly IParagraphWalker walker;
    private readonly HeaderBlock schema;
    /// <summary>
    /// When this is null, the next Read call pulls a fresh item from the walker.
    /// </summary>
    private IArchiveHolder pending;
    private bool textRead;
    private bool endOptional;

    public TokenReader(IParagraphWalker walker)
    {
        this.walker = walker;
        // The first item must be a HeaderBlock, or the cast throws. It must also pass ewhj(0), or
        // sph is thrown.
        this.schema = (HeaderBlock)walker.GetPrevious();
        if (!this.schema.ewhj(0))
            throw new sph(StringTable2.Lookup(-2077926033));
    }

    public HeaderBlock GetSchema()
    {
        return this.schema;
    }

    /// <summary>
    /// The method sets textRead even when it finds nothing. It consumes the item only when it is a
    /// column layout containing column 0; otherwise it returns null and leaves the item pending.
    /// </summary>
    public ValuePair5 ReadText()
    {
        this.textRead = true;
        if (this.pending == null)
            this.pending = this.walker.GetPrevious();

        var layout = this.pending as IColumnLayout;
        if (layout != null && layout.ContainsColumn(0))
        {
            var inner = (IParagraphWalker)layout.GetCell(false, 16);
            this.pending = null;
            return ValuePair5.FromObject(inner.Archive());
        }

        return null;
    }

    /// <summary>
    /// If ReadText has not yet run, it runs first, so a leading text item is consumed and discarded
    /// before the block is taken. A non-IRunWalker item throws on the cast, and an exhausted walker
    /// yields null.
    /// </summary>
    public IRunWalker ReadBlock()
    {
        if (this.textRead == false)
            this.ReadText();

        if (this.pending == null)
            this.pending = this.walker.GetPrevious();

        var block = (IRunWalker)this.pending;
        this.pending = null;
        return block;
    }

    /// <summary>
    /// The bundle's shape is tested against the title style to set endOptional, which ReadEnd
    /// depends on, so this method must run before ReadEnd.
    /// </summary>
    public ResourceBundle ReadPacket()
    {
        if (this.pending == null)
            this.pending = this.walker.GetPrevious();

        if (this.pending != null)
        {
            var inner = (IParagraphWalker)this.pending;
            this.pending = null;

            var bundle = new ResourceBundle(inner);
            this.endOptional = BuiltInStyles.TitleStyle.aszc((AsnObject)bundle.GetShape());
            return bundle;
        }

        return null;
    }

    /// <summary>
    /// A column layout is consumed and built from column 1. Any other item stays pending, and the
    /// method returns null only when the last packet made the end optional; otherwise it throws
    /// sph.
    /// </summary>
    public IRunWalker ReadEnd()
    {
        if (this.pending == null)
            this.pending = this.walker.GetPrevious();

        var layout = this.pending as IColumnLayout;
        if (layout != null)
        {
            this.pending = null;
            return (IRunWalker)StructureFactory.awwv(layout, 1, false, 17);
        }

        if (!this.endOptional)
            throw new sph(StringTable2.Lookup(-2077925948));

        return null;
    }

    /// <summary>
    /// The pending item is taken with no type check, and Archive is called on it, so a non-null
    /// item is expected here.
    /// </summary>
    public ByteSource2 ReadHeader()
    {
        if (this.pending == null)
            this.pending = this.walker.GetPrevious();

        var holder = this.pending;
        this.pending = null;

        return ByteSource2.cqyu(holder.Archive());
    }

    /// <summary>
    /// The method builds from column 2 with the same flags ReadEnd uses for column 1. It returns
    /// null once the walker is exhausted, and a non-layout item throws on the cast.
    /// </summary>
    public IRunWalker ReadSegment()
    {
        if (this.pending == null)
            this.pending = this.walker.GetPrevious();

        if (this.pending != null)
        {
            var layout = (IColumnLayout)this.pending;
            this.pending = null;
            return (IRunWalker)StructureFactory.awwv(layout, 2, false, 17);
        }

        return null;
    }
}
    /// <summary>
    /// The size is captured once, when OnCreated runs; before that, Size returns SizeF.Empty.
    /// </summary>
    sealed class MeasuredSizeBox : RecordParser4
{
    private System.Drawing.SizeF size;

    public MeasuredSizeBox()
    {
    }

    protected override void OnCreated()
    {
        this.SetSize(GetParameters().bgws());
    }

    public System.Drawing.SizeF Size()
    {
        return this.size;
    }

    void SetSize(System.Drawing.SizeF value)
    {
        this.size = value;
    }
}
    /// <summary>
    /// While the merger runs, it walks the merged target node and, for each inline node inside a
    /// hyperlink field, adjusts the run formatting relative to the document's Hyperlink style.
    /// </summary>
    sealed class HyperlinkStyleCleaner : INodeMerger
{
    readonly Document document;
    /// <summary>
    /// The tracker's state carries across calls. It must receive every node in document order so
    /// that it knows which field encloses the current position.
    /// </summary>
    readonly ReaderAdapter2 fieldTracker = new ReaderAdapter2();
    FontProperties hyperlinkProperties;

    internal HyperlinkStyleCleaner(Document document)
    {
        this.document = document;
    }

    /// <summary>
    /// Only the target is processed, and the same reference is returned.
    /// </summary>
    Node INodeMerger.MergeNodes(Node source, Node target, bool deep, INodeReplacer replacer)
    {
        this.ProcessNode(target, deep);
        return target;
    }

    private void ProcessNode(Node node, bool deep)
    {
        // The tracker is fed the node before CleanNode queries it, and children follow in document
        // order to keep its state consistent.
        this.fieldTracker.elhe(node);
        this.CleanNode(node);

        if (deep == false || node.IsComposite == false)
            return;

        // The walk is depth-first, and once it starts descending, every level below is also
        // processed deeply.
        foreach (Node child in (CompositeNode)node)
            this.ProcessNode(child, true);
    }

    private void CleanNode(Node node)
    {
        var inline = node as Inline;
        if (inline == null)
            return;

        if (this.IsInsideHyperlink() == false)
            return;

        // First the ignored keys are removed, then the hyperlink style's keys are applied, and
        // finally key 50 is removed unconditionally.
        RemoveIgnoredAttributes(inline.ffyk());
        this.ApplyHyperlinkProperties(inline.ffyk());
        inline.ffyk().bfvw(50);
    }

    private bool IsInsideHyperlink()
    {
        return this.fieldTracker.elhh() && this.fieldTracker.elhj().FieldType == FieldType.FieldHyperlink;
    }

    private static void RemoveIgnoredAttributes(FontProperties properties)
    {
        foreach (int key in properties.bvul())
        {
            if (IsIgnoredAttribute(key))
                properties.bfvw(key);
        }
    }

    /// <summary>
    /// For each key the style defines, a key already present on the run is removed, and a missing
    /// key is set to the style's value. For example, if the style sets keys X and Y and the run
    /// already has X, then X is removed and Y is added from the style.
    /// </summary>
    private void ApplyHyperlinkProperties(FontProperties properties)
    {
        foreach (int key in this.GetHyperlinkProperties().bvul())
        {
            if (properties.bfwa(key))
                properties.bfvw(key);
            else
                properties.bfvt(key, this.GetHyperlinkProperties()[key]);
        }
    }

    /// <summary>
    /// The result is computed lazily on first use and cached for the life of this instance. Without
    /// a Hyperlink style, an empty set is cached, so ApplyHyperlinkProperties does nothing.
    /// </summary>
    private FontProperties GetHyperlinkProperties()
    {
        if (this.hyperlinkProperties == null)
        {
            var style = this.document.Styles.fipv(StyleIdentifier.Hyperlink, false);
            if (style != null)
            {
                var properties = style.finj(FontSlot.Ascii);
                this.hyperlinkProperties = properties;

                // Ignored keys are removed from the cached style set as well, so they are never
                // re-added to a run.
                foreach (int key in this.hyperlinkProperties.bvul())
                {
                    if (IsIgnoredAttribute(key))
                        this.hyperlinkProperties.bfvw(key);
                }
            }
            else
                this.hyperlinkProperties = new FontProperties();
        }

        return this.hyperlinkProperties;
    }

    /// <summary>
    /// The same five keys are removed both from runs and from the cached style set.
    /// </summary>
    private static bool IsIgnoredAttribute(int key)
    {
        switch (key)
        {
            case 140:
            case 160:
            case 500:
            case 510:
            case 520:
                return true;
        }

        return false;
    }
}
    /// <summary>
    /// Each read pulls up to 4096 bytes from the inner stream into readBuffer, and the codec turns
    /// them into output in the caller's buffer. When decodeMode is true, Deflate is called;
    /// otherwise Inflate is called.
    /// </summary>
    class DecompressionStream : ByteStreamBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected CompressionStream inflater;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected int position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool decodeMode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Stream innerStream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected bool disposed;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    bool endOfInput;

    public DecompressionStream(Stream stream)
        : this(stream, false)
    {
    }

    public DecompressionStream(Stream stream, bool raw)
        : this(stream, CreateInflater(raw))
    {
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected byte[] readBuffer = new byte[4096];
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected byte[] singleByte = new byte[1];

    /// <summary>
    /// A null codec is replaced with a new one, and a codec with neither cbeg nor cbef set is
    /// initialised by InitInflate. After that, decodeMode is true exactly when cbeg is still null.
    /// </summary>
    public DecompressionStream(Stream stream, CompressionStream codec)
    {
        if (codec == null)
        {
            codec = new CompressionStream();
        }

        if (codec.cbeg == null && codec.cbef == null)
        {
            codec.InitInflate();
        }

        this.innerStream = stream;
        this.decodeMode = codec.cbeg == null;

        this.inflater = codec;
        // The codec now reads from readBuffer, so that array must never be replaced. Field
        // initializers run before this body, so the array is non-null here.
        this.inflater.inputBuffer = this.readBuffer;
        this.inflater.inputOffset = 0;
        this.inflater.inputAvailable = 0;
    }

    public DecompressionStream(Stream stream, int mode) : this(stream, mode, false)
    {
    }
    /// <summary>
    /// This path always sets decodeMode to true and prepares the codec through DeflateWithMode.
    /// </summary>
    public DecompressionStream(Stream stream, int mode, bool raw)
    {
        this.innerStream = stream;
        this.decodeMode = true;

        this.inflater = new CompressionStream();
        this.inflater.DeflateWithMode(mode, raw);
        this.inflater.inputBuffer = this.readBuffer;
        this.inflater.inputOffset = 0;
        this.inflater.inputAvailable = 0;
    }

    static CompressionStream CreateInflater(bool raw)
    {
        CompressionStream codec = new CompressionStream();
        codec.InitRawInflate(raw);

        return codec;
    }

    /// <summary>
    /// This path marks the stream disposed but leaves the inner stream open.
    /// </summary>
    protected void ReleaseStream(bool disposing)
    {
        if (disposing)
        {
            this.CloseInner(false);
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// The disposed flag ensures the inner stream is disposed at most once, even when Dispose is
    /// called more than once.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.CloseInner(true);
        }

        base.Dispose(disposing);
    }

    void CloseInner(bool closeStream)
    {
        if (this.disposed == false)
        {
            this.disposed = true;
            if (closeStream)
            {
                this.innerStream.Dispose();
            }
        }
    }

    public virtual int GetPosition()
    {
        return this.position;
    }

    public virtual void SetPosition(int value)
    {
        this.position = value;
    }

    /// <summary>
    /// The loop points the codec's output at the caller's buffer; count minus cbec is the number of
    /// bytes produced. The codec returns 0 to continue and 1 at the end of the stream. A result of
    /// -5 after the input runs out ends the read with 0, and any other result throws. For example,
    /// with count 100, if the codec writes 40 bytes and returns 0, cbec becomes 60 and 40 is
    /// returned.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
        Guard.CheckBuffer(buffer, offset, count);

        if (count == 0)
        {
            return 0;
        }

        this.inflater.cbea = buffer;
        this.inflater.outputOffset = offset;
        this.inflater.cbec = count;

        int result;
        do
        {
            // The buffer is refilled only once the codec has used all pending input. A read of
            // zero or fewer bytes marks the end of input, so the inner stream is not read again.
            if (this.inflater.inputAvailable == 0 && this.endOfInput == false)
            {
                this.inflater.inputOffset = 0;
                this.inflater.inputAvailable = this.innerStream.Read(this.readBuffer, 0, this.readBuffer.Length);

                if (this.inflater.inputAvailable <= 0)
                {
                    this.inflater.inputAvailable = 0;
                    this.endOfInput = true;
                }
            }

            result = decodeMode ? this.inflater.Deflate(this.position) : this.inflater.Inflate(this.position);

            if (this.endOfInput && result == -5)
            {
                return 0;
            }

            if (result != 0 && result != 1)
            {
                throw new System.IO.IOException((this.decodeMode ? StringTable2.Lookup(-2076874128) : StringTable2.Lookup(-2076903662)) + StringTable2.Lookup(-2076442792) + inflater.cbee);
            }

            // When the input is exhausted or the codec reports the end of the stream, and nothing
            // was written on this call, 0 is returned to signal the end.
            if (this.endOfInput || result == 1)
            {
                if (this.inflater.cbec == count)
                    return 0;
            }
        }
        while (this.inflater.cbec == count && result == 0);

        return count - this.inflater.cbec;
    }

    /// <summary>
    /// The shared one-byte buffer is reused; the method returns -1 at the end, otherwise a value
    /// from 0 to 255.
    /// </summary>
    public override int ReadByte()
    {
        if (this.Read(this.singleByte, 0, 1) <= 0)
        {
            return -1;
        }

        return this.singleByte[0];
    }

    public virtual long GetTotalIn()
    {
        return this.inflater.totalIn;
    }

    public virtual long GetTotalOut()
    {
        return this.inflater.cbed;
    }
}
    /// <summary>
    /// The anchor has zero size; its bounds start at the given location with SizeF.Empty.
    /// </summary>
    class TextAnchor : LayoutElement2
{
    private readonly string caption;

    public TextAnchor(System.Drawing.PointF location, string caption)
    {
        this.caption = caption;
        this.Position(location);
        this.Bounds(new System.Drawing.RectangleF(Position(), System.Drawing.SizeF.Empty));
    }

    public string GetCaption()
    {
        return this.caption;
    }

    /// <summary>
    /// A null or whitespace caption gives true. Otherwise the result is true only when the position
    /// is (0,0); for example, caption "x" at (3,4) gives false.
    /// </summary>
    public override bool HasContent()
    {
        if (!string.IsNullOrWhiteSpace(this.GetCaption()))
        {
            return this.Position().IsEmpty;
        }
        return true;
    }

    public override void Accept(NodeVisitor visitor)
    {
        visitor.VisitInlineObject(this);
    }
}
    /// <summary>
    /// The first four bytes at offset give both Tag and the value that Create dispatches on.
    /// </summary>
    abstract class TagRecord
{
    public int Kind;
    public int Tag;
    public byte[] Data;
    public int Offset;
    public int Length;

    internal TagRecord(int kind, byte[] data, int offset, int length)
    {
        this.Kind = kind;
        this.Data = data;
        this.Offset = offset;
        this.Length = length;
        this.Tag = BinaryRecord.ReadInt(data, offset);
    }

    private static readonly int Kind1;
    private static readonly int Kind2;
    private static readonly int Kind3;
    private static readonly int Kind4;
    private static readonly int Kind5;
    private static readonly int Kind6;
    private static readonly int Kind7;
    private static readonly int Kind8;
    private static readonly int Kind9;
    private static readonly int Kind10;
    private static readonly int Kind11;
    private static readonly int Kind12;
    private static readonly int Kind13;
    private static readonly int Kind14;

    private static readonly int Type1;
    private static readonly int Type2;
    private static readonly int Type3;
    private static readonly int Type4;
    private static readonly int Type5;
    private static readonly int Type6;
    private static readonly int Type7;
    private static readonly int Type8;
    private static readonly int Type9;
    private static readonly int Type10;

    /// <summary>
    /// Every tag text is converted once into an int, so all later matching is integer equality.
    /// Kind2 and Type1 come from the same lookup, so they hold equal values.
    /// </summary>
    static TagRecord()
    {
        Kind1 = ToTag(StringTable2.Lookup(-2076490017));
        Kind2 = ToTag(StringTable2.Lookup(-2076313531));
        Kind3 = ToTag(StringTable2.Lookup(-2076490028));
        Kind4 = ToTag(StringTable2.Lookup(-2076767967));
        Kind5 = ToTag(StringTable2.Lookup(-2076490087));
        Kind6 = ToTag(StringTable2.Lookup(-2076490090));
        Kind7 = ToTag(StringTable2.Lookup(-2076490109));
        Kind8 = ToTag(StringTable2.Lookup(-2076475522));
        Kind9 = ToTag(StringTable2.Lookup(-2076490056));
        Kind10 = ToTag(StringTable2.Lookup(-2076490059));
        Kind11 = ToTag(StringTable2.Lookup(-2076490078));
        Kind12 = ToTag(StringTable2.Lookup(-2076490132));
        Kind13 = ToTag(StringTable2.Lookup(-2076475541));
        Kind14 = ToTag(StringTable2.Lookup(-2076475552));

        Type1 = ToTag(StringTable2.Lookup(-2076313531));
        Type2 = ToTag(StringTable2.Lookup(-2076721033));
        Type3 = ToTag(StringTable2.Lookup(-2076475491));
        Type4 = ToTag(StringTable2.Lookup(-2076475510));
        Type5 = ToTag(StringTable2.Lookup(-2076490121));
        Type6 = ToTag(StringTable2.Lookup(-2076475513));
        Type7 = ToTag(StringTable2.Lookup(-2076475460));
        Type8 = ToTag(StringTable2.Lookup(-2076475479));
        Type9 = ToTag(StringTable2.Lookup(-2076395409));
        Type10 = ToTag(StringTable2.Lookup(-2076845571));
    }

    /// <summary>
    /// The first matching tag wins, and an unmatched tag falls back to one default text instead of
    /// throwing.
    /// </summary>
    public static string ToKindLabel(int tag)
    {
        if (tag == Type1)
        {
            return StringTable2.Lookup(-2076313531);
        }

        if (tag == Type2)
        {
            return StringTable2.Lookup(-2076313531);
        }

        if (tag == Type3)
        {
            return StringTable2.Lookup(-2076475491);
        }

        if (tag == Type4)
        {
            return StringTable2.Lookup(-2076475510);
        }

        if (tag == Type5)
        {
            return StringTable2.Lookup(-2076490121);
        }

        if (tag == Type6)
        {
            return StringTable2.Lookup(-2076475513);
        }

        if (tag == Type7)
        {
            return StringTable2.Lookup(-2076475460);
        }

        if (tag == Type8)
        {
            return StringTable2.Lookup(-2076475479);
        }

        if (tag == Type9)
        {
            return StringTable2.Lookup(-2076395409);
        }

        if (tag == Type10)
        {
            return StringTable2.Lookup(-2076845571);
        }

        return StringTable2.Lookup(-2076475482);
    }

    /// <summary>
    /// The first matching kind wins, and an unmatched kind gets a default name.
    /// </summary>
    public static string ToKindName(int kind)
    {
        if (kind == Kind1)
        {
            return StringTable2.Lookup(-2076490017);
        }

        if (kind == Kind2)
        {
            return StringTable2.Lookup(-2076313531);
        }

        if (kind == Kind3)
        {
            return StringTable2.Lookup(-2076490028);
        }

        if (kind == Kind4)
        {
            return StringTable2.Lookup(-2076767967);
        }

        if (kind == Kind5)
        {
            return StringTable2.Lookup(-2076490087);
        }

        if (kind == Kind6)
        {
            return StringTable2.Lookup(-2076490090);
        }

        if (kind == Kind7)
        {
            return StringTable2.Lookup(-2076490109);
        }

        if (kind == Kind9)
        {
            return StringTable2.Lookup(-2076490056);
        }

        if (kind == Kind10)
        {
            return StringTable2.Lookup(-2076490059);
        }

        if (kind == Kind11)
        {
            return StringTable2.Lookup(-2076490078);
        }

        if (kind == Kind12)
        {
            return StringTable2.Lookup(-2076490132);
        }

        if (kind == Kind13)
        {
            return StringTable2.Lookup(-2076475541);
        }

        if (kind == Kind14)
        {
            return StringTable2.Lookup(-2076475552);
        }

        return StringTable2.Lookup(-2076475445);
    }

    /// <summary>
    /// The type is read the same way the constructor reads Tag, and the branches are tested in the
    /// order written. An unknown type throws ArgumentException. Its message shows the int and its
    /// four bytes decoded as UTF-8, which on little-endian machines come out in reverse of the
    /// ToTag text order.
    /// </summary>
    public static TagRecord Create(int kind, byte[] data, int offset, int length)
    {
        int type = BinaryRecord.ReadInt(data, offset);

        if (type == Type1)
        {
            return new tjr(kind, data, offset, length);
        }

        if (type == Type2)
        {
            return new wvw(kind, data, offset, length);
        }

        if (type == Type5)
        {
            return new FixedValueRecord(kind, data, offset, length);
        }

        if (type == Type6)
        {
            return new ExtendedTimestamp(kind, data, offset, length);
        }

        if (type == Type3)
        {
            return new IndexTable(kind, data, offset, length);
        }

        if (type == Type4)
        {
            return new bqd(kind, data, offset, length);
        }

        if (type == Type7)
        {
            return new HeaderRecord2(kind, data, offset, length);
        }

        if (type == Type8)
        {
            return new mer(kind, data, offset, length);
        }

        if (type == Type9)
        {
            return new OffsetRecord(kind, data, offset, length);
        }

        if (type == Type10)
        {
            return new CoordinateRecord(kind, data, offset, length);
        }

        var buffer = System.BitConverter.GetBytes(type);
        throw new System.ArgumentException(StringTable2.Lookup(-2076475405) + System.Text.Encoding.UTF8.GetString(buffer, 0, buffer.Length) + StringTable2.Lookup(-2076844192) + type.ToString() + StringTable2.Lookup(-2076844136));
    }

    public override string ToString()
    {
        return ToKindName(this.Kind) + StringTable2.Lookup(-2076895508) + ToKindLabel(this.Tag);
    }

    /// <summary>
    /// The text's UTF-8 bytes are reversed and the first four are read as an int. For example,
    /// "ABCD" becomes 44 43 42 41, which on little-endian reads as 0x41424344. Text longer than
    /// four bytes keeps only its last four bytes, and shorter text makes ToInt32 throw.
    /// </summary>
    private static int ToTag(string text)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        System.Array.Reverse(bytes);

        return System.BitConverter.ToInt32(bytes, 0);
    }
}
    /// <summary>
    /// The four values are filled either by Load from XML attributes or by SetDefaults, and Save
    /// writes them back as a single element.
    /// </summary>
    sealed class KeyDerivationParams
    {
        byte[] salt;
        string algorithm;
        int keySize;
        int iterations;

        public KeyDerivationParams()
        {
        }

        /// <summary>
        /// Each attribute whose local name matches one of the four names sets the corresponding
        /// field; the loop is controlled entirely by reader.HasAttributes.
        /// </summary>
        internal void Load(XmlReaderWrapper reader)
        {
            string name;

            while (reader.HasAttributes())
            {
                name = reader.GetLocalName();

                if (name == StringTable2.Lookup(-2076393972))
                {
                    // Text that is not valid Base64 makes FromBase64String throw FormatException.
                    this.salt = System.Convert.FromBase64String(
                        reader.GetValue());

                    continue;
                }

                if (name == StringTable2.Lookup(-2076293853))
                {
                    this.algorithm = reader.GetValue();

                    continue;
                }

                if (name == StringTable2.Lookup(-2076293815))
                {
                    this.keySize = reader.ValueInt();

                    continue;
                }

                if (name == StringTable2.Lookup(-2076293766))
                {
                    this.iterations = reader.ValueInt();

                    continue;
                }
            }
        }

        /// <summary>
        /// The salt must already be set by Load, SetDefaults or SetSalt, because
        /// Convert.ToBase64String throws on null.
        /// </summary>
        internal void Save(ElementWriter3 writer)
        {
            writer.efsg(StringTable2.Lookup(-2076293780));
            writer.cmvb(StringTable2.Lookup(-2076293746), this.algorithm);
            writer.cmva(StringTable2.Lookup(-2076293725), this.keySize);
            writer.cmva(StringTable2.Lookup(-2076293685), this.iterations);
            writer.cmvb(StringTable2.Lookup(-2076293644), System.Convert.ToBase64String(this.salt));

            writer.efsg();
        }

        /// <summary>
        /// The defaults are 1024 iterations, a key size of 32 and a fresh 16-byte salt from
        /// GuidFactory.bzmc.
        /// </summary>
        internal void SetDefaults()
        {
            this.algorithm = StringTable2.Lookup(-2076294120);
            this.iterations = 1024;
            this.salt = GuidFactory.bzmc(16);
            this.keySize = 32;
        }

        internal byte[] GetSalt()
        {
            return this.salt;
        }

        /// <summary>
        /// The array reference is stored as given, so later changes by the caller are visible here.
        /// </summary>
        internal void SetSalt(byte[] value)
        {
            this.salt = value;
        }

        internal string GetAlgorithm()
        {
            return this.algorithm;
        }

        internal int GetKeySize()
        {
            return this.keySize;
        }

        internal int GetIterations()
        {
            return this.iterations;
        }
    }
