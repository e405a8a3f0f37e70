/*
 * Holds several separate helpers. ArrowGeometryFactory turns a diagram's filters into a single
 * drawing shape or a group of shapes, and can pull in the corners of a one-figure group.
 * SequenceBuilder gathers three lists of items and wraps them into one tagged ItemSequence.
 * StringTableReader runs a record parser over a byte array and keeps the Unicode string records it
 * meets. FieldUpdateHelper positions a DocumentBuilder for updating index, TOC and TOA fields,
 * adds right and left tab stops from page, column and list-level measurements, and loads the
 * document a linked field points to.
 */
using System;

/// <summary>
/// Each static entry point builds a throwaway instance around the diagram, so no state is kept
/// between calls.
/// </summary>
internal sealed class ArrowGeometryFactory
{
    readonly Diagram diagram;

    ArrowGeometryFactory(Diagram diagram)
    {
        this.diagram = diagram;
    }

    internal static DrawingShape Create(Diagram diagram, IAnchorPoint anchor)
    {
        var factory = new ArrowGeometryFactory(diagram);
        return factory.CreateShape(anchor);
    }

    internal static GroupShape4 CreateCollection(Diagram diagram, IAnchorPoint anchor)
    {
        var factory = new ArrowGeometryFactory(diagram);
        return factory.CreateGroup(anchor);
    }

    /// <summary>
    /// Sets the formula context size to the anchor's X and Y before any filter is converted. Every
    /// filter then draws into this one shape. Returns null when no filter produced a figure.
    /// </summary>
    DrawingShape CreateShape(IAnchorPoint anchor)
    {
        diagram.GetFormulaContext().SetSize(anchor.X(), anchor.Y());
        var shape = new DrawingShape();
        foreach (FilterSettings filter in diagram.GetFilters())
            ElementConverter.Convert(filter, shape, anchor);
        if (shape.GetPath().GetFigureCount() == 0)
            return null;
        return shape;
    }

    /// <summary>
    /// Adds the shapes in two passes, inactive filters first and active ones second, so active
    /// shapes come later in the child order. Each filter becomes its own shape, and filters that
    /// convert to null are skipped.
    /// </summary>
    GroupShape4 CreateGroup(IAnchorPoint anchor)
    {
        diagram.GetFormulaContext().SetSize(anchor.X(), anchor.Y());
        var group = new GroupShape4(null);
        AddShapes(diagram.GetFilters(), group, anchor, false);
        AddShapes(diagram.GetFilters(), group, anchor, true);
        AdjustCorners(group, anchor);
        return group;
    }

    static void AddShapes(System.Collections.Generic.IList<FilterSettings> filters, GroupShape4 group, IAnchorPoint anchor, bool active)
    {
        for (int i = 0; i < filters.Count; i++)
        {
            FilterSettings filter = filters[i];
            if (filter.IsActive() == active)
            {
                DrawingShape shape = ElementConverter.Convert(filter, anchor);
                if (shape != null)
                    group.AddChild(shape);
            }
        }
    }

    /// <summary>
    /// Acts only on a narrow case: a locked anchor, a matching preset name, exactly one child with
    /// one figure, a fill, and a figure of kind 3. The offset is half of the smaller anchor side
    /// when that side is below the fill extent, else half the extent. For example, an anchor of 40
    /// by 20 with extent 30 gives min 20 &lt; 30, so offset 10. An anchor of 100 by 80 with the
    /// same extent gives offset 15.
    /// </summary>
    void AdjustCorners(GroupShape4 group, IAnchorPoint anchor)
    {
        if (!anchor.IsLocked())
            return;
        if (diagram.GetPresetName() != StringTable.Get(1247208258) || group.GetCount() != 1)
            return;
        var shape = (DrawingShape)group[0];
        if (shape.GetPath().GetFigureCount() != 1)
            return;
        if (shape.GetFill() == null)
            return;
        PathFigure figure = shape.GetPath().GetFigures()[0];
        if (figure.GetKind() != 3)
            return;
        double minSize = Math.Min(anchor.X(), anchor.Y());
        float offset = minSize < shape.GetFill().GetExtent()
            ? (float)minSize / 2
            : shape.GetFill().GetExtent() / 2;
        float left = offset, top = offset, right = offset, bottom = offset;
        // Shifts the two points of each of the first three segments, with signs set per segment.
        OffsetSegment(figure, 0, (-left), (-top), right, (-bottom));
        OffsetSegment(figure, 1, left, (-top), right, bottom);
        OffsetSegment(figure, 2, left, top, (-right), bottom);
    }

    /// <summary>
    /// Segments that are not CurveEvent are left untouched; the index must exist in the segment
    /// list.
    /// </summary>
    static void OffsetSegment(PathFigure figure, int index, float dx1, float dy1, float dx2, float dy2)
    {
        var curve = figure.GetSegments()[index] as CurveEvent;
        if (curve != null)
        {
            OffsetPoint(curve.GetPoints(), 0, dx1, dy1);
            OffsetPoint(curve.GetPoints(), 1, dx2, dy2);
        }
    }

    static void OffsetPoint(PointFCollection points, int index, float dx, float dy)
    {
        // PointF is a struct, so the indexer returns a copy. The shifted value must be written
        // back, or the change would be lost.
        var point = points[index];
        points[index] = new System.Drawing.PointF(point.X + dx, point.Y + dy);
    }
}

sealed class ComponentDescriptor : ComponentBase3
{
    internal ComponentDescriptor() : base(StringTable.Get(1247618254), StringTable.Get(1247618945), StringTable.Get(1247618971), StringTable.Get(1247618927))
    {
    }
}

/// <summary>
/// The paired list must match the leading entries of the primary list one for one. AddPrimary can
/// add unpaired entries, but only after every paired call has been made.
/// </summary>
sealed class SequenceBuilder
{
    readonly ItemList primaryItems = new ItemList();
    readonly ItemList pairedItems = new ItemList();
    readonly ItemList trailingItems = new ItemList();

    public SequenceBuilder()
    {
    }

    public SequenceBuilder AddPrimary(RowContent content)
    {
        primaryItems.Add(content);
        return this;
    }

    public SequenceBuilder AddPaired(RowContent content, OperandPair pair)
    {
        // For example, AddPaired twice gives counts 2 and 2. A following AddPrimary makes them 3
        // and 2, so any later AddPaired throws.
        if (primaryItems.Count != pairedItems.Count)
            throw new InvalidOperationException(StringTable.Get(1246001115));
        primaryItems.Add(content);
        pairedItems.Add(pair);
        return this;
    }

    public SequenceBuilder AddTrailing(TrailingItem item)
    {
        trailingItems.Add(item);
        return this;
    }

    /// <summary>
    /// The primary list is always emitted, even when empty. Paired items go under explicit tag 0
    /// and trailing items under tag 1, each only when non-empty, so the output holds one to three
    /// entries.
    /// </summary>
    public ItemSequence Build()
    {
        var items = new ItemList(3);
        items.Add(new ItemList2(primaryItems));
        if (pairedItems.Count != 0)
            items.Add(new ExplicitTag(true, 0, new ItemList2(pairedItems)));
        if (trailingItems.Count != 0)
            items.Add(new ExplicitTag(true, 1, new ItemList2(trailingItems)));
        return ItemSequence.Create(new ItemList2(items));
    }
}

/// <summary>
/// The reader hands itself to RecordParser as its IAvailability. ReadStrings runs Parse and returns
/// whatever IsAvailable collected along the way.
/// </summary>
sealed class StringTableReader : IAvailability
{
    readonly RecordParser parser;
    readonly System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();

    StringTableReader(byte[] data)
    {
        parser = new RecordParser(new PageImageInfo(data), this);
    }

    internal static System.Collections.Specialized.StringCollection ReadStrings(byte[] data)
    {
        var reader = new StringTableReader(data);
        reader.parser.Parse();
        return reader.strings;
    }

    bool IAvailability.IsAvailable()
    {
        // The record holds an Int32 byte count followed by that many bytes of UTF-16 text. The
        // final character is dropped before the text is stored. Every other record code is ignored
        // and still reported as available.
        if (parser.GetCurrentRecord().GetCode() == CommandCode.UnicodeString)
        {
            int length = parser.GetReader().ReadInt32();
            string text = System.Text.Encoding.Unicode.GetString(parser.GetReader().ReadBytes(length));
            strings.Add(text.Substring(0, text.Length - 1));
        }
        return true;
    }
}

internal sealed partial class FieldUpdateHelper
{
    FieldUpdateHelper()
    {
    }

    static readonly int[] levelValues =
    {
        1292, 1302, 1340, 1310, 1430, 1520, 1500, 1490, 1330, 1320, 1290, 1300, 1480, 1660
    };

    /// <summary>
    /// The start is split out of an unlocked tag first. For an unlocked index or TOC field, a
    /// paragraph break is then written, placed at the separator's paragraph when the separator and
    /// the end have different parents, or at the field end otherwise. The builder always ends at
    /// the field end. RequiresNewParagraph runs before the lock check, so any field type other than
    /// index, TOC or TOA throws.
    /// </summary>
    internal static ZenbeMex.DocumentBuilder CreateBuilderForField(ZenbeMex.Fields.Field field)
    {
        var builder = new ZenbeMex.DocumentBuilder(field.GetDocument());
        MoveStartOutOfTag(field);
        if (RequiresNewParagraph(field) && !IsFieldLocked(field))
        {
            if (field.Separator.ParentNode != field.End.ParentNode)
                builder.MoveTo(field.Separator.ParentParagraph);
            else
                builder.MoveTo(field.End);
            FinishInlineTag(field);
            builder.Writeln();
        }
        builder.MoveTo(field.End);
        return builder;
    }

    /// <summary>
    /// Only the start's direct parent counts here; an unlocked tag is split at the start node.
    /// </summary>
    static void MoveStartOutOfTag(ZenbeMex.Fields.Field field)
    {
        var tag = field.Start.ParentNode as ZenbeMex.Markup.StructuredDocumentTag;
        if (tag == null)
            return;
        if (tag.IsLocked())
            return;
        tag.SplitAt(field.Start, null);
    }

    /// <summary>
    /// A locked start counts as locked unless its direct parent is a tag that is itself unlocked.
    /// </summary>
    internal static bool IsFieldLocked(ZenbeMex.Fields.Field field)
    {
        ZenbeMex.Fields.FieldStart start = field.Start;
        if (!start.IsLocked())
            return false;
        var tag = start.ParentNode as ZenbeMex.Markup.StructuredDocumentTag;
        if (tag == null)
            return true;
        return tag.IsLocked();
    }

    internal static void FinishInlineTag(ZenbeMex.Fields.Field field)
    {
        // Unlike MoveStartOutOfTag, this looks up the nearest tag ancestor at any depth, and only
        // an inline-level tag is finished.
        var tag = (ZenbeMex.Markup.StructuredDocumentTag)field.Start.GetAncestor(typeof(ZenbeMex.Markup.StructuredDocumentTag));
        if (tag == null)
            return;
        if (tag.Level != ZenbeMex.Markup.MarkupLevel.Inline)
            return;
        tag.Finish();
    }

    static bool RequiresNewParagraph(ZenbeMex.Fields.Field field)
    {
        switch (field.Type)
        {
            case ZenbeMex.Fields.FieldType.FieldIndex:
            case ZenbeMex.Fields.FieldType.FieldTOC:
                return true;
            case ZenbeMex.Fields.FieldType.FieldTOA:
                return false;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// With a theme, the fonts are set as theme references; without one, they are set by name from
    /// the string table. Keys 235, 270 and 350 are set only when bidi text is supported on update.
    /// Keys 190 and 440 are set in every case.
    /// </summary>
    internal static void ApplyDocumentDefaults(ZenbeMex.Document document, IItemStore store)
    {
        bool bidiSupported = document.FieldOptions.IsBidiTextSupportedOnUpdate;
        if (document.GetTheme() != null)
        {
            store.SetItem(230, ThemeFontReference.FromFlags(PropertyId.MinorLatin));
            store.SetItem(240, ThemeFontReference.FromFlags(PropertyId.MinorLatin));
            if (bidiSupported)
            {
                store.SetItem(270, ThemeFontReference.FromFlags(PropertyId.MinorBidi));
                store.SetItem(235, ThemeFontReference.FromFlags(PropertyId.MinorEastAsia));
            }
        }
        else
        {
            store.SetItem(230, ThemeFontReference.FromName(StringTable.Get(1247146716)));
            store.SetItem(240, ThemeFontReference.FromName(StringTable.Get(1247146716)));
            if (bidiSupported)
            {
                store.SetItem(270, ThemeFontReference.FromName(StringTable.Get(1247149746)));
                store.SetItem(235, ThemeFontReference.FromName(StringTable.Get(1247146716)));
            }
        }
        store.SetItem(190, 22);
        if (bidiSupported)
            store.SetItem(350, 22);
        store.SetItem(440, BoolValue.True);
    }

    /// <summary>
    /// Skips paragraphs in nested tables and paragraphs whose last tab is already right-aligned.
    /// With several columns, the position is one column's width. For example, text width 468 pt, 2
    /// columns and 720 twips (36 pt) spacing give (468 - 36) / 2 = 216, then minus 0.5 = 215.5.
    /// </summary>
    internal static void SetRightTab(ZenbeMex.DocumentBuilder builder, ZenbeMex.Paragraph sourceParagraph)
    {
        if (IsInNestedTable(builder.CurrentParagraph))
            return;
        if (GetLastRightTab(builder.CurrentParagraph) != null)
            return;
        var section = builder.CurrentSection;
        int columnCount = section.GetTextColumns().GetCount();
        double pageWidth = section.PageSetup.GetTextWidth();
        double tabPosition = pageWidth, spacing;
        if (columnCount > 1)
        {
            spacing = UnitConverter4.TwipsToPoints(section.GetTextColumns().GetSpacing());
            tabPosition = (pageWidth - (spacing * (columnCount - 1))) / columnCount;
        }
        ZenbeMex.TabStop lastTab = GetLastRightTab(sourceParagraph);
        // The leader is taken from the source paragraph's last right tab, with dots used when
        // there is none.
        ZenbeMex.TabLeader leader = lastTab != null ? lastTab.Leader : ZenbeMex.TabLeader.Dots;
        tabPosition -= 0.5;
        AddTabIfMissing(builder.CurrentParagraph, tabPosition, ZenbeMex.TabAlignment.Right, leader);
    }

    static bool IsInNestedTable(ZenbeMex.Paragraph paragraph)
    {
        ZenbeMex.Tables.Table table = paragraph.GetParentTable();
        if (table == null)
            return false;
        return table.IsNested();
    }

    /// <summary>
    /// Returns the last tab stop only if it is right-aligned. A null paragraph, or a null or empty
    /// collection, gives null.
    /// </summary>
    static ZenbeMex.TabStop GetLastRightTab(ZenbeMex.Paragraph paragraph)
    {
        if (paragraph == null)
            return null;
        ZenbeMex.TabStopCollection tabStops = paragraph.GetFormat(MeasureUnit2.Default).GetTabStops();
        if (tabStops == null)
            return null;
        if (tabStops.Count == 0)
            return null;
        if (tabStops[tabStops.Count - 1].Alignment != ZenbeMex.TabAlignment.Right)
            return null;
        return tabStops[tabStops.Count - 1];
    }

    static void AddTabIfMissing(ZenbeMex.Paragraph paragraph, double position, ZenbeMex.TabAlignment alignment, ZenbeMex.TabLeader leader)
    {
        ZenbeMex.ParagraphFormat format = paragraph.ParagraphFormat;
        // The tab is added only when the style has no tab at this position or the style's tab
        // there is a clear.
        ZenbeMex.TabStop styleTab = format.Style.ParagraphFormat.TabStops[position];
        if (styleTab == null || styleTab.IsClear)
            format.TabStops.Add(position, alignment, leader);
    }

    internal static ZenbeMex.Node AppendNewRun(ZenbeMex.DocumentBuilder builder)
    {
        ZenbeMex.Node run = new ZenbeMex.Run(builder.Document);
        builder.CurrentParagraph.AppendChild(run);
        return run;
    }

    /// <summary>
    /// The sentinels stay apart from character codes: -2 means null text and -3 means empty text,
    /// and GetBookmarkInitial adds -1 for a missing bookmark. Otherwise "apple" gives 'A', which is
    /// 65.
    /// </summary>
    static int ToInitialCode(string text)
    {
        if (text == null)
            return -2;
        if (text.Length == 0)
            return -3;
        return char.ToUpperInvariant(text[0]);
    }

    internal static int GetBookmarkInitial(BookmarkCollection2 bookmarks, string name)
    {
        if (!bookmarks.Contains(name))
            return -1;
        return ToInitialCode(bookmarks.GetText(name));
    }

    internal static int GetInitialCode(string text)
    {
        return ToInitialCode(text);
    }

    internal static void AlignRunTab(ZenbeMex.Run run, int level, bool alternate)
    {
        // Measures the paragraph text from its first child up to, but not including, the run. The
        // run itself then receives the document defaults as an item store.
        string text = TextExtractor.ExtractText(new NodeRange(run.ParentParagraph.FirstChild, true, run, false), true);
        double position = GetTabPosition(run.GetDocument(), run.Font, text, level, alternate);
        if (!MathUtil.IsUnset(position))
            AddTabIfMissing(run.ParentParagraph, position, ZenbeMex.TabAlignment.Left, ZenbeMex.TabLeader.None);
        ApplyDocumentDefaults(run.GetDocument(), run);
    }

    static double GetTabPosition(ZenbeMex.Document document, ZenbeMex.Font font, string text, int level, bool alternate)
    {
        // Measures the text with the run's font attributes, uppercasing it first when AllCaps is
        // set. The text ends at left indent + first-line indent + width; for example 36 + (-18) +
        // 10 = 28.
        FontRun fontRun = document.GetFontCache().GetFontRun(font.Name, (float)font.Size, font.GetStyleFlags(), font.SmallCaps, font.Superscript, font.Subscript);
        if (font.AllCaps)
            text = text.ToUpperInvariant();
        double textWidth = fontRun.GetTextWidth(text);
        var format = GetLevelFormat(level, document, alternate);
        double firstLineIndent = format.FirstLineIndent;
        double textEnd = format.LeftIndent + firstLineIndent + textWidth;
        bool isHanging = firstLineIndent < 0;
        double position = GetNextTabPosition(textEnd, format);
        if (MathUtil.IsUnset(position))
            position = FindLevelIndent(isHanging, level, textEnd, document);
        // With a hanging indent, a position at or before the hanging amount yields
        // double.MinValue. That is the same value GetNextTabPosition returns when no tab fits.
        if (isHanging && MathUtil.IsLessOrEqual(position, -firstLineIndent))
            return double.MinValue;
        return position;
    }

    static double GetNextTabPosition(double textEnd, ZenbeMex.ParagraphFormat format)
    {
        // Only a left-aligned tab after textEnd counts. With a hanging indent, a left indent lying
        // between textEnd and that tab is used instead. For example, left indent 36, textEnd 28
        // and a tab at 72 give 36.
        ZenbeMex.TabStop tab = format.TabStops.After(textEnd);
        if (tab == null || tab.Alignment != ZenbeMex.TabAlignment.Left)
            return double.MinValue;
        bool isHanging = format.FirstLineIndent < 0;
        double leftIndent = format.LeftIndent;
        double tabPosition = tab.Position;
        if (!isHanging || !(leftIndent > textEnd) || !(leftIndent < tabPosition))
            return tabPosition;
        return leftIndent;
    }

    /// <summary>
    /// A hanging level's own left indent wins when it lies more than 1 past textEnd. Otherwise the
    /// minimum is textEnd + 11, and the search walks to deeper levels until one's left indent
    /// exceeds that minimum. Recursion stops at level 9. For example, textEnd 28 gives a minimum of
    /// 39, so a next-level indent of 36 is passed over and the level after it is tried.
    /// </summary>
    static double FindLevelIndent(bool isHanging, int level, double textEnd, ZenbeMex.Document document)
    {
        double leftIndent = GetLevelFormat(level, document, false).LeftIndent;
        if (isHanging && leftIndent > textEnd + 1)
            return leftIndent;
        double minPosition = textEnd + 11;
        if (level >= 9)
            return minPosition;
        double nextIndent = GetLevelFormat(level + 1, document, false).LeftIndent;
        if (nextIndent > minPosition)
            return nextIndent;
        return FindLevelIndent(isHanging, level + 1, textEnd, document);
    }

    /// <summary>
    /// Returns null when no path resolves or no stream opens. The stream is disposed once the
    /// Document constructor has read it.
    /// </summary>
    internal static ZenbeMex.Document LoadLinkedDocument(ZenbeMex.Fields.FieldRD field)
    {
        string path = GetLinkedFilePath(field);
        if (string.IsNullOrEmpty(path))
            return null;
        using (System.IO.Stream stream = FieldRules.OpenResourceStream(path, field.GetLoadOptions().ResourceLoadingCallback))
            return stream != null ? new ZenbeMex.Document(stream, (ZenbeMex.Loading.LoadOptions)null, false) : null;
    }

    static string GetLinkedFilePath(ZenbeMex.Fields.FieldRD field)
    {
        string fileName = field.FileName;
        if (string.IsNullOrEmpty(fileName))
            return null;
        ZenbeMex.Document document = field.GetDocument();
        // A relative name is resolved against the directory of the document's original file, but
        // only when the field is path-relative, the document has that name, and the file name is
        // not already absolute.
        if (field.IsPathRelative && !string.IsNullOrEmpty(document.OriginalFileName))
        {
            if (!UrlHelper.IsAbsolute(fileName))
                return UrlHelper.Combine(UrlHelper.GetDirectory(document.OriginalFileName), fileName);
            return fileName;
        }
        return fileName;
    }
}
