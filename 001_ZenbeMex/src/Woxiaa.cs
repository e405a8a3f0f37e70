/// <summary>
/// Holds unrelated internal pieces of a document library, each driven from outside through its base
/// class or a static entry point. They cover a math layout frame that orders a limit box and an
/// argument box, and small value holders: an operand pair, a copied fixed-length key, a
/// theme-colour format and a binary-part wrapper. There is also a counting expression with an
/// optional per-item filter, a shaping adapter that splits, merges and spaces glyph clusters, and a
/// converter factory for nullable value types. The rest writes relationship and document-settings
/// XML in a fixed element order, each element wrapped between an efsg call with a name and one
/// without.
/// </summary>
internal sealed class LimitNode : LayoutFrame
{
    /// <summary>
    /// Receives every child whose math object type is Argument; it is one of the two boxes the
    /// frame itself owns.
    /// </summary>
    private readonly LayoutItem2 argumentBox;
    /// <summary>
    /// Receives every child whose math object type is Limit. Its children are resized in
    /// LayoutChildren before the base layout runs.
    /// </summary>
    private readonly LayoutItem2 limitBox;
    /// <summary>
    /// Chosen once in the constructor. It fixes both the order of the two boxes among the frame's
    /// children and the formula for fkey in LayoutChildren, so the two must stay consistent.
    /// </summary>
    private readonly bool isBottomFirst;
    internal LimitNode(MathContext node, ZenbeMex.Math.OfficeMath mathObj, bool bottomFirst) : base(node, mathObj)
    {
        isBottomFirst = bottomFirst;
        argumentBox = new LayoutItem2(node, mathObj);
        limitBox = new LayoutItem2(node, mathObj);
        // The order in which the boxes are added to the base frame is their order as children.
        // With bottomFirst the argument box comes first, otherwise the limit box does.
        if (bottomFirst)
        {
            base.AddChild(argumentBox);
            base.AddChild(limitBox);
        }
        else
        {
            base.AddChild(limitBox);
            base.AddChild(argumentBox);
        }
    }
    internal override void AddChild(LayoutItem2 child)
    {
        // Incoming children are routed by their math object type and never added to the frame
        // itself. Argument goes to argumentBox, Limit goes to limitBox, and any other type throws
        // ArgumentException.
        switch (child.dgyo().fgyi().agdw())
        {
            case ZenbeMex.Math.MathObjectType.Argument:
                AddArgument(child);
                break;
            case ZenbeMex.Math.MathObjectType.Limit:
                AddLimit(child);
                break;
            default:
                throw new System.ArgumentException(StringTable2.Lookup(-2076762020));
        }
    }
    internal override void LayoutChildren()
    {
        // Each child of the limit box is processed by dgxs() and then given this.dgxs(0.72f)
        // through dgxx. This runs before base.LayoutChildren so the base layout sees the adjusted
        // limit content.
        foreach (LayoutItem2 childBox in limitBox.dgyj())
        {
            childBox.dgxs();
            childBox.dgxx(this.dgxs(0.72f));
        }
        base.LayoutChildren();
        // fkey is set only after base layout, because it reads laid-out values of the boxes.
        // Bottom-first copies argumentBox.fkey; otherwise the limit box height is added, so a
        // limit height of 6 with an argument fkey of 10 gives 16.
        fkey = isBottomFirst ? argumentBox.fkey : limitBox.dgzr().Height + argumentBox.fkey;
    }
    /// <summary>
    /// Adds straight to the argument box with no type check, unlike AddChild.
    /// </summary>
    internal void AddArgument(LayoutItem2 childBox)
    {
        argumentBox.AddChild(childBox);
    }
    /// <summary>
    /// Adds straight to the limit box with no type check, unlike AddChild.
    /// </summary>
    internal void AddLimit(LayoutItem2 childBox)
    {
        limitBox.AddChild(childBox);
    }
}
/// <summary>
/// Pairs a ByteSource2 with a ResourceKey2, built from a two-element ArgumentList or from the two
/// values directly. ToPair turns it back into a ValueCollection2 in the same order.
/// </summary>
internal sealed class OperandPair2 : NodeBase2
{
    private readonly ByteSource2 byteSource;
    private readonly ResourceKey2 resourceKey;
    private OperandPair2(ArgumentList seq)
    {
        int num = seq.Count;
        // The count is checked before any element is converted. A list of 3 throws
        // ArgumentException with 3 appended to the message.
        if (num != 2)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + num, StringTable2.Lookup(-2077932499));
        }
        // Position decides the role: index 0 becomes the ByteSource2 through cqyu and index 1 the
        // ResourceKey2 through eocj.
        byteSource = ByteSource2.cqyu(seq[0]);
        resourceKey = ResourceKey2.eocj(seq[1]);
    }
    public OperandPair2(ByteSource2 first, ResourceKey2 second)
    {
        // Neither part may be null; each throws ArgumentNullException on its own.
        byteSource = first ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077932454));
        resourceKey = second ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077932457));
    }
    public static OperandPair2 FromObject(object obj)
    {
        // A null input yields null instead of an exception, so callers must check the result.
        if (obj == null)
        {
            return null;
        }
        // An existing pair is returned as the same instance. Any other object is converted to an
        // ArgumentList and must then pass the two-element check.
        OperandPair2 pair = obj as OperandPair2;
        if (pair != null)
        {
            return pair;
        }
        return new OperandPair2(ArgumentList.FromObject(obj));
    }
    /// <summary>
    /// FromPart and FromPartLoose differ only in the ArgumentList reader they use (FromStream
    /// versus ReadFromStream). Both end in the private constructor's count check.
    /// </summary>
    public static OperandPair2 FromPart(SourceStream stream, bool flag)
    {
        return new OperandPair2(ArgumentList.FromStream(stream, flag));
    }
    public static OperandPair2 FromPartLoose(SourceStream stream, bool flag)
    {
        return new OperandPair2(ArgumentList.ReadFromStream(stream, flag));
    }
    public ByteSource2 GetFirst()
    {
        return byteSource;
    }
    public ResourceKey2 GetSecond()
    {
        return resourceKey;
    }
    /// <summary>
    /// Writes byteSource first and resourceKey second, the same order the list constructor reads
    /// them.
    /// </summary>
    public override AsnObject ToPair()
    {
        return new ValueCollection2(byteSource, resourceKey);
    }
}
/// <summary>
/// A renderer that accepts every geometry kind. It allows only five raster colour codes, and only
/// when an element id is requested.
/// </summary>
internal sealed class CachedRenderer : ImageRenderer2
{
    public CachedRenderer(GeometryBounds layoutCore, System.Drawing.Size pageSize, IChainable doc) : base(layoutCore, pageSize, doc)
    {
    }
    public override bool ConfigureFormat(ColorCode idSpace, bool withElementId)
    {
        // SourceErase, SourceInvert, SourceAnd, MergePaint and SourcePaint return withElementId.
        // Every other code returns false, whatever withElementId is.
        switch (idSpace)
        {
            case ColorCode.SourceErase:
            case ColorCode.SourceInvert:
            case ColorCode.SourceAnd:
            case ColorCode.MergePaint:
            case ColorCode.SourcePaint:
                return withElementId;
            default:
                return false;
        }
    }
    public override bool ConfigureOptions(GeometryKind element)
    {
        return true;
    }
}
/// <summary>
/// Moves the content of a node range to the end of a field through a chain of node mergers. The
/// visitor flags depend on the field type. A paragraph holding the field end is split before the
/// move and joined again afterwards.
/// </summary>
internal sealed class CompositeFieldOperation : FieldUpdateBase
{
    /// <summary>
    /// May be null, in which case ApplyUpdate does nothing.
    /// </summary>
    private readonly NodeRange range;
    internal CompositeFieldOperation(ZenbeMex.Fields.Field field, NodeRange docBuilder) : base(field)
    {
        range = docBuilder;
    }
    protected override void ApplyUpdate()
    {
        if (range == null)
        {
            return;
        }
        // A range sitting at a boundary or lying inside a single run is left alone, and nothing is
        // moved.
        if (range.AtBoundary() || range.IsRangeWithinRun())
        {
            return;
        }
        // The flags start at None. Each FlagsHelper call takes the current flags and a condition
        // derived from the field type, and its result replaces the flags, so the three calls build
        // on each other.
        ImageFlag docBuilderVisitorFlags = ImageFlag.None;
        docBuilderVisitorFlags = FlagsHelper.EnableTwoWith(docBuilderVisitorFlags, !FieldTypes.IsQuoteOrShape(GetField().Type));
        docBuilderVisitorFlags = FlagsHelper.EnableOneWith(docBuilderVisitorFlags, !FieldTypes.IsIfField(GetField().Type));
        docBuilderVisitorFlags = FlagsHelper.EnableEightWith(docBuilderVisitorFlags, !FieldTypes.IsNotIfField(GetField().Type));
        // The mergers are given in this order: the range reader with the computed flags, a
        // ReplacementVisitor, then whatever the field's fewv() returns.
        cki chain1 = new cki(new INodeMerger[]
        {
            new FileBackedImageReader(range, docBuilderVisitorFlags),
            new ReplacementVisitor(),
            GetField().fewv()
        });
        // The split has to happen before NodeRelocator runs and the restore after it.
        // RestoreEndParagraph looks up the end's parent again and relies on the layout produced by
        // the split and the move.
        ZenbeMex.Paragraph endPara = SplitEndParagraph();
        NodeRelocator.dgio(range, GetField().End, chain1, null, false, (MoveOptions)23);
        RestoreEndParagraph(endPara);
    }
    private ZenbeMex.Paragraph SplitEndParagraph()
    {
        // Nothing is split when the field starts and ends in the same parent, or when the end's
        // parent is not a paragraph. Null is then returned and RestoreEndParagraph returns at
        // once.
        if (GetField().Start.ParentNode == GetField().End.ParentNode)
        {
            return null;
        }
        if (GetField().End.ParentNode.NodeType != ZenbeMex.NodeType.Paragraph)
        {
            return null;
        }
        ZenbeMex.Paragraph para2 = (ZenbeMex.Paragraph)GetField().End.ParentNode;
        // A Clone(false) copy of the end paragraph is given the content from the original's first
        // child onward through fcoa, then passed to fgzc on the original.
        ZenbeMex.Paragraph paraBeforeEnd = (ZenbeMex.Paragraph)para2.Clone(false);
        paraBeforeEnd.fcoa(para2.FirstChild, null, null);
        para2.fgzc(paraBeforeEnd);
        // The original paragraph, not the clone, is returned, so the restore step merges content
        // back into this object.
        return para2;
    }
    private void RestoreEndParagraph(ZenbeMex.Paragraph para)
    {
        if (para == null)
        {
            return;
        }
        // The end's parent is read again instead of reusing para, since the move may have placed
        // the end elsewhere. Its content, and the values from fhfa and fhfb, go into para before
        // that parent is removed.
        ZenbeMex.Paragraph endPara2 = (ZenbeMex.Paragraph)GetField().End.ParentNode;
        para.fcoa(endPara2.FirstChild, null, null);
        para.fheo(endPara2.fhfa());
        para.fheo(endPara2.fhfb());
        endPara2.Remove();
    }
}
/// <summary>
/// A placeholder block created with LayoutKind.Placeholder, no parent value and 0; Reset leaves it
/// unchanged.
/// </summary>
internal sealed class Placeholder : BlockBase
{
    public Placeholder() : base(LayoutKind.Placeholder, null, 0)
    {
    }
    internal override void Reset()
    {
    }
}
/// <summary>
/// Keeps a list of vhs items that starts empty.
/// </summary>
internal sealed class PendingItemList : ItemRecord
{
    private readonly System.Collections.Generic.List<vhs> items;
    internal PendingItemList()
    {
        items = new System.Collections.Generic.List<vhs>();
    }
    /// <summary>
    /// Returns the live list rather than a copy, so callers add and remove items directly.
    /// </summary>
    internal System.Collections.Generic.List<vhs> GetItems()
    {
        return items;
    }
}
/// <summary>
/// Pushes values looked up by content type from a string-keyed store into a float buffer: weights
/// and bias always, and a vector as well when the buffer is also an IFloatSeries.
/// </summary>
internal sealed class FontApplier3
{
    private readonly IStringFloatStore store;
    internal FontApplier3(IStringFloatStore floatStore)
    {
        store = floatStore;
    }
    internal void ApplyFont(IFloatBuffer result, string contentType)
    {
        // A null content type is replaced by the buffer's own bkdj(), so both lookups below use
        // the same key.
        if (contentType == null)
        {
            contentType = result.bkdj();
        }
        result.SetWeightsAndBias(store.apss(contentType));
        IFloatSeries resultWithExt;
        // Only buffers that also implement IFloatSeries receive the apst vector. Other buffers get
        // just the apss values.
        if ((resultWithExt = result as IFloatSeries) != null)
        {
            resultWithExt.SetVector(store.apst(contentType));
        }
    }
}
/// <summary>
/// Holds a key whose length must match the encoding's block height. The array is copied on the way
/// in and on every read, so no caller can change the stored bytes.
/// </summary>
internal sealed class FixedLengthKey : KeyedBlob
{
    private readonly byte[] key;
    /// <summary>
    /// Rejects a null encoding or a null descriptor. It also rejects any descriptor whose length
    /// differs from enc.GetBlockHeight(): with a block height of 16, a 15-byte array throws
    /// ArgumentException.
    /// </summary>
    [System.Obsolete("Use 'FromEncoding' instead")]
    public FixedLengthKey(PixelFormat3 enc, byte[] descr) : base(false, enc)
    {
        if (enc == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077811552));
        }
        if (descr == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077811491));
        }
        if (descr.Length != enc.GetBlockHeight())
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077779549), StringTable2.Lookup(-2077811510));
        }
        key = (byte[])descr.Clone();
    }
    /// <summary>
    /// Runs the same checks as the constructor, since it only forwards to it.
    /// </summary>
    public static FixedLengthKey Create(PixelFormat3 enc, byte[] descr)
    {
        return new FixedLengthKey(enc, descr);
    }
    /// <summary>
    /// Each call returns a fresh copy, so changes to the returned array are not seen here.
    /// </summary>
    public override byte[] GetBytes()
    {
        return (byte[])key.Clone();
    }
    public byte[] GetKey2()
    {
        return GetBytes();
    }
    /// <summary>
    /// The key cannot be replaced after construction; this throws NotSupportedException for any
    /// input.
    /// </summary>
    public void SetKey(byte[] data)
    {
        throw new System.NotSupportedException();
    }
}
/// <summary>
/// A colour format that stores a theme colour and resolves it to a concrete colour value against a
/// theme resolver.
/// </summary>
internal sealed class TextSpan2 : ColorConverter4
{
    /// <summary>
    /// Stays at its default when the parameterless constructor is used, until SetThemeColor is
    /// called.
    /// </summary>
    private ZenbeMex.Themes.ThemeColor color;
    internal TextSpan2()
    {
    }
    internal TextSpan2(ZenbeMex.Themes.ThemeColor themeColor)
    {
        color = themeColor;
    }
    protected override ColorValue2 ComputeValue(IThemeResolver theme)
    {
        if (theme == null)
        {
            // With no theme to resolve against, the color falls back to ColorValue2.Auto.
            return ColorValue2.Auto;
        }
        // The theme first maps the stored theme colour, and fbvb then resolves that result with
        // the same theme and a null second argument.
        return theme.ResolveColor(GetThemeColor()).fbvb(theme, null);
    }
    public override ColorConverter4 CloneFormat()
    {
        // The clone takes the same theme colour, and fbvd applies this instance's remaining state
        // to it before it is returned.
        TextSpan2 clone = new TextSpan2(GetThemeColor());
        fbvd(clone);
        return clone;
    }
    public override bool Equals(object obj)
    {
        // The cast below relies on base.Equals having already returned false for anything that is
        // not a TextSpan2.
        if (!base.Equals(obj))
        {
            return false;
        }
        return object.Equals(((TextSpan2)obj).GetThemeColor(), GetThemeColor());
    }
    public override int GetHashCode()
    {
        // Combines the base hash with the theme colour's hash by XOR, matching Equals, which
        // compares both parts.
        return base.GetHashCode() ^ GetThemeColor().GetHashCode();
    }
    internal LinkNode ResolveColor(IThemeResolver theme)
    {
        // Wraps the resolved value in a LinkNode through abmr and applies fbvd to it, the same
        // step CloneFormat uses for its copy.
        LinkNode result = LinkNode.abmr(ComputeValue(theme));
        fbvd(result);
        return result;
    }
    public override az GetKind()
    {
        return az.ColorTheme;
    }
    internal ZenbeMex.Themes.ThemeColor GetThemeColor()
    {
        return color;
    }
    internal void SetThemeColor(ZenbeMex.Themes.ThemeColor value)
    {
        color = value;
    }
}
/// <summary>
/// A format token of type Name that carries the name text given at construction.
/// </summary>
internal sealed class TextValue : FormatState
{
    private readonly string text;
    internal TextValue(string name) : base(TokenType.Name)
    {
        text = name;
    }
    internal string GetText()
    {
        return text;
    }
}
/// <summary>
/// Wraps a ContentKey and exposes its primary and secondary parts; a raw byte array is first turned
/// into a key with ContentKey.FromObject.
/// </summary>
internal sealed class BinaryPartWrapper
{
    private readonly ContentKey key;
    public BinaryPartWrapper(ContentKey data)
    {
        key = data;
    }
    /// <summary>
    /// The byte array is converted before chaining, so both constructors end up storing a
    /// ContentKey.
    /// </summary>
    public BinaryPartWrapper(byte[] data) : this(CreateKey(data))
    {
    }
    private static ContentKey CreateKey(byte[] data)
    {
        return ContentKey.FromObject(data);
    }
    public tzt GetPrimary()
    {
        return key.GetPrimary();
    }
    public qlm GetSecondary()
    {
        return key.GetSecondary();
    }
    /// <summary>
    /// Tests key.GetExtra() for null, not the value returned by GetSecondary.
    /// </summary>
    public bool HasSecondary()
    {
        return key.GetExtra() != null;
    }
    public ContentKey GetSource()
    {
        return key;
    }
}
/// <summary>
/// Counts the items produced by evaluating an expression, optionally keeping only those for which a
/// filter header evaluates to true. Reports its type as int, with no default value and not
/// nullable.
/// </summary>
internal sealed class CountingEnumerable : ITypedValue, ITypeInfo
{
    /// <summary>
    /// Must evaluate to an IEnumerable, because GetValue casts its result directly.
    /// </summary>
    private readonly IDataNode expression;
    /// <summary>
    /// Null when there is no filter. Otherwise its first entry receives each item and its header
    /// gives the keep-or-skip decision.
    /// </summary>
    private readonly PackageIndex filterIndex;
    private CountingEnumerable(IDataNode expr, PackageIndex filter)
    {
        expression = expr;
        filterIndex = filter;
    }
    /// <summary>
    /// Creates the counter with no filter.
    /// </summary>
    internal static ITypedValue Create(IDataNode expr)
    {
        return CreateWithFilter(expr, null);
    }
    internal static ITypedValue CreateWithFilter(IDataNode expr, IDataNode filter)
    {
        PackageIndex filterBody = null;
        if (filter != null)
        {
            // A filter that SortKeyResolver cannot turn into a PackageIndex makes this return null
            // instead of a counter, so callers must handle null.
            filterBody = SortKeyResolver.FindSortable(filter);
            if (filterBody == null)
            {
                return null;
            }
        }
        return new CountingEnumerable(expr, filterBody);
    }
    object ITypedValue.GetValue()
    {
        System.Collections.IEnumerable evaluated = (System.Collections.IEnumerable)expression.aezr();
        System.Collections.ICollection evaluatedCollection;
        // With no filter, an ICollection result returns its Count without being enumerated. A
        // filter always forces the loop below.
        if (filterIndex == null)
        {
            evaluatedCollection = evaluated as System.Collections.ICollection;
            if (evaluatedCollection != null)
            {
                return evaluatedCollection.Count;
            }
        }
        int count = 0;
        foreach (object item in evaluated)
        {
            if (filterIndex != null)
            {
                // The item is placed into the filter's first entry before the header is evaluated,
                // so the header sees the current item. For items a, b and c where only a and c
                // pass, the count is 2.
                filterIndex.GetEntries()[0].dykz(item);
                if (!(bool)filterIndex.GetHeader().aezr())
                {
                    continue;
                }
            }
            count++;
        }
        if (filterIndex != null)
        {
            // After the loop, dykz() is called with no argument on the first entry, clearing the
            // per-item binding once counting ends.
            filterIndex.GetEntries()[0].dykz();
        }
        return count;
    }
    /// <summary>
    /// Reports false in every case.
    /// </summary>
    bool ITypedValue.HasValue()
    {
        return false;
    }
    /// <summary>
    /// Both type queries report int, matching the boxed count GetValue returns.
    /// </summary>
    System.Type ITypeInfo.GetType()
    {
        return typeof(int);
    }
    System.Type ITypeInfo.GetBaseType()
    {
        return typeof(int);
    }
    object ITypeInfo.GetDefault()
    {
        return null;
    }
    object ITypeInfo.GetBoxed()
    {
        return null;
    }
    bool ITypeInfo.IsNullable()
    {
        return false;
    }
}
/// <summary>
/// A text shaper that forwards cluster work to a ShaperAdapter built from the given factory. It
/// keeps each frame's text or indent in step with its clusters after splits and merges.
/// </summary>
internal sealed class LayoutOptions7 : TextShaper
{
    private readonly ShaperAdapter adapter;
    internal LayoutOptions7(ZenbeMex.Shaping.ITextShaperFactory f)
    {
        adapter = new ShaperAdapter(f);
    }
    /// <summary>
    /// Each count method validates the frame first. A null frame throws ArgumentNullException, and
    /// a frame without HasLineAlignment throws InvalidOperationException.
    /// </summary>
    internal override int CountSpans(TextRun4 frame1)
    {
        ValidateFrame(frame1);
        return adapter.enax(frame1);
    }
    internal override int CountRuns(LayoutEntity frame1)
    {
        ValidateFrame(frame1);
        return adapter.enaw(frame1);
    }
    internal override int CountSpansInRange(TextRun4 frame1, int cluserStart, int leftCluster)
    {
        ValidateFrame(frame1);
        // A frame with no clusters returns 0 without calling the adapter for the range count.
        if (HasNoClusters(frame1))
        {
            return 0;
        }
        return adapter.enaw(frame1, cluserStart, leftCluster);
    }
    internal override int CountRunsInRange(LayoutEntity frame1, int cluserStart)
    {
        ValidateFrame(frame1);
        if (HasNoClusters(frame1))
        {
            return 0;
        }
        return adapter.enaw(frame1, cluserStart);
    }
    internal override void MergeInto(BookmarkCheck splitFrame, BookmarkCheck restFrame, int leftCluster)
    {
        adapter.enaw(splitFrame, restFrame, leftCluster);
        // CharCount is read after the adapter split, and the indent becomes CharCount minus
        // leftCluster. A count of 10 with leftCluster 4 sets 6.
        splitFrame.SetIndent(splitFrame.CharCount - leftCluster);
    }
    internal override void MergeSpans(TextRun4 splitFrame, TextRun4 restFrame, int leftCluster)
    {
        adapter.enaw(splitFrame, restFrame, leftCluster);
        // After the split, each frame's text is rebuilt from its own clusters, so text and
        // clusters agree on both sides.
        ZenbeMex.Shaping.Cluster[] splitClusters = adapter.enay(splitFrame);
        splitFrame.SetText(ZenbeMex.Shaping.Cluster.GetString(splitClusters));
        ZenbeMex.Shaping.Cluster[] restClusters = adapter.enay(restFrame);
        restFrame.SetText(ZenbeMex.Shaping.Cluster.GetString(restClusters));
    }
    internal override void CopySpans(TextRun4 frameWithClusters, TextRun4 nextFrame)
    {
        adapter.enaw(frameWithClusters, nextFrame);
        // The frame that absorbed the next frame's clusters also takes its text appended.
        frameWithClusters.SetText(frameWithClusters.Text + nextFrame.Text);
    }
    internal override void Merge(BookmarkCheck frameWithClusters, BookmarkCheck nextFrame)
    {
        adapter.enaw(frameWithClusters, nextFrame);
        // The indent becomes the sum of both char counts, so 5 and 3 give 8.
        frameWithClusters.SetIndent(frameWithClusters.CharCount + nextFrame.CharCount);
    }
    internal override void Prepare(LayoutEntity frame1)
    {
    }
    internal override void Finish(LayoutEntity frame1)
    {
        // Prepare does nothing; only Finish passes the frame to the adapter.
        adapter.enaz(frame1);
    }
    internal override char GetCharAt(LayoutEntity frame1, int index)
    {
        ZenbeMex.Shaping.Cluster[] clusters = adapter.enay(frame1);
        // A frame with no clusters yields '\0'. Otherwise the first code point of the cluster at
        // index is converted to a string and its first char returned; for a code point above
        // U+FFFF that is the first UTF-16 unit of the pair.
        if (clusters.Length == 0)
        {
            return '\0';
        }
        return UnicodeHelper2.CodePointToString(clusters[index].Codepoints[0])[0];
    }
    internal override ZenbeMex.Shaping.Cluster[] GetClusters(LayoutEntity frame1)
    {
        return adapter.enay(frame1);
    }
    internal override void ClearClusters(LayoutEntity splitFrame)
    {
        // Does not remove anything itself; it only applies the frame's extra spacing to the
        // existing clusters.
        ApplyExtraSpacing(splitFrame);
    }
    private static void ValidateFrame(LayoutEntity frame1)
    {
        if (frame1 == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076968696));
        }
        if (!frame1.HasLineAlignment)
        {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076968699));
        }
    }
    private void ApplyExtraSpacing(LayoutEntity frame)
    {
        // Zero extra spacing leaves the clusters untouched.
        int frameWidth = frame.GetExtraSpacing();
        if (frameWidth == 0)
        {
            return;
        }
        ZenbeMex.Shaping.Cluster[] clusters = adapter.enay(frame);
        int clusterIndex;
        float originalFontSize = frame.Document().dsbg().cfvw();
        int originalAdvancement = frame.Document().dsbg().cfvr().adcc();
        // The spacing is converted by UnitConverter.dpqx and scaled by the document's advancement
        // over its font size, then truncated to short. A converted 2 with advancement 2048 and
        // size 16 gives 256.
        short frontSize = (short)(UnitConverter.dpqx(frameWidth) * originalAdvancement / originalFontSize);
        foreach (ZenbeMex.Shaping.Cluster cluster in clusters)
        {
            // Only the last glyph of each cluster is replaced, with an AdjustedGlyph carrying the
            // computed value.
            clusterIndex = cluster.Glyphs.Length - 1;
            AdjustedGlyph defaultGlyph = new AdjustedGlyph(cluster.Glyphs[clusterIndex], frontSize);
            cluster.Glyphs[clusterIndex] = defaultGlyph;
        }
    }
    private bool HasNoClusters(LayoutEntity frame1)
    {
        return adapter.enay(frame1).Length == 0;
    }
}
/// <summary>
/// Supplies converters for nullable value types. It reuses the element type's converter where no
/// wrapping is applied, and otherwise wraps it in a NullableFormatter built by reflection.
/// </summary>
[RequiresRuntimeCode("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
internal sealed class NullableJsonConverterFactory : JsonConverterFactoryBase
{
    public NullableJsonConverterFactory()
    {
    }
    public override bool CanConvert(System.Type typeToConvert)
    {
        // The decision is left entirely to TypeHelper.bqvv.
        return TypeHelper.bqvv(typeToConvert);
    }
    public override JsonConverter CreateConverter(System.Type typeToConvert, SerializationContext options)
    {
        // The first generic argument is the element type, so Nullable<int> gives int, and the
        // options supply that type's converter through carw.
        System.Type type = typeToConvert.GetGenericArguments()[0];
        JsonConverter elementConverter = options.carw(type);
        // When the element type is a value type but the converter's acya() type is not, the
        // element converter is returned as is, without wrapping.
        if (!elementConverter.acya().IsValueType && type.IsValueType)
        {
            return elementConverter;
        }
        return CreateNullableConverter(type, elementConverter);
    }
    public static JsonConverter CreateNullableConverter(System.Type elementType, JsonConverter elementConverter)
    {
        // Uses the public instance constructor of the closed formatter type, passing the element
        // converter as its single argument.
        return (JsonConverter)System.Activator.CreateInstance(GetNullableConverterType(elementType), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public, null, new object[]
        {
            elementConverter
        }, null);
    }
    /// <summary>
    /// Closes NullableFormatter&lt;&gt; over the element type, so int gives
    /// NullableFormatter&lt;int&gt;. The return attribute names PublicConstructors, which
    /// CreateNullableConverter needs when it instantiates the type.
    /// </summary>
    [PlatformWarning("ReflectionAnalysis", "IL2071:UnrecognizedReflectionPattern", fjuk = "'NullableConverter<T> where T : struct' implies 'T : new()', so the trimmer is warning calling MakeGenericType here because valueTypeToConvert's constructors are not annotated. But NullableConverter doesn't call new T(), so this is safe.")]
    [return: osn(Ordinal2.PublicConstructors)]
    private static System.Type GetNullableConverterType(System.Type valueTypeToConvert)
    {
        return typeof(NullableFormatter<>).MakeGenericType(new System.Type[]
        {
            valueTypeToConvert
        });
    }
}
internal static class ShadingWriter3
{
    internal static void WriteRelationshipElement(string elementName, string imageId, string pictureTransform, string anchorHierarchy, LookupTable2<Extension> crop, IDocumentContext2 context)
    {
        // A null image id writes nothing at all, not even the element.
        if (imageId == null)
        {
            return;
        }
        // Whether the resolver reports Word compatibility picks the namespace variant for both
        // namespace attributes below.
        bool wordDocument = context.GetResolver() == CompatMode.Word;
        ElementWriter3 xw = context.GetLoader();
        xw.efsg(elementName);
        xw.cmvb(StringTable2.Lookup(-2076319668), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLMain, wordDocument));
        // The id is unescaped and escaped again before its length is measured. A result longer
        // than 2235 characters clears the id, so an empty value is written.
        if (UriPathHelper.EscapeIfNeeded(UriPathHelper.UnescapeHex(imageId)).Length > 2235)
        {
            imageId = string.Empty;
        }
        // Only a valid id is normalized by the context; an invalid one is written as an empty
        // string.
        string imageData = StringHelper.IsValid(imageId) ? context.Normalize(imageId) : string.Empty;
        xw.efsh(StringTable2.Lookup(-2076318540), imageData);
        xw.cmvb(StringTable2.Lookup(-2076318448), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.Relationships, wordDocument));
        xw.cmvb(StringTable2.Lookup(-2076314399), pictureTransform);
        xw.cmvb(StringTable2.Lookup(-2076313838), anchorHierarchy);
        // Crop entries are written before the closing efsg call, so they land inside this element.
        ChartPartWriter.WriteEntries(crop, context);
        xw.efsg();
    }
}
/// <summary>
/// A rectangle stored as four shorts. Coordinates are scaled to floats only when read, and equality
/// compares the raw shorts exactly.
/// </summary>
internal struct FixedPointRectangle : System.IEquatable<FixedPointRectangle>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private short minX;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private short minY;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private short maxX;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private short maxY;
    internal FixedPointRectangle(short left, short top, short right, short bottom)
    {
        minX = left;
        minY = top;
        maxX = right;
        maxY = bottom;
    }
    public Vector2 GetMinPoint()
    {
        // Each short is multiplied by 3.051851E-05, so 16384 becomes about 0.5.
        return new Vector2(minX * 3.051851E-05f, minY * 3.051851E-05f);
    }
    public Vector2 GetMaxPoint()
    {
        return new Vector2(maxX * 3.051851E-05f, maxY * 3.051851E-05f);
    }
    public static bool operator ==(FixedPointRectangle a1, FixedPointRectangle a2)
    {
        return a1.Equals(a2);
    }
    public static bool operator !=(FixedPointRectangle a1, FixedPointRectangle a2)
    {
        return !a1.Equals(a2);
    }
    public override string ToString()
    {
        // Formats the scaled points, so two rectangles can print alike yet differ in their raw
        // shorts.
        return string.Format(StringTable2.Lookup(-2076563734), GetMinPoint().X, GetMinPoint().Y, GetMaxPoint().X, GetMaxPoint().Y);
    }
    public override int GetHashCode()
    {
        // XOR ignores which field a value came from, so (1,2,3,4) and (2,1,4,3) get the same hash.
        return minX.GetHashCode() ^ minY.GetHashCode() ^ maxX.GetHashCode() ^ maxY.GetHashCode();
    }
    public override bool Equals(object obj)
    {
        // Null or any other type gives false before unboxing is attempted.
        return obj is FixedPointRectangle && Equals((FixedPointRectangle)obj);
    }
    public bool Equals(FixedPointRectangle a)
    {
        return minX == a.minX && minY == a.minY && maxX == a.maxX && maxY == a.maxY;
    }
}
/// <summary>
/// Writes a document's settings as one WordML element. View, proofing, protection, hyphenation,
/// compatibility and variable settings are emitted in a fixed order, and several entries are
/// written only when their value differs from a set number or when a style or mode applies.
/// </summary>
internal static class SettingsXmlWriter2
{
    internal static void WriteDocumentSettings(WordMlWriter factory)
    {
        // The factory's source document supplies the view options and styles. Its fcyf() state
        // supplies most other settings.
        ZenbeMex.Document document = (ZenbeMex.Document)factory.GetSourceDocument();
        DocumentSettingsState view = document.fcyf();
        ElementWriter3 xw = factory.GetLoader();
        xw.efsg(StringTable2.Lookup(-2076659835));
        xw.cmuy(StringTable2.Lookup(-2076411359), SettingsConverter.FormatViewType(document.ViewOptions.ViewType));
        WriteZoom(document.ViewOptions, xw);
        xw.cmva(StringTable2.Lookup(-2076411366), view.UseLegacyPunctuation);
        xw.cmva(StringTable2.Lookup(-2076411385), view.UseLegacyNumbering);
        xw.cmva(StringTable2.Lookup(-2076411300), view.byak);
        xw.cmva(StringTable2.Lookup(-2076659785), document.ViewOptions.DoNotDisplayPageBoundaries);
        xw.cmva(StringTable2.Lookup(-2076411203), document.ViewOptions.DisplayBackgroundShape);
        xw.cmva(StringTable2.Lookup(-2076410608), view.byan);
        xw.cmva(StringTable2.Lookup(-2076417664), view.EmbedTrueTypeFonts);
        xw.cmva(StringTable2.Lookup(-2076417580), view.SaveSubsetFonts);
        xw.cmva(StringTable2.Lookup(-2076410567), view.byar);
        // The MultiplePagesType value is compared several times. Each comparison writes one flag,
        // so MirrorMargins makes only this flag true among those derived from it.
        xw.cmva(StringTable2.Lookup(-2076410589), view.MultiplePagesType == ZenbeMex.Settings.MultiplePagesType.MirrorMargins);
        xw.cmva(StringTable2.Lookup(-2076410539), view.byas);
        xw.cmva(StringTable2.Lookup(-2076659755), view.byat);
        xw.cmva(StringTable2.Lookup(-2076659733), view.ForceRtlUserDefined);
        xw.cmva(StringTable2.Lookup(-2076410454), view.MultiplePagesEnabled);
        WriteProofState(view, xw);
        xw.cmva(StringTable2.Lookup(-2076410402), document.ViewOptions.FormsDesign);
        xw.cmuz(StringTable2.Lookup(-2076410430), view.DefaultTableStyle);
        xw.cmuy(StringTable2.Lookup(-2076410844), SettingsConverter.FormatStoredMode(view.bybi));
        // The value is written only when bzlh() differs from 20516; otherwise the element is left
        // out.
        if (view.bybd.bzlh() != 20516)
        {
            xw.cmuy(StringTable2.Lookup(-2076410850), NumberFormatter3.dxhg(view.bybd.bzlh()));
        }
        MailMergeSettingsWriter mailMergeWriter = new MailMergeSettingsWriter();
        // The mail-merge writer writes through the factory, so its output falls between the
        // stored-mode entries and MirrorMargins.
        mailMergeWriter.Write(view.MailMergeOptions, factory);
        xw.cmva(StringTable2.Lookup(-2076410710), view.MirrorMargins);
        WriteProtection(view.WritingStyleData, xw);
        xw.cmuy(StringTable2.Lookup(-2076410019), view.bybs);
        int styleIdentifier = view.CharacterSpacingControl;
        // A character-spacing style is written only when it is non-zero and the style is found by
        // fipv; its name comes from the image registry's awga.
        if (styleIdentifier != 0 && document.Styles.fipv(styleIdentifier, false) != null)
        {
            xw.cmuy(StringTable2.Lookup(-2076410042), factory.GetImageRegistry().awga(styleIdentifier));
        }
        styleIdentifier = view.byby;
        // Same rule for byby, except the skipped value is 12287 instead of 0.
        if (styleIdentifier != 12287 && document.Styles.fipv(styleIdentifier, false) != null)
        {
            xw.cmuy(StringTable2.Lookup(-2076410004), factory.GetImageRegistry().awga(styleIdentifier));
        }
        ZenbeMex.Settings.HyphenationOptions hyphenation = view.bybt;
        xw.cmva(StringTable2.Lookup(-2076409952), hyphenation.AutoHyphenation);
        xw.cmuz(StringTable2.Lookup(-2076409912), hyphenation.ConsecutiveHyphenLimit);
        xw.cmuy(StringTable2.Lookup(-2076409879), hyphenation.HyphenationZone, 360);
        // The flag written is the inverse of HyphenateCaps, so true in the options writes false.
        xw.cmva(StringTable2.Lookup(-2076410351), !hyphenation.HyphenateCaps);
        xw.cmva(StringTable2.Lookup(-2076410335), view.SplitPageBreakAndParagraphMark);
        xw.cmuy(StringTable2.Lookup(-2076410189), view.DefaultLeftIndent, 180);
        xw.cmuy(StringTable2.Lookup(-2076410154), view.bycc, 180);
        xw.cmuy(StringTable2.Lookup(-2076410133), view.bycd, 1);
        xw.cmuy(StringTable2.Lookup(-2076413695), view.byce, 1);
        // The inverse of AutoHyphenate is written, and the two page entries follow only when
        // AutoHyphenate is false.
        xw.cmva(StringTable2.Lookup(-2076660215), !view.AutoHyphenate);
        if (!view.AutoHyphenate)
        {
            xw.cmuy(StringTable2.Lookup(-2076413579), view.PageWidthTwips, 1800);
            xw.cmuy(StringTable2.Lookup(-2076413559), view.bych, 1440);
        }
        xw.cmva(StringTable2.Lookup(-2076413521), view.byci);
        xw.cmva(StringTable2.Lookup(-2076660190), view.UseWordPerfectStyles);
        xw.cmuy(StringTable2.Lookup(-2076413449), SettingsConverter.FormatJustificationMode(view.byck));
        xw.cmva(StringTable2.Lookup(-2076413929), view.MultiplePagesType == ZenbeMex.Settings.MultiplePagesType.TwoPagesPerSheet);
        xw.cmva(StringTable2.Lookup(-2076413895), view.bycl);
        // The attribute properties are written with the secondary name that IdentifierLookup
        // returns for the stylesheet value cast to int.
        DocumentPropertiesExporter.WriteAttributeProperties(view, xw, IdentifierLookup.GetSecondaryName((int)view.StyleSheetData));
        StyleWriter.WriteShapes(xw, factory.GetSaveOptions(), true);
        factory.WriteNotes((PropertyMap)view.ShapeOptions, true);
        xw.cmva(StringTable2.Lookup(-2076660145), !view.byap);
        xw.cmva(StringTable2.Lookup(-2076410306), view.bybu);
        xw.arat(StringTable2.Lookup(-2076660119), view.byda);
        xw.cmva(StringTable2.Lookup(-2076660085), view.UseAutoSpaceForHan);
        xw.cmva(StringTable2.Lookup(-2076413821), view.byde);
        xw.cmva(StringTable2.Lookup(-2076413163), view.SuppressSpaceBeforeAfter);
        if (StringHelper.IsValid(view.DefaultLanguageName))
        {
            xw.efsg(StringTable2.Lookup(-2076660036));
            xw.efsh(StringTable2.Lookup(-2076660060), view.DefaultLanguageName);
            xw.efsg();
        }
        xw.cmva(StringTable2.Lookup(-2076436353), view.ExpandLayoutLines);
        xw.cmva(StringTable2.Lookup(-2076436380), view.bycs);
        xw.cmva(StringTable2.Lookup(-2076436342), view.byct);
        xw.cmva(StringTable2.Lookup(-2076436295), view.bycu);
        xw.cmva(StringTable2.Lookup(-2076660009), view.ShowFieldShading);
        xw.cmva(StringTable2.Lookup(-2076436276), view.ShowLineNumbers);
        xw.cmva(StringTable2.Lookup(-2076436242), view.ShowBookmarks);
        // Written only when bycy differs from 96.
        if (view.bycy != 96)
        {
            xw.cmuy(StringTable2.Lookup(-2076435704), view.bycy);
        }
        // Written only when the level is not Screen800x600.
        if (view.CompatibilityLevel != NumberingKind.Screen800x600)
        {
            xw.cmuy(StringTable2.Lookup(-2076435662), WordEnumMappings.FormatNumberingKind(view.CompatibilityLevel));
        }
        xw.cmva(StringTable2.Lookup(-2076413105), view.PrintColorsAsBlack);
        xw.cmva(StringTable2.Lookup(-2076413784), view.WidowControlDefault);
        xw.cmva(StringTable2.Lookup(-2076410650), view.WritingStyleData.csfs());
        bool bookFoldPrint = view.MultiplePagesType == ZenbeMex.Settings.MultiplePagesType.BookFoldPrinting;
        bool bookFoldRvPrint = view.MultiplePagesType == ZenbeMex.Settings.MultiplePagesType.BookFoldPrintingReverse;
        xw.cmva(StringTable2.Lookup(-2076410261), bookFoldPrint);
        xw.cmva(StringTable2.Lookup(-2076410289), bookFoldRvPrint);
        // byca is written only when one of the two book-fold modes is set.
        if (bookFoldPrint | bookFoldRvPrint)
        {
            xw.cmuy(StringTable2.Lookup(-2076410222), view.byca);
        }
        xw.cmva(StringTable2.Lookup(-2076659991), view.SuppressBlankLines);
        xw.cmva(StringTable2.Lookup(-2076410391), view.byba);
        xw.cmva(StringTable2.Lookup(-2076411138), view.byam);
        xw.cmva(StringTable2.Lookup(-2076411170), view.byal);
        WriteCompatibility(view.CompatibilityOptions, xw);
        // The package section is written only when the registry's awgb().fidv() returns true.
        if (factory.GetImageRegistry().awgb().fidv())
        {
            PackageWriter.akgc(view, xw, ZenbeMex.SaveFormat.WordML);
        }
        WriteVariables(document.Variables, xw);
        xw.efsg();
    }
    private static void WriteZoom(ZenbeMex.Settings.ViewOptions viewOptions, ElementWriter3 xw)
    {
        xw.efsg(StringTable2.Lookup(-2076412761));
        // The zoom type attribute is left out for ZoomType.None. The percent is written in every
        // case.
        if (viewOptions.ZoomType != ZenbeMex.Settings.ZoomType.None)
        {
            xw.cmvb(StringTable2.Lookup(-2076420148), SettingsConverter.FormatZoomType(viewOptions.ZoomType));
        }
        xw.cmva(StringTable2.Lookup(-2076412718), viewOptions.ZoomPercent);
        xw.efsg();
    }
    private static void WriteProofState(DocumentSettingsState info, ElementWriter3 xw)
    {
        // Writes one entry with two attributes, taken from TabStops and byay, each formatted as a
        // toggle.
        xw.cmuy(StringTable2.Lookup(-2076412734), StringTable2.Lookup(-2076412681), SettingsConverter.FormatToggle(info.TabStops), StringTable2.Lookup(-2076412698), SettingsConverter.FormatToggle(info.byay));
    }
    private static void WriteProtection(ProtectionSettings protectionType, ElementWriter3 xw)
    {
        // Nothing is written for NoProtection.
        if (protectionType.csfn() == ZenbeMex.ProtectionType.NoProtection)
        {
            return;
        }
        xw.efsg(StringTable2.Lookup(-2076412138));
        xw.cmvb(StringTable2.Lookup(-2076412109), SettingsConverter.FormatProtectionType(protectionType.csfn()));
        xw.arav(StringTable2.Lookup(-2076410766), protectionType.csfq());
        xw.arav(StringTable2.Lookup(-2076412114), protectionType.csfo());
        // The integer setting is converted to text before it is written as an attribute.
        xw.cmvb(StringTable2.Lookup(-2076663544), ValueConverter8.IntToString(protectionType.csft()));
        xw.efsg();
    }
    private static void WriteCompatibility(ZenbeMex.Settings.CompatibilityOptions options, ElementWriter3 xw)
    {
        // Each compatibility option becomes one boolean entry inside the compatibility element, in
        // a fixed order.
        xw.efsg(StringTable2.Lookup(-2076412307));
        xw.cmva(StringTable2.Lookup(-2076663498), options.UseSingleBorderforContiguousCells);
        xw.cmva(StringTable2.Lookup(-2076415648), options.WPJustification);
        xw.cmva(StringTable2.Lookup(-2076415608), options.NoTabHangInd);
        xw.cmva(StringTable2.Lookup(-2076415565), options.NoLeading);
        xw.cmva(StringTable2.Lookup(-2076412258), options.SpaceForUL);
        xw.cmva(StringTable2.Lookup(-2076415583), options.NoColumnBalance);
        xw.cmva(StringTable2.Lookup(-2076412285), options.BalanceSingleByteDoubleByteWidth);
        xw.cmva(StringTable2.Lookup(-2076663469), options.TransparentMetafiles);
        xw.cmva(StringTable2.Lookup(-2076415543), options.NoExtraLineSpacing);
        xw.cmva(StringTable2.Lookup(-2076412198), options.DoNotLeaveBackslashAlone);
        xw.cmva(StringTable2.Lookup(-2076412167), options.UlTrailSpace);
        xw.cmva(StringTable2.Lookup(-2076412180), options.DoNotExpandShiftReturn);
        xw.cmva(StringTable2.Lookup(-2076415498), options.SpacingInWholePoints);
        xw.cmva(StringTable2.Lookup(-2076415983), options.LineWrapLikeWord6);
        xw.cmva(StringTable2.Lookup(-2076415937), options.PrintBodyTextBeforeHeader);
        xw.cmva(StringTable2.Lookup(-2076415907), options.PrintColBlack);
        xw.cmva(StringTable2.Lookup(-2076413980), options.WPSpaceWidth);
        xw.cmva(StringTable2.Lookup(-2076415929), options.ShowBreaksInFrames);
        xw.cmva(StringTable2.Lookup(-2076415892), options.SubFontBySize);
        xw.cmva(StringTable2.Lookup(-2076415850), options.SuppressBottomSpacing);
        xw.cmva(StringTable2.Lookup(-2076415824), options.SuppressTopSpacing);
        xw.cmva(StringTable2.Lookup(-2076663426), options.SuppressSpacingAtTopOfPage);
        xw.cmva(StringTable2.Lookup(-2076415758), options.SuppressTopSpacingWP);
        xw.cmva(StringTable2.Lookup(-2076415203), options.SuppressSpBfAfterPgBrk);
        xw.cmva(StringTable2.Lookup(-2076415170), options.SwapBordersFacingPgs);
        xw.cmva(StringTable2.Lookup(-2076415137), options.ConvMailMergeEsc);
        xw.cmva(StringTable2.Lookup(-2076663393), options.TruncateFontHeightsLikeWP6);
        xw.cmva(StringTable2.Lookup(-2076415077), options.MWSmallCaps);
        xw.cmva(StringTable2.Lookup(-2076415089), options.UsePrinterMetrics);
        xw.cmva(StringTable2.Lookup(-2076663420), options.DoNotSuppressParagraphBorders);
        xw.cmva(StringTable2.Lookup(-2076415025), options.WrapTrailSpaces);
        xw.cmva(StringTable2.Lookup(-2076414985), options.FootnoteLayoutLikeWW8);
        xw.cmva(StringTable2.Lookup(-2076415471), options.ShapeLayoutLikeWW8);
        xw.cmva(StringTable2.Lookup(-2076415426), options.AlignTablesRowByRow);
        xw.cmva(StringTable2.Lookup(-2076415398), options.ForgetLastTabAlignment);
        xw.cmva(StringTable2.Lookup(-2076415731), options.AdjustLineHeightInTable);
        xw.cmva(StringTable2.Lookup(-2076415365), options.AutoSpaceLikeWord95);
        xw.cmva(StringTable2.Lookup(-2076415385), options.NoSpaceRaiseLower);
        xw.cmva(StringTable2.Lookup(-2076415347), options.DoNotUseHTMLParagraphAutoSpacing);
        xw.cmva(StringTable2.Lookup(-2076415324), options.LayoutRawTableWidth);
        xw.cmva(StringTable2.Lookup(-2076415296), options.LayoutTableRowsApart);
        xw.cmva(StringTable2.Lookup(-2076663379), options.UseWord97LineBreakRules);
        // Some options are written inverted. This one and the four below marked with ! write false
        // when their option is true; this one also uses arat rather than cmva.
        xw.arat(StringTable2.Lookup(-2076663358), !options.DoNotBreakWrappedTables);
        xw.cmva(StringTable2.Lookup(-2076663313), !options.DoNotSnapToGridInCell);
        xw.cmva(StringTable2.Lookup(-2076663786), options.SelectFldWithFirstOrLastChar);
        xw.cmva(StringTable2.Lookup(-2076415699), options.ApplyBreakingRules);
        xw.cmva(StringTable2.Lookup(-2076663754), !options.DoNotWrapTextWithPunct);
        xw.cmva(StringTable2.Lookup(-2076663716), !options.DoNotUseEastAsianBreakRules);
        xw.cmva(StringTable2.Lookup(-2076414555), options.UseWord2002TableStyleRules);
        xw.cmva(StringTable2.Lookup(-2076663687), !options.GrowAutofit);
        xw.efsg();
    }
    private static void WriteVariables(ZenbeMex.VariableCollection variables, ElementWriter3 xw)
    {
        // An empty collection writes no wrapper element at all.
        if (variables.Count > 0)
        {
            xw.efsg(StringTable2.Lookup(-2076414419));
            foreach (System.Collections.Generic.KeyValuePair<string, string> variable in variables)
            {
                // Each variable is written as one entry holding its key and its value.
                xw.cmuy(StringTable2.Lookup(-2076414371), StringTable2.Lookup(-2076419453), variable.Key, StringTable2.Lookup(-2076420148), variable.Value);
            }
            xw.efsg();
        }
    }
}
