/*
 * Converts a parsed source document into the ZenbeMex document model, replacing whatever the
 * target document already held. ConvertDocument builds the style, list, table and shape helpers
 * from the parsed lists, sets document defaults, creates named styles, then walks each parsed
 * section. Each section's chunks become paragraphs, tables, runs and shapes through ConvertBlock,
 * which TableBuilder and ShapeFactory4 can also reach through the internal ConvertBlocks. The
 * current list index and page metrics are per-section state, and the style array and
 * character-style map built once by ConvertStyles are shared by later paragraph and run
 * conversion.
 */
using System.Collections.Generic;
using System.Globalization;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed class DocumentConverter
{
    private readonly Document document;
    /// <summary>
    /// Maps a font index to the first character style created with that font. AppendRun uses it to
    /// attach a named character style to runs.
    /// </summary>
    private readonly Dictionary<int, Style> characterStyles = new Dictionary<int, Style>();

    private ElementLists lists;
    private WordStyleConverter styleConverter;
    private ListFormatWriter listFormatter;
    private TableBuilder tableBuilder;
    private ShapeFactory4 shapeFactory;

    /// <summary>
    /// List index of the section being converted. It is passed to every ApplyListFormat call, so it
    /// must be set before styles or paragraphs are converted.
    /// </summary>
    private int listIndex;
    /// <summary>
    /// Indexed like the parsed style entries, so a chunk's style index can be looked up directly. A
    /// slot stays null for entries that are neither paragraph nor character styles.
    /// </summary>
    private Style[] styles = new Style[0];
    private MetricTable pageMetrics = MetricTable.CreateDefault();

    internal DocumentConverter(Document document)
    {
        this.document = document;
    }

    internal void ConvertDocument(ParsedDocument converter)
    {
        // The helpers below all share this list set, so it is read first. TableBuilder and
        // ShapeFactory4 receive this converter so they can call ConvertBlocks for nested content.
        lists = converter.GetLists();
        styleConverter = new WordStyleConverter(lists);
        listFormatter = new ListFormatWriter(document, lists, styleConverter);
        tableBuilder = new TableBuilder(document, lists, this);
        shapeFactory = new ShapeFactory4(document, converter, this);

        document.RemoveAllChildren();

        SetDefaults();

        // ConvertStyles applies list formatting with listIndex, so it is seeded from the first
        // section before the styles are built. With no sections it falls back to 0.
        listIndex = converter.GetSections().Count > 0 ? converter.GetSections()[0].index : 0;

        ConvertStyles();

        foreach (ParseState2 ldstSectionStart in converter.GetSections())
        {
            ConvertSection(ldstSectionStart);
        }

        // Adds the minimum content the document needs, for example when the source had no
        // sections.
        document.EnsureMinimum();
    }

    private void SetDefaults()
    {
        var settings = document.CompatibilityOptions;
        settings.UseFELayout = true;
        settings.BalanceSingleByteDoubleByteWidth = true;
        settings.SpaceForUL = true;
        settings.DoNotLeaveBackslashAlone = true;
        settings.UlTrailSpace = true;
        settings.DoNotExpandShiftReturn = true;
        settings.AdjustLineHeightInTable = true;

        // Paragraph defaults are zero space after with multiple line spacing of 12, and paragraphs
        // and styles below only override what differs from these.
        document.Styles.DefaultFont.Size = 10.0;
        document.Styles.DefaultFont.LocaleIdFarEast = 1042;
        document.Styles.DefaultParagraphFormat.SpaceAfter = 0;
        document.Styles.DefaultParagraphFormat.LineSpacingRule = LineSpacingRule.Multiple;
        document.Styles.DefaultParagraphFormat.LineSpacing = 12;
    }

    private void ConvertStyles()
    {
        List<TextRecord> ldstStyles = lists.GetHndEntries();
        // Sized to the full entry list so that index i here matches index i in the parsed styles,
        // even for entries that get no style.
        styles = new Style[ldstStyles.Count];

        for (int i = 0; i < ldstStyles.Count; i++)
        {
            TextRecord ldstStyle = ldstStyles[i];
            // Kind 0 is a paragraph style and kind 1 a character style. Other kinds are skipped
            // and leave a null slot.
            bool isPara = ldstStyle.kind == 0;

            if (isPara || ldstStyle.kind == 1)
            {
                Style style = document.Styles.Add(isPara ? StyleType.Paragraph : StyleType.Character,
                    GetStyleName(ldstStyle, i));

                styles[i] = style;
                // Only paragraph styles carry spacing and list formatting. Character styles get
                // only font formatting.
                FrameRecord2 paraInfo = isPara ? lists.GetParagraphFormat(ldstStyle.paragraphIndex) : null;

                if (paraInfo != null)
                {
                    WordStyleConverter.ApplyParagraphSpacing(style.ParagraphFormat, paraInfo, true);
                    listFormatter.ApplyListFormat(style.ListFormat, paraInfo, listIndex, true);
                }

                FontDescriptor3 ldstFont = lists.GetFont(ldstStyle.fontIndex);

                if (ldstFont != null)
                {
                    styleConverter.ApplyCharacterFormat(style.Font, ldstFont, true, true);
                }

                // The first character style seen for a font index wins, and later ones with the
                // same font are not recorded.
                if (!isPara && !characterStyles.ContainsKey(ldstStyle.fontIndex))
                {
                    characterStyles[ldstStyle.fontIndex] = style;
                }
            }
        }
    }

    private string GetStyleName(TextRecord d, int e)
    {
        // Uses the trimmed name, then the trimmed alternate name, then a table string followed by
        // the entry index, e.g. index 7 gives that string plus 7.
        string result = StringHelper.IsValid(d.name)
            ? d.name.Trim()
            : StringHelper.IsValid(d.altName) ? d.altName.Trim() : StringTable2.Lookup(-2076261389) +
                                                e.ToString(CultureInfo.InvariantCulture);

        // When a style of that name already exists, the name is rebuilt with the entry index
        // through a formatted table string so that the Add call above can use a different name.
        if (document.Styles[result] != null)
        {
            result = string.Format(CultureInfo.InvariantCulture, StringTable2.Lookup(-2076354598),
                result, e);
        }

        return result;
    }

    private TextRecord GetParagraphStyle(int d, out Style e)
    {
        // Out-of-range indexes, including negative ones, give no style instead of throwing.
        e = d >= 0 && d < styles.Length ? styles[d] : null;
        TextRecord style = lists.GetStyle(d);

        // Returns a style only when a style object exists for the index and the parsed entry is a
        // paragraph style. Otherwise both the result and the out value are null, so callers treat
        // the paragraph as unstyled.
        if (e == null || style == null || style.kind != 0)
        {
            e = null;

            return null;
        }

        return style;
    }

    private void ConvertSection(ParseState2 d)
    {
        // List index and page metrics are per-section state read later by list formatting and
        // shape creation.
        listIndex = d.index;
        pageMetrics = d.options;
        // The first chunk's column layout decides the columns of the section's first part. With no
        // chunks the section is single-column.
        ListDefinition ldstSectionStart = d.tokens.Count > 0 ? d.tokens[0].columns : null;
        Section section = CreateSection(d.options, ldstSectionStart, false);
        ConvertHeadersFooters(section, d);

        for (int k = 0; k < d.tokens.Count; k++)
        {
            RunBuilder ldstChunk = d.tokens[k];

            // A chunk with null columns keeps the current layout. Only a later chunk with a
            // different layout starts a new part, and SameColumns treats null and one column as
            // equal.
            if (k > 0 && ldstChunk.columns != null && !SameColumns(ldstSectionStart, ldstChunk.columns))
            {
                // An empty paragraph ends the previous body before the continuous section break.
                section.Body.AppendChild(new Paragraph(document));
                ldstSectionStart = ldstChunk.columns;
                // The new section is created with isNewSection true, so it continues on the same
                // page instead of starting a new one.
                section = CreateSection(d.options, ldstSectionStart, true);
            }

            ConvertBlock(section.Body, ldstChunk);
        }

        section.EnsureMinimum();
    }

    private Section CreateSection(MetricTable pageSize, ListDefinition sectionStart, bool isNewSection)
    {
        Section section = new Section(document);
        document.AppendChild(section);
        section.AppendChild(new Body(document));

        PageSetup pageSetup = section.PageSetup;
        // The first section of each parsed section starts a new page. Column-change splits
        // continue on the same page.
        pageSetup.SectionStart = isNewSection ? SectionStart.Continuous : SectionStart.NewPage;

        SetPageSize(pageSetup, pageSize);
        SetColumns(pageSetup, pageSize, sectionStart);

        return section;
    }

    private static void SetPageSize(PageSetup dst, MetricTable pageSize)
    {
        // For landscape the stored height and ascent swap roles, so the page width always comes
        // from the larger running dimension as stored.
        int pageWidth = pageSize.isLandscape ? pageSize.height : pageSize.ascent;
        int pageHeight = pageSize.isLandscape ? pageSize.ascent : pageSize.height;

        dst.Orientation = pageSize.isLandscape ? Orientation.Landscape : Orientation.Portrait;
        dst.PageWidth = WordStyleConverter.LongTwipsToPoints(pageWidth);
        dst.PageHeight = WordStyleConverter.LongTwipsToPoints(pageHeight);
        // The top margin is the header distance plus the extra top value, and the bottom margin is
        // the footer distance plus the extra bottom value. The distances themselves are set below.
        dst.TopMargin = WordStyleConverter.LongTwipsToPoints(pageSize.leading + pageSize.right);
        dst.BottomMargin = WordStyleConverter.LongTwipsToPoints(pageSize.trailing + pageSize.bottom);
        dst.LeftMargin = WordStyleConverter.LongTwipsToPoints(pageSize.width);
        dst.RightMargin = WordStyleConverter.LongTwipsToPoints(pageSize.rightMargin);
        dst.HeaderDistance = WordStyleConverter.LongTwipsToPoints(pageSize.leading);
        dst.FooterDistance = WordStyleConverter.LongTwipsToPoints(pageSize.trailing);
        dst.Gutter = WordStyleConverter.LongTwipsToPoints(pageSize.gutter);
    }

    private static void SetColumns(PageSetup dst, MetricTable pageSize, ListDefinition sectionStart)
    {
        TextColumnCollection columns = dst.TextColumns;

        // Null or one-or-fewer columns means single column, with separator and spacing ignored.
        if (sectionStart == null || sectionStart.columnCount <= 1)
        {
            columns.SetCount(1);

            return;
        }

        columns.SetCount(sectionStart.columnCount);
        columns.LineBetween = sectionStart.separator != 0;

        // Explicit widths are used only when there is one width per column. Otherwise the columns
        // fall back to even spacing with the stored gap.
        if (sectionStart.evenlySpaced || sectionStart.widths.Count != sectionStart.columnCount)
        {
            columns.EvenlySpaced = true;
            columns.Spacing = WordStyleConverter.LongTwipsToPoints(sectionStart.spacing);

            return;
        }

        columns.EvenlySpaced = false;

        // Available text width in points, meaning page width minus the left and right margins. The
        // loop below sums the raw column widths and gaps so they can be scaled to fill it.
        double color = WordStyleConverter.LongTwipsToPoints(
                (pageSize.isLandscape ? pageSize.height : pageSize.ascent)
                - pageSize.width - pageSize.rightMargin);
        double ascent = 0;

        for (int i = 0; i < sectionStart.columnCount; i++)
        {
            ascent += sectionStart.widths[i] +
                              (i < sectionStart.columnCount - 1 ? sectionStart.spaces[i] : 0);
        }

        // Scale factor from raw units to points. Example: text width 468 points, widths 2 and 1
        // with gap 1 give a sum of 4, so the factor is 117 and the columns are 234 and 117 points
        // with a 117-point gap. A zero sum gives a factor of 0.
        double descent = ascent > 0 ? color / ascent : 0;

        for (int i = 0; i < sectionStart.columnCount; i++)
        {
            columns[i].Width = sectionStart.widths[i] * descent;
            // The last column has no following gap, which matches the sum above where its gap was
            // not counted.
            columns[i].SpaceAfter = i < sectionStart.columnCount - 1
                                            ? sectionStart.spaces[i] * descent
                                            : 0;
        }
    }

    private static bool SameColumns(ListDefinition d, ListDefinition e)
    {
        // A null layout counts as one column, so null and any single-column layout compare equal.
        int n1 = d != null ? d.columnCount : 1;
        int n2 = e != null ? e.columnCount : 1;

        if (n1 != n2)
        {
            return false;
        }

        if (n1 == 1)
        {
            return true;
        }

        // Widths and gaps are compared pairwise below, so the lists must have the same length
        // first.
        if (d.evenlySpaced != e.evenlySpaced || d.spacing != e.spacing || d.separator != e.separator ||
            d.widths.Count != e.widths.Count)
        {
            return false;
        }

        for (int i = 0; i < d.widths.Count; i++)
        {
            if (d.widths[i] != e.widths[i] || d.spaces[i] != e.spaces[i])
            {
                return false;
            }
        }

        return true;
    }

    private void ConvertHeadersFooters(Section section, ParseState2 converterSection)
    {
        foreach (MergeState2 converterHeaderFooter in converterSection.warnings)
        {
            // Depth 1 selects the even-page variant and turns on different odd and even headers
            // for the section. IsActive chooses header over footer.
            bool odd = converterHeaderFooter.Depth == 1;

            HeaderFooterType type = converterHeaderFooter.IsActive
                ? odd ? HeaderFooterType.HeaderEven : HeaderFooterType.HeaderPrimary
                : odd ? HeaderFooterType.FooterEven : HeaderFooterType.FooterPrimary;

            if (odd)
            {
                section.PageSetup.OddAndEvenPagesHeaderFooter = true;
            }

            HeaderFooter headerFooter = section.HeadersFooters[type];

            // Any existing header or footer of the same type is replaced, so when two entries map
            // to one type, the last one wins.
            if (headerFooter != null)
            {
                headerFooter.Remove();
            }

            headerFooter = new HeaderFooter(document, type);
            section.HeadersFooters.Add(headerFooter);

            foreach (RunBuilder converterChunk in converterHeaderFooter.Entries)
            {
                ConvertBlock(headerFooter, converterChunk);
            }

            // A header or footer needs at least one paragraph even when its source entries produce
            // none.
            if (!headerFooter.HasChildNodes)
            {
                headerFooter.AppendChild(new Paragraph(document));
            }
        }
    }

    /// <summary>
    /// Entry point for nested content. TableBuilder and ShapeFactory4 receive this converter and
    /// can use it to convert cell and shape text into their own nodes.
    /// </summary>
    internal void ConvertBlocks(CompositeNode e, List<RunBuilder> x)
    {
        foreach (RunBuilder y in x)
        {
            ConvertBlock(e, y);
        }
    }

    private void ConvertBlock(CompositeNode accumulator, RunBuilder chunk)
    {
        // The chunk's endPosition serves as its style index.
        TextRecord style = GetParagraphStyle(chunk.endPosition, out Style otherStyle);

        foreach (ReferenceBase item in chunk.items)
        {
            // Content attached to non-table items with threshold 2 is emitted before the chunk's
            // own paragraph. ConvertItem skips threshold-2 content, so it is not emitted twice.
            if (item is TableGroup == false && item.target != null && item.target.Threshold == 2)
            {
                ConvertBlocks(accumulator, item.target.Items);
            }
        }

        // Collects blocks from shapes that must come after the paragraph, because a paragraph
        // cannot hold block content.
        List<RunBuilder> deep = new List<RunBuilder>();
        Paragraph paragraph = null;
        bool paraCreated = false;

        foreach (ReferenceBase item in chunk.items)
        {
            TableGroup table = item as TableGroup;

            if (table != null)
            {
                // A table that comes before any text still gets one paragraph ahead of it, which
                // carries the chunk's numbering.
                if (paragraph == null && !paraCreated)
                {
                    accumulator.AppendChild(CreateParagraph(chunk, style, otherStyle, true));
                    paraCreated = true;
                }

                // Text after a table must start a new paragraph, since the table ends the current
                // one.
                paragraph = null;

                ConvertTable(accumulator, table, chunk);
            }
            else
            {
                if (paragraph == null)
                {
                    // Only the first paragraph of a chunk gets list numbering. Paragraphs that
                    // continue after a table do not repeat it.
                    paragraph = CreateParagraph(chunk, style, otherStyle, !paraCreated);
                    accumulator.AppendChild(paragraph);
                    paraCreated = true;
                }

                ConvertItem(paragraph, style, item, deep);
            }
        }

        // Every chunk yields at least one paragraph, even with no items.
        if (!paraCreated)
        {
            accumulator.AppendChild(CreateParagraph(chunk, style, otherStyle, true));
        }

        // Deferred shape content is appended after everything else in the chunk.
        ConvertBlocks(accumulator, deep);
    }

    private Paragraph CreateParagraph(RunBuilder chunk, TextRecord style, Style otherStyle, bool writeNumbering)
    {
        Paragraph result = new Paragraph(document);

        if (otherStyle != null)
        {
            result.ParagraphFormat.Style = otherStyle;
        }

        FrameRecord2 paragraphInfo = lists.GetParagraphFormat(chunk.paragraphIndex);

        if (paragraphInfo != null)
        {
            // Direct paragraph formatting is written only when the chunk's formatting differs from
            // its style's. The last argument tells the converter whether a style exists
            // underneath.
            if (style == null || style.paragraphIndex != chunk.paragraphIndex)
            {
                WordStyleConverter.ApplyParagraphSpacing(result.ParagraphFormat, paragraphInfo, style != null);

                if (writeNumbering)
                {
                    listFormatter.ApplyListFormat(result.ListFormat, paragraphInfo, listIndex, style != null);
                }
            }
        }

        if (chunk.fontIndex >= 0)
        {
            // The paragraph mark font is set only when it differs from the style font, as with
            // runs.
            if (style == null || style.fontIndex != chunk.fontIndex)
            {
                FontDescriptor3 ldstFont = lists.GetFont(chunk.fontIndex);

                if (ldstFont != null)
                {
                    styleConverter.ApplyCharacterFormat(result.ParagraphBreakFont, ldstFont, style != null, false);
                }
            }
        }

        return result;
    }

    private void ConvertTable(CompositeNode d, TableGroup e, RunBuilder x)
    {
        ItemContainer element = e.target;

        // Content with threshold 3 goes after the table and any other content goes before it.
        if (element != null && element.Threshold != 3)
        {
            ConvertBlocks(d, element.Items);
        }

        FrameRecord2 ldstParagraph = lists.GetParagraphFormat(x.paragraphIndex);
        // Without paragraph formatting the table is aligned as Justify.
        ParagraphAlignment alignment = ldstParagraph != null
            ? WordStyleConverter.ToParagraphAlignment(ldstParagraph.GetAlignment())
            : ParagraphAlignment.Justify;

        // The builder may return null, and then only the surrounding content and closing paragraph
        // are written.
        Table table = tableBuilder.BuildTable(e.layout, alignment);

        if (table != null)
        {
            d.AppendChild(table);
        }

        if (element != null && element.Threshold == 3)
        {
            ConvertBlocks(d, element.Items);
        }

        // A 1-point empty paragraph follows each table so that two tables are not merged and take
        // almost no height.
        Paragraph terminationParagraph = new Paragraph(document);
        terminationParagraph.ParagraphBreakFont.Size = 1.0;

        d.AppendChild(terminationParagraph);
    }

    private void ConvertItem(Paragraph d, TextRecord e, ReferenceBase x, List<RunBuilder> y)
    {
        var shape = x as RenderState;

        if (shape != null)
        {
            ConvertShape(d, shape, y);

            // Threshold-2 content was already emitted before the paragraph in ConvertBlock. Other
            // content is deferred until after it.
            if (shape.target != null && shape.target.Threshold != 2)
            {
                y.AddRange(shape.target.Items);
            }
        }
        else if (x is StringCollector word)
        {
            // Text runs use the collector's Depth as their font index.
            AppendRun(d, e, word.Depth, word.text.ToString());
        }
        else if (x is ShapeElement2 tab)
        {
            // The numeric value is written with invariant culture, so the digits do not depend on
            // the current locale.
            AppendRun(d, e, tab.fontIndex, tab.value.ToString(CultureInfo.InvariantCulture));
        }
        else if (x is ExtendedOptions hyphen)
        {
            // Font index -1 matches a style only if that style's font index is also -1.
            AppendRun(d, e, -1, hyphen.text);
        }
    }

    /// <summary>
    /// An image shape keeps its text blocks as deferred content. A drawn shape is appended alone,
    /// and when no shape can be made the blocks are still deferred, so text is kept.
    /// </summary>
    private void ConvertShape(Paragraph d, RenderState e, List<RunBuilder> x)
    {
        // Image shapes are tried first, and the general shape factory is used only when no image
        // shape results.
        if (shapeFactory.CreateImageShape(e) is Shape shape)
        {
            d.AppendChild(shape);
            x.AddRange(e.items);

            return;
        }

        shape = shapeFactory.CreateShape(e, pageMetrics);

        if (shape != null)
        {
            d.AppendChild(shape);
            return;
        }

        x.AddRange(e.items);
    }

    private void AppendRun(Paragraph d, TextRecord e, int x, string y)
    {
        // Runs with text that StringHelper.IsValid rejects are never added.
        if (StringHelper.IsValid(y) == false)
        {
            return;
        }

        Run run = new Run(document, y);
        d.AppendChild(run);

        // A run with the paragraph style's font inherits all character formatting from the style.
        if (e != null && e.fontIndex == x)
        {
            return;
        }

        FontDescriptor3 ldstFont = lists.GetFont(x);

        if (ldstFont == null)
        {
            return;
        }

        // A character style created for the same font index is attached first, and direct
        // formatting from the font descriptor is then applied on top.
        if (characterStyles.TryGetValue(x, out Style existingStyle))
        {
            run.Font.Style = existingStyle;
        }

        styleConverter.ApplyCharacterFormat(run.Font, ldstFont, e != null, false);
    }
}
