/*
 * Groups unrelated internal helpers that share no state. Several take values one setter at a time,
 * then check them and emit them in a fixed order: a builder that produces merge arguments, writers
 * for a string list and for mail-merge settings, and a sparse index table. A cursor steps through
 * layout entities in either direction to find those of one story type, entering merged cells on
 * the way. A decoder reads column data and either merges it into the current page or adds a new
 * one. A byte sink condenses any byte stream into 32 bytes using 16-byte blocks and a nibble
 * permutation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

/// <summary>
/// Sparse table of AttributeValue entries keyed by index; slots that were never set stay empty.
/// </summary>
internal sealed class ItemTable
{
    internal ItemTable Clone()
    {
        ItemTable copy = new ItemTable();
        // Clone visits only stored entries and puts bqed() of each at the same index, so empty
        // slots stay empty in the copy.
        IndexedList<ChartSeriesEntry>.abp iterator = entries.abef();
        while (iterator.abew())
        {
            ChartSeriesEntry entry = iterator.abfb();
            copy.entries[iterator.abfa()] = entry.bqed();
        }
        return copy;
    }

    internal void Set(int index, AttributeValue value)
    {
        // Set replaces any existing entry, and the new entry records its own index.
        entries[index] = new ChartSeriesEntry(index, value);
    }

    internal AttributeValue Get(int index)
    {
        ChartSeriesEntry entry = entries[index];
        // A missing index yields a new AttributeValue on each call, never null, so callers can
        // read any index.
        if (entry == null)
        {
            return new AttributeValue();
        }
        return entry.bqef();
    }

    internal System.Collections.Generic.IEnumerable<ChartSeriesEntry> GetEntries()
    {
        return this.entries.abeq();
    }

    internal int GetCount()
    {
        return entries.abep();
    }

    private readonly IndexedList<ChartSeriesEntry> entries = new IndexedList<ChartSeriesEntry>();
}

internal sealed class DefaultEntries : RuleBase
{
	/// <summary>
	/// The node argument is not consulted; every call adds the same two named attributes in this
	/// order.
	/// </summary>
	protected override void AddDefaultEntries(IStyledNode2 node, RuleSink sink)
	{
		sink.afsm((PropertyItem2)new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.cjfc));
		sink.afsm((PropertyItem2)new NamedAttribute(StringTable2.Lookup(-2076430212), ValueKind3.cjez));
	}
}

/// <summary>
/// Collects merge parts through setters; Build or BuildWithContext then checks that a complete set
/// is present and assembles it. Whether a template is set decides which of the two can succeed.
/// </summary>
internal sealed class MergeBuilder
{
    internal HeaderBlock header;
    internal CertificateChain template;
    internal CertificateChain2 source;
    internal PairExpression sourceSet;
    internal Expression2 sourceFirst;
    internal Expression2 sourceSecond;
    internal CertificateChain2 target;
    internal PairRecord options;
    internal OrderedMap2 fieldSet;
    private bool targetOptional;
    private ContextRef2 primaryFilter;
    private ContextRef2 secondaryFilter;

    public MergeBuilder()
    {
    }

    /// <summary>
    /// Shared first entry that Build puts ahead of every argument list.
    /// </summary>
    private static readonly CurveFactory leadingEntry = new CurveFactory(0, HeaderBlock.ewhd);

    public void SetContext(HeaderBlock value)
    {
        header = value;
    }

    public void SetTemplate(CertificateChain value)
    {
        template = value;
    }

    public void SetSource(CertificateChain2 value)
    {
        source = value;
    }

    /// <summary>
    /// The pair form and the two halves exclude each other: setting the pair clears both halves and
    /// setting either half clears the pair, so the style used last wins.
    /// </summary>
    public void SetSourceSet(PairExpression value)
    {
        sourceSet = value;
        sourceFirst = null;
        sourceSecond = null;
    }

    public void SetSourceFirst(Expression2 value)
    {
        sourceSet = null;
        sourceFirst = value;
    }

    public void SetSourceFirstFrom(kwm value)
    {
        SetSourceFirst(new Expression2(value));
    }

    public void SetSourceSecond(Expression2 value)
    {
        sourceSet = null;
        sourceSecond = value;
    }

    public void SetSourceSecondFrom(kwm value)
    {
        SetSourceSecond(new Expression2(value));
    }

    public void SetTarget(CertificateChain2 value)
    {
        this.target = value;
    }

    public void SetPrimaryFilter(ContextRef2 value)
    {
        primaryFilter = value;
    }

    public void SetSecondaryFilter(ContextRef2 value)
    {
        secondaryFilter = value;
    }

    public void SetOptions(PairRecord value)
    {
        options = value;
    }

    /// <summary>
    /// A field set whose ConstantKey5 entry has its flag set makes the target optional.
    /// targetOptional is only ever set to true, so a later call with null or without the flag
    /// leaves it true.
    /// </summary>
    public void SetFieldSet(OrderedMap2 value)
    {
        fieldSet = value;
        if (value != null)
        {
            CacheKey key = value.Coerce(OrderedMap2.ConstantKey5);
            if (key != null && key.GetFlag())
            {
                targetOptional = true;
            }
        }
    }

    /// <summary>
    /// Build requires no template while BuildWithContext requires one, so for a given state at most
    /// one of them passes its checks.
    /// </summary>
    public ArgumentList Build()
    {
        if (template != null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077955999));
        }
        // Throws when header, source or options is null, when neither a pair nor both halves are
        // set, or when target is null and not optional.
        if (header == null || source == null || (sourceSet == null && (sourceFirst == null || sourceSecond == null) || (target == null && !targetOptional || options == null)))
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077955924));
        }
        // Nine entries in fixed order: the shared leading entry, header, source, pair, target and
        // options, then the two filters and the field set, numbered 1 to 3.
        ItemList5 list = new ItemList5(9);
        list.eivr(leadingEntry);
        list.eivr(header);
        list.eivr(source);
        // Without a pair, one is built from the two halves, which the check above guarantees are
        // both set.
        list.eivr(sourceSet ?? new PairExpression(sourceFirst, sourceSecond));
        // A missing optional target is replaced by an entry made from the empty value collection.
        list.eivr(target ?? CertificateChain2.ehfp((object)ValueCollection2.Empty));
        list.eivr(options);
        list.eivr(false, 1, primaryFilter);
        list.eivr(false, 2, secondaryFilter);
        list.eivr(true, 3, fieldSet);
        return new ValueCollection2(list);
    }

    public CertificateTemplate BuildWithContext()
    {
        if (header == null || template == null || source == null || (sourceSet == null && (sourceFirst == null || sourceSecond == null) || (target == null && !targetOptional || options == null)))
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077955924));
        }
        // Same checks and defaults as Build, passed straight to the template constructor.
        return new CertificateTemplate(HeaderBlock.ewhd, header, template, source, sourceSet ?? new PairExpression(sourceFirst, sourceSecond), target ?? CertificateChain2.ehfp((object)ValueCollection2.Empty), options, primaryFilter, secondaryFilter, fieldSet);
    }
}

internal sealed class StringAttributeNode : BlockWriter
{
    private readonly StringListBuilder values;

    internal StringAttributeNode(ElementContext context) : base(context)
    {
        values = new StringListBuilder();
    }

    internal void AddValue(string value)
    {
        values.Add(value);
    }

    /// <summary>
    /// Only the first value is returned, or the empty string when there is none.
    /// </summary>
    internal string GetValue()
    {
        if (values.Count() != 0)
        {
            return values[0];
        }
        return string.Empty;
    }

    protected override void EmitContent(IBinaryWriter writer)
    {
        writer.BeginDictionary();
        writer.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076955824));
        // The value count is written before the values themselves.
        writer.WriteIntEntry(StringTable2.Lookup(-2076713323), values.Count());
        writer.cnqf(StringTable2.Lookup(-2076716953));
        values.WriteTo(writer);
        writer.EndDictionary();
    }

    internal int GetValueCount()
    {
        return values.Count();
    }
}

/// <summary>
/// Yields layout entities of one story type, walking forward or backward from a column or from a
/// given entity, and returns null once the walk is exhausted.
/// </summary>
internal sealed class StoryCursor
{
    private LayoutColumn column;
    private LayoutEntity2 current;
    private readonly ZenbeMex.StoryType storyType;
    private readonly bool forward;

    internal StoryCursor(LayoutColumn startColumn, ZenbeMex.StoryType type, bool isForward, LayoutEntity2 start)
    {
        column = startColumn;
        // A start column whose ezit() is true leaves the cursor exhausted from the start.
        if (column.ezit())
        {
            column = null;
        }
        current = start;
        storyType = type;
        forward = isForward;
    }

    internal FootnoteElement2 NextNode()
    {
        if (column == null)
        {
            return null;
        }
        if (current == null)
        {
            // On the first call without a start entity, the walk begins at the column's eziq()
            // going forward or at its ezis() going backward.
            current = forward ? column.eziq() : column.ezis();
        }
        current = FindNode(current, forward, storyType, null);
        if (current == null)
        {
            // Clearing column makes every later call return null at once.
            column = null;
        }
        return (FootnoteElement2)(object)current;
    }

    internal static FootnoteElement2 FindFirstNode(LayoutColumn startColumn, bool isForward, ZenbeMex.StoryType type)
    {
        return FindNode(isForward ? startColumn.eziq() : startColumn.ezis(), isForward, type, null);
    }

    /// <summary>
    /// Advances before testing, so the given node is never returned itself; the result is the next
    /// entity of the type, or null when the walk ends.
    /// </summary>
    internal static FootnoteElement2 FindNode(LayoutEntity2 node, bool isForward, ZenbeMex.StoryType type, CellNode stopCell)
    {
        while (node != null)
        {
            node = Advance(false, node, isForward, stopCell);
            CellNode cell = node as CellNode;
            // A cell with merge type ecep or ecer is searched through the cell from
            // CellHelper.ebrr, with that cell as the stop so the inner search ends when it would
            // leave it; a hit is returned, otherwise the outer walk goes on.
            if (cell != null && cell.ezit())
            {
                if (cell.dejy().cxjf() == CellMergeType.ecep || cell.dejy().cxjf() == CellMergeType.ecer)
                {
                    CellNode mergedCell = CellHelper.ebrr(cell);
                    FootnoteElement2 found = FindNode(mergedCell, isForward, type, mergedCell);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            if (node is LayoutEntity && ((LayoutEntity)node).GetStoryType() == type)
            {
                break;
            }
        }
        return (FootnoteElement2)(object)node;
    }

    /// <summary>
    /// Takes one step of a depth-first walk. With ascending false the node's children are entered
    /// first; with true the node counts as visited, and the walk moves to its sibling or, when
    /// there is none, climbs to its parent.
    /// </summary>
    private static LayoutEntity2 Advance(bool ascending, LayoutEntity2 node, bool isForward, CellNode stopCell)
    {
        while (node != null)
        {
            switch (node.Kind())
            {
                // Spans have no children: the walk takes the sibling or climbs to the line in
                // ascending mode.
                case LayoutElementKinds.Span:
                    LayoutEntity span = (LayoutEntity)node;
                    node = GetSibling(node, isForward);
                    if (node != null)
                    {
                        return node;
                    }
                    ascending = true;
                    node = span.GetLine();
                    break;
                case LayoutElementKinds.Line:
                    LayoutNode2 line = (LayoutNode2)node;
                    if (ascending)
                    {
                        node = GetSibling(node, isForward);
                        if (node != null)
                        {
                            return node;
                        }
                        node = line.GetContainer();
                    }
                    else
                    {
                        // Descending into a line returns its first or last child directly, even
                        // when that is null.
                        node = isForward ? line.dhfd() : line.dhfg();
                        return node;
                    }
                    break;
                case LayoutElementKinds.Cell:
                    CellNode cell = (CellNode)node;
                    // A cell whose ezit() is true is treated as already visited and is skipped
                    // rather than entered.
                    if (ascending || cell.ezit())
                    {
                        // Leaving the stop cell ends the walk with null, which keeps a merged-cell
                        // search inside that cell.
                        if (cell == stopCell)
                        {
                            return null;
                        }
                        node = GetSibling(node, isForward);
                        if (node != null)
                        {
                            return node;
                        }
                        ascending = true;
                        node = cell.GetRow();
                    }
                    else
                    {
                        node = isForward ? cell.eziq() : cell.ezis();
                        return node;
                    }
                    break;
                case LayoutElementKinds.Row:
                    ParagraphNode3 row = (ParagraphNode3)node;
                    if (ascending)
                    {
                        node = GetSibling(node, isForward);
                        if (node != null)
                        {
                            return node;
                        }
                        node = row.GetContainer();
                    }
                    else
                    {
                        node = isForward ? row.dobm() : row.dobn();
                        return node;
                    }
                    break;
                // Any other kind ends the walk.
                default:
                    node = null;
                    return node;
            }
        }
        return node;
    }

    private static LayoutEntity2 GetSibling(LayoutEntity2 node, bool isForward)
    {
        if (!isForward)
        {
            return node.PreviousSibling();
        }
        return node.NextSibling();
    }
}

/// <summary>
/// Allowed once per method and not inherited; the label is fixed at construction, and the other
/// values are optional named properties. Every member is hidden from debugger views.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
internal sealed class MethodLabelAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string label;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string tag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private dfh kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.Type elementType;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool required;

    public MethodLabelAttribute(string label)
    {
        this.label = label;
    }

    public string GetLabel()
    {
        return label;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Tag
    {
        get
        {
            return tag;
        }
        set
        {
            tag = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public dfh Kind
    {
        get
        {
            return kind;
        }
        set
        {
            kind = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public System.Type ElementType
    {
        get
        {
            return elementType;
        }
        set
        {
            elementType = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Required
    {
        get
        {
            return required;
        }
        set
        {
            required = value;
        }
    }
}

/// <summary>
/// Decodes one block: reads flags and column arrays, may widen the current frame, then builds a
/// page that is either merged into the current generator or added as a new page.
/// </summary>
internal sealed class BlockEncoder : EntropyProbeBase
{
    private bool merge;
    private int pageCount;
    private int[] pageIds;

    public BlockEncoder(SegmentStreamReader reader, bool merge, int[] pageIds, int pageCount) : base(reader)
    {
        this.merge = merge;
        this.pageIds = pageIds;
        this.pageCount = pageCount;
    }

    public override void Decode()
    {
        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine(StringTable2.Lookup(-2076526045));
        }
        // base.Decode runs before ReadFlags, and the flags must be read before any dmlg lookup
        // below.
        base.Decode();
        ReadFlags();
        // Both arrays stay zero unless the column width type is 0; then they are read alternately:
        // valid 0, indent 0, valid 1, indent 1.
        short[] validColArray = new short[2];
        short[] ansiIndentArray = new short[2];
        int columnWidthType = flags.dmlg(StringTable2.Lookup(-2076526019));
        if (columnWidthType == 0)
        {
            validColArray[0] = awjf();
            ansiIndentArray[0] = awjf();
            validColArray[1] = awjf();
            ansiIndentArray[1] = awjf();
        }
        // With no page ids, or when merging, brpd is called with cvip + cvin when the page info's
        // seed is -1 and that sum exceeds brpd().
        if (pageCount == 0 || merge)
        {
            SeedGenerator2 pageInfo = awje.FindPageInfo(awja.dxds());
            FrameWriter2 frame = pageInfo.GetGenerator();
            if (pageInfo.GetSeed() == -1 && cvip + cvin > frame.brpd())
            {
                frame.brpd(cvip + cvin, pageInfo.GetEntropy().dmlg(FlagSettings.dyow));
            }
        }
        // More than one page id ends decoding here, after the flag and extent steps, without
        // building a page.
        if (pageCount > 1)
        {
            if (SegmentStreamReader.TraceEnabled)
            {
                Console.WriteLine(StringTable2.Lookup(-2076525967));
            }
            return;
        }
        FrameWriter2 reference;
        // A single id picks an existing page as the reference; with no ids, the reference comes
        // from the current generator and the four position values.
        if (pageCount == 1)
        {
            reference = awje.FindPage(pageIds[0]);
        }
        else
        {
            reference = awje.FindPageInfo(awja.dxds()).GetGenerator().brpc((long)cvio, (long)cvip, (long)cvim, (long)cvin);
        }
        awjc.eegk(columnWidthType, (wso)null);
        awjc.eegj();
        bool allowSpacesAfterLastTrunc = flags.dmlg(StringTable2.Lookup(-2076538977)) != 0;
        FrameWriter2 page = new FrameWriter2(cvim, cvin, awjc, awjb, awjd);
        page.brpc((long)columnWidthType, allowSpacesAfterLastTrunc,
            reference, 0L, 0L, validColArray, ansiIndentArray);
        // When merging, the new page is folded into the current generator with cvio, cvip and the
        // HeadingState value; otherwise page.brpd gets awjg().dxdn() and the page is passed to
        // awje.AddPage.
        if (merge)
        {
            FrameWriter2 target = awje.FindPageInfo(awja.dxds()).GetGenerator();
            int qParam = accumulator.dmlg(HeadingState.StateKey);
            target.brpc(page, (long)cvio, (long)cvip, (long)qParam);
        }
        else
        {
            page.brpd(awjg().dxdn());
            awje.AddPage(page);
        }
    }

    /// <summary>
    /// Reads one short from the stream and applies it to flags, tracing the value when tracing is
    /// on.
    /// </summary>
    private void ReadFlags()
    {
        short value = awje.ReadShort();
        flags.ApplyFlags(value);
        if (SegmentStreamReader.TraceEnabled)
        {
            Console.WriteLine(StringTable2.Lookup(-2076538919) + value.ToString());
        }
    }

    public FlagsWriter GetBuffer()
    {
        return flags;
    }

    private FlagsWriter flags = new FlagsWriter();
}

internal static class MailMergeWriter2
{
    /// <summary>
    /// Nothing is written for a document that is not a merge document. Each element opened with
    /// cbsl is closed by cbss in the same method, so the nesting follows the call structure.
    /// </summary>
    internal static void WriteMailMerge(ZenbeMex.Settings.MailMergeSettings settings, Emitter writer)
    {
        if (settings.MainDocumentType == ZenbeMex.Settings.MailMergeMainDocumentType.NotAMergeDocument)
        {
            return;
        }
        writer.cbsl(StringTable2.Lookup(-2076639867));
        WriteOptional(StringTable2.Lookup(-2076639830), settings.ConnectString, writer);
        WriteOptional(StringTable2.Lookup(-2076610339), settings.DataSource, writer);
        WriteOptional(StringTable2.Lookup(-2076610388), settings.Query, writer);
        WriteOptional(StringTable2.Lookup(-2076610367), settings.HeaderSource, writer);
        WriteOptional(StringTable2.Lookup(-2076610325), settings.AddressFieldName, writer);
        WriteOptional(StringTable2.Lookup(-2076609763), settings.MailSubject, writer);
        writer.cbsk(PropertyHelper.ango(settings.MainDocumentType));
        // A data type of None is left out.
        if (settings.DataType != ZenbeMex.Settings.MailMergeDataType.None)
        {
            writer.cbsk(PropertyHelper.ango(settings.DataType));
        }
        writer.cbsk(PropertyHelper.ango(settings.Destination));
        writer.cbsk(StringTable2.Lookup(-2076632925), settings.ActiveRecord);
        writer.cbsk(StringTable2.Lookup(-2076632877), (int)settings.CheckErrors);
        writer.cbsk(StringTable2.Lookup(-2076633051), settings.DoNotSupressBlankLines);
        writer.cbsk(StringTable2.Lookup(-2076632586), settings.LinkToQuery);
        writer.cbsk(StringTable2.Lookup(-2076632893), settings.MailAsAttachment);
        writer.cbsk(StringTable2.Lookup(-2076632845), settings.ViewMergedData);
        // The Odso element is nested inside only when it is present.
        if (settings.Odso != null)
        {
            WriteOdso(settings.Odso, writer);
        }
        writer.cbss();
    }

    private static void WriteOdso(ZenbeMex.Settings.Odso odso, Emitter writer)
    {
        writer.cbsl(StringTable2.Lookup(-2076639780));
        WriteOptional(StringTable2.Lookup(-2076639796), odso.UdlConnectString, writer);
        WriteOptional(StringTable2.Lookup(-2076609708), odso.TableName, writer);
        WriteOptional(StringTable2.Lookup(-2076609671), odso.DataSource, writer);
        WriteFieldMaps(odso.FieldMapDatas, writer);
        writer.cbsk(StringTable2.Lookup(-2076632863), (int)odso.ColumnDelimiter);
        writer.cbsm(StringTable2.Lookup(-2076632263), odso.FirstRowContainsColumnNames);
        writer.cbsk(StringTable2.Lookup(-2076632309), (int)odso.DataSourceType);
        WriteRecipients(odso.RecipientDatas, writer);
        writer.cbss();
    }

    private static void WriteRecipients(ZenbeMex.Settings.OdsoRecipientDataCollection recipients, Emitter writer)
    {
        foreach (ZenbeMex.Settings.OdsoRecipientData recipient in recipients)
        {
            writer.cbsl(StringTable2.Lookup(-2076639759));
            writer.cbsm(StringTable2.Lookup(-2076632237), recipient.Active);
            writer.cbsk(StringTable2.Lookup(-2076632249), recipient.Hash, 0);
            writer.cbsk(StringTable2.Lookup(-2076632273), recipient.Column, 0);
            // The unique tag bytes are read as UTF-16 little-endian text, and a null tag is left
            // out.
            byte[] b = recipient.UniqueTag;
            if (b != null)
            {
                writer.cbsl(StringTable2.Lookup(-2076609558), Encoding.Unicode.GetString(b));
            }
            writer.cbss();
        }
    }

    private static void WriteFieldMaps(ZenbeMex.Settings.OdsoFieldMapDataCollection fieldMaps, Emitter writer)
    {
        foreach (ZenbeMex.Settings.OdsoFieldMapData fieldMap in fieldMaps)
        {
            writer.cbsl(StringTable2.Lookup(-2076640232));
            writer.cbsl(StringTable2.Lookup(-2076609621), fieldMap.Name);
            writer.cbsl(StringTable2.Lookup(-2076609575), fieldMap.MappedName);
            writer.cbsm(StringTable2.Lookup(-2076632555), fieldMap.fiiw());
            writer.cbsk(PropertyHelper.ango(fieldMap.Type));
            writer.cbsk(StringTable2.Lookup(-2076632093), fieldMap.Column);
            writer.cbsk(StringTable2.Lookup(-2076632520), (int)fieldMap.fiix());
            writer.cbss();
        }
    }

    /// <summary>
    /// Only the empty string is skipped; a null value is not equal to it and is passed on.
    /// </summary>
    private static void WriteOptional(string name, string value, Emitter writer)
    {
        if (value != string.Empty)
        {
            writer.cbsl(name, value);
        }
    }
}

/// <summary>
/// Condenses any byte stream into 32 bytes. Input is gathered into 16-byte blocks: the first block
/// is copied straight into the state, and each later one is fed in 4 bytes at a time between
/// permutations. ReadInto pads the tail, squeezes out two 16-byte halves and resets.
/// </summary>
internal sealed class KeyedBlockMac : IByteStream
{
    /// <summary>
    /// 32 bytes, or 64 nibbles, unpacked into the 8 by 8 stateMatrix during each permutation.
    /// </summary>
    private readonly byte[] state;
    private readonly byte[][] stateMatrix;
    /// <summary>
    /// Count of bytes held in buffer, 0 to 15; a full buffer is processed at once.
    /// </summary>
    private int bufferOffset;
    /// <summary>
    /// 0 until the first block, 1 after it, 2 after any later block; Finish pads differently for
    /// each.
    /// </summary>
    private int phase;

    public KeyedBlockMac()
    {
        state = new byte[32];
        stateMatrix = new byte[8][];
        for (int row = 0; row < 8; row++)
        {
            stateMatrix[row] = new byte[8];
        }
    }

    public string GetText()
    {
        return StringTable2.Lookup(-2077999435);
    }

    /// <summary>
    /// The number of bytes ReadInto writes.
    /// </summary>
    public int GetPosition()
    {
        return 32;
    }

    public int GetCapacity()
    {
        throw new NotSupportedException();
    }

    private static readonly byte[] RoundConstants = new byte[] {
		1, 0, 2, 6, 14, 15, 13, 9, 3, 2, 0, 4, 12, 13, 15, 11, 7, 6, 4, 0, 8, 9, 11, 15, 14, 15, 13, 9, 1, 0, 2, 6, 13, 12, 14, 10, 2, 3, 1, 5, 11, 10, 8, 12, 4, 5, 7, 3, 6, 7, 5, 1, 9, 8, 10, 14, 12, 13, 15, 11, 3, 2, 0, 4, 9, 8, 10, 14, 6, 7, 5, 1, 2, 3, 1, 5, 13, 12, 14, 10, 5, 4, 6, 2, 10, 11, 9, 13, 10, 11, 9, 13, 5, 4, 6, 2
	};

    private static readonly byte[][] MixMatrix = new byte[][]
        {
            new byte[]{
				2, 4, 2, 11, 2, 8, 5, 6
			},
            new byte[]{
				12, 9, 8, 13, 7, 7, 5, 2
			},
            new byte[]{
				4, 4, 13, 13, 9, 4, 13, 9
			},
            new byte[]{
				1, 6, 5, 1, 12, 13, 15, 14
			},
            new byte[]{
				15, 12, 9, 13, 14, 5, 14, 13
			},
            new byte[]{
				9, 14, 5, 15, 4, 12, 9, 6
			},
            new byte[]{
				12, 2, 2, 10, 3, 1, 1, 14
			},
            new byte[]{
				15, 1, 13, 10, 5, 10, 2, 3
			}
        };

    private static readonly byte[] SBox = new byte[] {
		12, 5, 6, 11, 9, 0, 10, 13, 3, 14, 15, 8, 4, 7, 1, 2
	};

    private readonly byte[] buffer = new byte[16];

    /// <summary>
    /// The buffer is processed as soon as it holds 16 bytes, so a full buffer never waits for the
    /// next write or for Finish.
    /// </summary>
    public void WriteByte(byte value)
    {
        buffer[bufferOffset] = value;
        int next = bufferOffset + 1;
        bufferOffset = next;
        if (next == 16)
        {
            ProcessBlock(buffer, 0);
            bufferOffset = 0;
        }
    }

    /// <summary>
    /// With 10 bytes buffered and 30 written, 6 bytes complete the buffer, which is processed; the
    /// next 16 are processed straight from input; the last 8 are buffered. Writes that fit in the
    /// buffer's free room are only appended.
    /// </summary>
    public void WriteChunk(byte[] input, int offset, int length)
    {
        ArgumentChecks.daag(input, offset, length, StringTable2.Lookup(-2076846701));

        if (length < 1)
        {
            return;
        }

        int available = 16 - bufferOffset;

        if (length < available)
        {
            Array.Copy(input, offset, buffer, bufferOffset, length);
            bufferOffset += length;
            return;
        }

        int consumed = 0;

        if (bufferOffset > 0)
        {
            Array.Copy(input, offset, buffer, bufferOffset, available);
            consumed += available;
            ProcessBlock(buffer, 0);
        }

        int remaining;
        while ((remaining = length - consumed) >= 16)
        {
            ProcessBlock(input, offset + consumed);
            consumed += 16;
        }

        Array.Copy(input, offset + consumed, buffer, 0, remaining);
        bufferOffset = remaining;
    }

    /// <summary>
    /// Writes 32 bytes into output at offset. The second half is taken after one more permutation,
    /// and Flush then resets the instance for a new stream.
    /// </summary>
    public int ReadInto(byte[] output, int offset)
    {
        ArgumentChecks.daah(output, offset, 32, StringTable2.Lookup(-2076847580));
        Finish();
        Permute();
        Array.Copy(state, 0, output, offset, 16);
        Permute();
        Array.Copy(state, 0, output, offset + 16, 16);
        Flush();
        return 32;
    }

    /// <summary>
    /// Zeroes the state and the buffer and returns to phase 0.
    /// </summary>
    public void Flush()
    {
        ByteArrayHelper.achy(state, (byte)0);
        ByteArrayHelper.achy(buffer, (byte)0);
        bufferOffset = 0;
        phase = 0;
    }

    /// <summary>
    /// Pads the buffered tail and marks the last state byte by case. Before any full block, the
    /// tail is copied in, a 1 goes after it and 32 goes on the last byte. After exactly one block
    /// with nothing buffered, the mark is 64. Otherwise the tail goes in 4 bytes per permutation; a
    /// leftover of 1 to 3 bytes gets the 1 marker and 64, while a tail that divides evenly by 4
    /// gets 32. For 21 bytes: one block, 4 bytes fed, 1 left over, so state[1] ^= 1 and state[31]
    /// ^= 64.
    /// </summary>
    private void Finish()
    {
        if (phase == 0)
        {
            if (bufferOffset != 0)
            {
                Array.Copy(buffer, 0, state, 0, bufferOffset);
                state[bufferOffset] ^= 1;
            }
            state[31] ^= 32;
            return;
        }
        if (phase == 1 && bufferOffset == 0)
        {
            state[31] ^= 64;
            return;
        }
        int num = 0;
        while (num <= bufferOffset - 4)
        {
            Permute();
            BlockCopier.bpbv(4, buffer, num, state, 0);
            num += 4;
        }
        int num2 = bufferOffset - num;
        if (num2 != 0)
        {
            Permute();
            BlockCopier.bpbv(num2, buffer, num, state, 0);
            state[num2] ^= 1;
            state[31] ^= 64;
            return;
        }
        state[31] ^= 32;
    }

    /// <summary>
    /// The first block is copied into the first half of the state without permuting; each later
    /// block is fed in four 4-byte pieces, each preceded by a permutation.
    /// </summary>
    private void ProcessBlock(byte[] input, int offset)
    {
        if (phase == 0)
        {
            Array.Copy(input, offset, state, 0, 16);
            phase = 1;
            return;
        }
        Permute();
        BlockCopier.bpbv(4, input, offset, state, 0);
        Permute();
        BlockCopier.bpbv(4, input, offset + 4, state, 0);
        Permute();
        BlockCopier.bpbv(4, input, offset + 8, state, 0);
        Permute();
        BlockCopier.bpbv(4, input, offset + 12, state, 0);
        phase = 2;
    }

    /// <summary>
    /// Unpacks the state into nibbles, runs 12 rounds and packs it back; the first eight state
    /// bytes serve as scratch during the rounds, and the final packing overwrites them.
    /// </summary>
    private void Permute()
    {
        int num = 0;
        while (num < 64)
        {
            // Nibble n comes from byte n / 2, low half for even n; nibble 3 is the high half of
            // state[1], placed at row 0, column 3.
            stateMatrix[num >> 3][num & 7] = (byte)((state[num >> 1] & 255) >> 4 * (num & 1) & 15);
            num++;
        }

        int num2 = 0;
        while (num2 < 12)
        {
            int coefficient, cell;

            // Round r XORs RoundConstants entries 8r to 8r + 7 into column 0, one entry per row.
            int num3 = num2 * 8;
            num = 0;
            while (num < 8)
            {
                stateMatrix[num][0] = (byte)(stateMatrix[num][0] ^ RoundConstants[num3++]);
                num++;
            }
            num = 0;
            while (num < 8)
            {
                int num4 = 0;
                while (num4 < 8)
                {
                    // Every nibble is replaced through the 16-entry SBox.
                    stateMatrix[num][num4] = SBox[(int)stateMatrix[num][num4]];
                    num4++;
                }
                num++;
            }
            // Row r is rotated left by r places and row 0 stays as it is; row 2 [a b c d e f g h]
            // becomes [c d e f g h a b].
            num = 1;
            while (num < 8)
            {
                Array.Copy(stateMatrix[num], 0, state, 0, 8);
                Array.Copy(state, num, stateMatrix[num], 0, 8 - num);
                Array.Copy(state, 0, stateMatrix[num], 8 - num, num);
                num++;
            }
            // Each column is replaced by MixMatrix times that column; results wait in state until
            // the whole column is done, so every product reads only old values.
            int num5 = 0;
            while (num5 < 8)
            {
                num = 0;
                while (num < 8)
                {
                    int num6 = 0;
                    int num7 = 0;
                    while (num7 < 8)
                    {
                        coefficient = MixMatrix[num][num7];
                        cell = stateMatrix[num7][num5];
                        // Multiplying the coefficient by each bit of the cell and XORing the
                        // results gives a carry-less product of up to 7 bits.
                        num6 ^= coefficient * (cell & 1);
                        num6 ^= coefficient * (cell & 2);
                        num6 ^= coefficient * (cell & 4);
                        num6 ^= coefficient * (cell & 8);
                        num7++;
                    }
                    // Bits above the low four are folded back as x^4 = x + 1: 0x40 has high part 4
                    // and becomes 4 ^ 8 = 12.
                    int num8 = num6 >> 4;
                    num6 = (num6 & 15) ^ num8 ^ (num8 << 1);
                    int num9 = num6 >> 4;
                    num6 = (num6 & 15) ^ num9 ^ (num9 << 1);
                    state[num] = (byte)num6;
                    num++;
                }
                num = 0;
                while (num < 8)
                {
                    stateMatrix[num][num5] = state[num];
                    num++;
                }
                num5++;
            }
            num2++;
        }

        int d = 0;
        while (d < 64)
        {
            // Packs two neighboring nibbles into each byte with the even one low, reversing the
            // unpacking.
            state[d >> 1] = (byte)((stateMatrix[d >> 3][d & 7] & 15) | ((stateMatrix[d >> 3][(d + 1) & 7] & 15) << 4));
            d += 2;
        }
    }
}

/// <summary>
/// Holds a paragraph format, a list state and table properties together as one value.
/// </summary>
internal struct Segment2
{
    internal Segment2(ParagraphFormatData2 paragraphFormat, ListState listState, TableProperties tableProperties)
    {
        this.paragraphFormat = paragraphFormat;
        this.listState = listState;
        this.tableProperties = tableProperties;
    }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ParagraphFormatData2 paragraphFormat;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ListState listState;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal TableProperties tableProperties;
}
