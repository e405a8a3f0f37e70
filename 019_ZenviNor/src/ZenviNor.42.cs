/*
 * Turns CAD, CGM and PLT drawing entities into renderable shapes. It also parses and writes two
 * binary font-table structures, and supplies font lookup, style accessors and per-record rendering
 * handlers. Each converter casts its incoming entity to one concrete type, computes points or text
 * placement, and returns a shape or path. The CGM rectangle can instead only enlarge the
 * renderer's bounds. The table classes read binary data, keep it in fields, and serialize it back
 * from those fields. The font provider holds one default font in static state shared by all
 * instances, and uses it to decide when a fallback font name is tried.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;
using System;
using System.Collections.Generic;

/// <summary>
/// Convert, GetPoints and GetBoundaryLoops all start from GetInsertionPoint, so rendered text,
/// outline points and boundary loops share the same justified and rotated anchor.
/// </summary>
internal sealed class CadTextConverter : EntityRendererBase
{
    /// <summary>
    /// One outliner per converter serves both the shape fallback in Convert and the point and loop
    /// queries.
    /// </summary>
    private readonly CadTextOutliner outliner = new CadTextOutliner();

    public CadTextConverter() { }

    [System.Runtime.CompilerServices.SpecialName]
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.TEXT;
    }

    public override NodeBase5 Convert(CadEntityBase a, CadRenderer b, TransformEntry c)
    {
        Cad3DPoint g = GetInsertionPoint(a, b);
        CadText i = (CadText)a;

        // The factory path is taken only when the style yields a font name and the renderer has a
        // non-null, non-empty SHX font array. Otherwise the text is drawn as an outlined shape.
        // TryGetFontName runs first, so the SHX check happens even when the lookup succeeds.
        if (!TextEntityFactory.TryGetFontName(b.GetEldeTix(), i.StyleType, out string j) || b.shxFonts == null || b.shxFonts.Length == 0)
        {
            return outliner.CreateShape(a, b, c, g);
        }

        return new TextEntityFactory().BuildTextEntity(j, i, b, c, g);
    }

    public override List<Vector3D2> GetPoints(CadEntityBase a, CadRenderer b)
    {
        Cad3DPoint c = GetInsertionPoint(a, b);
        return outliner.GetOutlinePoints(a, b, c);
    }

    public override List<Vector3D2[]> GetBoundaryLoops(CadEntityBase a, CadRenderer b)
    {
        Cad3DPoint c = GetInsertionPoint(a, b);
        return outliner.GetBoundaryLoops(a, b, c);
    }

    /// <summary>
    /// Returns the point text is drawn from. It is the first alignment point unless the
    /// justification and header-flag rules below move it to a measured offset from the second
    /// alignment point.
    /// </summary>
    private Cad3DPoint GetInsertionPoint(CadEntityBase a, CadRenderer b)
    {
        CadText c = (CadText)a;
        Cad3DPoint g = new Cad3DPoint(c.FirstAlignment.X, c.FirstAlignment.Y, c.FirstAlignment.Z);

        // With both justifications zero, the first alignment point is returned untouched.
        if (c.VerticalJustification != 0 || c.HorizontalJustification != 0)
        {
            // Horizontal justification values of 3 or more also keep the first alignment point.
            if (c.HorizontalJustification < 3)
            {
                // Because && binds tighter than ||, this reads as: flag None, or flag Left with
                // both alignment X values within 1E-04.
                if (b.GetEldeTix().GetHeaderFlag() == HeaderFlag.None || b.GetEldeTix().GetHeaderFlag() == HeaderFlag.Left && Math.Abs(c.FirstAlignment.X - c.SecondAlignmentPoint.X) < 1E-04f)
                {
                    g = new Cad3DPoint(c.SecondAlignmentPoint.X, c.SecondAlignmentPoint.Y, c.SecondAlignmentPoint.Z);
                    string i = TextGeometryHelper.PrepareTextValue(b, c.DefaultValue);
                    TextLayout5 j = TextGeometryHelper.ResolveTextFormat(b, c.StyleType, i);
                    // A horizontal scale below 1E-04, including zero or negative, is treated as 1,
                    // so the measured width is never collapsed or flipped.
                    float k = c.ScaleX < 1E-04f ? 1f : (float)c.ScaleX;
                    double l = FontScaling.ScaleFontSize(j, c.TextHeight, true);
                    // Width comes from the resolved font layout at the scaled font size, times the
                    // horizontal scale. For example, a measured 20 with ScaleX 2 gives m = 40.
                    double m = j.MeasureWidth(i, l) * k;

                    // Centering shifts left by half the width and right alignment by the full
                    // width. For example, with m = 40 and X = 100, value 1 gives X = 80 and value
                    // 2 gives X = 60.
                    if (c.HorizontalJustification == 1) { g.X -= m / 2.0; }
                    if (c.HorizontalJustification == 2) { g.X -= m; }
                    // Vertical value 1 raises Y by the height times the font's aspect ratio.
                    // Values 2 and 3 lower Y by half and by the full text height.
                    if (c.VerticalJustification == 1) { g.Y += c.TextHeight * TextLayoutHelper.GetAspectRatio(j.GetPrimaryName()); }
                    if (c.VerticalJustification == 2) { g.Y -= c.TextHeight / 2; }
                    if (c.VerticalJustification == 3) { g.Y -= c.TextHeight; }

                    // Rotation is applied only above 1E-04 in magnitude, about the second
                    // alignment point, after all justification shifts.
                    if (Math.Abs(c.TextRotation) > 1E-04f)
                    {
                        Vector3D2 n = PointQuantizer2.Rotate(new Vector3D2(g.X, g.Y), c.TextRotation, new Vector3D2(c.SecondAlignmentPoint.X, c.SecondAlignmentPoint.Y), true);
                        g.X = n.GetX();
                        g.Y = n.GetY();
                    }
                }
            }
        }

        return g;
    }
}

/// <summary>
/// Emits a CGM rectangle as a four-point closed polygon, or just feeds its corners into the
/// renderer bounds during a bounds pass.
/// </summary>
internal sealed class CgmRectangleConverter : CgmCommandBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override Dictionary<ClassCode, int> ClassCodeCounts()
    {
        // Registers this command under the graphical primitive class with the count 11 that the
        // base class reads.
        return new Dictionary<ClassCode, int>()
        {
            {ClassCode.GraphicalPrimitiveElements, 11}
        };
    }

    public override ShapeGroup Convert(Command a, CgmRenderer b, bool c)
    {
        RectangleElement g = (RectangleElement)a;

        // Every corner goes through the same renderer transform before it is stored, so the
        // polygon is in output space.
        Matrix4 i = CreateState(b);

        List<Vector3D2> j = new List<Vector3D2>();

        // Corners are emitted first, (second X, first Y), second, (first X, second Y), which walks
        // the rectangle perimeter in order without crossing.
        Point3D k = new Point3D(g.FirstCorner.X, g.FirstCorner.Y, 0);
        k.Transform(i);
        j.Add(new Vector3D2(k.X, k.Y, k.Z));

        Point3D l = new Point3D(g.SecondCorner.X, g.FirstCorner.Y, 0);
        l.Transform(i);
        j.Add(new Vector3D2(l.X, l.Y, k.Z));

        Point3D m = new Point3D(g.SecondCorner.X, g.SecondCorner.Y, 0);
        m.Transform(i);
        j.Add(new Vector3D2(m.X, m.Y, m.Z));

        Point3D n = new Point3D(g.FirstCorner.X, g.SecondCorner.Y, 0);
        n.Transform(i);
        j.Add(new Vector3D2(n.X, n.Y, n.Z));

        // In a bounds pass only the renderer extent grows and null is returned, so callers must
        // not expect a shape then.
        if (c)
        {
            b.ExpandBounds(j);
            return null;
        }

        // The shape is built closed, so the edge from the fourth corner back to the first is
        // drawn.
        ShapeGroup o = ShapeGroup.FromShapes(j.ToArray(), true);

        ApplyDefaultLineStyle(o, b, a);
        return o;
    }
}

/// <summary>
/// Draws a PLT circle as a closed polygon from a tessellated full arc.
/// </summary>
internal sealed class PltCircleConverter : PltPlotConverter
{
    public override NodeBase5 ConvertPlotObject(PltPlotObject a, int b)
    {
        PltPlotCircle c = (PltPlotCircle)a;
        float d = (float)c.Radius();

        // Equal radii make the arc circular, and a 360-degree sweep from 0 with high quality gives
        // the full outline. The radius is narrowed to float first.
        Point3D[] e = ArcTessellator.TessellateArc(d, d, new Point3D(c.CenterPoint().GetX(), c.CenterPoint().GetY()), 360, 0, 0, RasterizationQualityValue.High);

        List<Vector3D2> f = new List<Vector3D2>();

        for (int g = 0; g < e.Length; g++)
        {
            // Only X and Y of each tessellated point are kept.
            f.Add(new Vector3D2(e[g].X, e[g].Y));
        }

        return PathGeometry3.FromPointsAndClosed(f.ToArray(), true);
    }
}

/// <summary>
/// Holds one width/data pair per metric count from the source header, followed by one extra short
/// for each glyph beyond that count. Data is read lazily through Load and written back by GetBytes.
/// </summary>
internal sealed class CadAuxiliaryTable : StreamSegment
{
    private EntryList entries;
    private short[] extraShorts;

    /// <summary>
    /// Load is called before returning, so callers see the parsed entries rather than an unset
    /// field.
    /// </summary>
    public EntryList GetEntries()
    {
        Load();
        return entries;
    }

    public short[] GetExtraShorts()
    {
        Load();
        return extraShorts;
    }

    internal override void OnSave(BinaryStreamReader3 a)
    {
        base.OnSave(a);
    }

    internal override void OnLoad(BinaryStreamReader3 a)
    {
        base.OnLoad(a);

        // When IsDone reports true, nothing is read and both collections are set empty. Otherwise
        // the stream is parsed from the position given by GetLength.
        if (!IsDone())
        {
            a.SetPosition(GetLength());

            // The pair count comes from the source's horizontal header, so the header must already
            // be available when this segment loads.
            int b = GetSource().GetHorizontalHeader().GetMetricCount();
            entries = new EntryList(b);

            for (int c = 0; c < b; c++)
            {
                entries.AddEntry(new TableEntry(a.ReadUInt16(), a.ReadInt16()));
            }

            // The extra count is glyphs minus metrics. For example, 120 glyphs and 100 metrics
            // gives 20 trailing shorts. A negative difference reads nothing and leaves extraShorts
            // unassigned.
            int d = GetSource().GetMaximumProfile().GetGlyphCount() - GetSource().GetHorizontalHeader().GetMetricCount();

            if (d >= 0)
            {
                extraShorts = new short[d];

                for (int e = 0; e < d; e++)
                {
                    extraShorts[e] = a.ReadShort();
                }
            }
        }
        else
        {
            entries = new EntryList();
            extraShorts = new short[0];
        }
    }

    internal override void GetBytes(out byte[] a, out uint b, out uint c)
    {
        // When IsDone is true, bytes are rebuilt from the in-memory entries and extra shorts in
        // read order, then padded. Otherwise the base segment supplies its stored bytes.
        if (IsDone())
        {
            using (System.IO.MemoryStream d = new System.IO.MemoryStream())
            using (BinaryStreamWriter e = new BinaryStreamWriter(d, true))
            {
                for (int f = 0; f < entries.Count(); f++)
                {
                    TableEntry g = entries.GetEntry(f);
                    e.WriteUInt16(g.Width);
                    e.WriteInt16(g.Data);
                }

                foreach (short h in extraShorts)
                {
                    e.WriteShort(h);
                }

                PadAndFinish(e, d, out a, out b, out c);
            }
        }
        else
        {
            base.GetBytes(out a, out b, out c);
        }
    }

    /// <summary>
    /// Returns true only when the entry count equals the current metric count and the extra array
    /// length equals glyphs minus metrics. A mismatch on either gives false.
    /// </summary>
    internal override bool NeedsLoad()
    {
        bool a = true;
        int b = GetSource().GetHorizontalHeader().GetMetricCount();
        if (entries.Count() != b)
        {
            a = false;
        }

        int c = GetSource().GetMaximumProfile().GetGlyphCount() - GetSource().GetHorizontalHeader().GetMetricCount();
        if (extraShorts.Length != c)
        {
            a = false;
        }

        return a;
    }

    [System.Reflection.DefaultMember("Item")]
    public sealed class EntryList
    {
        private List<TableEntry> items;

        internal EntryList(int a)
        {
            items = new List<TableEntry>(a);
        }

        internal EntryList() => items = new List<TableEntry>();

        public int Count() => items.Count;

        public TableEntry GetEntry(int a) => items[a];

        public void SetEntry(int a, TableEntry b) => items[a] = b;

        internal void AddEntry(TableEntry a) => items.Add(a);
    }

    public struct TableEntry
    {
        public ushort Width;
        public short Data;

        /// <summary>
        /// The constructor takes the width first and the data second, matching the read order in
        /// OnLoad.
        /// </summary>
        internal TableEntry(ushort a, short b)
        {
            Data = b;
            Width = a;
        }
    }
}

/// <summary>
/// Carries a height and a tolerance on top of the base shape, defaulting to 50 and 0.1.
/// </summary>
internal sealed class LayoutSettings : SpatialShape
{
    internal float BaseHeight = 50f;
    internal float Epsilon = 0.1f;

    public LayoutSettings() { }

    public LayoutSettings(float a) => BaseHeight = a;

    public LayoutSettings(float a, float b)
    {
        BaseHeight = a;
        OffsetX = b;
    }

    public LayoutSettings(float a, float b, float _)
    {
        BaseHeight = a;
        OffsetX = b;
    }

    public float Height() => BaseHeight;

    public void Height(float a) => BaseHeight = a;

    public float Tolerance() => Epsilon;

    public void Tolerance(float a) => Epsilon = a;

    /// <summary>
    /// CopyTo uses the base children copy and CopyToExtended the base properties copy. Both then
    /// copy height, tolerance and Mode.
    /// </summary>
    internal void CopyTo(LayoutSettings a)
    {
        base.CopyChildrenTo(a);
        a.BaseHeight = BaseHeight;
        a.Epsilon = Epsilon;
        a.Mode = Mode;
    }

    internal void CopyToExtended(LayoutSettings a)
    {
        base.CopyPropertiesTo(a);
        a.BaseHeight = BaseHeight;
        a.Epsilon = Epsilon;
        a.Mode = Mode;
    }

    /// <summary>
    /// CloneShape copies through the base children path and Clone through the base properties path,
    /// so the two clones may carry different base state.
    /// </summary>
    public override SpatialShape CloneShape()
    {
        LayoutSettings a = new LayoutSettings();
        base.CopyChildrenTo(a);
        a.BaseHeight = BaseHeight;
        a.Epsilon = Epsilon;
        a.Mode = Mode;
        return a;
    }

    public override object Clone()
    {
        LayoutSettings a = new LayoutSettings();
        base.CopyPropertiesTo(a);
        a.BaseHeight = BaseHeight;
        a.Epsilon = Epsilon;
        a.Mode = Mode;
        return a;
    }
}

internal abstract class FontProviderBase
{
    /// <summary>
    /// Static fields shared by every subclass instance. The volatile flag is written after
    /// defaultFont, so a reader that sees it set also sees the font.
    /// </summary>
    private static TextLayout5 defaultFont;
    private static volatile bool defaultFontLoaded;
    private static readonly object defaultFontLock = new object();

    protected abstract bool CanUseFallback();

    public abstract TextLayout5 ResolveFont(string p0, FontStyle3 p1, bool p2, bool p3);

    internal abstract TextLayout5 GetFontForStyle(FontStyle3 p0);

    internal abstract TextLayout5 GetDefaultFont();

    internal abstract TextLayout5 ResolveFontForChar(char p0, FontStyle3 p1, string p2);

    internal abstract KeyedItemTable LoadFontFile(string p0);

    /// <summary>
    /// The default font is resolved once per process behind a double-checked lock. The lock is
    /// a static object like the fields, so all instances share the lock.
    /// </summary>
    public TextLayout5 GetFont(string a, FontStyle3 b, string c)
    {
        if (!defaultFontLoaded)
        {
            lock (defaultFontLock)
            {
                if (!defaultFontLoaded)
                {
                    // The default is resolved with an empty name and whatever style the first
                    // caller passes, and later calls reuse it regardless of their style.
                    defaultFont = ResolveFont(string.Empty, b, true, false);
                    defaultFontLoaded = true;
                }
            }
        }

        // The requested name is tried first with both flags false.
        TextLayout5 d = ResolveFont(a, b, false, false);

        if (BinaryUtil.IsNonEmpty(c))
        {
            // The fallback name is tried when the requested lookup failed, or when it returned a
            // font whose primary name equals the default's. The latter means the requested name
            // effectively resolved to the default font.
            if (d == null || (defaultFont != null && defaultFont.GetPrimaryName() == d.GetPrimaryName()))
            {
                d = ResolveFont(c, b, false, false);
            }
        }

        // If both names fail, lookup falls back to the font for the style, then to the subclass
        // default. Only when all of these return null is an exception thrown.
        if (d == null)
        {
            d = GetFontForStyle(b);
        }

        if (d == null)
        {
            d = GetDefaultFont();
        }

        if (d == null)
        {
            throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-922972320), a, b));
        }

        return d;
    }

    /// <summary>
    /// All CreateFont overloads end in GetFont. The shorter ones pass a null fallback name, so only
    /// the requested name, style and default steps apply.
    /// </summary>
    public TextFont2 CreateFont(string a, float b, FontStyle3 c) => CreateFont(a, b, c, (string)null);

    public TextFont2 CreateFont(string a, float b, FontStyle3 c, FontVariant g) => CreateFont(a, b, c, (string)null, g);

    public TextFont2 CreateFont(string a, float b, FontStyle3 c, string g) => new TextFont2(b, c, GetFont(a, c, g));

    public TextFont2 CreateFont(string a, float b, FontStyle3 c, string g, FontVariant i) => new TextFont2(b, c, GetFont(a, c, g), i);
}

internal sealed partial class FontVariantAlternatesBuilder : StyleBase
{
    internal static FontVariantAlternatesBuilder Create(ComponentRegistry a) => new FontVariantAlternatesBuilder(a);

    /// <summary>
    /// Wraps the registry's font-variant-alternates value in a labelled node.
    /// </summary>
    public LabelledNode GetFontVariantAlternates() => LabelledNode.Create(GetValue(CssProperty.FontVariantAlternates));
}

internal sealed partial class TextPropertyBuilder : StyleBase
{
    internal static TextPropertyBuilder Create(ComponentRegistry a) => new TextPropertyBuilder(a);

    /// <summary>
    /// Indices 0 to 3 return top, right, bottom and left. Each call builds a fresh side property
    /// bound to the same registry.
    /// </summary>
    public BorderSideProperty GetBorderValue0() => BorderSideProperty.Create(GetRegistry(), BorderSideProperty.BorderSide.Top);
    public BorderSideProperty GetBorderValue1() => BorderSideProperty.Create(GetRegistry(), BorderSideProperty.BorderSide.Right);
    public BorderSideProperty GetBorderValue2() => BorderSideProperty.Create(GetRegistry(), BorderSideProperty.BorderSide.Bottom);
    public BorderSideProperty GetBorderValue3() => BorderSideProperty.Create(GetRegistry(), BorderSideProperty.BorderSide.Left);
    public ValuePair4 GetBorderSpacing() => ValuePair4.Create(GetValue(CssProperty.BorderSpacing));
    public BorderRadiusStyle GetLineWeight() => BorderRadiusStyle.Create(GetRegistry());
    public BorderImageStyle GetLineType() => BorderImageStyle.Create(GetRegistry());
}

/// <summary>
/// Parses a platform/encoding-keyed table of character-mapping subtables, picks one as primary by a
/// fixed preference, and writes only that one back out.
/// </summary>
internal sealed class ObjectRecordCollection : DataBlockWriter
{
    /// <summary>
    /// Keys are built by formatting both codes with this resource-supplied format, so subtables
    /// with the same pair share one list.
    /// </summary>
    private string keyFormat = ResourceStrings2.GetString(-923324538);
    private System.Collections.Generic.Dictionary<string, List<ObjectRecord>> recordsByKey = new System.Collections.Generic.Dictionary<string, List<ObjectRecord>>();

    public ObjectRecordCollection(EndianBinaryReader a)
    {
        // Subtable offsets are relative to this start position, so it is captured before any
        // reading.
        int position = (int)a.GetBaseStream().Position;

        // The leading 16-bit value must be zero, or construction fails.
        if (a.ReadUInt16() != 0)
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-923522601));
        }

        int count = a.ReadUInt16();
        for (int i = 0; i < count; i++)
        {
            ushort platformID = a.ReadUInt16();
            ushort encodingID = a.ReadUInt16();
            int offset = a.ReadInt32();
            int tempPosition = (int)a.GetBaseStream().Position;
            // Each record's offset is resolved against the table start. The directory position is
            // restored after each subtable, so entries are read in directory order regardless of
            // where the data lies.
            a.GetBaseStream().Position = position + offset;
            ushort format = a.ReadUInt16();
            // Formats above 6 carry an extra 16-bit field after the format, which is read and
            // discarded.
            if (format > 6)
            {
                a.ReadUInt16();
            }

            GlyphCodeEntry mapping = null;
            switch (format)
            {
                case 2: mapping = new CmapSubtable(platformID, encodingID, this); break;
                case 4:
                    // Format 4 is kept only for platform 0, or platform 3 with encoding 0 or 1.
                    // Formats 3, 5 and any unlisted format leave mapping null and are skipped.
                    if ((platformID == 0) || ((platformID == 3) && ((encodingID == 1) || (encodingID == 0))))
                        mapping = new SegmentMapTable(platformID, encodingID, (DataBlockWriter)this);
                    break;
                case 6:
                    mapping = new CharacterMapSubtable(platformID, encodingID, this); break;
                case 10:
                    mapping = new CharacterMap(platformID, encodingID, this); break;
                case 12:
                    mapping = new CmapFormat12Table(platformID, encodingID, this); break;
                case 3:
                case 5:
                    break;
            }
            if (mapping != null)
            {
                // The subtable reads its own body from the current position, just past the format
                // field.
                mapping.VisitBlock(a);
                ObjectRecord record = new ObjectRecord(platformID, encodingID, format, this);
                record.Record = mapping;

                string key = BuildKey(platformID, encodingID);
                if (!recordsByKey.ContainsKey(key))
                {
                    recordsByKey[key] = new System.Collections.Generic.List<ObjectRecord>();
                }
                recordsByKey[key].Add(record);
            }

            a.GetBaseStream().Position = tempPosition;
        }

        // A table with no kept subtables is rejected, so later lookups can rely on at least one
        // record.
        if (recordsByKey.Count == 0)
        {
            throw new System.InvalidOperationException(ResourceStrings2.GetString(-923522638));
        }
    }

    /// <summary>
    /// Returns every subtable stored for the pair, in insertion order, or an empty array when the
    /// key is unknown.
    /// </summary>
    public GlyphCodeEntry[] GetRecords(ushort a, ushort b)
    {
        string key = BuildKey(a, b);
        if (!recordsByKey.ContainsKey(key))
        {
            return new GlyphCodeEntry[0];
        }

        ObjectRecord[] array = recordsByKey[key].ToArray();
        List<GlyphCodeEntry> list = new List<GlyphCodeEntry>();
        for (int i = 0; i < array.Length; i++)
        {
            list.Add(array[i].Record);
        }

        return list.ToArray();
    }

    internal EncodingTable Render(SparseTable a)
    {
        // Preference is the primary record, then the first record in any non-empty list, then an
        // empty encoding table flagged by HasRecords.
        GlyphCodeEntry unicodeCmap = FindPrimaryRecord();
        if (unicodeCmap != null)
        {
            return unicodeCmap.ResolveReference(a);
        }

        unicodeCmap = FindFirstNonEmptyRecord();
        if (unicodeCmap != null)
        {
            return unicodeCmap.ResolveReference(a);
        }

        return new EncodingTable(HasRecords());
    }

    /// <summary>
    /// Segments go into the existing primary record when it is a segment map; otherwise a new
    /// 3,1 format-4 record is created and stored under its key.
    /// </summary>
    internal void AddAuxiliaryRecord(SortedKeyList a)
    {
        GlyphCodeEntry unicodeCmap = FindPrimaryRecord();
        if (unicodeCmap is SegmentMapTable)
        {
            ((SegmentMapTable)unicodeCmap).InitializeFromSegments(a);
            return;
        }

        SegmentMapTable newCmap = new SegmentMapTable((ushort)3, (ushort)1, (DataBlockWriter)this);
        newCmap.InitializeFromSegments(a);

        ObjectRecord record = new ObjectRecord(3, 1, 4, this);
        record.Record = newCmap;

        string key = BuildKey(3, 1);
        if (!recordsByKey.ContainsKey(key))
        {
            recordsByKey[key] = new System.Collections.Generic.List<ObjectRecord>();
        }
        recordsByKey[key].Add(record);
    }

    /// <summary>
    /// Walks keys in dictionary order. First codes 0 and 2, and 3 with second code 4, are appended.
    /// First code 3 with second code 0, 1 or 10 is put at the front. For 0 and 10 the search also
    /// stops at once.
    /// </summary>
    public GlyphCodeEntry FindPrimaryRecord()
    {
        List<GlyphCodeEntry> list = new List<GlyphCodeEntry>();
        bool flag = false;
        foreach (string key in recordsByKey.Keys)
        {
            foreach (ObjectRecord item in recordsByKey[key])
            {
                GlyphCodeEntry mapping = item.Record;
                switch (mapping.GetFirstCode())
                {
                    case 0:
                        list.Add(mapping);
                        break;
                    case 2:
                        list.Add(mapping);
                        break;
                    case 3:
                        if (mapping.GetSecondCode() == 0)
                        {
                            list.Insert(0, mapping);
                            flag = true;
                        }
                        else if (mapping.GetSecondCode() == 1)
                        {
                            // A 3,1 entry goes to the front without stopping, so a later 3,0, 3,10
                            // or 3,1 can still displace it. For example, order [0,3], [3,1], [3,0]
                            // returns the 3,0 entry.
                            list.Insert(0, mapping);
                        }
                        else if (mapping.GetSecondCode() == 10)
                        {
                            list.Insert(0, mapping);
                            flag = true;
                        }
                        else if (mapping.GetSecondCode() == 4)
                        {
                            list.Add(mapping);
                        }
                        break;
                }

                if (flag)
                {
                    break;
                }
            }

            if (flag)
            {
                break;
            }
        }

        if (list.Count > 0)
        {
            return list[0];
        }

        return null;
    }

    /// <summary>
    /// Returns the first record of the first key whose list is non-empty, in dictionary enumeration
    /// order.
    /// </summary>
    public GlyphCodeEntry FindFirstNonEmptyRecord()
    {
        foreach (KeyValuePair<string, List<ObjectRecord>> current in recordsByKey)
        {
            List<ObjectRecord> value = current.Value;
            if (value.Count == 0)
            {
                continue;
            }

            return value[0].Record;
        }

        return null;
    }

    /// <summary>
    /// Writes a header of zero and a count, then one directory entry per record, then the data
    /// blocks. Nothing is written if no primary record exists.
    /// </summary>
    internal override void WriteBlock(BinaryPayloadWriter3 a)
    {
        GlyphCodeEntry table = FindPrimaryRecord();
        if (table == null)
        {
            return;
        }

        // Only the primary record is written, so other subtables are dropped on output.
        ObjectRecord[] array = new ObjectRecord[]
        {
            FindRecord(table)
        };

        a.WriteInt16(0);
        a.WriteInt16((ushort)array.Length);
        int num = 0;

        for (int i = 0; i < array.Length; i++)
        {
            // SerializeData must run before the offset is computed, because DataLength feeds the
            // running offset for later records.
            array[i].SerializeData();
            a.WriteInt16(array[i].Kind);
            a.WriteInt16(array[i].Code);
            // The offset is 4 header bytes plus 8 per directory entry plus the preceding data.
            // With one record this gives 4 + 8 + 0 = 12.
            int value = 4 + array.Length * 8 + num;
            a.WriteInt(value);
            num += (int)array[i].DataLength;
        }
        for (int j = 0; j < array.Length; j++)
        {
            a.WriteBytes(array[j].Data, 0, array[j].Data.Length);
        }
    }

    /// <summary>
    /// Finds a record by reference equality on its subtable, across all keys.
    /// </summary>
    private ObjectRecord FindRecord(GlyphCodeEntry a)
    {
        foreach (string key in recordsByKey.Keys)
        {
            foreach (ObjectRecord current in recordsByKey[key])
            {
                if (current.Record == a)
                {
                    return current;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// True only when at least one record is stored under the 3,0 pair.
    /// </summary>
    internal bool HasRecords()
    {
        return GetRecords(3, 0).Length != 0;
    }

    private string BuildKey(ushort a, ushort b)
    {
        return string.Format(keyFormat, a, b);
    }

    private sealed class ObjectRecord
    {
        public ushort Kind;
        public ushort Code;
        public int Format;
        public byte[] Data;
        public uint DataLength;
        public GlyphCodeEntry Record;

        public ObjectRecord(ushort a, ushort b, int c, DataBlockWriter g)
        {
            Kind = a;
            Code = b;
            Format = c;
            Record = new SegmentMapTable(a, b, g);
        }

        /// <summary>
        /// Serializes the subtable into a memory buffer and caches both the bytes and their length
        /// for WriteBlock.
        /// </summary>
        public void SerializeData()
        {
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                BinaryPayloadWriter3 a = new BinaryPayloadWriter3(memoryStream);
                Record.VisitObject(a);
                memoryStream.Flush();
                memoryStream.Position = 0L;
                Data = memoryStream.ToArray();
                DataLength = (uint)Data.Length;
            }
        }
    }
}

internal abstract class EntityOperationBase : StrategyBase
{
    protected abstract void ApplyTyped(AntiAliasSetting p0, RenderState11 p1);

    /// <summary>
    /// Casts the packet to AntiAliasSetting before forwarding. Any other packet type throws an
    /// InvalidCastException.
    /// </summary>
    protected override void ApplyCore(PacketHeader3 a, RenderState11 b)
    {
        AntiAliasSetting c = (AntiAliasSetting)a;
        ApplyTyped(c, b);
    }
}

internal abstract class PathSegmentHandlerBase : ForwardingVisitorBase
{
    protected abstract void ApplyTyped(IntPoint p0, DeviceContext p1);

    public override void ProcessNode(FileCacheKey a, DeviceContext b)
    {
        LineToRecord c = (LineToRecord)a;

        // With a clip region, the segment from the current image position to the target point is
        // added to the clip path instead of being drawn, and the current image moves to the
        // target.
        if (b.HasClipRegion())
        {
            b.GetClipRegion().AddLine((Offset2D)b.GetCurrentImage(), (Offset2D)c.GetPayload().GetPoint());
            b.SetCurrentImage(c.GetPayload().GetPoint());
        }
        else
        {
            // Without a clip region, drawing happens only when a pen is set, but the current
            // bitmap position is updated either way.
            if (b.GetPen() != null)
            {
                ApplyTyped(c.GetPayload().GetPoint(), b);
            }

            b.SetCurrentBitmap(c.GetPayload().GetPoint());
        }
    }

    /// <summary>
    /// Reports true only when the context has no clip region.
    /// </summary>
    internal override bool TryProcess(FileCacheKey a, DeviceContext b)
    {
        DeviceContext c = b;
        return !c.HasClipRegion();
    }
}

internal sealed class TextStyleHandler2 : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 a, RenderBridge b, DeviceContext2 c)
    {
        StyleHolder3 d = (StyleHolder3)a;
        // Sets the context's map mode from the record's owner value.
        c.SetMapMode(d.GetOwner());
    }
}
