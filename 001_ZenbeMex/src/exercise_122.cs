/// <summary>
/// Marker attribute with no data: only its presence on a property, field, parameter or return value
/// matters, and subclasses of a marked type do not inherit it.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field | System.AttributeTargets.Parameter | System.AttributeTargets.ReturnValue, Inherited = false)]
internal sealed class IgnoreMarkerAttribute : System.Attribute
{
    public IgnoreMarkerAttribute() { }
}

internal partial class FontRunBuilder : ITreeNode
{
    private readonly ImageContext imageContext;
    private readonly IDocumentOpener styleSource;
    private readonly CacheBase formatter;
    private readonly OptionsSource document;
    /// <summary>
    /// Not injected: the constructor creates it, every step method writes its result into it, and
    /// GetSummary hands this same instance out.
    /// </summary>
    private readonly ParagraphSource resultBuilder;
    private readonly AssetSource context;

    public FontRunBuilder(OptionsSource document, IDocumentOpener styleSource, CacheBase formatter, ImageContext imageContext, AssetSource context)
    {
        this.styleSource = styleSource;
        this.formatter = formatter;
        this.document = document;
        this.imageContext = imageContext;
        this.context = context;
        resultBuilder = new ParagraphSource();
    }

    protected IDocumentOpener GetStyleSource() => styleSource;
    protected CacheBase GetFormatter() => formatter;
    protected OptionsSource GetDocument() => document;
    protected ParagraphSource GetResultBuilder() => resultBuilder;
    protected AssetSource GetContext() => context;

    /// <summary>
    /// Each of these step methods records one value in the result builder and returns this, so
    /// calls can be chained.
    /// </summary>
    public virtual ITreeNode Next()
    {
        GetResultBuilder().eiqr(default(Flag2));
        return this;
    }

    /// <summary>
    /// GetExplicitFontName returns null when no title is available, and a blank or null name falls
    /// through to the formatter's default.
    /// </summary>
    public virtual ITreeNode Previous()
    {
        string fontName = GetExplicitFontName();
        GetResultBuilder().eiqr(string.IsNullOrWhiteSpace(fontName) ? GetDefaultFontName() : fontName);
        return this;
    }

    public virtual ITreeNode Parent()
    {
        GetResultBuilder().eiqr(GetFontStyle());
        return this;
    }

    /// <summary>
    /// Nothing is recorded when the document's style does not resolve.
    /// </summary>
    public virtual ITreeNode First()
    {
        Collection2 style;
        if (this.TryResolveStyle(out style) ) GetResultBuilder().eiqr(this.BuildMetrics(style));
        return this;
    }

    public virtual ITreeNode Last()
    {
        Collection2 style;
        // Prefers metrics already held by the result builder and builds them from the resolved
        // style only when eiqv gives null, so both builders below may receive null.
        LayoutMetrics metrics = GetResultBuilder().eiqv() ?? (this.TryResolveStyle(out style) ? this.BuildMetrics(style) : null);
        IRatioMetric ratio = BuildParagraphFormat(metrics);
        IScaleMetric scale = BuildShading(metrics);
        GetResultBuilder().eiqr((IMetricsSource2)new wbf(ratio, scale));
        return this;
    }

    public virtual ITreeNode Root()
    {
        // Without bbhx there is nothing to transform, so the method returns before recording any
        // normalizer.
        if (GetDocument().bbhx() == null) return this;
        CharRangeTransformer transformer;
        if (this.TryResolveCharacterStyle(out transformer) ) GetResultBuilder().eiqs((LigatureNormalizer)transformer);
        ByteItem formula = GetDocument().bbia();
        if (formula != null)
            GetResultBuilder().eiqr(this.CreateNormalizer(formula));
        else
            GetResultBuilder().eiqr(GetResultBuilder().eiqu() ?? new CharMapper(default(cqw), cqw.Other));
        return this;
    }

    public ParagraphSource GetSummary() => GetResultBuilder();

    /// <summary>
    /// A blank explicit name lets the formatter choose from the document's name and style source;
    /// otherwise the formatter may map the explicit name, and an unmapped name is returned
    /// unchanged.
    /// </summary>
    protected string GetFontName()
    {
        string explicitName = GetExplicitFontName();
        if (string.IsNullOrWhiteSpace(explicitName)) return GetFormatter().dtki(GetDocument().bbhw(), this.GetStyleSource());
        string mappedName;
        if (GetFormatter().dtki(explicitName, out mappedName)) return mappedName;
        return explicitName;
    }

    protected System.Drawing.FontStyle GetFontStyle()
    {
        System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
        TextRunProperties properties;
        LayoutMetrics metrics;
        string category;
        Collection2 collection;
        // Same metrics fallback as Last: cached metrics first, then metrics built from the
        // resolved style, else null.
        metrics = GetResultBuilder().eiqv() ?? (this.TryResolveStyle(out collection) ? this.BuildMetrics(collection) : null);
        properties = GetContext().eblh(metrics?.GetFirstAvailable());
        // With no run properties, the style comes from the formatter default when the document has
        // no name, or from the words in that name.
        if (properties == null) return GetDocument().bbhw() == null ? GetDefaultFontStyle() : GetFontStyleFromName();
        // Lowercasing and mapping null to empty let the Contains checks below run without a null
        // check; a category "Bold Italic" becomes "bold italic" and yields Bold | Italic.
        category = properties.GetCategory()?.ToLower() ?? string.Empty;
        if (properties.IsBold() || category.Contains("bold")) style |= System.Drawing.FontStyle.Bold;
        if (properties.IsItalic() || category.Contains("italic")) style |= System.Drawing.FontStyle.Italic;
        return style;
    }

    protected string GetExplicitFontName()
    {
        Collection2 collection;
        LayoutMetrics metrics = GetResultBuilder().eiqv() ?? (this.TryResolveStyle(out collection) ? this.BuildMetrics(collection) : null);
        TextRunProperties properties = GetContext().eblh(metrics?.GetFirstAvailable());
        // The title counts only if both metrics and properties exist and the title is not blank;
        // otherwise null signals "no explicit name".
        return metrics != null && properties != null && !string.IsNullOrWhiteSpace(properties.GetTitle()) ? properties.GetTitle() : null;
    }

    protected string GetDefaultFontName() => ResourceLookup.GetFallbackMessage(GetFormatter().dtki());

    protected System.Drawing.FontStyle GetDefaultFontStyle() => ResourceLookup.GetFontStyle(GetFormatter().dtki());

    /// <summary>
    /// Only reached from GetFontStyle when bbhw is not null; matching is case-insensitive through
    /// ToLower, so "Arial BOLD" gives Bold.
    /// </summary>
    protected System.Drawing.FontStyle GetFontStyleFromName()
    {
        System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
        string name = GetDocument().bbhw().ToLower();
        if (name.Contains("bold")) style |= System.Drawing.FontStyle.Bold;
        if (name.Contains("italic")) style |= System.Drawing.FontStyle.Italic;
        return style;
    }

    protected bool TryResolveStyle(out Collection2 style) => GetDocument().bbhw(out style);

    protected bool TryResolveCharacterStyle(out CharRangeTransformer transformer)
    {
        DocumentStream stream = GetDocument().bbib();
        if (stream != null)
        {
            // The stream is given bbhx before its content is handed to the reader, so this call
            // must stay ahead of the plf construction.
            stream.cvwq(GetDocument().bbhx());
            plf reader = new plf(stream.cvws(), GetResultBuilder().eiqx());
            transformer = reader.djpp();
            return true;
        }

        transformer = null;
        return false;
    }

    protected virtual IRatioMetric BuildParagraphFormat(LayoutMetrics metrics)
    {
        IFontMetrics fontMetrics = imageContext?.bjoc(GetDocument().bbhw(), 1.0f, GetResultBuilder().eiqs(), qtg.Normal);
        // The frame resolves origin, left margin and top margin in that order before being turned
        // into padding.
        return BuildLayout(metrics, fontMetrics).ResolveOrigin().ResolveLeftMargin().ResolveTopMargin().ToPadding();
    }

    protected virtual IScaleMetric BuildShading(LayoutMetrics metrics) => CreateRangeInfo(metrics).LoadRange().fbrj().LoadCurrentValue().CreateValueSource();

    protected virtual MarginedFrame BuildLayout(LayoutMetrics metrics, IFontMetrics fontMetrics) => new MarginedFrame(GetDocument().bbhy(), GetDocument().bbhx(), metrics, fontMetrics);

    protected virtual RangeValueControl CreateRangeInfo(LayoutMetrics metrics) => new RangeValueControl(GetDocument().bbhy(), GetDocument().bbhx(), metrics);

    private static cij TryCreateReader(DocumentStream stream)
    {
        try
        {
            // An InvalidOperationException while opening the stream's content is turned into a
            // null result instead of propagating.
            return new cij(new BinaryInput(stream.cvws().cdvs()));
        }
        catch (System.InvalidOperationException)
        {
            return null;
        }
    }

    private LayoutMetrics BuildMetrics(Collection2 collection)
    {
        gxh builder = new gxh(collection, GetDocument().bbhx());
        // Each builder step returns the builder for the next, and only the final call yields the
        // metrics.
        return builder.botc().botd().bote().botf().botg().both().boti().botj();
    }

    private LigatureNormalizer CreateNormalizer(ByteItem formula)
    {
        // Only ErrorMessage and Collection2 formulas are handled; any other type throws.
        switch (formula)
        {
            case ErrorMessage error:
                return wtn.ewex(error, GetResultBuilder().eiqx());
            case Collection2 collection:
                return wtn.ewex(collection, GetDocument().bbhx(), GetResultBuilder().eiqx(), dhxg());
            default:
                throw new System.InvalidOperationException("Unexpected formula type.");
        }
    }
}

internal sealed class ConversionHelper
{
    public ConversionHelper() { }

    public static long ToValue(long value) => value;

    public static ulong ToValue(ulong value) => value;

    public static float ToValue(float value) => value;

    public static double ToValue(double value) => value;

    /// <summary>
    /// Gives a logical (zero-filling) right shift: for a negative number the arithmetic shift is
    /// corrected by adding 2 &lt;&lt; ~bits, where ~bits is taken as 31 - bits for bits in 0..31.
    /// Example: number -8, bits 1 gives -4 + int.MinValue, which wraps to 2147483644, the same as
    /// shifting 0xFFFFFFF8 right by one. With bits 0 the added term is 0, so number is returned
    /// unchanged.
    /// </summary>
    public static int ShiftRight(int number, int bits)
    {
        return number < 0
            ? (number >> bits) + (2 << ~bits)
            : number >> bits;
    }

    /// <summary>
    /// The long shift count is truncated to int; the shift operator masks it anyway.
    /// </summary>
    public static int ShiftRight(int number, long bits)
    {
        return ShiftRight(number, (int)bits);
    }

    /// <summary>
    /// Same correction on 64 bits: ~bits acts as 63 - bits, so 2L &lt;&lt; ~bits equals 2 to the
    /// power of (64 - bits) after wraparound.
    /// </summary>
    public static long ShiftRight(long number, int bits)
    {
        return number < 0L
            ? (number >> bits) + (2L << ~bits)
            : number >> bits;
    }

    public static long ShiftRight(long number, long bits)
    {
        return ShiftRight(number, (int)bits);
    }

    // == Stream.Read(byte[], int, int) ======================

    public static int ReadBlock(System.IO.Stream stream, byte[] target, int start, int length)
    {
        if (target.Length == 0)
            return 0;

        // The scratch buffer matches the target's size and is filled at the same offset, so start
        // and length must fit inside target.
        byte[] tmp = new byte[target.Length];
        int count = stream.Read(tmp, start, length);

        if (count == 0)
            return -1;

        // Only the positions the read actually filled, start through start + count - 1, are copied
        // into target.
        for (int ndx = start; ndx < (start + count); ndx++)
            target[ndx] = tmp[ndx];

        return count;
    }

    public static int ReadTextBlock(System.IO.TextReader reader, byte[] target, int start, int length)
    {
        if (target.Length == 0)
            return 0;

        char[] tmp = new char[target.Length];
        int count = reader.Read(tmp, start, length);

        if (count == 0)
            return -1;

        // Each char is cast to a byte, keeping only its low eight bits, so 'é' (U+00E9) becomes
        // 0xE9 and characters above U+00FF lose their high byte.
        for (int i = start; i < (start + count); i++)
            target[i] = (byte)tmp[i];

        return count;
    }

    public static byte[] ToBytes(string text)
    {
        return System.Text.Encoding.UTF8.GetBytes(text);
    }

    public static char[] ToChars(byte[] bytes)
    {
        return System.Text.Encoding.UTF8.GetChars(bytes);
    }
}

internal sealed class EditableRangeNodeHandler : FieldHandlerBase
{
    /// <summary>
    /// Set by ProcessStartNode and later updated by ApplyColumnAttribute and ParseStartData, so a
    /// start node must be seen before these run.
    /// </summary>
    private ZenbeMex.EditableRangeStart rangeStart;
    private ZenbeMex.EditableRangeEnd rangeEnd;

    internal EditableRangeNodeHandler(RtfReaderState state) : base(state) { }

    internal override void ProcessStartNode(ValueBuffer value)
    {
        switch (bjog().ebmc())
        {
            case CompatMode.Id_EdGrpSt:
                // Start and end nodes are created for the current document and added through
                // bjoi().buts as soon as their element opens.
                rangeStart = new ZenbeMex.EditableRangeStart((ZenbeMex.DocumentBase)bjoh());
                bjoi().buts(rangeStart);
                break;
            case CompatMode.Id_EdGrpEnd:
                rangeEnd = new ZenbeMex.EditableRangeEnd((ZenbeMex.DocumentBase)bjoh());
                bjoi().buts(rangeEnd);
                break;
            default:
                base.ProcessStartNode(value);
                break;
        }
    }

    internal override void ProcessEndNode(ValueBuffer value)
    {
        switch (bjog().ebmc())
        {
            case CompatMode.Id_EdGrpSt:
                // Attributes of an editable-group start are applied only to the range start
                // created when the element opened.
                ApplyColumnAttribute(value);
                break;
            case CompatMode.Id_EdGrpEnd:
                // Do nothing.
                break;
            default:
                base.ProcessEndNode(value);
                break;
        }
    }

    private void ApplyColumnAttribute(ValueBuffer value)
    {
        string key = value.GetAsString();

        // Keys other than the two below are ignored.
        if (key == "ednFrstUnused")
        {
            rangeStart.ffan(value.ParseInt());
            return;
        }

        if (key == "ednColFirstUnused")
        {
            // The stored value is one less than the parsed one, e.g. 3 becomes 2.
            rangeStart.ffar(value.ParseInt() - 1);
            return;
        }
    }

    private void ParseStartData(string data)
    {
        // Exactly 16 characters are required; any other length, longer or shorter, throws.
        if (data.Length != 16)
            throw new System.ArgumentException("Content is too small. It must be 8 byte hex number in unicode.");

        // A recognised editor type name in the first four characters gives a value other than
        // int.MinValue and selects the branch below.
        int firstPart = EnumMappings.EditorTypeFromName(data.Substring(0, 4));
        HexStringReader parser = new HexStringReader(data);
        // One byte is read and decremented, three are skipped, and a 16-bit value becomes the
        // range id.
        int colFirst = parser.ReadByte() - 1;
        parser.ReadBytes(3);
        int id = parser.ReadInt16();

        if (firstPart != int.MinValue)
        {
            rangeStart.ffaj((ZenbeMex.EditorType)firstPart);
            rangeStart.ffaj(string.Empty);
        }
        else
        {
            rangeStart.ffaj(ZenbeMex.EditorType.Unspecified);
            // For an unrecognised type, the name is taken from the shared shading state at index
            // colFirst.
            rangeStart.ffaj(DocumentServices.GetShadingState()[colFirst]);
        }

        rangeStart.Id = id;
    }

    private void ParseEndData(string data)
    {
        if (data.Length != 16)
            throw new System.ArgumentException("Content is too small. It must be 8 byte hex number in unicode.");

        HexStringReader parser = new HexStringReader(data);
        // The first 32 bits are read and discarded; only the following 16-bit id is kept.
        parser.ReadInt32();

        int id = parser.ReadInt16();
        rangeEnd.Id = id;
    }

    internal override void ReadNodeValue(ValueBuffer value)
    {
        switch (bjog().ebmc())
        {
            case CompatMode.Id_AuthDate:
                // These values go into the same shading state that ParseStartData indexes by
                // colFirst.
                DocumentServices.GetShadingState().avku(value.GetText());
                break;
            case CompatMode.Id_EdGrpSt:
                ParseStartData(value.GetText());
                break;
            case CompatMode.Id_EdGrpEnd:
                ParseEndData(value.GetText());
                break;
            default:
                base.ReadNodeValue(value);
                break;
        }
    }

    internal override ChildHandler CreateNodeWrapper(ChildContext child)
    {
        // For these three element ids, this handler keeps processing the child itself instead of
        // creating a separate wrapper.
        if (child.ebmc() == CompatMode.Id_AuthDate
            || child.ebmc() == CompatMode.Id_EdGrpSt
            || child.ebmc() == CompatMode.Id_EdGrpEnd)
            return this; // skip
        return base.CreateNodeWrapper(child);
    }
}

internal sealed class DocumentReaderBuilder
{
    /// <summary>
    /// Each constructor sets only one of source and expression and leaves the other null.
    /// </summary>
    private readonly SourceRef source;
    private readonly ExpressionItem expression;
    private GeneralName mapping;
    private wwz filter;

    public DocumentReaderBuilder(SourceRef source)
    {
        this.source = source;
        expression = null;
    }

    public DocumentReaderBuilder(ExpressionItem expression)
    {
        source = null;
        this.expression = expression;
    }

    public DocumentReaderBuilder SetMapping(GeneralName mapping)
    {
        this.mapping = mapping;
        return this;
    }

    public DocumentReaderBuilder SetFilter(oxx layout, char[] chars)
    {
        // The filter is built with the expression, which is null when the builder was created from
        // a SourceRef.
        filter = enu.CreateLayout(layout, chars, expression);
        return this;
    }

    public kys Build(ISourceHolder holder)
    {
        // A mapping and a filter are mutually exclusive; setting both makes Build throw.
        if (mapping != null && filter != null)
            throw new System.InvalidOperationException("Cannot use SRM of both text and stream at the same time.");

        eal reader;
        DocumentHandleBase handle;
        // A source takes precedence and needs no eal reader; otherwise the mapping is used, and
        // only when it is null is the filter used.
        if (source != null)
        {
            reader = null;
            handle = source;
        }
        else if (mapping != null)
        {
            reader = new eal(mapping, expression);
            handle = reader;
        }
        else
        {
            reader = new eal(filter, expression);
            handle = reader;
        }

        // Categories are looked up from the holder and whichever handle was chosen above, and kys
        // receives the reader, which may be null.
        CategoryFilter categories = LookupHelpers.ToDescriptorFromIgo(holder, handle);
        return new kys(reader, (Binding)holder.GetState(), categories);
    }
}

/// <summary>
/// Keeps contiguous ranges sorted by start, ending at int.MaxValue, using epex as the range start
/// and epey as its end.
/// </summary>
internal sealed class ElementRangeList : IIndexedCollection, System.Collections.Generic.IEnumerable<vpb>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Collections.Generic.List<vpb> ranges = new System.Collections.Generic.List<vpb>();

    /// <summary>
    /// Starts with a single range covering every position from 0 to int.MaxValue.
    /// </summary>
    internal ElementRangeList() => Reset();

    public System.Collections.Generic.IEnumerator<vpb> GetEnumerator()
    {
        return ranges.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    internal void Reset()
    {
        ranges.Clear();
        AddWholeRange();
    }

    /// <summary>
    /// Scans from the last range backward to the one containing position and splits it so a new
    /// range begins there. Example: from [0, MaxValue], SplitAt(5) gives [0,4] and [5, MaxValue]; a
    /// later SplitAt(3) gives [0,2], [3,4] and [5, MaxValue]. A position that already starts a
    /// range changes nothing.
    /// </summary>
    internal void SplitAt(int position)
    {
        for (int index = ranges.Count - 1; index >= 0; index--)
        {
            vpb range = ranges[index];
            if (range.epex() == position) return;
            if (range.epex() < position)
            {
                vpb tail = new vpb(position, range.epey());
                range.epey(position - 1);
                ranges.Insert(index + 1, tail);
                return;
            }
        }
    }

    /// <summary>
    /// Returns the index of the range containing position, or -1. The scan stops early once a range
    /// starts beyond position, which relies on the sorted order. With [0,2], [3,4], [5, MaxValue],
    /// FindIndex(4) is 1; a negative position gives -1.
    /// </summary>
    internal int FindIndex(int position)
    {
        for (int index = 0; index < ranges.Count; index++)
        {
            if (ranges[index].epex() > position) return -1;
            if (ranges[index].epey() >= position) return index;
        }

        return -1;
    }

    private void AddWholeRange()
    {
        // Add element covering the whole string.
        vpb range = new vpb(0, int.MaxValue);
        ranges.Add(range);
    }

    /// <summary>
    /// Other .NET languages see this indexer under the name fkid.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("fkid")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public vpb this[int index] => ranges[index];

    [System.Runtime.CompilerServices.SpecialName]
    public int GetCount() => ranges.Count;
}
