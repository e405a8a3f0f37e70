/*
 * Several independent internal helpers. ListTabResolver derives the tab stop after a list label
 * from paragraph indents and list level positions. StyleApplier2 rebuilds a paragraph's or row's
 * font and paragraph properties against the host's styles: it fills in defaults, keeps revision
 * originals in step and drops values a table style already supplies, with CountFieldChar feeding
 * it field nesting depths. FormatBase3 builds field elements and points and packs point
 * coordinates into limb tables, CurveBuilder derives leading and trailing pairs from glyphs, and
 * RandomSource5 hands out streams over one random number generator. The remaining classes hold
 * small pieces of state.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Themes;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

internal static class ListTabResolver
{
    /// <summary>
    /// Returns null for non-list paragraphs and for levels without a tab position. Otherwise the
    /// tab goes at textIndent plus the larger of the converted text position and the label-based
    /// width; when both level positions are zero it falls back to the left indent. Example:
    /// LeftIndent 36 and FirstLineIndent -18 give textIndent 18; with zero positions the tab sits
    /// at 36, past 18, so the trailing character is Tab.
    /// </summary>
    internal static TabStop GetListTabStop(Paragraph paragraph)
    {
        if (!paragraph.IsListItem)
            return null;

        ListLevel listLevel = paragraph.GetListLevel();
        if (!listLevel.HasTabPosition())
            return null;

        double textIndent = paragraph.ParagraphFormat.LeftIndent + paragraph.ParagraphFormat.FirstLineIndent;
        double listIndent = 0;
        double tabPosition;

        if (listLevel.GetTextPosition() != 0 || listLevel.GetNumberPosition() != 0)
        {
            // The label width only competes with the text position when a number position is set;
            // otherwise listIndent stays 0 and the text position alone decides.
            if (listLevel.GetNumberPosition() != 0)
                listIndent = CalculateSpaceWidth(paragraph);

            tabPosition = textIndent + Math.Max(UnitConverter.ToPoints(listLevel.GetTextPosition()), listIndent);
        }
        else
        {
            tabPosition = paragraph.ParagraphFormat.LeftIndent;
        }

        // A tab at or before the point where the text already starts would leave no room, so no
        // trailing character is emitted.
        ListTrailingCharacter trailingCharacter = tabPosition <= textIndent
            ? ListTrailingCharacter.Nothing
            : ListTrailingCharacter.Tab;

        return TabStop.Create(tabPosition, trailingCharacter);
    }

    /// <summary>
    /// Width in points taken by the label: the converted number position plus the label text
    /// measured in the label's font name and size with regular style.
    /// </summary>
    private static double CalculateSpaceWidth(Paragraph paragraph)
    {
        ListLabel listLabel = paragraph.ListLabel;
        ListLevel listLevel = paragraph.GetListLevel();

        double metric = paragraph.Document.GetFontMetrics()
            .GetFont(listLabel.Font.Name, (float)listLabel.Font.Size, System.Drawing.FontStyle.Regular)
            .GetMeasure(listLabel.GetLabelText());

        return UnitConverter.ToPoints(listLevel.GetNumberPosition()) + metric;
    }
}

internal abstract class BlockParserBase : BlockContainer
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int mLevel;

    protected BlockParserBase()
    {

    }

    /// <summary>
    /// Accepts only Level1 blocks that the base container also accepts, while this parser reports
    /// its own kind as Level2.
    /// </summary>
    internal override bool FindMatch(Block2 block)
    {
        return block.GetKind() == BlockLevel.Level1 && base.FindMatch(block);
    }

    internal int GetLevel()
    {
        return mLevel;
    }

    internal void SetLevel(int level)
    {
        mLevel = level;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override BlockLevel GetKind()
    {
        return BlockLevel.Level2;
    }
}

internal abstract class StyleFilter
{
    internal abstract void WriteAt(int index, IntList values);

    protected StyleFilter()
    {

    }
}

internal sealed class FormatBase3 : FactoryBase2
{
    /// <summary>
    /// Single point at infinity, built with null coordinates and returned by GetInfinity.
    /// </summary>
    protected readonly FieldPoint mInfinity;

    /// <summary>
    /// The coefficients and the base x coordinate come from hex strings in the string table; the
    /// base y coordinate is one and the kind is fixed at 2. DefaultFormat, the field order of
    /// FieldElement7, is passed to the base together with true.
    /// </summary>
    public FormatBase3() : base(DefaultFormat, true)
    {
        mInfinity = new FieldPoint(this, null, null);
        coefficientA = ToFieldElement(new BigNumber(1, NumberParser2.ParseHex(StringTable2.Lookup(-2077946509))));
        coefficientB = ToFieldElement(new BigNumber(1, NumberParser2.ParseHex(StringTable2.Lookup(-2077946476))));
        baseX = new BigNumber(1, NumberParser2.ParseHex(StringTable2.Lookup(-2077946451)));
        baseY = BigNumber.One;
        curveKind = 2;
    }

    public static readonly BigNumber DefaultFormat = FieldElement7.FieldOrder;

    /// <summary>
    /// Each call returns a new, independent instance with the same parameters.
    /// </summary>
    protected override ExpressionContext CreateSimilarCurve()
    {
        return new FormatBase3();
    }

    /// <summary>
    /// Only coordinate system 2 answers true; all others answer false.
    /// </summary>
    public override bool IsZero(int coordinateSystem)
    {
        if (coordinateSystem == 2)
            return true;

        return false;
    }

    public BigNumber GetDefault()
    {
        return DefaultFormat;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Expression3 GetInfinity()
    {
        return mInfinity;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFieldSize()
    {
        return DefaultFormat.GetBitLength();
    }

    public override FieldElement ToFieldElement(BigNumber value)
    {
        return new FieldElement7(value);
    }

    protected internal override Expression3 CreatePoint(FieldElement x, FieldElement y)
    {
        return new FieldPoint(this, x, y);
    }

    protected internal override Expression3 CreateProjectivePoint(FieldElement x, FieldElement y, FieldElement[] zs)
    {
        return new FieldPoint(this, x, y, zs);
    }

    public override BatchResult EncodeBatch(Expression3[] points, int offset, int length)
    {
        // Each point takes eight uints, four limbs of x followed by four of y; e.g. length 3 gives
        // a 24-entry table with point i starting at 8*i. Points are read starting at offset, and
        // their coordinates are cast to FieldElement7, so any other element type throws.
        uint[] table = new uint[length * 4 * 2];
        int position = 0;
        for (int i = 0; i < length; i++)
        {
            Expression3 point = points[offset + i];
            Ops.Copy(((FieldElement7)point.GetXUnchecked()).limbs, 0, table, position);
            position += 4;
            Ops.Copy(((FieldElement7)point.GetYUnchecked()).limbs, 0, table, position);
            position += 4;
        }

        return new BlockState(this, table, length);
    }

    /// <summary>
    /// Fills a fresh limb array through RandomizeField; FromIntegerChecked differs only in calling
    /// RandomNonZero.
    /// </summary>
    public override FieldElement FromInteger(RandomSource3 random)
    {
        uint[] value = Ops.Create();
        Arith.RandomizeField(random, value);
        return new FieldElement7(value);
    }

    public override FieldElement FromIntegerChecked(RandomSource3 random)
    {
        uint[] value = Ops.Create();
        Arith.RandomNonZero(random, value);
        return new FieldElement7(value);
    }

    /// <summary>
    /// Keeps the owner, the packed limb table and the point count together as the batch result.
    /// </summary>
    private sealed class BlockState : ItemListBase
    {
        private readonly FormatBase3 mOwner;
        private readonly uint[] mTable;
        private readonly int mSize;

        internal BlockState(FormatBase3 owner, uint[] table, int size)
        {
            mOwner = owner;
            mTable = table;
            mSize = size;
        }
    }
}

internal sealed class CurveBuilder
{
    public CurveBuilder()
    {

    }

    /// <summary>
    /// Only glyphs whose fill mode is Both produce pairs: the first brush yields a Leading pair and
    /// the second a Trailing pair. A null brush or an unsuitable contour leaves that pair out, so
    /// the result holds between zero and two entries per Both glyph.
    /// </summary>
    internal static Glyph2[] BuildPairs(Glyph2[] glyphs, Brush2 first, Brush2 second)
    {
        return GetPairs(glyphs, first, second);
    }

    private static Glyph2[] GetPairs(Glyph2[] glyphs, Brush2 first, Brush2 second)
    {
        int y;
        // brushes and modes are index-aligned: index 0 pairs first with Leading, index 1 pairs
        // second with Trailing.
        Brush2[] brushes = new Brush2[2];
        brushes[0] = first;
        brushes[1] = second;
        int i;
        FillMode2[] modes = new FillMode2[2];
        modes[0] = FillMode2.Leading;
        modes[1] = FillMode2.Trailing;
        Glyph2 glyph;
        List<Glyph2> result = new List<Glyph2>();

        for (i = 0; i < glyphs.Length; i++)
        {
            glyph = glyphs[i];
            if (glyph.GetFillMode() == FillMode2.Both)
            {
                for (y = 0; y < brushes.Length; y++)
                {
                    Glyph2 pair = BuildPair(brushes[y], glyph, modes[y], glyph.GetIndex());
                    if (pair != null)
                        result.Add(pair);
                }
            }
        }

        return result.ToArray();
    }

    private static Glyph2 BuildPair(Brush2 brush, Glyph2 glyph, FillMode2 mode, int index)
    {
        if (brush == null)
            return null;

        // Only a glyph whose first contour has exactly four entries is used; entries 0 and 1 serve
        // Leading, and entries 2 and 3 serve Trailing.
        Contour contour = glyph[0];
        if (contour.GetCount() != 4)
            return null;

        Brush2 offset;
        Contour pairContour;
        ChangeSet start, end;
        switch (mode)
        {
            case FillMode2.Leading:
                start = (ChangeSet)contour[0].GetValue();
                end = (ChangeSet)contour[1].GetValue();
                offset = brush;
                break;
            case FillMode2.Trailing:
                start = (ChangeSet)contour[2].GetValue();
                end = (ChangeSet)contour[3].GetValue();
                offset = brush;
                break;
            default:
                return null;
        }

        // The pair's brush is the component-wise sum of the glyph's brush and the given brush,
        // then normalized; e.g. (1,0,0) plus (0,1,0) gives (1,1,0) before Normalize.
        Brush2 sum = new Brush2(glyph.GetBrush().GetX() + offset.GetX(), glyph.GetBrush().GetY() + offset.GetY(), glyph.GetBrush().GetZ() + offset.GetZ());
        sum.Normalize();
        // The pair keeps the glyph's index and gets a single contour holding just the chosen start
        // and end values.
        Glyph2 pair = new Glyph2(sum, mode, index, (NodeWriter2)null, (FillSource2)null);
        pairContour = new Contour();
        pairContour.Add(start);
        pairContour.Add(end);
        pair.Add(pairContour);

        return pair;
    }
}

internal sealed class CompositeSetting : EvalResult
{
    internal CompositeSetting(ValueKind3 first, ValueKind3 second, ValueKind3 third) : base(BuildArguments(first, second, third))
    {

    }

    /// <summary>
    /// Null arguments are skipped, so the list holds zero to three entries in the given order; e.g.
    /// (a, null, c) yields [a, c].
    /// </summary>
    private static ArgumentList3 BuildArguments(ValueKind3 first, ValueKind3 second, ValueKind3 third)
    {
        ArgumentList3 arguments = new ArgumentList3();

        if (first != null)
            arguments.Add(first);

        if (second != null)
            arguments.Add(second);

        if (third != null)
            arguments.Add(third);

        return arguments;
    }
}

internal sealed partial class StyleApplier2
{
    private readonly StyleHost mHost;
    private readonly Style mNormalStyle;
    /// <summary>
    /// Current nesting depth per field type, maintained by CountFieldChar; a missing entry counts
    /// as 0.
    /// </summary>
    private readonly Dictionary<FieldType, int> mFieldDepths = new Dictionary<FieldType, int>();

    /// <summary>
    /// Used when a font slot or paragraph flag set lacks InScope; mScopedDefaults is used when it
    /// has it.
    /// </summary>
    private readonly Style mBodyDefaults = Style.CreateEmpty(StyleType.Paragraph);
    private readonly Style mScopedDefaults = Style.CreateEmpty(StyleType.Paragraph);

    /// <summary>
    /// When the host's styles contain a Normal style, both default sets are resolved from it, with
    /// the scoped set adding InScope and Plain added outside strict mode. Without one, the target
    /// stylesheet's default font and paragraph are copied in instead, and so is its Normal style if
    /// present; the body set receives only font properties. mNormalStyle ends up as whichever
    /// Normal was found, or null.
    /// </summary>
    internal StyleApplier2(StyleHost host)
    {
        mHost = host;

        Style normal = host.GetStyles().Find(StyleIdentifier.Normal, false);
        if (normal != null)
        {
            FontSlot slot = FontSlot.DocDefaults;

            if (!mHost.GetSettings().IsStrict())
                slot |= FontSlot.Plain;

            mBodyDefaults.SetFont(normal.ResolveFont(slot));
            mBodyDefaults.SetParagraph(normal.ResolveParagraph(ParagraphPropertyId.DocDefaults));

            mScopedDefaults.SetFont(normal.ResolveFont(slot | FontSlot.InScope));
            mScopedDefaults.SetParagraph(normal.ResolveParagraph(ParagraphPropertyId.DocDefaults | ParagraphPropertyId.InScope));
        }
        else
        {
            // Default Normal style settings.
            host.GetTargetStyles().GetDefaultFont().CopyTo(mBodyDefaults.GetFontFormat(), true);

            host.GetTargetStyles().GetDefaultFont().CopyTo(mScopedDefaults.GetFontFormat(), !mHost.GetSettings().IsStrict());
            host.GetTargetStyles().GetDefaultParagraph().CopyTo(mScopedDefaults.GetParaFormat(), false);

            normal = host.GetTargetStyles().Find(StyleIdentifier.Normal, false);
            if (normal != null)
            {
                normal.GetFontFormat().CopyTo(mBodyDefaults.GetFontFormat(), false);
                normal.GetFontFormat().CopyTo(mScopedDefaults.GetFontFormat(), false);
                normal.GetParaFormat().CopyTo(mScopedDefaults.GetParaFormat(), false);
            }
        }

        mNormalStyle = normal;
    }

    /// <summary>
    /// Paragraph keys carried over from the source's current or revision-original format in
    /// ResolveParagraphFormat.
    /// </summary>
    private static readonly int[] ParagraphKeys = new int[] { 1580, 1610, 1620, 1630, 1640 };
    /// <summary>
    /// Keys taken from the target's existing formatting into the newly resolved values before those
    /// replace it.
    /// </summary>
    private static readonly int[] SharedKeys = new int[] { 12, 14, 13, 15, 10010 };

    /// <summary>
    /// Replaces the target's run formatting with the source's fully resolved font, after keeping
    /// the target's SharedKeys. When the source run format has a revision, the target's revision
    /// original is then cleared and rebuilt from the source's resolved original font. Any key still
    /// absent is taken from the target's current run format.
    /// </summary>
    internal void ApplyRowFormat(IParagraphSource source, IParagraphSource target)
    {
        FontProperties font = ResolveRowFont(source, false);

        if (target.GetRunFormat().HasValues())
            target.GetRunFormat().MoveKeysTo(font, SharedKeys);

        target.SetFormatting(font);

        if (source.GetRunFormat().HasRevision())
        {
            ColumnPropertySource original = target.GetRunFormat().GetRevision().GetOriginalFormat();
            original.Clear();

            ResolveRowFont(source, true).CopyEntriesTo(original);
            original.FillMissingFrom(target.GetRunFormat());
        }
    }

    /// <summary>
    /// Handles paragraph properties first, then run properties, each along one of two paths. With a
    /// paragraph revision, a nonzero style index is imported, the revision original is rebuilt and
    /// the target is normalized; without one, the resolved format replaces the target's after
    /// keeping its SharedKeys. A run revision likewise rebuilds only the original font and returns
    /// before the target's run formatting is replaced.
    /// </summary>
    internal void ApplyParagraphFormat(Paragraph source, Paragraph target)
    {
        ColumnPropertySource original;
        ParagraphFormatData2 format;

        if (source.GetParaFormat().HasRevision())
        {
            if (source.GetParaFormat().GetDepth() != 0)
                target.GetParaFormat().SetDepth(ImportStyle(source.GetParagraphStyle()).GetIndex());

            original = target.GetParaFormat().GetRevision().GetOriginalFormat();
            original.Clear();

            ResolveParagraphFormat(source, true).CopyEntriesTo(original);

            ParagraphHelper2.Normalize(target);
        }
        else
        {
            format = ResolveParagraphFormat(source, false);
            if (target.GetParaFormat().HasValues())
                target.GetParaFormat().MoveKeysTo(format, SharedKeys);

            target.SetFormatting(format);
        }

        ColumnPropertySource originalFont;
        if (source.GetRunFormat().HasRevision())
        {
            originalFont = target.GetRunFormat().GetRevision().GetOriginalFormat();
            originalFont.Clear();

            ResolveParagraphFont(source, true).CopyEntriesTo(originalFont);
            originalFont.FillMissingFrom(target.GetRunFormat());

            return;
        }

        FontProperties font = ResolveParagraphFont(source, false);
        if (target.GetRunFormat().HasValues())
            target.GetRunFormat().MoveKeysTo(font, SharedKeys);

        target.SetFormatting(font);
    }

    /// <summary>
    /// Raises a field type's depth at FieldStart and lowers it at FieldEnd; other node types are
    /// ignored. An end without a start leaves the depth at -1, which IsInToc and IsInHyperlink
    /// treat as outside.
    /// </summary>
    internal void CountFieldChar(Node node)
    {
        NodeType nodeType = node.NodeType;
        switch (nodeType)
        {
            case NodeType.FieldStart:
                int x;
                mFieldDepths.TryGetValue(((FieldChar)node).FieldType, out x);
                mFieldDepths[((FieldChar)node).FieldType] = x + 1;
                return;
            case NodeType.FieldEnd:
                int y;
                mFieldDepths.TryGetValue(((FieldChar)node).FieldType, out y);
                mFieldDepths[((FieldChar)node).FieldType] = y - 1;
                return;
        }
    }

    /// <summary>
    /// Builds the slot from the settings and the paragraph's position. It adds InScope or
    /// OutOfScope by whether the paragraph lies in the scope node, NoTableStyle unless its table
    /// does too, and DocDefaults unless the current format carries a revision. Hyperlink is added
    /// only in strict mode inside both a TOC and a hyperlink field. A source with no paragraph
    /// counts as out of scope and without a table.
    /// </summary>
    private FontProperties ResolveRowFont(IParagraphSource source, bool original)
    {
        FontSlot slot = FontSlot.Expanded;

        if (!mHost.GetSettings().IsStrict())
            slot |= FontSlot.Plain;

        if (!source.GetRunFormat().HasRevision() | original)
            slot |= FontSlot.DocDefaults;

        FontProperties font;
        Paragraph paragraph = source.GetParagraph();
        FontProperties defaults;
        bool inScope = paragraph != null && NodeUtils.IsSameOrContained(paragraph, mHost.GetScopeNode());
        slot |= inScope ? FontSlot.InScope : FontSlot.OutOfScope;
        bool hasTable = inScope && paragraph.GetParentTable() != null && NodeUtils.IsSameOrContained(paragraph.GetParentTable(), mHost.GetScopeNode());

        if (!hasTable)
            slot |= FontSlot.NoTableStyle;

        if (mHost.GetSettings().IsStrict() && IsInToc() && IsInHyperlink())
            slot |= FontSlot.Hyperlink;

        // The resolved font goes to TrackFont before defaults are filled in.
        font = source.GetFormatting(slot);
        mHost.TrackFont(font);
        defaults = GetDefaultFont(slot);
        // In strict mode, each key the defaults carry is set, if absent, to the static per-key
        // default value, and heading and list paragraphs use their mapped style's keys. Otherwise
        // missing values are copied from the defaults, skipping keys the source run format already
        // holds when resolving the original.
        if (mHost.GetSettings().IsStrict())
        {
            Style style;
            if (paragraph != null && IsHeadingOrListStyle((int)paragraph.GetFormatValue(1000, RevisionsView.Final)))
            {
                int mappedIndex = MapStyleIndex(paragraph);
                style = mHost.GetStyles().Find(mappedIndex, false);
                if (style != null)
                    defaults = style.ResolveFont(slot);
            }

            foreach (int key in defaults.GetKeys())
                font.SetIfAbsent(key, FontProperties.GetDefaultValue(key));
        }
        else
        {
            int[] excluded = original ? source.GetRunFormat().GetKeys() : new int[0];
            font.FillMissingFromExcept(defaults, excluded);
        }

        // Key 50 is always dropped, then revision keys are taken from the current run format, or
        // from its revision original when original is true.
        font.Remove(50);
        (original ? (FontProperties)source.GetRunFormat().GetRevision().GetOriginalFormat() : source.GetRunFormat()).MoveKeysTo(font, FontProperties.RevisionKeys);

        // Values identical to the enclosing table style are removed last, after all filling.
        if (hasTable)
        {
            Style tableStyle = GetTableStyle(paragraph);
            RemoveStyleDuplicates(font, tableStyle, original);
        }

        return font;
    }

    /// <summary>
    /// Resolution always includes InScope, so the scoped defaults apply. In strict mode a heading
    /// or list paragraph gets its style index remapped and loses key 1280 when the mapped index is
    /// a heading level, while other paragraphs lose key 1000; outside strict mode key 1000 is
    /// always removed. Framed paragraphs have their frame properties reset before the ParagraphKeys
    /// are carried over.
    /// </summary>
    private ParagraphFormatData2 ResolveParagraphFormat(Paragraph paragraph, bool original)
    {
        ParagraphFormatData2 format;
        ParagraphPropertyId flags = ParagraphPropertyId.None;

        if (paragraph.GetParentTable() != null && NodeUtils.IsSameOrContained(paragraph.GetParentTable(), mHost.GetScopeNode()))
            flags |= ParagraphPropertyId.TableStyle;

        flags |= ParagraphPropertyId.InScope;

        if (!paragraph.GetParaFormat().HasRevision() | original)
            flags |= ParagraphPropertyId.DocDefaults;

        format = paragraph.GetFormatting(flags);
        ParagraphFormatData2 defaults = GetDefaultParagraph(flags);
        if (mHost.GetSettings().IsStrict())
        {
            if (IsHeadingOrListStyle(paragraph.GetParaFormat().GetDepth()))
            {
                format.SetDepth(MapStyleIndex(paragraph));
                Style style = mHost.GetStyles().Find(format.GetDepth(), false);
                if (style != null)
                    defaults = style.ResolveParagraph(flags);
            }

            foreach (int key in defaults.GetKeys())
                format.SetIfAbsent(key, ParagraphFormatData2.GetDefaultValue(key));

            if (!IsHeadingOrListStyle(paragraph.GetParaFormat().GetDepth()))
                format.Remove(1000);
            else if (StyleHelper.IsHeadingLevel(format.GetDepth()))
                format.Remove(1280);
        }
        else
        {
            format.FillMissingFrom(defaults);
            format.Remove(1000);
        }

        if (paragraph.HasFrame())
            format.ResetFrameProperties();

        (original ? (ParagraphFormatData2)paragraph.GetParaFormat().GetRevision().GetOriginalFormat() : paragraph.GetParaFormat()).MoveKeysTo(format, ParagraphKeys);

        AdjustParagraphFormat(paragraph, format);

        if ((flags & ParagraphPropertyId.TableStyle) != 0)
        {
            Style tableStyle = GetTableStyle(paragraph);
            RemoveStyleDuplicates(format, tableStyle, original);
        }

        return format;
    }

    /// <summary>
    /// Mirrors ResolveRowFont but is always in scope, with no hyperlink flag and no TrackFont call.
    /// Theme fonts are applied when the host uses themes, before defaults are filled in, and the
    /// non-strict fill has no exclusions.
    /// </summary>
    private FontProperties ResolveParagraphFont(Paragraph paragraph, bool original)
    {
        FontSlot slot = FontSlot.Expanded | FontSlot.InScope;

        if (!mHost.GetSettings().IsStrict())
            slot |= FontSlot.Plain;

        FontProperties font, defaults;
        bool hasTable = paragraph.GetParentTable() != null && NodeUtils.IsSameOrContained(paragraph.GetParentTable(), mHost.GetScopeNode());
        if (!hasTable)
            slot |= FontSlot.NoTableStyle;

        if (!paragraph.GetRunFormat().HasRevision() | original)
            slot |= FontSlot.DocDefaults;

        font = paragraph.GetFormatting(slot);
        if (mHost.UsesThemes())
            Theme.ApplyFonts(mHost.GetSourceDocument().GetTheme(), font);

        defaults = GetDefaultFont(slot);
        if (mHost.GetSettings().IsStrict())
        {
            int styleIndex = (int)paragraph.GetFormatValue(1000, RevisionsView.Final);
            if (IsHeadingOrListStyle(styleIndex))
            {
                Style style = mHost.GetStyles().Find(MapStyleIndex(paragraph), false);
                if (style != null)
                    defaults = style.ResolveFont(slot);
            }

            foreach (int key in defaults.GetKeys())
                font.SetIfAbsent(key, FontProperties.GetDefaultValue(key));
        }
        else
        {
            font.FillMissingFrom(defaults);
        }

        font.Remove(50);
        (original ? (FontProperties)paragraph.GetRunFormat().GetRevision().GetOriginalFormat() : paragraph.GetRunFormat()).MoveKeysTo(font, FontProperties.RevisionKeys);

        if (hasTable)
        {
            Style tableStyle = GetTableStyle(paragraph);
            RemoveStyleDuplicates(font, tableStyle, original);
        }

        return font;
    }

    /// <summary>
    /// Looks up a same-named style first. A built-in style is then matched against existing styles
    /// or copied from the default stylesheet by identifier, and any other style is imported as a
    /// copy.
    /// </summary>
    private Style ImportStyle(Style style)
    {
        Style existing = mHost.GetStyles().Find(style.Name, false);
        if (existing != null)
            return existing;

        // Built-in styles are copied from the default stylesheet.
        if (style.BuiltIn)
        {
            StyleCollection styles = mHost.GetStyles();
            Style match = styles.FindMatching(style);

            if (match != null)
                return match;

            Style template = styles.GetDefaults().Find(style.StyleIdentifier, false);
            return styles.AddCopy(template);
        }

        return mHost.GetStyles().ImportCopy(style);
    }

    /// <summary>
    /// Returns the cell's style imported into the host styles, or null when the paragraph has none.
    /// </summary>
    private Style GetTableStyle(Paragraph paragraph)
    {
        Style style = ParagraphStyleResolver.GetCellStyle(paragraph);
        if (style != null)
            return mHost.GetStyles().Import(mHost, style);

        return null;
    }

    /// <summary>
    /// Strips properties whose value equals the table style's, reading the style's revision
    /// original when resolving originals. A key qualifies only when the Normal style has no value
    /// for it, or when the table style is applicable and Normal's value is default-like. Walking
    /// backwards keeps RemoveAt from shifting keys not yet visited.
    /// </summary>
    private void RemoveStyleDuplicates(PropertyMap props, Style style, bool original)
    {
        if (style == null)
            return;

        int i;
        ColumnPropertySource styleProps;
        int key;
        PropertyMap normalProps;
        bool isFont;
        object styleValue, normalValue;
        bool applicable = ParagraphStyleResolver.IsTableStyleApplicable(mHost.GetDocument(), (TableStyle)style);
        isFont = props is FontProperties;
        ColumnPropertySource source;
        if (!isFont)
            source = style.GetParaFormat();
        else
            source = style.GetFontFormat();

        styleProps = source;
        if (original && styleProps.HasRevision())
            styleProps = styleProps.GetRevision().GetOriginalFormat();

        normalProps = null;
        if (mNormalStyle != null)
        {
            PropertyMap normal;
            if (!isFont)
                normal = mNormalStyle.GetParaFormat();
            else
                normal = mNormalStyle.GetFontFormat();

            normalProps = normal;
        }

        for (i = props.Count() - 1; i >= 0; i--)
        {
            key = props.KeyAt(i);
            styleValue = styleProps[key];
            if (styleValue != null)
            {
                normalValue = normalProps != null ? normalProps[key] : null;
                if (normalValue == null || applicable && IsDefaultLike(key, normalValue))
                {
                    if (styleValue.Equals(props[key]))
                        props.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Keys 190 and 350 count as default-like at the value 24 and key 1020 at left alignment; no
    /// other key ever does.
    /// </summary>
    private static bool IsDefaultLike(int key, object value)
    {
        switch (key)
        {
            case 190:
            case 350:
                return (int)value == 24;
            case 1020:
                return (ParagraphAlignment)value == ParagraphAlignment.Left;
            default:
                return false;
        }
    }

    /// <summary>
    /// The scoped defaults are chosen only when the slot contains InScope.
    /// </summary>
    private FontProperties GetDefaultFont(FontSlot slot)
    {
        if ((slot & FontSlot.InScope) == 0)
            return mBodyDefaults.GetFontFormat();

        return mScopedDefaults.GetFontFormat();
    }

    private ParagraphFormatData2 GetDefaultParagraph(ParagraphPropertyId flags)
    {
        if ((flags & ParagraphPropertyId.InScope) == 0)
            return mBodyDefaults.GetParaFormat();

        return mScopedDefaults.GetParaFormat();
    }

    /// <summary>
    /// True for heading levels and for the index of the target's ListParagraph style, when that
    /// style exists.
    /// </summary>
    private bool IsHeadingOrListStyle(int styleIndex)
    {
        if (StyleHelper.IsHeadingLevel(styleIndex))
            return true;

        Style listParagraph = mHost.GetTargetStyles().Find(StyleIdentifier.ListParagraph, false);
        if (listParagraph != null && listParagraph.GetIndex() == styleIndex)
            return true;

        return false;
    }

    /// <summary>
    /// Maps the source style index through the host's index map. A reserved result falls back to a
    /// matching host style's index, and to 0 when none matches.
    /// </summary>
    private int MapStyleIndex(Paragraph paragraph)
    {
        int index = mHost.GetStyleIndexMap()[paragraph.GetParaFormat().GetDepth()];
        if (!ChangeList.IsReserved(index))
            return index;

        Style style = mHost.GetStyles().FindMatching(paragraph.GetParagraphStyle());
        if (style != null)
            return style.GetIndex();

        return 0;
    }

    /// <summary>
    /// Inside a TOC field whenever the depth counted by CountFieldChar is positive.
    /// </summary>
    private bool IsInToc()
    {
        int depth;
        mFieldDepths.TryGetValue(FieldType.FieldTOC, out depth);
        return depth > 0;
    }

    private bool IsInHyperlink()
    {
        int depth;
        mFieldDepths.TryGetValue(FieldType.FieldHyperlink, out depth);
        return depth > 0;
    }
}

/// <summary>
/// Holds table properties and a tri-state format that starts out Undefined.
/// </summary>
internal sealed class RowSink : NamedStyle
{
    private TableProperties mLevelInfo;
    private TriState mFormat;

    internal RowSink()
    {
        SetFormat(TriState.Undefined);
    }

    internal TableProperties GetLevelInfo()
    {
        return mLevelInfo;
    }

    internal void SetLevelInfo(TableProperties levelInfo)
    {
        mLevelInfo = levelInfo;
    }

    internal TriState GetFormat()
    {
        return mFormat;
    }

    internal void SetFormat(TriState format)
    {
        mFormat = format;
    }
}

internal sealed class RandomSource5 : IRowSource
{
    private readonly RandomNumberGenerator mGenerator;
    private readonly bool mPredictionResistant;

    /// <summary>
    /// The parameterless form uses a newly created platform generator with prediction resistance
    /// on.
    /// </summary>
    public RandomSource5() : this(RandomNumberGenerator.Create(), true)
    {
    }

    public RandomSource5(RandomNumberGenerator generator, bool predictionResistant)
    {
        // A null generator throws ArgumentNullException at construction.
        if (generator == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2077780460));

        mGenerator = generator;
        mPredictionResistant = predictionResistant;
    }

    /// <summary>
    /// Each call returns a new stream over the same generator and flag with the requested size.
    /// </summary>
    public IEncodedPayload GetRow(int size)
    {
        return new RandomStream(mGenerator, mPredictionResistant, size);
    }

    private sealed class RandomStream : IEncodedPayload
    {
        private readonly RandomNumberGenerator mGenerator;
        private readonly bool mPredictionResistant;
        private readonly int mSize;

        internal RandomStream(RandomNumberGenerator generator, bool predictionResistant, int size)
        {
            mGenerator = generator;
            mPredictionResistant = predictionResistant;
            mSize = size;
        }
    }
}
