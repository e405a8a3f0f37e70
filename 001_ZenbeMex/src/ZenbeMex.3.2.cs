internal sealed partial class RecordTable2
{
    /// <summary>
    /// Every name passed to AddEntry is appended here, and Save writes this collection as the
    /// string section. The loading constructor fills it from the reader. A StringCollection keeps
    /// repeated names, so the same name added twice appears twice.
    /// </summary>
    private readonly System.Collections.Specialized.StringCollection names = new System.Collections.Specialized.StringCollection();

    /// <summary>
    /// Keyed SourceSpan records. AddEntry stores each one with position -1, and AddLink later
    /// replaces that position with the index of the link that has the same name. WriteEntries emits
    /// the keys first and then the position/length pairs.
    /// </summary>
    private readonly IndexedList3<SourceSpan> entries = new IndexedList3<SourceSpan>(0);

    /// <summary>
    /// Keyed LinkRecord values. The index each one gets here is what AddLink stores as the position
    /// of the matching entry.
    /// </summary>
    private readonly IndexedList3<LinkRecord> links = new IndexedList3<LinkRecord>(0);

    /// <summary>
    /// Maps an entry name to its index in entries, so AddLink can find an entry by name.
    /// FindEntryIndex turns a miss into -1.
    /// </summary>
    private readonly BookmarkIds nameIndex = new BookmarkIds(false);

    /// <summary>
    /// Creates an empty table, to be filled through AddEntry, AddLink or CopyInto and then written
    /// with Save.
    /// </summary>
    internal RecordTable2()
    {
    }

    /// <summary>
    /// Loads the three sections whose offsets (djsk) and lengths (djsl) Save recorded in
    /// helper.ctbu. Each section is reached by an explicit Seek, so the order they are read in
    /// (names, links, entries) does not have to match the order Save wrote them in. RemapLinks runs
    /// last because it reads both entries and links.
    /// </summary>
    internal RecordTable2(CompatHelper helper, System.IO.BinaryReader reader)
    {
        // helper.ctce() selects which of the two StringTableIo readers fills names from the bcqj
        // section. Both fill the same collection.
        if (helper.ctce())
        {
            global::StringTableIo.agun(reader, helper.ctbu.bcqj, names);
        }
        else
        {
            global::StringTableIo.aguo(reader, helper.ctbu.bcqj, names);
        }

        // bcql is the section WriteLinks produced. djsk is its start position and djsl is the byte
        // count WriteLinks returned.
        reader.BaseStream.Seek(helper.ctbu.bcql.djsk, System.IO.SeekOrigin.Begin);
        global::BinaryTableLoader.ReadTableSlice(reader, helper.ctbu.bcql.djsl, 0, new OwnerVisitor(this), global::StringTable2.Lookup(-2076343529));
        // The collector is given to the entry-slice read, and its axxh step is called only after
        // the whole slice has been consumed.
        NameCollector collector = new NameCollector(this);
        // Seeks to the entry section, which Save recorded in bcqk.
        reader.BaseStream.Seek(helper.ctbu.bcqk.djsk, System.IO.SeekOrigin.Begin);
        global::BinaryTableLoader.ReadTableSlice(reader, helper.ctbu.bcqk.djsl, 4, collector, global::StringTable2.Lookup(-2076343551));
        collector.axxh();
        // Both lists get the same emtj(int.MaxValue) call after loading and before RemapLinks
        // walks them.
        entries.emtj(int.MaxValue);
        links.emtj(int.MaxValue);
        // Runs after both lists are populated, because it follows each entry's position into
        // links.
        RemapLinks(helper);
    }

    /// <summary>
    /// Walks every entry whose key tests true through fblh in a fresh BitSet sized by helper.ctba.
    /// For each such entry it follows the entry's position to a link index. If that link's key
    /// tests false, it writes used.fblj() - 1 at that link index.
    /// </summary>
    private void RemapLinks(CompatHelper helper)
    {
        BitSet used = new BitSet(0, helper.ctba);
        for (int i = 0; i < entries.emtn(); i++)
        {
            int key = EntryKeyAt(i);
            if (used.fblh(key))
            {
                int linkIndex = EntryAt(i).GetPosition();
                int linkKey = LinkKeyAt(linkIndex);
                if (!used.fblh(linkKey))
                {
                    links.emtl(linkIndex, used.fblj() - 1);
                }
            }
        }
    }

    /// <summary>
    /// Writes three sections in a fixed order: names, entries, links. Before each one it records
    /// the current stream position in djsk, and after it the section's byte length in djsl, which
    /// is what the loading constructor seeks by. lastKey is written after the key lists of both
    /// entries and links.
    /// </summary>
    internal void Save(CompatHelper helper, System.IO.BinaryWriter writer, int lastKey)
    {
        helper.ctbu.bcqj.djsk = (int)writer.BaseStream.Position;
        // The names section's length is whatever the writer overload of StringTableIo.agun
        // returns.
        helper.ctbu.bcqj.djsl = global::StringTableIo.agun(writer, names);
        helper.ctbu.bcqk.djsk = (int)writer.BaseStream.Position;
        helper.ctbu.bcqk.djsl = WriteEntries(writer, lastKey);
        helper.ctbu.bcql.djsk = (int)writer.BaseStream.Position;
        helper.ctbu.bcql.djsl = WriteLinks(writer, lastKey);
    }

    /// <summary>
    /// Appends source's entries and links with every key shifted by offset. For example, offset 100
    /// and source key 5 gives key 105. Entries must be copied before links, because AddLink finds
    /// its entry through nameIndex, which only AddEntry fills. Positions are not copied: AddEntry
    /// resets them to -1 and AddLink sets them again to the new link indexes.
    /// </summary>
    internal void CopyInto(RecordTable2 source, int offset)
    {
        for (int i = 0; i < source.entries.emtn(); i++)
        {
            int key = source.EntryKeyAt(i);
            SourceSpan entry = source.EntryAt(i);
            // Only the name and length carry over. The position is rebuilt by the AddLink loop
            // below.
            AddEntry(offset + key, entry.GetName(), entry.GetLength());
        }

        for (int j = 0; j < source.links.emtn(); j++)
        {
            int linkKey = source.LinkKeyAt(j);
            LinkRecord link = source.LinkAt(j);
            // link.bqdb() supplies the name that AddLink uses to look up the entry copied above.
            AddLink(offset + linkKey, link.bqdb());
        }
    }

    private int EntryKeyAt(int index)
    {
        return entries.emtr(index);
    }

    private int LinkKeyAt(int index)
    {
        return links.emtr(index);
    }

    private SourceSpan EntryAt(int index)
    {
        return entries.bclw(index);
    }

    private LinkRecord LinkAt(int index)
    {
        return links.bclw(index);
    }

    /// <summary>
    /// Adds the name to names, stores a span with position -1 meaning no link yet, and indexes the
    /// new entry by name. The length is cast to ushort, so values above 65535 wrap; for example,
    /// 70000 is stored as 4464.
    /// </summary>
    internal void AddEntry(int key, string name, int length)
    {
        names.Add(name);
        int index = entries.emtl(key, new SourceSpan(name, -1, (ushort)length));
        nameIndex.dglr(name, index);
    }

    /// <summary>
    /// Stores the link and then points the entry with the same name at the link's index. An entry
    /// with that name should already have been added.
    /// </summary>
    internal void AddLink(int key, string name)
    {
        int linkIndex = links.emtl(key, new LinkRecord(name));
        int entryIndex = FindEntryIndex(name);
        EntryAt(entryIndex).SetPosition(linkIndex);
    }

    internal int EntryCount()
    {
        return entries.emtn();
    }

    /// <summary>
    /// Layout: every entry key as a 4-byte int, then lastKey, then a 2-byte position and a 2-byte
    /// length per entry. For 3 entries that is 3*4 + 4 + 3*4 = 28 bytes, which is the value
    /// returned. An empty table writes nothing, not even lastKey, and returns 0.
    /// </summary>
    private int WriteEntries(System.IO.BinaryWriter writer, int lastKey)
    {
        if (entries.emtn() == 0)
        {
            return 0;
        }

        // The length is measured from this point, so the result does not depend on where the
        // section starts in the stream.
        long start = writer.BaseStream.Position;
        for (int i = 0; i < entries.emtn(); i++)
        {
            writer.Write(EntryKeyAt(i));
        }

        writer.Write(lastKey);
        for (int j = 0; j < entries.emtn(); j++)
        {
            SourceSpan entry = EntryAt(j);
            // The position is narrowed to short, so the -1 of an unlinked entry is written as
            // 0xFFFF.
            writer.Write((short)entry.GetPosition());
            writer.Write((ushort)entry.GetLength());
        }

        return (int)(writer.BaseStream.Position - start);
    }

    /// <summary>
    /// Writes only the link keys followed by lastKey; 2 links give 2*4 + 4 = 12 bytes. An empty
    /// list writes nothing and returns 0.
    /// </summary>
    private int WriteLinks(System.IO.BinaryWriter writer, int lastKey)
    {
        if (links.emtn() == 0)
        {
            return 0;
        }

        long start = writer.BaseStream.Position;
        for (int i = 0; i < links.emtn(); i++)
        {
            writer.Write(LinkKeyAt(i));
        }

        writer.Write(lastKey);
        return (int)(writer.BaseStream.Position - start);
    }

    /// <summary>
    /// BookmarkIds.dglt decides whether the value taken from nameIndex counts as missing, and in
    /// that case -1 is returned.
    /// </summary>
    private int FindEntryIndex(string name)
    {
        int index = nameIndex[name];
        return BookmarkIds.dglt(index) ? -1 : index;
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes made by callers change this table.
    /// </summary>
    internal IndexedList3<SourceSpan> GetEntries()
    {
        return entries;
    }

    internal IndexedList3<LinkRecord> GetLinks()
    {
        return links;
    }

    private sealed partial class OwnerVisitor : IBinaryReadable
    {
        /// <summary>
        /// Gives the visitor that is passed to the link-slice read access to the table being
        /// loaded.
        /// </summary>
        private readonly RecordTable2 owner;

        public OwnerVisitor(RecordTable2 table)
        {
            owner = table;
        }
    }

    private sealed partial class NameCollector : IBinaryReadable
    {
        private readonly RecordTable2 owner;
        /// <summary>
        /// Kept separately from the owner's names collection; it is populated by the collector
        /// while the entry slice is read.
        /// </summary>
        private readonly System.Collections.Generic.List<string> collectedNames = new System.Collections.Generic.List<string>();

        public NameCollector(RecordTable2 table)
        {
            owner = table;
        }
    }
}
internal static class DocumentCompat
{
    /// <summary>
    /// Filled once in the static constructor and only read afterwards, by GetLanguageId.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, int> languageIds;

    static DocumentCompat()
    {
        languageIds = CreateLanguageIds();
    }

    internal static int ReadUInt16At(byte[] data, int offset)
    {
        // Reads a little-endian 16-bit value; bytes 0x34, 0x12 give 0x1234. Both offset and offset
        // + 1 must lie inside data.
        return data[offset] | data[offset + 1] << 8;
    }

    internal static uint ReadUInt32At(byte[] data, int offset)
    {
        // Reads a little-endian 32-bit value as uint, so a high top byte does not make it
        // negative; bytes 01 00 00 80 give 0x80000001.
        return data[offset] | (uint)data[offset + 1] << 8 | (uint)data[offset + 2] << 16 | (uint)data[offset + 3] << 24;
    }

    /// <summary>
    /// Sets compatibility options on the document's own options object and returns that same
    /// object. OptimizeFor runs first, so the flags assigned after it win over any value it gave
    /// them. It then adds a PartReference, creates a ParseState3 when the document has none, and
    /// calls evfu on it.
    /// </summary>
    internal static ZenbeMex.Settings.CompatibilityOptions ApplyCompatibilityOptions(ZenbeMex.Document document)
    {
        ZenbeMex.Settings.CompatibilityOptions options = document.CompatibilityOptions;
        options.OptimizeFor(ZenbeMex.Settings.MsWordVersion.Word2003);
        options.NoTabHangInd = true;
        options.SpaceForUL = true;
        options.BalanceSingleByteDoubleByteWidth = true;
        options.DoNotLeaveBackslashAlone = true;
        options.UlTrailSpace = true;
        options.DoNotExpandShiftReturn = true;
        options.UsePrinterMetrics = true;
        options.WrapTrailSpaces = true;
        options.FootnoteLayoutLikeWW8 = true;
        options.ShapeLayoutLikeWW8 = true;
        options.AlignTablesRowByRow = true;
        options.ForgetLastTabAlignment = true;
        options.AdjustLineHeightInTable = true;
        options.DoNotUseHTMLParagraphAutoSpacing = true;
        options.LayoutRawTableWidth = true;
        options.LayoutTableRowsApart = true;
        options.UseWord97LineBreakRules = true;
        options.DoNotBreakWrappedTables = true;
        options.DoNotSnapToGridInCell = true;
        options.SelectFldWithFirstOrLastChar = true;
        options.DoNotWrapTextWithPunct = true;
        options.DoNotUseEastAsianBreakRules = true;
        options.UseWord2002TableStyleRules = true;
        options.GrowAutofit = true;
        options.UseFELayout = true;
        options.UnderlineTabInNumList = true;
        options.figq().diyi(new PartReference(global::StringTable2.Lookup(-2076783032), global::StringTable2.Lookup(-2076586605), global::StringTable2.Lookup(-2076986024)));
        // Creating the state lazily here ensures the evfu call below has an object to act on.
        if (document.fcvt() == null)
        {
            document.fcuv(new ParseState3());
        }

        document.fcvt().evfu();
        return options;
    }

    /// <summary>
    /// Scales by 72/1200; 600 units give 36.0 points.
    /// </summary>
    internal static double ToPoints(int units)
    {
        return (double)units * 72.0 / 1200.0;
    }

    /// <summary>
    /// Multiplies by 1.2 and rounds toward negative infinity: 7 gives 8.4, which becomes 8, and -7
    /// gives -8.4, which becomes -9.
    /// </summary>
    internal static int ToTwips(int units)
    {
        return (int)global::System.Math.Floor((double)units * 1440.0 / 1200.0);
    }

    internal static double ToPointsViaTwips(int units)
    {
        // Converts to whole twips first, using long arithmetic so that units * 1440 cannot
        // overflow, then divides by 20. The integer division truncates toward zero, so 7 gives 8
        // twips and 0.4 points, where ToPoints gives 0.42; -7 gives -0.4.
        return (int)((long)units * 1440L / 1200L) / 20.0;
    }

    internal static double ToPointsFromFiftieths(int units)
    {
        // Divides by 50; 125 gives 2.5.
        return (double)units / 50.0;
    }

    internal static int GetLanguageId(string tag)
    {
        int id;
        // An unknown tag yields 0. The dictionary uses the default string comparer, so the match
        // is case-sensitive, and a null tag throws ArgumentNullException.
        return languageIds.TryGetValue(tag, out id) ? id : 0;
    }

    /// <summary>
    /// The keys come from StringTable2. The collection initializer calls Add, so two lookups
    /// returning the same string would throw and make the static constructor fail.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, int> CreateLanguageIds()
    {
        return new System.Collections.Generic.Dictionary<string, int>
        {
            { global::StringTable2.Lookup(-2076682109), 1033 },
            { global::StringTable2.Lookup(-2076930026), 2057 },
            { global::StringTable2.Lookup(-2076682054), 3081 },
            { global::StringTable2.Lookup(-2076913080), 4105 },
            { global::StringTable2.Lookup(-2076927001), 1036 },
            { global::StringTable2.Lookup(-2077005701), 3084 },
            { global::StringTable2.Lookup(-2076682063), 4108 },
            { global::StringTable2.Lookup(-2076927530), 2060 },
            { global::StringTable2.Lookup(-2076927315), 1031 },
            { global::StringTable2.Lookup(-2076926416), 2055 },
            { global::StringTable2.Lookup(-2076926616), 1040 },
            { global::StringTable2.Lookup(-2076929736), 3082 },
            { global::StringTable2.Lookup(-2076927872), 1043 },
            { global::StringTable2.Lookup(-2076682072), 2070 },
            { global::StringTable2.Lookup(-2076682073), 1046 },
            { global::StringTable2.Lookup(-2076682018), 1030 },
            { global::StringTable2.Lookup(-2076929668), 1053 },
            { global::StringTable2.Lookup(-2076682027), 1044 },
            { global::StringTable2.Lookup(-2076682036), 1035 },
            { global::StringTable2.Lookup(-2076927995), 1027 },
            { global::StringTable2.Lookup(-2076681989), 1032 },
            { global::StringTable2.Lookup(-2076926092), 1049 },
            { global::StringTable2.Lookup(-2076926743), 1045 },
            { global::StringTable2.Lookup(-2076681998), 1029 },
            { global::StringTable2.Lookup(-2076682007), 1038 },
            { global::StringTable2.Lookup(-2076929568), 1055 }
        };
    }
}
internal sealed class ShapeBounds : PixelsRect
{
    /// <summary>
    /// RectangleF is a struct, so GetBounds hands out a copy. Changing the returned rectangle does
    /// not change the stored one until it is passed back through SetBounds.
    /// </summary>
    private System.Drawing.RectangleF bounds;

    public ShapeBounds()
    {
    }

    internal System.Drawing.RectangleF GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(System.Drawing.RectangleF value)
    {
        bounds = value;
    }
}
internal sealed class CustomStyleWriter : RuleBase
{
    public CustomStyleWriter()
    {
    }

    /// <summary>
    /// Emits a single NamedAttribute with ValueKind3.cjdq for every node.
    /// </summary>
    protected override void WriteDefaults(IStyledNode2 node, RuleSink sink)
    {
        sink.afsm(new NamedAttribute(global::StringTable2.Lookup(-2076939897), ValueKind3.cjdq));
    }
}
internal sealed class PairExpression : NodeBase2
{
    /// <summary>
    /// left and right are set once in a constructor and are never null afterwards: the private
    /// constructor fills them through azfi, and the public one rejects null.
    /// </summary>
    private readonly Expression2 left;
    private readonly Expression2 right;

    /// <summary>
    /// Accepts exactly two arguments. Any other count throws ArgumentException with the count
    /// appended to the message, for example 3 for three arguments. Each argument is passed through
    /// Expression2.azfi.
    /// </summary>
    private PairExpression(ArgumentList arguments)
    {
        int count = arguments.Count;
        if (count != 2)
        {
            throw new global::System.ArgumentException(global::StringTable2.Lookup(-2077907819) + count.ToString(), global::StringTable2.Lookup(-2077955870));
        }

        left = global::Expression2.azfi(arguments[0]);
        right = global::Expression2.azfi(arguments[1]);
    }

    public PairExpression(Expression2 first, Expression2 second)
    {
        left = first ?? throw new global::System.ArgumentNullException(global::StringTable2.Lookup(-2077955297));
        right = second ?? throw new global::System.ArgumentNullException(global::StringTable2.Lookup(-2077955308));
    }

    /// <summary>
    /// Null maps to null, and an existing PairExpression is returned as the same reference. Any
    /// other value goes through ArgumentList.amml, and the constructor's two-argument check then
    /// applies.
    /// </summary>
    public static PairExpression FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }

        PairExpression pair = value as PairExpression;
        if (pair != null)
        {
            return pair;
        }

        return new PairExpression(ArgumentList.amml(value));
    }

    /// <summary>
    /// Builds the list with amml; FromNodeStrict uses ammm instead. Both end in the same
    /// two-argument check.
    /// </summary>
    public static PairExpression FromNodeLenient(SourceStream source, bool isExplicit)
    {
        return new PairExpression(ArgumentList.amml(source, isExplicit));
    }

    public static PairExpression FromNodeStrict(SourceStream source, bool isExplicit)
    {
        return new PairExpression(ArgumentList.ammm(source, isExplicit));
    }

    public Expression2 GetLeft()
    {
        return left;
    }

    public Expression2 GetRight()
    {
        return right;
    }

    /// <summary>
    /// Keeps the order left, then right, in the resulting ValueCollection2.
    /// </summary>
    public override AsnObject Combine()
    {
        return new ValueCollection2(left, right);
    }
}
internal sealed class StringListBuilder
{
    private readonly System.Collections.Generic.List<string> items = new System.Collections.Generic.List<string>();

    public StringListBuilder()
    {
    }

    /// <summary>
    /// Writes separators only between items, so n items produce n - 1 WriteSpace calls. An empty
    /// list writes only BeginArray and EndArray.
    /// </summary>
    internal void WriteTo(IBinaryWriter writer)
    {
        writer.BeginArray();
        for (int i = 0; i < items.Count; i++)
        {
            writer.cnql(items[i]);
            if (i < items.Count - 1)
            {
                writer.WriteSpace();
            }
        }

        writer.EndArray();
    }

    internal void Add(string item)
    {
        items.Add(item);
    }

    internal int Count()
    {
        return items.Count;
    }

    /// <summary>
    /// IndexerName sets the metadata name of the indexer. An out-of-range index throws from List.
    /// </summary>
    [global::System.Runtime.CompilerServices.IndexerName("Item")]
    internal string this[int index] => items[index];
}
internal sealed class TwoBitStack
{
    /// <summary>
    /// Holds 0x55555555, the low bit of every two-bit slot. IsValid tests against it.
    /// </summary>
    private static readonly int mask;

    /// <summary>
    /// Holds up to 16 two-bit slots, with the newest value in the lowest two bits. Pushing into the
    /// top slot can set bit 31 and make the value negative.
    /// </summary>
    private int bits;

    public TwoBitStack()
    {
    }

    static TwoBitStack()
    {
        mask = BuildMask();
    }

    /// <summary>
    /// Each slot is two bits and holds the value plus one, so an empty slot (00) is never confused
    /// with a stored 0. The stack is full once the highest slot is in use, which is when bit 30 or
    /// bit 31 is set.
    /// </summary>
    internal void Push(int value)
    {
        if (bits >> 30 != 0)
        {
            throw new global::System.InvalidOperationException(global::StringTable2.Lookup(-2076979002));
        }

        // Only the low two bits of the input count. 5 stores 1, while 3 and -1 both become 4 and
        // are rejected below.
        value = (value & 3) + 1;
        if (value > 3)
        {
            throw new global::System.ArgumentOutOfRangeException(global::StringTable2.Lookup(-2076978963));
        }

        bits <<= 2;
        bits |= value;
    }

    internal int Pop()
    {
        if (bits == 0)
        {
            throw new global::System.InvalidOperationException(global::StringTable2.Lookup(-2076876382));
        }

        int value = PeekAt(0);
        // Uses an unsigned shift so that a negative bits value does not sign-extend. For example,
        // an arithmetic shift would turn 0xC0000000 into 0xF0000000, leaving filled slots that
        // were never pushed.
        bits = (int)((uint)bits >> 2);
        return value;
    }

    /// <summary>
    /// On an empty stack PeekAt returns -1, so this check and TopIsOne return false instead of
    /// throwing.
    /// </summary>
    internal bool TopIsTwo()
    {
        return PeekAt(0) == 2;
    }

    internal bool TopIsOne()
    {
        return PeekAt(0) == 1;
    }

    /// <summary>
    /// A slot has its low bit clear only when it holds 2, which is a pushed 1, or when it is empty.
    /// The result is therefore true only when the stack is non-empty and every pushed value was 1.
    /// </summary>
    internal bool IsValid()
    {
        return bits != 0 && (bits & mask) == 0;
    }

    private bool HasMultiple()
    {
        return Depth() > 1;
    }

    private int PeekAt(int depth)
    {
        // Stored values are one higher than pushed values, so an empty slot reads back as -1.
        return (bits >> (depth * 2) & 3) - 1;
    }

    [global::DisplayNameAttribute]
    private int Depth()
    {
        // Counts slots by shifting until nothing remains. For bits 0b1001, from two pushes, the
        // remainders are 9, then 2, then 0, so the depth is 2.
        int depth = 0;
        for (; depth < 32; depth++)
        {
            int rest = bits >> (depth * 2);
            if (rest == 0)
            {
                break;
            }
        }

        return depth;
    }

    /// <summary>
    /// Starts from ~2 &amp; 3 = 1 and ORs in 1, 4, 16, and so on. The loop ends when shifting 1
    /// &lt;&lt; 30 left by two more bits drops it out to 0, giving 0x55555555.
    /// </summary>
    private static int BuildMask()
    {
        int pattern = ~2 & 3;
        int result = 0;
        for (int step = pattern; step != 0; step <<= 2)
        {
            result |= step;
        }

        return result;
    }
}
/// <summary>
/// May be applied once to a method and is not inherited by overriding methods.
/// </summary>
[global::System.AttributeUsage(global::System.AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
internal sealed class MappingAttribute : global::System.Attribute
{
    /// <summary>
    /// The mapped name is fixed by the constructor. The other fields are reached through settable
    /// properties, and DebuggerBrowsable Never hides all of them from debugger views.
    /// </summary>
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly string name;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string alias;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private ValueConverter7 converter;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private global::System.Type targetType;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isRequired;

    public MappingAttribute(string mappedName)
    {
        name = mappedName;
    }

    public string GetName()
    {
        return name;
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public string Alias
    {
        get
        {
            return alias;
        }
        set
        {
            alias = value;
        }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public ValueConverter7 Converter
    {
        get
        {
            return converter;
        }
        set
        {
            converter = value;
        }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public global::System.Type TargetType
    {
        get
        {
            return targetType;
        }
        set
        {
            targetType = value;
        }
    }

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsRequired
    {
        get
        {
            return isRequired;
        }
        set
        {
            isRequired = value;
        }
    }
}
internal sealed class ImageBuffer
{
    /// <summary>
    /// Stores the caller's array itself, and GetData returns that same instance, so writes through
    /// either reference are seen by both.
    /// </summary>
    private readonly byte[] data;

    private readonly int width;

    private readonly int height;

    private readonly int offset;

    /// <summary>
    /// offset defaults to 0 when omitted; the constructor checks none of its values.
    /// </summary>
    public ImageBuffer(byte[] data, int width, int height, int offset = 0)
    {
        this.data = data;
        this.width = width;
        this.height = height;
        this.offset = offset;
    }

    public byte[] GetData()
    {
        return data;
    }

    public int GetWidth()
    {
        return width;
    }

    public int GetHeight()
    {
        return height;
    }

    public int GetOffset()
    {
        return offset;
    }

    public System.Drawing.Size GetSize()
    {
        return new System.Drawing.Size(GetWidth(), GetHeight());
    }
}
internal sealed class HeadingState : BitFlagsBase
{
    /// <summary>
    /// A public static field that is not readonly and is shared by every instance. It is assigned
    /// in the static constructor, but any code can reassign it.
    /// </summary>
    public static string StateKey;

    public HeadingState()
    {
    }

    /// <summary>
    /// Keeps the full level in dmle but stores only its low three bits under StateKey: 9 becomes 1
    /// and -1 becomes 7.
    /// </summary>
    public override void SetLevel(int level)
    {
        dmle = level;
        dmlf[StateKey] = level & 7;

        if (SegmentStreamReader.TraceEnabled)
        {
            // Prints dmlf through Console.WriteLine, so its ToString result is what appears when
            // tracing is on.
            System.Console.WriteLine(dmlf);
        }
    }

    static HeadingState()
    {
        StateKey = global::StringTable2.Lookup(-2076525895);
    }
}
internal static class OfficeMathWriter
{
    /// <summary>
    /// Dispatches on the node's math object type. OMath and MatrixRow write a single cbsl,
    /// OMathPara goes to WriteMathParagraph, argument-like parts go to WriteArgument, and the
    /// remaining structures go to WriteContainer. Limit is routed to WriteArgument, while
    /// LowerLimit and UpperLimit use WriteContainer. Any other type throws
    /// InvalidOperationException.
    /// </summary>
    internal static void WriteMathObject(ZenbeMex.Math.OfficeMath math, RtfDocumentWriter4 writer)
    {
        Emitter emitter = writer.GetRtfWriter();
        switch (math.fgyi().agdw())
        {
            case ZenbeMex.Math.MathObjectType.OMath:
                emitter.cbsl(global::StringTable2.Lookup(-2076640249));
                break;
            case ZenbeMex.Math.MathObjectType.OMathPara:
                WriteMathParagraph(math, writer);
                break;
            case ZenbeMex.Math.MathObjectType.Accent:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076606738));
                break;
            case ZenbeMex.Math.MathObjectType.Bar:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610278));
                break;
            case ZenbeMex.Math.MathObjectType.BorderBox:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610282));
                break;
            case ZenbeMex.Math.MathObjectType.Box:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610300));
                break;
            case ZenbeMex.Math.MathObjectType.Delimiter:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610256));
                break;
            case ZenbeMex.Math.MathObjectType.Array:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610258));
                break;
            case ZenbeMex.Math.MathObjectType.GroupCharacter:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610180));
                break;
            case ZenbeMex.Math.MathObjectType.Phantom:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610141));
                break;
            case ZenbeMex.Math.MathObjectType.Degree:
                WriteArgument(math, writer, global::StringTable2.Lookup(-2076632429));
                break;
            case ZenbeMex.Math.MathObjectType.Argument:
                WriteArgument(math, writer, global::StringTable2.Lookup(-2076632511));
                break;
            case ZenbeMex.Math.MathObjectType.Fraction:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610216));
                break;
            case ZenbeMex.Math.MathObjectType.Denominator:
                WriteArgument(math, writer, global::StringTable2.Lookup(-2076632485));
                break;
            case ZenbeMex.Math.MathObjectType.Numerator:
                WriteArgument(math, writer, global::StringTable2.Lookup(-2076632529));
                break;
            case ZenbeMex.Math.MathObjectType.Function:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610239));
                break;
            case ZenbeMex.Math.MathObjectType.FunctionName:
                WriteArgument(math, writer, global::StringTable2.Lookup(-2076632489));
                break;
            case ZenbeMex.Math.MathObjectType.Limit:
                WriteArgument(math, writer, global::StringTable2.Lookup(-2076632449));
                break;
            case ZenbeMex.Math.MathObjectType.LowerLimit:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610205));
                break;
            case ZenbeMex.Math.MathObjectType.UpperLimit:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610148));
                break;
            case ZenbeMex.Math.MathObjectType.Matrix:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610163));
                break;
            case ZenbeMex.Math.MathObjectType.MatrixRow:
                emitter.cbsl(global::StringTable2.Lookup(-2076610117));
                break;
            case ZenbeMex.Math.MathObjectType.NAry:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610128));
                break;
            case ZenbeMex.Math.MathObjectType.Radical:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610083));
                break;
            case ZenbeMex.Math.MathObjectType.SubscriptPart:
                WriteArgument(math, writer, global::StringTable2.Lookup(-2076632473));
                break;
            case ZenbeMex.Math.MathObjectType.SuperscriptPart:
                WriteArgument(math, writer, global::StringTable2.Lookup(-2076632469));
                break;
            case ZenbeMex.Math.MathObjectType.PreSubSuperscript:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610103));
                break;
            case ZenbeMex.Math.MathObjectType.Subscript:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610108));
                break;
            case ZenbeMex.Math.MathObjectType.SubSuperscript:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610057));
                break;
            case ZenbeMex.Math.MathObjectType.Superscript:
                WriteContainer(math, writer, global::StringTable2.Lookup(-2076610073));
                break;
            default:
                throw new global::System.InvalidOperationException(global::StringTable2.Lookup(-2076713223));
        }
    }

    /// <summary>
    /// Writes the paragraph name, then a property group with EndElement only when the node holds at
    /// least one property.
    /// </summary>
    private static void WriteMathParagraph(ZenbeMex.Math.OfficeMath math, RtfDocumentWriter4 writer)
    {
        Emitter emitter = writer.GetRtfWriter();
        emitter.cbsl(global::StringTable2.Lookup(-2076640201));
        MathNode node = math.fgyi();
        if (node.Count() > 0)
        {
            emitter.cbsl(global::StringTable2.Lookup(-2076610542));
            WriteProperties((PropertyMap)node, emitter);
            EndElement(emitter);
        }
    }

    /// <summary>
    /// Always writes the name. A property group, named name plus a fixed suffix, follows only when
    /// the node has properties, the font has properties, or the matrix has column entries. Within
    /// the group the order is properties, matrix columns, font, then EndElement.
    /// </summary>
    private static void WriteContainer(ZenbeMex.Math.OfficeMath math, RtfDocumentWriter4 writer, string name)
    {
        Emitter emitter = writer.GetRtfWriter();
        emitter.cbsl(name);
        MathNode node = math.fgyi();
        FontProperties font = math.fgyj();
        if (node.Count() > 0 || HasFontProperties(font) || HasMatrixColumns(node))
        {
            emitter.cbsl(name + global::StringTable2.Lookup(-2076422361));
            WriteProperties((PropertyMap)node, emitter);
            if (HasMatrixColumns(node))
            {
                WriteMatrixColumns(((MathMatrixNode)(object)math.fgyi()).cgsd(), emitter);
            }

            WriteFontProperties(font, writer);
            EndElement(emitter);
        }
    }

    /// <summary>
    /// True only for a Matrix node with at least one column entry. The type check comes first, so
    /// the cast is reached only for Matrix nodes.
    /// </summary>
    private static bool HasMatrixColumns(MathNode node)
    {
        return node.agdw() == ZenbeMex.Math.MathObjectType.Matrix && ((MathMatrixNode)(object)node).cgsd().CountItems() != 0;
    }

    /// <summary>
    /// Run-length groups adjacent columns with equal alignment into one column entry with a count.
    /// For alignments L, L, C the output is L with count 2, then C with count 1. A run is flushed
    /// once it passes 64, so 100 equal columns are written as 65 and then 35.
    /// </summary>
    private static void WriteMatrixColumns(TokenList columns, Emitter emitter)
    {
        emitter.cbsl(global::StringTable2.Lookup(-2076606803));
        int run = 1;
        for (int i = 0; i < columns.CountItems(); i++)
        {
            AlignmentState current = columns[i];
            AlignmentState next = i + 1 < columns.CountItems() ? columns[i + 1] : null;
            if (next == null || current.GetAlignment() != next.GetAlignment() || run > 64)
            {
                WriteMatrixColumn(current, run, emitter);
                run = 1;
            }
            else if (current.GetAlignment() == next.GetAlignment())
            {
                run++;
            }
        }

        EndElement(emitter);
    }

    /// <summary>
    /// Writes two opening names, then the count and the alignment formatted by WordEnumMappings,
    /// followed by two cbss calls.
    /// </summary>
    private static void WriteMatrixColumn(AlignmentState column, int count, Emitter emitter)
    {
        emitter.cbsl(global::StringTable2.Lookup(-2076606759));
        emitter.cbsl(global::StringTable2.Lookup(-2076606762));
        emitter.cbsl(global::StringTable2.Lookup(-2076606783), count);
        emitter.cbsl(global::StringTable2.Lookup(-2076606733), WordEnumMappings.FormatHorizontalAlignment(column.GetAlignment()));
        emitter.cbss();
        emitter.cbss();
    }

    /// <summary>
    /// Iterates the map by position and maps each numeric key to one element; keys with no case are
    /// skipped. Each case unboxes with a fixed type, so a value of another type throws
    /// InvalidCastException. 15550 is the only case that breaks out to the bool write after the
    /// switch, and its effect is the same as the other bool cases.
    /// </summary>
    private static void WriteProperties(PropertyMap properties, Emitter emitter)
    {
        for (int i = 0; i < properties.Count(); i++)
        {
            int key = properties.KeyAt(i);
            object value = properties.ValueAt(i);
            object obj;
            switch (key)
            {
                case 15010:
                    emitter.cbsk(global::StringTable2.Lookup(-2076632433), (int)value);
                    continue;
                case 15040:
                // Three keys share the same character element name.
                case 15045:
                case 15280:
                    WriteCharElement(emitter, global::StringTable2.Lookup(-2076606509), (char)value);
                    continue;
                case 15030:
                case 15290:
                    obj = value;
                    emitter.cbsl(global::StringTable2.Lookup(-2076607257), EnumStringConverter.FormatContentControlLock((VerticalAlignment2)obj));
                    continue;
                case 15050:
                    WriteBoolElement(global::StringTable2.Lookup(-2076607139), (bool)value, emitter);
                    continue;
                case 15070:
                    WriteBoolElement(global::StringTable2.Lookup(-2076607155), (bool)value, emitter);
                    continue;
                case 15080:
                    WriteBoolElement(global::StringTable2.Lookup(-2076607108), (bool)value, emitter);
                    continue;
                case 15060:
                    WriteBoolElement(global::StringTable2.Lookup(-2076607134), (bool)value, emitter);
                    continue;
                case 15090:
                    WriteBoolElement(global::StringTable2.Lookup(-2076607086), (bool)value, emitter);
                    continue;
                case 15100:
                    WriteBoolElement(global::StringTable2.Lookup(-2076607097), (bool)value, emitter);
                    continue;
                case 15110:
                    WriteBoolElement(global::StringTable2.Lookup(-2076607049), (bool)value, emitter);
                    continue;
                case 15120:
                    WriteBoolElement(global::StringTable2.Lookup(-2076607068), (bool)value, emitter);
                    continue;
                case 15140:
                    emitter.cbsk(global::StringTable2.Lookup(-2076632444), (bool)value);
                    continue;
                case 15150:
                    WriteStyleValue((MathCharacterSpec)value, emitter);
                    continue;
                case 15170:
                    WriteBoolElement(global::StringTable2.Lookup(-2076607034), (bool)value, emitter);
                    continue;
                case 15160:
                    WriteBoolElement(global::StringTable2.Lookup(-2076606991), (bool)value, emitter);
                    continue;
                case 15130:
                    WriteBoolElement(global::StringTable2.Lookup(-2076607007), (bool)value, emitter);
                    continue;
                case 15180:
                    WriteCharElement(emitter, global::StringTable2.Lookup(-2076607455), (char)value);
                    continue;
                case 15190:
                    WriteCharElement(emitter, global::StringTable2.Lookup(-2076607406), (char)value);
                    continue;
                case 15200:
                    WriteCharElement(emitter, global::StringTable2.Lookup(-2076607421), (char)value);
                    continue;
                case 15210:
                    WriteBoolElement(global::StringTable2.Lookup(-2076606560), (bool)value, emitter);
                    continue;
                case 15220:
                    obj = value;
                    emitter.cbsl(global::StringTable2.Lookup(-2076607364), EnumStringConverter.FormatFrameWrap((FrameWrap)obj));
                    continue;
                case 15270:
                    emitter.cbsl(global::StringTable2.Lookup(-2076607323), (int)value);
                    continue;
                case 15260:
                    emitter.cbsl(global::StringTable2.Lookup(-2076607319), (int)value);
                    continue;
                case 15230:
                    emitter.cbsl(global::StringTable2.Lookup(-2076607336), PropertyHelper.ango((MathSymbolSpec)value));
                    continue;
                case 15240:
                    WriteBoolElement(global::StringTable2.Lookup(-2076607351), (bool)value, emitter);
                    continue;
                case 15250:
                    WriteBoolElement(global::StringTable2.Lookup(-2076607303), (bool)value, emitter);
                    continue;
                // The Bottom view type writes nothing; every other view type is formatted through
                // EnumStringConverter.
                case 15300:
                    var viewType = (DocumentViewType)value;
                    if (viewType == DocumentViewType.Bottom)
                    {
                        continue;
                    }

                    emitter.cbsl(global::StringTable2.Lookup(-2076606701), EnumStringConverter.FormatDocumentViewType(viewType));
                    continue;
                case 15310:
                    WriteBoolElement(global::StringTable2.Lookup(-2076606465), (bool)value, emitter);
                    continue;
                case 15320:
                    WriteBoolElement(global::StringTable2.Lookup(-2076606486), (bool)value, emitter);
                    continue;
                case 15330:
                    WriteBoolElement(global::StringTable2.Lookup(-2076606949), (bool)value, emitter);
                    continue;
                case 15340:
                    WriteBoolElement(global::StringTable2.Lookup(-2076606965), (bool)value, emitter);
                    continue;
                case 15450:
                    WriteBoolElement(global::StringTable2.Lookup(-2076606918), (bool)value, emitter);
                    continue;
                case 15460:
                    obj = value;
                    emitter.cbsl(global::StringTable2.Lookup(-2076610218), EnumStringConverter.FormatTextDirection((BarStyle)obj));
                    continue;
                case 15490:
                    emitter.cbsl(global::StringTable2.Lookup(-2076606598), (int)value);
                    continue;
                case 15500:
                    emitter.cbsl(global::StringTable2.Lookup(-2076606642), (int)value);
                    continue;
                case 15470:
                    WriteBoolElement(global::StringTable2.Lookup(-2076606626), (bool)value, emitter);
                    continue;
                case 15480:
                    emitter.cbsl(global::StringTable2.Lookup(-2076606614), (int)value);
                    continue;
                case 15510:
                    obj = value;
                    emitter.cbsl(global::StringTable2.Lookup(-2076606569), EnumStringConverter.FormatNumeralForm((ScriptLayoutKind)obj));
                    continue;
                case 15520:
                    WriteBoolElement(global::StringTable2.Lookup(-2076606592), (bool)value, emitter);
                    continue;
                case 15530:
                    WriteBoolElement(global::StringTable2.Lookup(-2076606544), (bool)value, emitter);
                    continue;
                case 15540:
                    WriteBoolElement(global::StringTable2.Lookup(-2076606940), (bool)value, emitter);
                    continue;
                case 15550:
                    break;
                default:
                    continue;
            }

            WriteBoolElement(global::StringTable2.Lookup(-2076606876), (bool)value, emitter);
        }
    }

    /// <summary>
    /// Writes the spec's dbym() value under a fixed name. It is internal, so callers outside this
    /// class can use it too.
    /// </summary>
    internal static void WriteStyleValue(MathCharacterSpec spec, Emitter emitter)
    {
        emitter.cbsl(global::StringTable2.Lookup(-2076607469), spec.dbym());
    }

    /// <summary>
    /// Writes the name and any font group. A spacing group follows only when the adapter reports a
    /// non-zero spacing. Unlike WriteContainer, no property map is written.
    /// </summary>
    private static void WriteArgument(ZenbeMex.Math.OfficeMath math, RtfDocumentWriter4 writer, string name)
    {
        Emitter emitter = writer.GetRtfWriter();
        emitter.cbsl(name);
        WriteFontProperties(math.fgyj(), writer);
        int spacing = ((MathObjectAdapter)(object)math.fgyi()).Spacing();
        if (spacing != 0)
        {
            emitter.cbsl(global::StringTable2.Lookup(-2076610554));
            emitter.cbsl(global::StringTable2.Lookup(-2076607429), spacing);
            emitter.cbss();
        }
    }

    private static bool HasFontProperties(FontProperties font)
    {
        return font.Count() != 0;
    }

    /// <summary>
    /// Writes nothing when the font has no properties, so callers may call it unconditionally.
    /// Otherwise the paragraph writer's aicy fills a group that cbss closes.
    /// </summary>
    private static void WriteFontProperties(FontProperties font, RtfDocumentWriter4 writer)
    {
        if (!HasFontProperties(font))
        {
            return;
        }

        Emitter emitter = writer.GetRtfWriter();
        emitter.cbsl(global::StringTable2.Lookup(-2076606842));
        writer.GetParagraphWriter().aicy(font);
        emitter.cbss();
    }

    internal static void EndElement(Emitter emitter)
    {
        emitter.cbss();
    }

    private static void WriteCharElement(Emitter emitter, string name, char value)
    {
        // A NUL character is written as empty text rather than as a character.
        string text = value != 0 ? value.ToString() : string.Empty;
        emitter.cbsl(name);
        emitter.cbso(text);
        emitter.cbss();
    }

    internal static void WriteBoolElement(string name, bool value, Emitter emitter)
    {
        // The bool is written as one of two fixed lookup strings chosen by value.
        emitter.cbsl(name, value ? global::StringTable2.Lookup(-2077014266) : global::StringTable2.Lookup(-2076767933));
    }
}
