/*
 * Reads a page-layout element from the current token into a fresh PageSetup2 and hands it to
 * PageSettings only if something was recorded. ApplyPageLayout fixes the order of work. Attributes
 * come first; they also fill the border, size and padding collections held by settings and end
 * with line numbering taken from the context's font names. Page borders are then built from those
 * collections, a line count is derived, and child elements are read last. A columns child runs
 * ApplyColumns, and an image child may become the document background. Unsupported or unrecognised
 * input is reported as warnings on the context, and reading carries on.
 */
using System;



using System.Data;







using System.Drawing;

using System.Drawing.Text;

using System.Drawing.Imaging;

using ZenbeMex;

using System.Security.Cryptography;

using System.Security.Cryptography.X509Certificates;

using ZenbeMex.Drawing;

internal static class SectionImporter
{
    /// <summary>
    /// Limit in points for a border's distance from text. Padding above it is either swapped with
    /// the margin or clamped to this value in ApplyBorder.
    /// </summary>
    private static readonly double MaxDistanceFromText = UnitConverter4.ToPoints(31.0);

    /// <summary>
    /// The order matters: ApplyBorders reads the collections that attribute reading filled on
    /// settings, and ApplyLinesPerPage reads layout mode and page size already stored in pageSetup.
    /// </summary>
    internal static void ApplyPageLayout(DocumentContext3 context, PageSettings settings)
    {
        PageSetup2 pageSetup = new PageSetup2();
        ReadPageLayoutAttributes(context, settings, pageSetup);
        ApplyBorders(pageSetup, settings);
        ApplyLinesPerPage(settings, context, pageSetup);
        ReadPageLayoutChildren(context, pageSetup);
        // An element that yields no attributes leaves settings without a PageSetup2.
        if (pageSetup.GetAttributeCount() > 0)
        {
            settings.Set(pageSetup);
        }
    }

    /// <summary>
    /// State shared with the helpers: spacings gets one space-before value per column, lastSpacing
    /// keeps the last space-after value read, and totalWidth sums every column's total width.
    /// NormalizeColumnWidths consumes all three.
    /// </summary>
    internal static void ApplyColumns(DocumentContext3 context, PageSetup2 pageSetup)
    {
        IndexList spacings = new IndexList();
        int totalWidth = 0;
        int lastSpacing = 0;
        ReadColumnsAttributes(pageSetup, context.GetCurrentToken());
        ReadColumns(context, pageSetup, spacings, ref lastSpacing, ref totalWidth);
        NormalizeColumnWidths(pageSetup, lastSpacing, totalWidth, spacings);
    }

    /// <summary>
    /// Rescales column widths to fit the available width and removes the spacing that ReadColumn
    /// folded into each column's space-after.
    /// </summary>
    private static void NormalizeColumnWidths(PageSetup2 pageSetup, int lastSpacing, int totalWidth, IndexList spacings)
    {
        TextColumnCollection columns = pageSetup.GetSections();
        int count = columns.GetCount();
        if (count > 0)
        {
            // Takes the most recently read space-after value off the final column, since no column
            // follows it.
            TextColumn last = columns[count - 1];
            last.SetSpaceAfter(last.GetSpaceAfter() - lastSpacing);
        }
        // The scale is the ratio of summed column widths to the available width. For example,
        // columns totalling 12000 against 9000 available give a scale of 1.333, so a column of
        // 6000 becomes 4500.
        double scale = (double)totalWidth / (pageSetup.GetPageWidth() - pageSetup.GetTopMarginTwips() - pageSetup.GetBottomMarginTwips());
        // A zero, negative or not finite ratio (no widths, or no text area) falls back to 1, which
        // leaves widths unscaled.
        scale = scale > 0.0 && !double.IsInfinity(scale) ? scale : 1.0;
        for (int i = 0; i < count; i++)
        {
            TextColumn column = columns[i];
            int width = (int)(column.GetTotalWidth() / scale);
            int spacing = 0;
            // ReadColumn added the next column's space-before into this column's space-after.
            // Subtracting spacings[i + 1] leaves only this column's own space-after; the last
            // column keeps 0.
            if (i < count - 1)
            {
                spacing = column.GetSpaceAfter() - spacings[i + 1];
            }
            // Worked example: width 4500, own space-before 50 and space-after 300, of which 100
            // came from the next column. The spacing is 300 - 100 = 200, and the width set is 4500
            // - 50 - 200 = 4250. spacings[i] matches columns[i] because ReadColumn adds exactly
            // one entry per column.
            column.SetWidth(width - spacings[i] - spacing);
        }
    }

    /// <summary>
    /// Installs a new, empty column collection first, so columns from an earlier call are not kept.
    /// Children are read until the end of the columns element.
    /// </summary>
    private static void ReadColumns(DocumentContext3 context, PageSetup2 pageSetup, IndexList spacings, ref int lastSpacing, ref int totalWidth)
    {
        TokenReader4 reader = context.GetCurrentToken();
        pageSetup.SetSections(new TextColumnCollection());
        while (reader.ReadToNextChild(StringTable.Get(1247753489)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247259767))
            {
                TextColumn column = ReadColumn(context, pageSetup, spacings, ref lastSpacing);
                pageSetup.GetSections().AddColumn(column);
                totalWidth += column.GetTotalWidth();
            }
            else if (name == StringTable.Get(1247344161))
            {
                // The separator child only sets this flag; ReadColumnSeparator stores nothing and
                // just reports its attributes.
                pageSetup.SetSuppressEndnotes(true);
                ReadColumnSeparator(context);
            }
            else
            {
                reader.Skip();
            }
        }
    }

    /// <summary>
    /// Line spacing and the defaults flag are reset before the loop. Without the spacing attribute
    /// they stay at 0 and false. Any other attribute name is ignored with no warning.
    /// </summary>
    private static void ReadColumnsAttributes(PageSetup2 pageSetup, TokenReader4 reader)
    {
        pageSetup.SetLineSpacing(0);
        pageSetup.SetDefaultsApplied(false);
        while (reader.MoveToNextAttribute())
        {
            string name;
            if ((name = reader.GetLocalName()) == StringTable.Get(1247344144))
            {
                pageSetup.SetSectionCount(reader.ReadIntValue());
            }
            else if (name == StringTable.Get(1247344133))
            {
                pageSetup.SetLineSpacing(NumberConverter.ParseLength(reader.GetValue()));
                pageSetup.SetDefaultsApplied(true);
            }
        }
    }

    /// <summary>
    /// Each space-before is stored on the column to its left by adding it to that column's
    /// space-after. It is also kept as spaceBefore for this column. A space-before on the first
    /// column has no column to its left and goes only into spacings.
    /// </summary>
    private static TextColumn ReadColumn(DocumentContext3 context, PageSetup2 pageSetup, IndexList spacings, ref int lastSpacing)
    {
        TokenReader4 reader = context.GetCurrentToken();
        string value, name;
        TextColumn column = new TextColumn();
        int spaceBefore = 0;
        while (reader.MoveToNextAttribute())
        {
            value = reader.GetValue();
            name = reader.GetLocalName();

            if (name == StringTable.Get(1247742004))
            {
                // A width containing '*' raises a warning, but the value is still parsed after the
                // replaced text is removed.
                if (value.IndexOf('*') != -1)
                {
                    context.WarnUnsupportedValue(WarningType.MajorFormattingLoss, StringTable.Get(1247344062), StringTable.Get(1247344035), StringTable.Get(1247344021));
                }
                column.SetWidth(FormatHelper.ParseInt(value.Replace(StringTable.Get(1247081012), string.Empty)));
            }
            else if (name == StringTable.Get(1247344116))
            {
                spaceBefore = NumberConverter.ParseLength(value);
                if (pageSetup.GetSections().GetCount() > 0)
                {
                    TextColumn previous = pageSetup.GetSections()[pageSetup.GetSections().GetCount() - 1];
                    previous.SetSpaceAfter(previous.GetSpaceAfter() + spaceBefore);
                }
            }
            else if (name == StringTable.Get(1247344089))
            {
                // Only the latest space-after seen across all columns survives in lastSpacing;
                // NormalizeColumnWidths later subtracts it from the last column.
                lastSpacing = NumberConverter.ParseLength(value);
                column.SetSpaceAfter(column.GetSpaceAfter() + NumberConverter.ParseLength(value));
            }
            else if (name == StringTable.Get(1247345476) || name == StringTable.Get(1247344072))
            {
                context.WarnUnsupportedFeature(WarningType.MajorFormattingLoss, false, StringTable.Get(1247344062));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable.Get(1247344062), reader.GetLocalName());
            }

        }

        // Exactly one entry is added per column, and it is 0 when the column has no space-before
        // attribute. This keeps the spacings index aligned with the column index.
        spacings.Add(spaceBefore);
        return column;
    }

    /// <summary>
    /// Consumes the separator's attributes only for reporting. Five known names warn that the
    /// feature is unsupported, every other name warns as unknown, and no value is kept.
    /// </summary>
    private static void ReadColumnSeparator(DocumentContext3 context)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.MoveToNextAttribute())
        {
            string name;
            if ((name = reader.GetLocalName()) == StringTable.Get(1247103895) || name == StringTable.Get(1247139337) || name == StringTable.Get(1247139313) || name == StringTable.Get(1247612037) || name == StringTable.Get(1247139333))
            {
                context.WarnUnsupportedFeature(WarningType.MajorFormattingLoss, false, StringTable.Get(1247343980));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable.Get(1247343980), reader.GetLocalName());
            }
        }
    }

    /// <summary>
    /// A columns child runs ApplyColumns against the same reader. Because that call reads the
    /// columns element to its end, this loop then continues with the next sibling.
    /// </summary>
    private static void ReadPageLayoutChildren(DocumentContext3 context, PageSetup2 pageSetup)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.ReadToNextChild(StringTable.Get(1247343035)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable.Get(1247753489))
            {
                ApplyColumns(context, pageSetup);
            }
            else if (name == StringTable.Get(1247617977))
            {
                ReadBackgroundImage(context);
            }
            else if (name == StringTable.Get(1247343957))
            {
                context.WarnUnsupportedFeature(WarningType.MajorFormattingLoss, true, StringTable.Get(1247343930));
            }
            else
            {
                reader.Skip();
            }
        }
    }

    /// <summary>
    /// The image shape is attached to the document, with background display switched on, only when
    /// the import produced image bytes. Otherwise the shape is dropped.
    /// </summary>
    private static void ReadBackgroundImage(DocumentContext3 context)
    {
        Shape shape = new Shape(context.GetDocument(), ShapeType.Image);
        ShapeImageImporter.ImportShapeData(context, shape, StringTable.Get(1247617977));
        // Walks the image element's remaining children after ShapeImageImporter has read its data.
        SkipBackgroundImageChildren(context);
        if (shape.ImageData.HasImageBytes())
        {
            context.GetDocument().SetBackgroundShape(shape);
            context.GetDocument().ViewOptions.DisplayBackgroundShape = true;
        }
    }

    /// <summary>
    /// One child name produces a DataLoss warning; all other children are skipped unread.
    /// </summary>
    private static void SkipBackgroundImageChildren(DocumentContext3 context)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.ReadToNextChild(StringTable.Get(1247617977)))
        {
            if (context.GetCurrentToken().GetLocalName() == StringTable.Get(1247750984))
            {
                context.WarnUnsupportedFeature(WarningType.DataLoss, true, StringTable.Get(1247343903));
            }
            else
            {
                reader.Skip();
            }
        }
    }

    /// <summary>
    /// Each attribute is first offered to the three DocumentContext3 readers, which fill the
    /// settings collections later used by ApplyBorders. An attribute they claim is finished.
    /// </summary>
    private static void ReadPageLayoutAttributes(DocumentContext3 context, PageSettings settings, PageSetup2 pageSetup)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.MoveToNextAttribute())
        {
            string name = reader.GetLocalName();
            if (DocumentContext3.ReadBorderAttributes(reader, settings.GetImageSlots()) || DocumentContext3.ReadSizeAttributes(reader, settings.GetBorderFormat()) || DocumentContext3.ReadPaddingAttributes(reader, settings.GetPaddingSet()))
            {
                continue;
            }
            else
            {
                string value;
                value = reader.GetValue();
                bool unsupported = false;

                // Names are grouped by length and then by one character before the full string
                // compare, so each name is compared with only a few candidates. Recognised names
                // store a value and continue. Names that are known but unsupported set the flag.
                // Everything else falls through to the unknown-attribute warning.
                if (name != null)
                {
                    switch (name.Length)
                    {
                        case 10:
                            // Index 4 is safe because every name in this group is 10 characters
                            // long. The later groups index 12 only when the length is 17, 19, 22
                            // or 23.
                            switch (name[4])
                            {
                                case '-':
                                    if (name == StringTable.Get(1247343866))
                                    {
                                        pageSetup.SetItem(2260, NumberConverter.ParseLength(value));
                                        continue;
                                    }
                                    break;

                                case 'f':
                                    if (name == StringTable.Get(1247744135))
                                    {
                                        // One specific value is skipped, which leaves the page
                                        // number style unset.
                                        if (value != StringTable.Get(1247029289))
                                        {
                                            pageSetup.SetPageNumberStyle(ElementFactory.ParseNumberStyle(value));
                                        }
                                        continue;
                                    }
                                    break;

                                case 'p':
                                    if (name == StringTable.Get(1247344715))
                                    {
                                        unsupported = true;
                                    }
                                    break;

                                case 's':
                                    if (name == StringTable.Get(1247344740))
                                    {
                                        unsupported = true;
                                    }
                                    break;
                            }
                            break;

                        case 17:
                            switch (name[12])
                            {
                                case 'a':
                                    if (name == StringTable.Get(1247343839))
                                    {
                                        pageSetup.SetItem(2210, DocumentCodeTables.ParseOrientation(value));
                                        continue;
                                    }
                                    break;

                                case 'c':
                                    if (name == StringTable.Get(1247343767))
                                    {
                                        unsupported = true;
                                    }
                                    break;

                                case 'l':
                                    if (name == StringTable.Get(1247343815))
                                    {
                                        settings.Set(reader.ReadIntValue());
                                        continue;
                                    }
                                    break;

                                case 'p':
                                    if (name == StringTable.Get(1247343743))
                                    {
                                        unsupported = true;
                                    }
                                    break;

                                case 'u':
                                    if (name == StringTable.Get(1247343791))
                                    {
                                        unsupported = true;
                                    }
                                    break;

                                case 'w':
                                    if (name == StringTable.Get(1247740838))
                                    {
                                        unsupported = true;
                                    }
                                    break;
                            }
                            break;

                        case 16:
                            switch (name[0])
                            {
                                case 'b':
                                    if (name == StringTable.Get(1247104974))
                                    {
                                        // This value goes to the document itself rather than to
                                        // pageSetup.
                                        context.GetDocument().PageColor = WordValueConverter.ParseColor(value).ToColor();
                                        continue;
                                    }
                                    break;

                                case 'l':
                                    if (name == StringTable.Get(1247343719))
                                    {
                                        pageSetup.SetItem(2430, DocumentCodeTables.ParseSectionLayoutMode(value));
                                        continue;
                                    }
                                    break;

                                case 'p':
                                    if (name == StringTable.Get(1247343688))
                                    {
                                        unsupported = true;
                                    }
                                    break;
                            }
                            break;

                        case 23:
                            switch (name[12])
                            {
                                case 'b':
                                    if (name == StringTable.Get(1247343633))
                                    {
                                        settings.SetBorderFormat(NumberConverter.ParseLength(value));
                                        continue;
                                    }
                                    break;

                                case 'r':
                                    if (name == StringTable.Get(1247341555))
                                    {
                                        settings.SetImageSlots(NumberConverter.ParseLength(value));
                                        continue;
                                    }
                                    break;

                                case 'w':
                                    if (name == StringTable.Get(1247743367))
                                    {
                                        unsupported = true;
                                    }
                                    break;
                            }
                            break;

                        case 22:
                            switch (name[12])
                            {
                                case 'b':
                                    if (name == StringTable.Get(1247341533))
                                    {
                                        unsupported = true;
                                    }
                                    break;

                                case 'r':
                                    if (name == StringTable.Get(1247341496))
                                    {
                                        unsupported = true;
                                    }
                                    break;

                                case 'w':
                                    if (name == StringTable.Get(1247741799))
                                    {
                                        unsupported = true;
                                    }
                                    break;
                            }
                            break;

                        case 19:
                            switch (name[12])
                            {
                                case '-':
                                    if (name == StringTable.Get(1247341467))
                                    {
                                        unsupported = true;
                                    }
                                    break;

                                case 'd':
                                    if (name == StringTable.Get(1247341441))
                                    {
                                        unsupported = true;
                                    }
                                    break;

                                case 's':
                                    if (name == StringTable.Get(1247341423))
                                    {
                                        unsupported = true;
                                    }
                                    break;
                            }
                            break;

                        case 15:
                            switch (name[0])
                            {
                                case 'n':
                                    if (name == StringTable.Get(1247744118))
                                    {
                                        unsupported = true;
                                    }
                                    break;

                                case 'p':
                                    if (name == StringTable.Get(1247341397))
                                    {
                                        unsupported = true;
                                    }
                                    break;

                                case 't':
                                    if (name == StringTable.Get(1247341375))
                                    {
                                        unsupported = true;
                                    }
                                    break;
                            }
                            break;

                        case 11:
                            if (name == StringTable.Get(1247343849))
                            {
                                pageSetup.SetItem(2270, NumberConverter.ParseLength(value));
                                continue;
                            }
                            break;

                        case 12:
                            if (name == StringTable.Get(1247614527))
                            {
                                ApplyWritingMode(context, pageSetup, value);
                                continue;
                            }
                            break;

                        case 6:
                            if (name == StringTable.Get(1246911448))
                            {
                                // Stores the bool result of HasPositiveSecondToken through the Set
                                // overload of settings.
                                settings.Set(WordValueConverter.HasPositiveSecondToken(value));
                                continue;
                            }
                            break;

                        case 25:
                            if (name == StringTable.Get(1247343665))
                            {
                                settings.SetBorderFormat(reader.ReadMeasureValue());
                                continue;
                            }
                            break;

                        case 24:
                            if (name == StringTable.Get(1247739991))
                            {
                                unsupported = true;
                            }
                            break;

                        case 21:
                            if (name == StringTable.Get(1247741684))
                            {
                                unsupported = true;
                            }
                            break;

                        case 5:
                            if (name == StringTable.Get(1247103409))
                            {
                                unsupported = true;
                            }
                            break;

                        case 29:
                            if (name == StringTable.Get(1247341345))
                            {
                                unsupported = true;
                            }
                            break;

                        case 8:
                            if (name == StringTable.Get(1247341317))
                            {
                                unsupported = true;
                            }
                            break;

                        case 14:
                            if (name == StringTable.Get(1247341302))
                            {
                                unsupported = true;
                            }
                            break;

                        default:
                            break;
                    }

                    // Known but unsupported names get a feature warning instead of the
                    // unknown-attribute warning below.
                    if (unsupported)
                    {
                        context.WarnUnsupportedFeature(WarningType.MajorFormattingLoss, false, StringTable.Get(1247343930));
                        continue;
                    }
                }
            }
            // Reached for a null name, a length with no case, or a name whose length and character
            // matched but whose full compare failed.
            context.WarnUnknownAttribute(StringTable.Get(1247343930), name);
        }

        // Runs once after all attributes and depends only on the context's font names, not on what
        // was read here.
        ApplyLineNumbering(context, pageSetup);
    }

    /// <summary>
    /// Only acts when the primary name equals one particular string. Key 2120 is set to 1 first and
    /// then overwritten by the parsed secondary name if that is non-empty. A matching fallback name
    /// selects a restart on every page.
    /// </summary>
    private static void ApplyLineNumbering(DocumentContext3 context, PageSetup2 pageSetup)
    {
        FontNames names = context.GetFontNames();
        if (names != null && names.GetPrimaryName() == StringTable.Get(1247031850))
        {
            pageSetup.SetAttribute(2120, 1);
            if (StringHelper.IsNotEmpty(names.GetSecondaryName()))
            {
                pageSetup.SetAttribute(2120, FormatHelper.ParseInt(names.GetSecondaryName()));
            }
            if (StringHelper.IsNotEmpty(names.GetTertiaryName()))
            {
                pageSetup.SetAttribute(2400, NumberConverter.ParseLength(names.GetTertiaryName()));
            }
            if (names.GetFallbackName() == StringTable.Get(1247031850))
            {
                pageSetup.SetAttribute(2110, LineNumberRestartMode.RestartPage);
            }
        }
    }

    /// <summary>
    /// Nothing happens when layout mode is 0. When the defaults' pitch flag is set, the line count
    /// alone is used; otherwise the extra line count is added to it.
    /// </summary>
    private static void ApplyLinesPerPage(PageSettings settings, DocumentContext3 context, PageSetup2 pageSetup)
    {
        if (pageSetup.GetLayoutMode() == 0)
        {
            return;
        }
        PageSettings defaults = context.GetStyles().GetDefaultProperties() as PageSettings;
        int lines = (defaults != null && defaults.GetLinePitchFlag()) ? settings.GetLineCount() : (settings.GetLineCount() + settings.GetExtraLineCount());
        // With no count but a non-zero pitch, the count is derived by integer division. For
        // example, a dimension of 15840 minus margins of 1440 and 1440 gives 12960, and 12960 /
        // 360 = 36.
        if (lines == 0 && settings.GetLinePitch() != 0)
        {
            // The two horizontal options use page height minus left and right margins; every other
            // value uses page width minus top and bottom margins.
            switch (pageSetup.GetHorizontalAlignment())
            {
                case ShadingOptions.Horizontal:
                case ShadingOptions.HorizontalRotatedFarEast:
                    lines = (pageSetup.GetPageHeight() - pageSetup.GetLeftMarginTwips() - pageSetup.GetRightMarginTwips()) / settings.GetLinePitch();
                    break;

                default:
                    lines = (pageSetup.GetPageWidth() - pageSetup.GetTopMarginTwips() - pageSetup.GetBottomMarginTwips()) / settings.GetLinePitch();
                    break;
            }
        }
        // A count of 0 leaves pageSetup unchanged.
        if (lines != 0)
        {
            pageSetup.SetHeaderDistance(lines);
        }
    }

    /// <summary>
    /// One value warns and sets nothing. Three values set key 2440 to vertical. Two values set 2440
    /// to horizontal and 2450 to true. Two more set only 2450 to false. Any other value is ignored
    /// silently.
    /// </summary>
    private static void ApplyWritingMode(DocumentContext3 context, IRevisionAccessor attributes, string value)
    {
        if (value == StringTable.Get(1247259847))
        {
            context.WarnUnsupportedValue(WarningType.MajorFormattingLoss, StringTable.Get(1247343930), StringTable.Get(1247341273), StringTable.Get(1247259847));
            return;
        }
        if (value == StringTable.Get(1247608939) || value == StringTable.Get(1247741532) || value == StringTable.Get(1247608935))
        {
            attributes.SetItem(2440, ShadingOptions.Vertical);
            return;
        }
        if (value == StringTable.Get(1247738540) || value == StringTable.Get(1247341248))
        {
            attributes.SetItem(2440, ShadingOptions.Horizontal);
            attributes.SetItem(2450, true);
            return;
        }
        if (value == StringTable.Get(1247608959) || value == StringTable.Get(1247341247))
        {
            attributes.SetItem(2450, false);
        }
    }

    /// <summary>
    /// Page-edge mode is decided across all four sides before any border is built, so every
    /// ApplyBorder call sees the same setting. The first two sides pair with the vertical margins
    /// and the last two with the horizontal margins.
    /// </summary>
    private static void ApplyBorders(PageSetup2 pageSetup, PageSettings settings)
    {
        ImageSlots borders = settings.GetImageSlots();
        PaddingSet padding = settings.GetPaddingSet();
        BorderFormat margins = settings.GetBorderFormat();
        if (IsMeasuredFromPageEdge(padding, margins))
        {
            pageSetup.SetPageBorderDistanceFrom(PageBorderDistanceFrom.PageEdge);
        }
        ApplyBorder(pageSetup, settings, 2130, 2300, borders.First(), padding.GetFirst(), margins.GetVerticalMargins().GetFirstDistance(), margins.GetVerticalMargins().HasFirst());
        ApplyBorder(pageSetup, settings, 2150, 2310, borders.Second(), padding.GetSecond(), margins.GetVerticalMargins().GetSecondDistance(), margins.GetVerticalMargins().HasSecond());
        ApplyBorder(pageSetup, settings, 2140, 2280, borders.Third(), padding.GetThird(), margins.GetHorizontalMargins().GetFirstDistance(), margins.GetHorizontalMargins().HasFirst());
        ApplyBorder(pageSetup, settings, 2160, 2290, borders.Fourth(), padding.GetFourth(), margins.GetHorizontalMargins().GetSecondDistance(), margins.GetHorizontalMargins().HasSecond());
    }

    /// <summary>
    /// distance is the border's gap from text and pageDistance its gap from the page, starting as
    /// padding and margin. A border spec, when present, supplies style, colour and width.
    /// </summary>
    private static void ApplyBorder(PageSetup2 pageSetup, PageSettings settings, int borderKey, int distanceKey, BorderSpec spec, double padding, double margin, bool hasMargin)
    {
        double distance = padding;
        double pageDistance = margin;
        Border border = new Border();
        if (spec != null)
        {
            border.SetLineStyle(spec.GetStyle());
            border.SetColor(spec.GetColor());
            border.SetLineWidth(WordValueConverter.ConvertBorderWidth(border, spec.GetWidth()));
        }
        // With padding above the limit, or page-edge mode already set, a present margin within the
        // limit swaps the two values. Otherwise the text distance is clamped to the limit.
        if (padding > MaxDistanceFromText || pageSetup.GetPageBorderDistanceFrom() == PageBorderDistanceFrom.PageEdge)
        {
            if (pageDistance <= MaxDistanceFromText & hasMargin)
            {
                distance = pageDistance;
                pageDistance = padding;
                pageSetup.SetPageBorderDistanceFrom(PageBorderDistanceFrom.PageEdge);
            }
            else
            {
                distance = MaxDistanceFromText;
            }
        }
        border.DistanceFromText = MathUtil.Round(UnitConverter4.ToDistancePoints(distance));
        border.Shadow = settings.HasShadow();
        // A border equal to Border.NoneBorder is also flagged as none before it is stored.
        if (border.Equals(Border.NoneBorder))
        {
            border.SetIsNone(true);
        }
        pageSetup.SetAttribute(borderKey, border);
        // The combined page distance is written only when this side has a margin. The twips sum of
        // both distances has the line width added only when a spec exists. For example, distances
        // of 40 and 10 are converted as 50 points plus the border width.
        if (hasMargin)
        {
            int total = UnitConverter4.PointsToTwips(pageDistance + distance) + ((spec == null) ? 0 : UnitConverter4.LineWidthToTwips(border.GetLineWidthPoints()));
            pageSetup.SetItem(distanceKey, total);
        }
    }

    /// <summary>
    /// True if any of the four sides qualifies, using the same pairing of padding and margin as
    /// ApplyBorders.
    /// </summary>
    private static bool IsMeasuredFromPageEdge(PaddingSet padding, BorderFormat margins)
    {
        return IsMeasuredFromPageEdge(padding.GetFirst(), margins.GetVerticalMargins().GetFirstDistance(), margins.GetVerticalMargins().HasFirst()) || IsMeasuredFromPageEdge(padding.GetSecond(), margins.GetVerticalMargins().GetSecondDistance(), margins.GetVerticalMargins().HasSecond()) || IsMeasuredFromPageEdge(padding.GetThird(), margins.GetHorizontalMargins().GetFirstDistance(), margins.GetHorizontalMargins().HasFirst()) || IsMeasuredFromPageEdge(padding.GetFourth(), margins.GetHorizontalMargins().GetSecondDistance(), margins.GetHorizontalMargins().HasSecond());
    }

    /// <summary>
    /// All three conditions must hold: padding above the limit, margin at or below it, and a margin
    /// present.
    /// </summary>
    private static bool IsMeasuredFromPageEdge(double padding, double margin, bool hasMargin)
    {
        return padding > MaxDistanceFromText && margin <= MaxDistanceFromText && hasMargin;
    }
}
