/*
 * Gathers several independent internal helpers for layout ordering, JSON converter creation, shape
 * markup reading, debug token checks, settings output, binary box headers, equation comparison,
 * selection rules and buffer settings. In several of them a kind code, element id or element name
 * read at run time picks one branch, and an unmatched value is either skipped or rejected with an
 * exception. The only state shared across instances is the static lock and token dictionary in
 * DebugTokenScope. The selection rules and the shape reader keep per-call state in fields, so
 * their methods must be called in the order their public entry points use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Orders floating layout items by the node each one is anchored to, not by the items themselves.
/// </summary>
internal sealed class NodeOrderComparer : System.Collections.Generic.IComparer<FloatingLayoutBase>
{
    public NodeOrderComparer()
    {
    }

    /// <summary>
    /// Sorts the list in place with a new comparer each time. List.Sort is not stable, so items
    /// with equal anchors may come out in any order.
    /// </summary>
    internal static void SortNodes(System.Collections.Generic.List<FloatingLayoutBase> nodes)
    {
        nodes.Sort(new NodeOrderComparer());
    }

    /// <summary>
    /// Equal anchors give 0. Otherwise the left item sorts first (-1) only when fgza on the left
    /// anchor returns true for the right one; every other case gives 1.
    /// </summary>
    int System.Collections.Generic.IComparer<FloatingLayoutBase>.Compare(FloatingLayoutBase left, FloatingLayoutBase right)
    {
        ZenbeMex.Node x = GetAnchorNode(left);
        ZenbeMex.Node y = GetAnchorNode(right);
        if (x.Equals(y))
        {
            return 0;
        }
        if (!x.fgza(y))
        {
            return 1;
        }

        return -1;
    }

    /// <summary>
    /// The element id picks how the anchor is found. Two ids take the paragraph of the last span,
    /// reached through different layout types, and a third asks the table layout node directly for
    /// its paragraph.
    /// </summary>
    private static ZenbeMex.Node GetAnchorNode(FloatingLayoutBase item)
    {
        int id = item.ElementId();
        switch (id)
        {
            case 21537:
                return ((ParagraphSectionState)(object)((ParagraphBox)item.bfhl()).GetLastSpan()).GetParagraph();

            case 21514:
                return ((ParagraphSectionState)(object)((LayoutNode2)item.bfhl()).dhez().GetLastSpan()).GetParagraph();
        }

        if (id == 21595)
        {
            return ((TableLayoutNode)item.bfhl()).GetParagraph();
        }

        // Any element id other than the three handled above cannot be ordered and fails here.
        throw new System.ArgumentOutOfRangeException((StringTable2.Lookup(-2076982119)), (StringTable2.Lookup(-2076982122)));
    }
}
/// <summary>
/// Builds converters for types that the kind lookup on cpr classifies. Each kind maps to a generic
/// converter type closed over the target type and its generic arguments.
/// </summary>
[RequiresRuntimeCode("Uses Reflection to access FSharp.Core components at runtime.")]
internal sealed class ReflectiveConverterFactory : JsonConverterFactoryBase
{
    /// <summary>
    /// Created on first use of the fallback kind and then reused for later calls.
    /// </summary>
    private bsb fallbackFactory;
    [RequiresDynamicCode("Uses Reflection to access FSharp.Core components at runtime.")]
    public ReflectiveConverterFactory()
    {
    }

    /// <summary>
    /// A type is accepted only when cpr.atda accepts it and its looked-up kind is not the enum's
    /// default value.
    /// </summary>
    [PlatformWarning("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", fjuk = "The ctor is marked RequiresUnreferencedCode.")]
    public override bool CanCreate(System.Type type)
    {
        return cpr.atda(type) && !(cpr.atda().atdb(type) == default(cpr.cps));
    }

    /// <summary>
    /// The kind lookup here repeats the one in CanCreate, so both must agree. A kind outside the
    /// switch ends in a bare Exception.
    /// </summary>
    [PlatformWarning("ReflectionAnalysis", "IL2026:RequiresUnreferencedCode", fjuk = "The ctor is marked RequiresUnreferencedCode.")]
    [PlatformWarning("ReflectionAnalysis", "IL2055:MakeGenericType", fjuk = "The ctor is marked RequiresUnreferencedCode.")]
    public override JsonConverter Create(System.Type type, SerializationContext context)
    {
        // Stays null for kinds that add no constructor arguments, so Activator then calls the
        // parameterless constructor.
        object[] args = null;
        cpr.cps kind = cpr.atda().atdb(type);
        System.Type elementType;
        System.Type converterType;
        switch (kind)
        {
            case cpr.cps.alm:
                elementType = type.GetGenericArguments()[0];
                converterType = typeof(xl<,>).MakeGenericType(type, elementType);
                // Only the first two kinds take a ready converter for the element type, fetched
                // from the context, as their constructor argument.
                args = new object[] { context.carw(elementType) };
                break;

            case cpr.cps.aln:
                elementType = type.GetGenericArguments()[0];
                converterType = typeof(kku<,>).MakeGenericType(type, elementType);
                args = new object[] { context.carw(elementType) };
                break;

            case cpr.cps.alo:
                elementType = type.GetGenericArguments()[0];
                converterType = typeof(CollectionAggregator<,>).MakeGenericType(type, elementType);
                break;

            case cpr.cps.alp:
                elementType = type.GetGenericArguments()[0];
                converterType = typeof(ListAggregator<,>).MakeGenericType(type, elementType);
                break;

            case cpr.cps.alq:
                System.Type[] genericArgs = type.GetGenericArguments();
                System.Type keyType = genericArgs[0];
                System.Type valueType = genericArgs[1];
                // For this kind the first two generic arguments of the type close the converter,
                // so the type must have at least two.
                converterType = typeof(TupleCollector<,,>).MakeGenericType(type, keyType, valueType);
                break;

            case cpr.cps.alr:
                // This kind and the next return a converter straight away and never reach
                // Activator below.
                return (fallbackFactory ?? (fallbackFactory = new bsb(false))).akti(type, context);

            case cpr.cps.als:
                return ConverterResolver.CreateGenericConverter(type, ico.bxwl());

            default:
                throw new System.Exception();
        }

        // Uses reflection and MakeGenericType, which is why the class and its methods carry the
        // dynamic-code and unreferenced-code attributes.
        return (JsonConverter)System.Activator.CreateInstance(converterType, args);
    }
}
/// <summary>
/// Reads one shape element from the context's reader and returns a Shape with a container holding
/// whatever children it recognises.
/// </summary>
internal sealed class ShapeBuilder2 : ReaderBase
{
    /// <summary>
    /// Set by ReadShape. Build's catch checks it to tell whether the shape was already pushed on
    /// the context.
    /// </summary>
    private ZenbeMex.Drawing.Shape shape;
    private readonly ReaderContext context;
    private ShapeBuilder2(ReaderContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// A fresh builder per call keeps the shape field null at the start of each read.
    /// </summary>
    internal static ZenbeMex.Drawing.Shape Build(ReaderContext context)
    {
        ShapeBuilder2 builder = new ShapeBuilder2(context);
        return builder.Build();
    }

    private ZenbeMex.Drawing.Shape Build()
    {
        try
        {
            // If the reader is not on the expected element, nothing is read and nothing is pushed.
            if (Reader().bcun() != StringTable2.Lookup(-2076794061)) return null;
            ReadShape();
            return shape;
        }
        catch
        {
            // Any failure while reading gives null rather than a partly built shape; a shape already
            // pushed on the context is popped first so the context stays balanced.
            if (shape != null)
            {
                context.dzap(NodeType.Shape);
            }

            return null;
        }
    }

    private void ReadShape()
    {
        shape = new ZenbeMex.Drawing.Shape(context.akhs(), ZenbeMex.Drawing.ShapeMarkupLanguage.Dml);
        // The new shape is pushed on the context before its children are read, and the matching
        // call at the end pops it by node type; on an exception Build's catch pops it instead.
        context.dzap(shape);
        ShapeContainer container = new ShapeContainer();
        shape.femx(container);
        // The element's own name is captured before the loop because bcub is asked about it on
        // every pass.
        string elementName = Reader().bcun();
        // Each child name is compared in turn. Matches hand off to a handler and continue; any
        // other name falls through to agve.
        while (Reader().bcub(elementName))
        {
            string name = Reader().bcun();
            if (name == (StringTable2.Lookup(-2076322234)))
            {
                container.cnus((PictureShape)(object)FieldCodeParser.ParseNode(context));
                continue;
            }

            if (name == (StringTable2.Lookup(-2076322396)))
            {
                ChartTextReader.zvj(context, (IStyleSet)container);
                continue;
            }

            if (name == (StringTable2.Lookup(-2076937115)))
            {
                container.Assign(vcf.elqm(Reader(), context.dzbj()));
                continue;
            }

            if (name == (StringTable2.Lookup(-2076317399)))
            {
                container.dqgo((ShapeElement)new wpg());
                ChartTextReader.zvj(container.dqgy(), context);
                continue;
            }

            if (name == (StringTable2.Lookup(-2076322431)))
            {
                container.ackg(ChartFormatter2.cstx(context));
                continue;
            }

            if (name == (StringTable2.Lookup(-2076324063)))
            {
                ReadChildren((EscherShapeBase)container);
                continue;
            }

            // Unrecognised children go to agve, so unknown markup does not stop the read.
            ReaderBase.agve(Reader());
        }

        context.dzap(NodeType.Shape);
    }

    /// <summary>
    /// Loops under a fixed element name. One child kind goes to agvd, another to ReadTextElement,
    /// and the rest to agve.
    /// </summary>
    private void ReadChildren(EscherShapeBase target)
    {
        while (Reader().bcub(StringTable2.Lookup(-2076324063)))
        {
            string name = Reader().bcun();
            if (name == (StringTable2.Lookup(-2076324022)))
            {
                ReaderBase.agvd(Reader());
                continue;
            }

            if (name == (StringTable2.Lookup(-2076324027)))
            {
                ReadTextElement(target);
                continue;
            }

            ReaderBase.agve(Reader());
        }
    }

    /// <summary>
    /// Only picture children are kept and added to the target, which must actually be a
    /// ShapeContainer for the cast to succeed.
    /// </summary>
    private void ReadTextElement(EscherShapeBase target)
    {
        while (Reader().bcub(StringTable2.Lookup(-2076324027)))
        {
            if (Reader().bcun() == (StringTable2.Lookup(-2076322234)))
            {
                ((ShapeContainer)target).cnus((PictureShape)(object)FieldCodeParser.ParseNode(context));
                continue;
            }

            ReaderBase.agve(Reader());
        }
    }

    /// <summary>
    /// Looked up from the context on every call rather than cached.
    /// </summary>
    private ReaderBase2 Reader()
    {
        return context.akhr();
    }
}
/// <summary>
/// Checks in debug builds that no tokens are left pending on a connection. It must be created
/// through the constructor, because a default instance has no connection.
/// </summary>
internal struct DebugTokenScope : System.IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ConnectionProxy connection;
    /// <summary>
    /// A null session throws. A non-null session that is not a ConnectionProxy fails the cast with
    /// InvalidCastException.
    /// </summary>
    public DebugTokenScope(IRawSession session)
    {
        if (session == null)
        {
            throw new ThreadAffinityException();
        }

        connection = (ConnectionProxy)session;
        // Registers an empty list for the connection at most once. Entries stay in the static
        // dictionary after Dispose, which does nothing.
        lock (syncRoot)
        {
            if (!tokens.ContainsKey(connection))
            {
                tokens.Add(connection, new System.Collections.Generic.List<PacketKind>());
            }
        }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly object syncRoot = new object();
    /// <summary>
    /// Shared by every scope and guarded by syncRoot. VerifyTokens reads the entry the constructor
    /// added.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly System.Collections.Generic.Dictionary<ConnectionProxy, System.Collections.Generic.List<PacketKind>> tokens = new System.Collections.Generic.Dictionary<ConnectionProxy, System.Collections.Generic.List<PacketKind>>();

    /// <summary>
    /// The Conditional attribute removes calls to this method from builds without DEBUG. It reads
    /// tokens until it gets 0 and keeps none of them.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    internal void DrainTokens()
    {
        if (connection.IsEnabled())
        {
            while (true)
            {
                var token = ChartLayoutTests.cjqm();
                if (token == 0)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Reads tokens up to and including the terminating 0. A count of exactly 1 means the 0 came
    /// first and nothing was pending; otherwise it throws a message listing the pending tokens.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    internal void VerifyTokens()
    {
        if (connection.IsEnabled())
        {
            lock (syncRoot)
            {
            System.Text.StringBuilder builder;
            System.Collections.Generic.List<PacketKind> list = tokens[connection];
            // Clearing first ensures the count reflects only this check, not earlier ones.
            list.Clear();
            PacketKind token;
            do
            {
                token = ChartLayoutTests.cjqm();
                list.Add(token);
            }

            while (token != 0);
            // Example: tokens A, B, then 0 give a count of 3. The message becomes A and B, each
            // followed by the separator.
            if (list.Count != 1)
            {
                builder = new System.Text.StringBuilder();
                foreach (PacketKind item in list)
                {
                    if (item == 0) break;
                    builder.Append(item.ToString());
                    builder.Append(StringTable2.Lookup(-2076844183));
                }

                // Takes two characters off the end, which sit after the last token appended.
                builder.Remove(builder.Length - 2, 2);
                throw new DebugException(builder.ToString());
            }
            }
        }
    }

    public void Dispose()
    {
    }
}
/// <summary>
/// Holds twelve keyed settings until WriteAll writes them together as one element.
/// </summary>
internal sealed class SettingsWriter
{
    private readonly ElementWriter3 writer;
    private string value1927;
    private bool flag1981;
    private string value1921;
    private string value1922;
    private bool flag1980;
    private string value1926;
    private string value1928;
    private string value1923;
    private string value1924;
    private string value1925;
    private bool flag1983;
    private bool flag1982;
    /// <summary>
    /// Counts every SetProperty call, including repeats and keys the switch ignores, so a single
    /// unknown key still makes WriteAll write.
    /// </summary>
    private int setCount;
    internal SettingsWriter(ElementWriter3 writer)
    {
        this.writer = writer;
    }

    /// <summary>
    /// The value must match the slot's type. A wrong type throws InvalidCastException, and null for
    /// a bool slot throws on unboxing. Unknown keys are ignored.
    /// </summary>
    internal void SetProperty(int key, object value)
    {
        setCount++;
        switch (key)
        {
            case (1927):
                value1927 = (string)value;
                break;

            case (1981):
                flag1981 = (bool)value;
                break;

            case (1921):
                value1921 = (string)value;
                break;

            case (1983):
                flag1983 = (bool)value;
                break;

            case (1922):
                value1922 = (string)value;
                break;

            case (1980):
                flag1980 = (bool)value;
                break;

            case (1926):
                value1926 = (string)value;
                break;

            case (1928):
                value1928 = (string)value;
                break;

            case (1923):
                value1923 = (string)value;
                break;

            case (1924):
                value1924 = (string)value;
                break;

            case (1925):
                value1925 = (string)value;
                break;

            case (1982):
                flag1982 = (bool)value;
                break;
        }
    }

    internal void WriteAll()
    {
        // Writes nothing if SetProperty was never called.
        if (setCount == 0) return;
        // Once anything is set, all twelve slots are written in this fixed order, including unset
        // ones with their default null or false.
        writer.efsg((StringTable2.Lookup(-2076658734)));
        writer.cmvb((StringTable2.Lookup(-2076658748)), value1927);
        writer.arau((StringTable2.Lookup(-2076656683)), flag1981);
        writer.cmvb((StringTable2.Lookup(-2076903949)), value1921);
        writer.arau((StringTable2.Lookup(-2076656647)), flag1983);
        writer.cmvb((StringTable2.Lookup(-2076657131)), value1922);
        writer.arau((StringTable2.Lookup(-2076657152)), flag1980);
        writer.cmvb((StringTable2.Lookup(-2076658700)), value1926);
        writer.arau((StringTable2.Lookup(-2076657069)), flag1982);
        writer.cmvb((StringTable2.Lookup(-2076659184)), value1928);
        writer.cmvb((StringTable2.Lookup(-2076659195)), value1923);
        writer.cmvb((StringTable2.Lookup(-2076659155)), value1924);
        writer.cmvb((StringTable2.Lookup(-2076659116)), value1925);
        // Closes the element opened by efsg above.
        writer.efsg();
    }
}
/// <summary>
/// Five 32-bit values read from a box header: a four-character code, a size, a start, an end and
/// flags.
/// </summary>
internal sealed class BoxHeader
{
    private readonly string code;
    private readonly uint size;
    private readonly uint start;
    private readonly uint end;
    private readonly uint flags;
    internal BoxHeader(string code, uint size, uint start, uint end, uint flags)
    {
        this.code = code;
        this.size = size;
        this.start = start;
        this.end = end;
        this.flags = flags;
    }

    /// <summary>
    /// C# evaluates arguments left to right, so the fields take the five values in stream order:
    /// code, size, start, end, flags.
    /// </summary>
    internal static BoxHeader Read(EndianBinaryReader reader)
    {
        return new BoxHeader(DecodeCode(reader.ReadUInt32()), reader.ReadUInt32(), reader.ReadUInt32(), reader.ReadUInt32(), reader.ReadUInt32());
    }

    internal string Code()
    {
        return code;
    }

    internal uint Size()
    {
        return size;
    }

    internal uint Start()
    {
        return start;
    }

    internal uint End()
    {
        return end;
    }

    /// <summary>
    /// True when start and end differ. Their order is not checked.
    /// </summary>
    internal bool IsNonEmpty()
    {
        return Start() != End();
    }

    internal uint Flags()
    {
        return flags;
    }

    /// <summary>
    /// Writes the lowest byte into the last character and works backwards. Example: 0x41424344
    /// gives "ABCD", so the most significant byte becomes the first character.
    /// </summary>
    private static string DecodeCode(uint value)
    {
        char[] chars = new char[4];
        for (int i = chars.Length - 1; i >= 0; i--)
        {
            chars[i] = (char)(value & 255u);
            value >>= 8;
        }

        return new string(chars);
    }
}
/// <summary>
/// Reports a change between two equations only when their text differs.
/// </summary>
internal sealed class OfficeMathDiffer : NodeComparer
{
    internal OfficeMathDiffer(ComparerOptions options) : base(options)
    {
    }

    protected override void CompareNodes(ZenbeMex.Node left, ZenbeMex.Node right)
    {
        ZenbeMex.Math.OfficeMath x = (ZenbeMex.Math.OfficeMath)left;
        ZenbeMex.Math.OfficeMath y = (ZenbeMex.Math.OfficeMath)right;
        DebugTrace.WriteLog(String.Format(StringTable2.Lookup(-2076786344), x, y));
        // Only GetText is compared, so equations with the same text count as equal here. The
        // paragraph-level path below needs both sides to be the sole child of their paragraphs.
        if (!(x.GetText() == y.GetText()))
        {
            if (x.ParentParagraph.Count == 1 && y.ParentParagraph.Count == 1)
            {
                // If the equation is the only child of a paragraph, then compare the paragraphs instead.
                FieldContentMerger.InsertAfterClone(x.ParentParagraph, y.ParentParagraph, cnpm());
            }
            else
            {
                FieldContentMerger.InsertAfterClone(x, y, cnpm());
            }
        }
    }
}
internal sealed class DefaultOptionSet : FilteredSelector
{
    /// <summary>
    /// Passes a looked-up name, true, cjea as the default kind, and a list of three allowed kinds
    /// that includes cjea.
    /// </summary>
    internal DefaultOptionSet() : base(StringTable2.Lookup(-2076721120), true, ValueKind3.cjea, ArrayHelper3.ejlc(new ValueKind3[] { ValueKind3.cjea, ValueKind3.cjdz, ValueKind3.cjeb }))
    {
    }
}
/// <summary>
/// Formats an ASN.1 integer as a prefix followed by one of eleven labels.
/// </summary>
internal sealed class OrdinalLabel : Asn1Integer
{
    public OrdinalLabel(int value) : base(value)
    {
    }

    /// <summary>
    /// Copies the integer value of another Asn1Integer.
    /// </summary>
    public OrdinalLabel(Asn1Integer value) : base(value.IntValue())
    {
    }

    /// <summary>
    /// Indexed by values 0 through 10, matching the range check in ToString.
    /// </summary>
    private static readonly string[] Labels = { StringTable2.Lookup(-2077950589), StringTable2.Lookup(-2077950543), StringTable2.Lookup(-2077950555), StringTable2.Lookup(-2077950518), StringTable2.Lookup(-2077950479), StringTable2.Lookup(-2077950496), StringTable2.Lookup(-2077950963), StringTable2.Lookup(-2076937634), StringTable2.Lookup(-2077950921), StringTable2.Lookup(-2077950885), StringTable2.Lookup(-2077950910) };
    public override string ToString()
    {
        int value = this.IntValue();
        // Example: 3 gives the prefix plus Labels[3], while 11 or -1 give the prefix plus a
        // fallback string.
        string label = 0 > value || value > 10 ? (StringTable2.Lookup(-2077950857)) : Labels[value];
        return (StringTable2.Lookup(-2077950879)) + label;
    }
}
/// <summary>
/// Writes two element scopes as two entries of a dictionary.
/// </summary>
internal sealed class PairedFieldWriter : ElementScope
{
    private readonly ElementScope first;
    private readonly ElementScope second;
    public PairedFieldWriter(ElementContext context, ElementScope first, ElementScope second) : base(context, StringTable2.Lookup(-2076910364))
    {
        this.first = first;
        this.second = second;
    }

    /// <summary>
    /// Each entry is an array made of a string, a space and a block. The second scope is written
    /// before the first.
    /// </summary>
    protected override void WriteContent(IBinaryWriter writer)
    {
        writer.cnqf((StringTable2.Lookup(-2076953960)));
        writer.BeginDictionary();
        writer.cnqf((StringTable2.Lookup(-2076954259)));
        writer.BeginArray();
        writer.cnqf((StringTable2.Lookup(-2076954233)));
        writer.WriteSpace();
        // Both scopes must be BlockWriter instances, or these casts throw when the content is
        // written.
        writer.cnqf((BlockWriter)second);
        writer.EndArray();
        writer.cnqf((StringTable2.Lookup(-2076954230)));
        writer.BeginArray();
        writer.cnqf((StringTable2.Lookup(-2076954138)));
        writer.WriteSpace();
        writer.cnqf((BlockWriter)first);
        writer.EndArray();
        writer.EndDictionary();
    }
}
/// <summary>
/// Decides whether a layout node is selected. Subclasses supply Accepts and AcceptsLine and may
/// override the other virtual checks.
/// </summary>
internal abstract class SelectionRuleBase
{
    /// <summary>
    /// Set by TrySelect and read later by AcceptsColumn, ShouldSelectColumn and TrySelectRange, so
    /// those rely on TrySelect having run first.
    /// </summary>
    protected LayoutNode current;
    internal abstract bool Accepts(LayoutNode node);
    internal abstract bool AcceptsLine(StyledNode line, bool isLast);
    protected SelectionRuleBase(){}
    internal bool TrySelect(LayoutNode node, bool isLast)
    {
        // Nodes flagged by ezit or ending a story are never selected.
        if (node.ezit() || node.EndsStory())
        {
            return false;
        }

        if (!Accepts(node))
        {
            return false;
        }

        StyledNode parent = FormatHelper.axos((CellItem)node);
        if (parent == null)
        {
            return false;
        }

        current = node;
        // isLast is recomputed from the current node before dispatch, so later checks see the
        // adjusted value.
        isLast = AcceptsColumn(isLast);
        LayoutElementKinds kind = parent.Kind();
        // A row parent goes to AcceptsRange and a line parent to AcceptsLine. Any other parent
        // kind throws below.
        if (kind != LayoutElementKinds.Row)
        {
            if (kind == LayoutElementKinds.Line)
            {
                return AcceptsLine(parent, isLast);
            }

        }
        else
        {
            return AcceptsRange(parent, isLast);
        }

        throw new System.InvalidOperationException((StringTable2.Lookup(-2077219337)));
    }

    internal virtual bool AcceptsRange(StyledNode range, bool isLast)
    {
        if (!range.GetContainer().dejv().eeee())
        {
            return false;
        }

        ParagraphNode3 row = (ParagraphNode3)(object)range;
        // The last flag survives only if the range is an end marker.
        return AcceptsRow(row, isLast && range.IsEndMarker());
    }

    /// <summary>
    /// In the base class a row with style data is always rejected, because IsSelectionEnabled
    /// returns false.
    /// </summary>
    internal virtual bool AcceptsRow(ParagraphNode3 row, bool isLast)
    {
        if (row.GetStyleData() != null && !IsSelectionEnabled())
        {
            return false;
        }

        bool stopped = false;
        bool accepted = false;
        // Cells that ezit or ditp already flag are skipped.
        for (CellNode cell = row.dobm(); cell != null; cell = (CellNode)(object)cell.NextSibling())
        {
            if (!cell.ezit() && !cell.ditp())
            {
                // The compound OR always calls AcceptsCell, even when an earlier cell was already
                // accepted.
                accepted |= AcceptsCell(cell, isLast);
                // If accepting the cell detached the row, the loop stops and nothing further is
                // marked.
                if (!row.HasParent())
                {
                    return accepted;
                }

                // A cell that ezit flags after acceptance moves the row on and stops the loop. In
                // that case neither the row nor the later cells are marked primary.
                if (cell.ezit())
                {
                    row.egyv(row.GetContainer().eziu());
                    if (row.GetStyleData() != null && !row.docl())
                    {
                        ((object)row.GetStyleData() as TableFloatLayout).bfhk((LayoutEntity2)row.cxis().epfk().epfm());
                    }

                    stopped = true;
                    break;
                }
                else
                {
                    cell.SetPrimary(true);
                }
            }
        }

        // Only when no cell stopped the loop is the row marked primary and dobx called, and then
        // only once.
        if (!stopped && !row.IsPrimary())
        {
            row.SetPrimary(true);
            row.dobx();
        }

        return accepted;
    }

    internal virtual bool AcceptsCell(CellNode cell, bool isLast)
    {
        // Any nonzero cxjf result rejects the cell before its parent is looked at.
        if (cell.dejy().cxjf() != 0)
        {
            return false;
        }

        StyledNode parent = FormatHelper.axos((CellItem)cell);
        if (parent == null)
        {
            return false;
        }

        // A cell whose parent is a row leads back into AcceptsRow, so nested rows are handled
        // recursively.
        if (parent.Kind() == LayoutElementKinds.Row)
        {
            ParagraphNode3 row = (ParagraphNode3)(object)parent;
            return AcceptsRow(row, isLast && row.IsEndMarker());
        }

        return AcceptsCellInRange(cell, parent, isLast);
    }

    /// <summary>
    /// The node must have a column ancestor. Otherwise the cast yields null and IsStoryTail throws.
    /// </summary>
    internal bool TrySelectColumn(StyledNode node)
    {
        LayoutColumn column = (LayoutColumn)(object)node.FindAncestor(LayoutElementKinds.Column);
        if (column.IsStoryTail())
        {
            return false;
        }

        node.egyv(column.NextLayoutEntry(false));
        // Marks this column and every following one that shares its group, compared by reference,
        // and stops at the first column in another group.
        for (LayoutColumn next = column; next != null && (object)next.Group() == (object)column.Group(); next = next.NextColumn())
        {
            next.ahve(true);
        }

        return true;
    }

    internal bool TrySelectRange(StyledNode first, StyledNode second, bool isLast)
    {
        // With a contentful first node that is last, the result depends on the current node being
        // a column plus TrySelectColumn on the second node.
        if (IsContentful(first) && isLast)
        {
            return current.Kind() == LayoutElementKinds.Column && !current.ahvj() && first.dejv().eeee() && this.TrySelectColumn(second);
        }
        // Otherwise the nearest column and cell ancestors, when present, are marked, and the
        // method always returns true.
        LayoutColumn column = (object)first.FindAncestor(LayoutElementKinds.Column) as LayoutColumn;
        if (column != null)
        {
            column.ahve(true);
        }

        CellNode cell = (object)first.FindAncestor(LayoutElementKinds.Cell) as CellNode;
        if (cell != null)
        {
            cell.ahve(true);
        }

        first.egyv(first.GetContainer().eziu());
        return true;
    }

    internal virtual bool IsContentful(StyledNode node)
    {
        return node.IsEndMarker();
    }

    /// <summary>
    /// For a column whose dejv().eeee() is false, the result is true when the node is last or
    /// starts a story.
    /// </summary>
    internal virtual bool AcceptsColumn(bool isLast)
    {
        if (current.Kind() == LayoutElementKinds.Column && !current.dejv().eeee())
        {
            return isLast || ((LayoutColumn)(object)current).IsStoryStart();
        }

        return ShouldSelectColumn(isLast);
    }

    /// <summary>
    /// Notes that are not end markers are never last, and nodes other than columns keep isLast
    /// unchanged.
    /// </summary>
    protected bool ShouldSelectColumn(bool isLast)
    {
        if (current.Kind() == LayoutElementKinds.Note && !current.IsEndMarker())
        {
            return false;
        }
        else if (current.Kind() != LayoutElementKinds.Column)
        {
            return isLast;
        }

        ParagraphNode3 row;
        // Reached from the base AcceptsColumn, a column here has dejv().eeee() true. A row parent
        // cancels isLast when doco holds and the row does not end a story.
        if (current.ahvb().Kind() == LayoutElementKinds.Row && current.dejv().eeee())
        {
            row = (ParagraphNode3)(object)current.ahvb();
            if (isLast && row.doco() && !row.EndsStory())
            {
                return false;
            }

            return isLast;
        }

        LayoutColumn column = (LayoutColumn)(object)current;
        // A column can be treated as last even when isLast is false if all four conditions hold,
        // the first being cmip above 1.
        if (column.GetMarker().cbrc().cmip() > 1 && column.IsStoryStart() && column.IsGroupEnd() && column.Group().ezit())
        {
            return true;
        }
        return isLast;
    }

    internal virtual bool IsSelectionEnabled()
    {
        return false;
    }

    internal virtual bool AcceptsCellInRange(CellNode cell, StyledNode range, bool isLast)
    {
        return AcceptsLine(range, isLast);
    }

    /// <summary>
    /// When the first entity fails awqq but dhfg's entity passes awqs, the check moves to the
    /// entity bzdg finds from the last child. The result is false when that lookup gives null.
    /// </summary>
    internal static bool IsFieldSupported(LayoutNode2 node)
    {
        LayoutEntity entity = node.dhfp();
        if (!CharWidths.awqq(entity.EntityKind) && CharWidths.awqs(node.dhfg().EntityKind))
        {
            entity = NodeNavigator2.bzdg(entity.GetLastChild(), node.dhfd());
        }

        return entity != null && (CharWidths.awqq(entity.EntityKind) || 10528 == entity.EntityKind);
    }
}
/// <summary>
/// Settings for pooled byte buffers: the pool, the buffer size and whether buffers are zeroed on
/// release.
/// </summary>
internal sealed class BufferOptions
{
    private readonly int bufferSize;
    private readonly BufferPool4<byte> pool;
    private readonly bool zeroOnRelease;
    /// <summary>
    /// A null pool falls back to the one dctk returns. A bufferSize of -1 means 4096, a positive
    /// value is used as given, and 0 or any other negative value throws.
    /// </summary>
    public BufferOptions(BufferPool4<byte> pool = null, int bufferSize = -1, bool zeroOnRelease = false)
    {
        this.pool = pool ?? BufferPool4<byte>.dctk();
        int size;
        if (bufferSize != -1)
        {
            if (bufferSize > 0)
            {
                size = bufferSize;
            }
            else
            {
                throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077862334));
            }
        }
        else
        {
            size = 4096;
        }

        this.bufferSize = size;
        this.zeroOnRelease = zeroOnRelease;
    }

    /// <summary>
    /// Built once with all defaults: the dctk pool, 4096-byte buffers and no zeroing.
    /// </summary>
    internal static readonly BufferOptions Default = new BufferOptions();
    public int BufferSize()
    {
        return bufferSize;
    }

    public BufferPool4<byte> Pool()
    {
        return pool;
    }

    public bool ZeroOnRelease()
    {
        return zeroOnRelease;
    }
}
