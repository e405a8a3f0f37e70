/// <summary>
/// Reads page setup markup into section properties and turns page borders, column widths and grid
/// pitch into section attributes, next to several small helpers for hit testing, key sizing, wrap
/// typing and shape building. ApplyColumnLayout drives PageSetupReader in a fixed order: attributes
/// first, so the borders, margins and distances they fill on the render context exist before
/// ApplyPageBorders uses them, then grid pitch, then child elements such as columns and the
/// background. Column reading shares a per-column spacing list, a running width total and a last
/// trailing space, which NormalizeColumnWidths consumes once every column is read. ShapeWrapInfo
/// picks its wrap type from which tagged items are present, and TextShapeFactory builds drawable
/// groups for text, glyph runs and paths from resources its context holds.
/// </summary>
internal static class PageSetupReader
{
    /// <summary>
    /// Thirty-one points, converted by UnitConverter.FromPoints into the unit the border distances
    /// and margins are compared in; a distance above it sends ApplyPageBorder into its page-edge
    /// handling.
    /// </summary>
    private static readonly double MaxBorderDistance = UnitConverter.FromPoints(31d);

    /// <summary>
    /// Builds a fresh SectionProperties from the current element and hands it to the render context
    /// only when at least one property was set (GetCount above zero); an element with nothing
    /// recognised makes no SetSectionProperties call at all.
    /// </summary>
    internal static void ApplyColumnLayout(DocumentContext9 context, RenderContext7 pageSettings)
    {
        SectionProperties properties = new SectionProperties();
        // Must run before ApplyPageBorders, because the attribute loop fills the borders, margins
        // and distances on pageSettings that the border step reads next.
        PageSetupReader.ReadPageAttributes(context, pageSettings, properties);
        PageSetupReader.ApplyPageBorders(properties, pageSettings);
        PageSetupReader.ApplyGridPitch(pageSettings, context, properties);
        // Child elements are visited only after every attribute-driven step has run, and
        // ReadColumns is reached from here.
        PageSetupReader.ReadPageSetupElements(context, properties);
        if (properties.GetCount() > 0)
        {
            pageSettings.SetSectionProperties(properties);
        }
    }

    /// <summary>
    /// The three steps share state: ReadColumnElements fills spacings with one entry per column,
    /// sums spans into totalWidth and leaves the last trailing space in lastSpacing, and
    /// NormalizeColumnWidths then turns those spans into final widths.
    /// </summary>
    internal static void ReadColumns(DocumentContext9 context, SectionProperties properties)
    {
        IntList spacings = new IntList();
        int totalWidth = 0;
        int lastSpacing = 0;
        // The reader is still on the columns element itself, so its attributes (count and even
        // spacing) are taken before its column children are walked.
        PageSetupReader.ReadColumnsAttributes(properties, context.GetReader());
        PageSetupReader.ReadColumnElements(context, properties, spacings, ref lastSpacing, ref totalWidth);
        PageSetupReader.NormalizeColumnWidths(properties, lastSpacing, totalWidth, spacings);
    }

    /// <summary>
    /// Converts each column's accumulated span into a width that fits the text area. The spans are
    /// scaled by the ratio of their total to the page width minus both margins, then each column
    /// loses its own leading space and the next column's leading space. Example: totalWidth 18720
    /// over a text width of 9360 gives scale 2; a span of 6000 becomes 3000, and with a leading
    /// space of 200 and a following space of 300 the width set is 2500.
    /// </summary>
    private static void NormalizeColumnWidths(SectionProperties properties, int lastSpacing, int totalWidth, IntList spacings)
    {
        ColumnCollection columns = properties.GetColumns();
        int count = columns.GetColumnCount();
        if (count > 0)
        {
            // lastSpacing holds the trailing measure from the most recently read column that had
            // one; taking it off the final span removes the space after the last column. A span of
            // 5000 with lastSpacing 300 becomes 4700.
            ZenbeMex.TextColumn lastColumn = columns[count - 1];
            lastColumn.SetSpanTwips(lastColumn.GetCurrentSpanTwips() - lastSpacing);
        }

        // The ratio is taken in floating point, so fractional ratios are kept.
        double scale = (double)totalWidth / (properties.GetPageWidth() - properties.GetLeftMargin() - properties.GetRightMargin());
        // A zero, negative or not finite scale (no widths, or no text area) would flip widths or
        // break the division below, so it falls back to 1.
        scale = scale > 0 && !double.IsInfinity(scale) ? scale : 1;
        for (int i = 0; i < count; i++)
        {
            ZenbeMex.TextColumn column = columns[i];
            // The cast truncates toward zero, so a span of 6001 at scale 2 gives 3000, not 3000.5.
            int width = (int)(column.GetSpanTwips() / scale);
            int nextSpacing = 0;
            if (i < count - 1)
            {
                // The next column's leading space was added onto this column's span, so it is the
                // trailing space this column carries; for a following space of 400 this gives 400,
                // which is then taken off the width together with this column's own leading space.
                nextSpacing = spacings[i + 1];
            }

            // The width set from the column's own width attribute in ReadColumn is replaced here
            // by the value derived from the scaled span.
            column.SetWidthTwips(width - spacings[i] - nextSpacing);
        }
    }

    /// <summary>
    /// Replaces the section's column collection with an empty one and walks the columns element's
    /// children: each column child is read and appended, a separator child turns on the
    /// line-between flag, and anything else is skipped whole so the loop stays on sibling elements.
    /// </summary>
    private static void ReadColumnElements(DocumentContext9 context, SectionProperties properties, IntList spacings, ref int lastSpacing, ref int totalWidth)
    {
        PathDataStream reader = context.GetReader();
        // ReadColumn looks up the previous column in this collection, so starting empty means the
        // first column's leading space is attached to no earlier column.
        properties.SetColumns(new ColumnCollection());
        while (reader.ReadToNextChild(StringTable2.Lookup(-2076307101)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076799657))
            {
                ZenbeMex.TextColumn column = PageSetupReader.ReadColumn(context, properties, spacings, ref lastSpacing);
                properties.GetColumns().AddColumn(column);
                // The span is added as it stands when the column is appended; a leading space that
                // the next column later adds onto this span is not part of totalWidth.
                totalWidth = totalWidth + column.GetSpanTwips();
            }
            else if (name == StringTable2.Lookup(-2076582285))
            {
                properties.SetLineBetween(true);
                PageSetupReader.ReadColumnSeparator(context);
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Spacing starts at zero and even spacing off; only the spacing attribute turns even spacing
    /// on. Attributes matching neither name are passed over with no warning.
    /// </summary>
    private static void ReadColumnsAttributes(SectionProperties properties, PathDataStream reader)
    {
        properties.SetColumnSpacing(0);
        properties.SetEvenlySpaced(false);
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076582302))
            {
                properties.SetColumnCount(reader.ValueInt());
            }
            else if (reader.GetLocalName() == StringTable2.Lookup(-2076582249))
            {
                properties.SetColumnSpacing(MathUtils.ParseMeasure(reader.GetValue()));
                properties.SetEvenlySpaced(true);
            }
        }
    }

    /// <summary>
    /// Reads one column's attributes into a new TextColumn. A leading space is added onto the
    /// previous column's span, a trailing space onto this column's span and into lastSpacing, and a
    /// few known names only raise warnings. Exactly one spacing entry is appended per call (zero
    /// when absent), so spacings[i] always lines up with column i.
    /// </summary>
    private static ZenbeMex.TextColumn ReadColumn(DocumentContext9 context, SectionProperties properties, IntList spacings, ref int lastSpacing)
    {
        PathDataStream reader = context.GetReader();
        ZenbeMex.TextColumn column = new ZenbeMex.TextColumn();
        int spacing = 0;
        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076298170))
            {
                // A value containing an asterisk is reported as a major formatting loss, but the
                // width is still parsed below after a substring is removed from the value.
                if (value.IndexOf('*') != -1)
                {
                    context.WarnUnsupportedValue(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076582200), StringTable2.Lookup(-2076582147), StringTable2.Lookup(-2076582169));
                }

                column.SetWidthTwips(NumberFormatter3.ParseInt(value.Replace(StringTable2.Lookup(-2076847916), string.Empty)));
            }
            else if (name == StringTable2.Lookup(-2076582266))
            {
                spacing = MathUtils.ParseMeasure(value);
                // The first column has no predecessor, so its leading space is only kept in
                // spacings.
                if (properties.GetColumns().GetColumnCount() > 0)
                {
                    ZenbeMex.TextColumn previous = properties.GetColumns()[properties.GetColumns().GetColumnCount() - 1];
                    previous.SetSpanTwips(previous.GetCurrentSpanTwips() + spacing);
                }
            }
            else if (name == StringTable2.Lookup(-2076582229))
            {
                // lastSpacing is overwritten by each column that carries this attribute, so after
                // the loop it holds the value from the latest such column, not necessarily the
                // final one.
                lastSpacing = MathUtils.ParseMeasure(value);
                column.SetSpanTwips(column.GetCurrentSpanTwips() + MathUtils.ParseMeasure(value));
            }
            else if (name == StringTable2.Lookup(-2076302506) || name == StringTable2.Lookup(-2076582182))
            {
                context.WarnUnsupported(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076582200));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable2.Lookup(-2076582200), reader.GetLocalName());
            }
        }

        // Appended even when no leading space was read, keeping the list the same length as the
        // column collection.
        spacings.Add(spacing);
        return column;
    }

    /// <summary>
    /// Separator attributes are read only to report them: a fixed set of names warns as unsupported
    /// and every other name as unknown; the line-between flag itself is set by the caller.
    /// </summary>
    private static void ReadColumnSeparator(DocumentContext9 context)
    {
        PathDataStream reader = context.GetReader();
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076937115) || name == StringTable2.Lookup(-2076904362) || name == StringTable2.Lookup(-2076904322) || name == StringTable2.Lookup(-2076432183) || name == StringTable2.Lookup(-2076904382))
            {
                context.WarnUnsupported(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076585666));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable2.Lookup(-2076585666), reader.GetLocalName());
            }
        }
    }

    /// <summary>
    /// Walks the page setup element's children: columns go to ReadColumns, background to
    /// ReadBackground, one further name is reported as unsupported, and the rest are skipped whole.
    /// </summary>
    private static void ReadPageSetupElements(DocumentContext9 context, SectionProperties properties)
    {
        PathDataStream reader = context.GetReader();
        while (reader.ReadToNextChild(StringTable2.Lookup(-2076583211)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076307101))
            {
                PageSetupReader.ReadColumns(context, properties);
            }
            else if (name == StringTable2.Lookup(-2076439827))
            {
                PageSetupReader.ReadBackground(context);
            }
            else if (name == StringTable2.Lookup(-2076585689))
            {
                context.WarnUnsupported(ZenbeMex.WarningType.MajorFormattingLoss, true, StringTable2.Lookup(-2076585644));
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// The image shape is built from the element's attributes and installed as the document
    /// background only if image data actually loaded; otherwise it is dropped and the display
    /// option is left as it was.
    /// </summary>
    private static void ReadBackground(DocumentContext9 context)
    {
        ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(context.GetDocument(), ZenbeMex.Drawing.ShapeType.Image);
        ImageDataReader.ReadImageAttributes(context, shape, StringTable2.Lookup(-2076439827));
        // Children are consumed after the attributes, and before the shape is checked, so the
        // reader ends past this element either way.
        PageSetupReader.SkipBackgroundChildren(context);
        if (shape.ImageData.IsImageLoaded())
        {
            context.GetDocument().SetBackgroundShape(shape);
            context.GetDocument().ViewOptions.DisplayBackgroundShape = true;
        }
    }

    /// <summary>
    /// One child name is reported as data loss; every other child is skipped to its end.
    /// </summary>
    private static void SkipBackgroundChildren(DocumentContext9 context)
    {
        PathDataStream reader = context.GetReader();
        while (reader.ReadToNextChild(StringTable2.Lookup(-2076439827)))
        {
            if (context.GetReader().GetLocalName() == StringTable2.Lookup(-2076306598))
            {
                context.WarnUnsupported(ZenbeMex.WarningType.DataLoss, true, StringTable2.Lookup(-2076585623));
            }
            else
            {
                reader.SkipToEnd();
            }
        }
    }

    /// <summary>
    /// Each attribute is offered first to the border, margin and distance readers on pageSettings;
    /// only when all three decline is it matched by name. Recognised names set section or
    /// render-context values, a long list of known names warns as unsupported, and anything else is
    /// reported as unknown. Line numbering is applied once the loop ends.
    /// </summary>
    private static void ReadPageAttributes(DocumentContext9 context, RenderContext7 pageSettings, SectionProperties properties)
    {
        PathDataStream reader = context.GetReader();
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (!DocumentContext9.TryReadAttribute(reader, pageSettings.GetBorders()) && !DocumentContext9.TryReadAttribute(reader, pageSettings.GetMargins()) && !DocumentContext9.TryReadAttribute(reader, pageSettings.GetDistances()))
            {
                string value = reader.GetValue();
                if (name == StringTable2.Lookup(-2076296175))
                {
                    // One specific value leaves the page number style unset instead of parsing it.
                    if (value != StringTable2.Lookup(-2076898735))
                    {
                        properties.SetPageNumberStyle(NumberStyleNames.ParseStyleName(value));
                    }
                }
                else if (name == StringTable2.Lookup(-2076585580))
                {
                    properties.SetAttr(2260, MathUtils.ParseMeasure(value));
                }
                else if (name == StringTable2.Lookup(-2076585541))
                {
                    properties.SetAttr(2270, MathUtils.ParseMeasure(value));
                }
                else if (name == StringTable2.Lookup(-2076585559))
                {
                    properties.SetAttr(2210, ValueConverter2.ParseOrientation(value));
                }
                else if (name == StringTable2.Lookup(-2076430237))
                {
                    PageSetupReader.ApplyTextFlow(context, (IRevisionAccessor)properties, value);
                }
                else if (name == StringTable2.Lookup(-2077014539))
                {
                    pageSettings.SetPrimaryFlag(FormatHelper3.IsValidFieldArgument(value));
                }
                else if (name == StringTable2.Lookup(-2076939467))
                {
                    context.GetDocument().PageColor = FormatHelper3.ParseColor(value).ToColor();
                }
                else if (name == StringTable2.Lookup(-2076585917))
                {
                    pageSettings.SetSecondaryFlag(reader.ValueBool());
                }
                else if (name == StringTable2.Lookup(-2076585935))
                {
                    properties.SetAttr(2430, ValueConverter2.ParseVerticalAlignment(value));
                }
                else if (name == StringTable2.Lookup(-2076585519))
                {
                    pageSettings.SetPrimaryValue(reader.ValueInt());
                }
                else if (name == StringTable2.Lookup(-2076585885))
                {
                    pageSettings.SetSecondaryValue(MathUtils.ParseMeasure(value));
                }
                else if (name == StringTable2.Lookup(-2076585843))
                {
                    pageSettings.SetTertiaryValue(MathUtils.ParseMeasure(value));
                }
                else if (name == StringTable2.Lookup(-2076300255) || name == StringTable2.Lookup(-2076299386) || name == StringTable2.Lookup(-2076936633) || name == StringTable2.Lookup(-2076585101)
                    || name == StringTable2.Lookup(-2076585065) || name == StringTable2.Lookup(-2076585088) || name == StringTable2.Lookup(-2076302299) || name == StringTable2.Lookup(-2076302282)
                    || name == StringTable2.Lookup(-2076301072) || name == StringTable2.Lookup(-2076585479) || name == StringTable2.Lookup(-2076585503) || name == StringTable2.Lookup(-2076585975)
                    || name == StringTable2.Lookup(-2076585894) || name == StringTable2.Lookup(-2076301039) || name == StringTable2.Lookup(-2076299471) || name == StringTable2.Lookup(-2076585809)
                    || name == StringTable2.Lookup(-2076585782) || name == StringTable2.Lookup(-2076585739) || name == StringTable2.Lookup(-2076585197) || name == StringTable2.Lookup(-2076585159)
                    || name == StringTable2.Lookup(-2076296192) || name == StringTable2.Lookup(-2076585177) || name == StringTable2.Lookup(-2076585143))
                {
                    context.WarnUnsupported(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076585644));
                }
                else
                {
                    context.WarnUnknownAttribute(StringTable2.Lookup(-2076585644), name);
                }
            }
        }

        // Line numbering comes from the context, not from this element's attributes, so it is
        // applied once after the loop.
        PageSetupReader.ApplyLineNumbering(context, properties);
    }

    /// <summary>
    /// Applies only when a numbering entry exists and its name matches. The count attribute starts
    /// at 1 and is replaced by the parsed description when that is valid, so a description of 5
    /// gives 5 and an invalid one leaves 1. A valid tag sets the distance, and a matching path sets
    /// page restart.
    /// </summary>
    private static void ApplyLineNumbering(DocumentContext9 context, SectionProperties properties)
    {
        ResourceNames2 numbering = context.GetLineNumbering();
        if (numbering != null && numbering.GetName() == StringTable2.Lookup(-2076897078))
        {
            properties.SetDirectAttr(2120, 1);
            if (StringHelper.IsValid(numbering.GetDescription()))
            {
                properties.SetDirectAttr(2120, NumberFormatter3.ParseInt(numbering.GetDescription()));
            }

            if (StringHelper.IsValid(numbering.GetTag()))
            {
                properties.SetDirectAttr(2400, MathUtils.ParseMeasure(numbering.GetTag()));
            }

            if (numbering.GetPath() == StringTable2.Lookup(-2076897078))
            {
                properties.SetDirectAttr(2110, ZenbeMex.LineNumberRestartMode.RestartPage);
            }
        }
    }

    /// <summary>
    /// Does nothing when the layout mode is zero. Otherwise the pitch is the line pitch alone when
    /// the previous stacked context is a RenderContext7 using exact pitch, and line pitch plus line
    /// spacing in every other case. A zero pitch with a line count is derived from the text area,
    /// and a pitch that is still zero is never written.
    /// </summary>
    private static void ApplyGridPitch(RenderContext7 pageSettings, DocumentContext9 context, SectionProperties properties)
    {
        if (properties.GetLayoutMode() == 0)
        {
            return;
        }

        var direction = properties.GetTextDirection();
        // The previous context may be another type or absent; the as-cast then gives null and the
        // pitch-plus-spacing branch is taken.
        RenderContext7 previous = context.GetContextStack().GetPrevious() as RenderContext7;
        int pitch = previous != null && previous.UsesExactPitch() ? pageSettings.GetLinePitch() : pageSettings.GetLinePitch() + pageSettings.GetLineSpacing();
        if (pitch == 0 && pageSettings.GetLineCount() != 0)
        {
            // Horizontal flow divides the page height less top and bottom margins by the line
            // count, other directions the width less left and right margins. Example: height
            // 15840, margins 1440 each, 40 lines gives 12960 / 40 = 324, with integer division
            // truncating any remainder.
            pitch = (direction == TextDirection.Horizontal || direction == TextDirection.HorizontalRotatedFarEast ? properties.GetPageHeight() - properties.GetTopMargin() - properties.GetBottomMargin() : properties.GetPageWidth() - properties.GetLeftMargin() - properties.GetRightMargin()) / pageSettings.GetLineCount();
        }

        if (pitch != 0)
        {
            properties.SetLinePitch(pitch);
        }
    }

    /// <summary>
    /// Maps a text flow value onto section attributes: one value only warns, three values set
    /// vertical direction, two set horizontal direction plus the 2450 flag, two more clear the 2450
    /// flag only, and any other value changes nothing.
    /// </summary>
    private static void ApplyTextFlow(DocumentContext9 context, IRevisionAccessor attributes, string value)
    {
        if (value == StringTable2.Lookup(-2076800281))
        {
            context.WarnUnsupportedValue(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076585644), StringTable2.Lookup(-2076585045), StringTable2.Lookup(-2076800281));
        }
        else if (value == StringTable2.Lookup(-2076431105) || value == StringTable2.Lookup(-2076299730) || value == StringTable2.Lookup(-2076431125))
        {
            attributes.SetAttr(2440, TextDirection.Vertical);
        }
        else if (value == StringTable2.Lookup(-2076433744) || value == StringTable2.Lookup(-2076585006))
        {
            attributes.SetAttr(2440, TextDirection.Horizontal);
            attributes.SetAttr(2450, true);
        }
        else
        {
            if (!(value == StringTable2.Lookup(-2076431165) || value == StringTable2.Lookup(-2076585015)))
            {
                return;
            }

            attributes.SetAttr(2450, false);
        }
    }

    /// <summary>
    /// Page-edge measurement is decided for all four sides before any side is applied, so one side
    /// whose distance exceeds the limit while its margin fits switches every side. ApplyPageBorder
    /// can also switch to page-edge while running, which then affects the sides handled after it,
    /// so the call order matters.
    /// </summary>
    private static void ApplyPageBorders(SectionProperties properties, RenderContext7 pageSettings)
    {
        EdgeDistances borders = pageSettings.GetBorders();
        QuadValues distances = pageSettings.GetDistances();
        ShapeExtents margins = pageSettings.GetMargins();
        if (PageSetupReader.IsMeasuredFromPageEdge(distances, margins))
        {
            properties.SetBorderDistanceFrom(ZenbeMex.PageBorderDistanceFrom.PageEdge);
        }

        // Each call pairs a border key and margin key with the matching border, distance and
        // margin, plus whether that margin was given.
        PageSetupReader.ApplyPageBorder(properties, pageSettings, 2130, 2300, borders.GetFirstBorder(), distances.GetFirstValue(), margins.GetPrimaryPair().GetFirst(), margins.GetPrimaryPair().HasFirst());
        PageSetupReader.ApplyPageBorder(properties, pageSettings, 2150, 2310, borders.GetSecondBorder(), distances.GetSecondValue(), margins.GetPrimaryPair().GetSecond(), margins.GetPrimaryPair().HasSecond());
        PageSetupReader.ApplyPageBorder(properties, pageSettings, 2140, 2280, borders.GetThirdBorder(), distances.GetThirdValue(), margins.GetSecondaryPair().GetFirst(), margins.GetSecondaryPair().HasFirst());
        PageSetupReader.ApplyPageBorder(properties, pageSettings, 2160, 2290, borders.GetFourthBorder(), distances.GetFourthValue(), margins.GetSecondaryPair().GetSecond(), margins.GetSecondaryPair().HasSecond());
    }

    /// <summary>
    /// Builds one side's border and, when a margin was given, its margin. In page-edge mode or when
    /// the distance exceeds the limit, a margin within the limit swaps roles with the distance (and
    /// forces page-edge mode); otherwise the distance from text is clamped to the limit. Example:
    /// distance 40 pt, margin 20 pt present: distance from text becomes 20, page margin 40, and the
    /// margin written is 60 points in twips plus the line width.
    /// </summary>
    private static void ApplyPageBorder(SectionProperties properties, RenderContext7 pageSettings, int borderKey, int marginKey, BorderSpec2 spec, double distance, double margin, bool hasMargin)
    {
        double distanceFromText = distance;
        double pageMargin = margin;
        ZenbeMex.Border border = new ZenbeMex.Border();
        if (spec != null)
        {
            border.SetLineStyle(spec.Style());
            border.SetColor(spec.Color());
            border.SetLineWidth(FormatHelper3.GetBorderSpacing(border, spec.Width()));
        }

        if (distance > PageSetupReader.MaxBorderDistance || properties.GetBorderDistanceFrom() == ZenbeMex.PageBorderDistanceFrom.PageEdge)
        {
            if (pageMargin <= PageSetupReader.MaxBorderDistance & hasMargin)
            {
                distanceFromText = pageMargin;
                pageMargin = distance;
                properties.SetBorderDistanceFrom(ZenbeMex.PageBorderDistanceFrom.PageEdge);
            }
            else
            {
                distanceFromText = PageSetupReader.MaxBorderDistance;
            }
        }

        // The distance from text is stored in points, rounded, while the margin below keeps the
        // unrounded value.
        border.DistanceFromText = MathUtil.Round(UnitConverter.ToPoints(distanceFromText));
        border.Shadow = pageSettings.GetShadow();
        // A border equal to the default is flagged as default, so it can be told apart from one
        // set explicitly.
        if (border.Equals(ZenbeMex.Border.DefaultBorder))
        {
            border.SetIsDefault(true);
        }

        properties.SetDirectAttr(borderKey, border);
        if (hasMargin)
        {
            // The written margin includes the line width only when a border spec exists; without
            // one it is the page margin plus the distance from text alone.
            int marginValue = UnitConverter.ToTwips(pageMargin + distanceFromText) + (spec == null ? 0 : UnitConverter.PointsToTwips(border.GetLineWidthValue()));
            properties.SetAttr(marginKey, marginValue);
        }
    }

    /// <summary>
    /// True when any side has a distance above the limit, a margin within the limit and a margin
    /// actually given; sides without a margin never count.
    /// </summary>
    private static bool IsMeasuredFromPageEdge(QuadValues distances, ShapeExtents margins)
    {
        return PageSetupReader.ExceedsMaxDistance(distances.GetFirstValue(), margins.GetPrimaryPair().GetFirst(), margins.GetPrimaryPair().HasFirst()) || PageSetupReader.ExceedsMaxDistance(distances.GetSecondValue(), margins.GetPrimaryPair().GetSecond(), margins.GetPrimaryPair().HasSecond()) || PageSetupReader.ExceedsMaxDistance(distances.GetThirdValue(), margins.GetSecondaryPair().GetFirst(), margins.GetSecondaryPair().HasFirst()) || PageSetupReader.ExceedsMaxDistance(distances.GetFourthValue(), margins.GetSecondaryPair().GetSecond(), margins.GetSecondaryPair().HasSecond());
    }

    private static bool ExceedsMaxDistance(double distance, double margin, bool hasMargin)
    {
        return (distance > PageSetupReader.MaxBorderDistance && margin <= PageSetupReader.MaxBorderDistance) & hasMargin;
    }
}

/// <summary>
/// Keeps running length totals while hit tests are made: every Contains call first records the
/// length of the segment it tests as LastStep and adds it to AccumulatedOffset, then defers to the
/// base test. The totals therefore grow on every call whether or not the segment hits.
/// </summary>
internal abstract class ShapeOffsetTracker : HitTestShape
{
    private float accumulatedOffset;
    private float lastStep;
    protected ShapeOffsetTracker()
    {
    }

    public override bool Contains(System.Drawing.PointF start, System.Drawing.PointF end)
    {
        this.LastStep(GeometryHelper3.Distance(start, end));
        this.AccumulatedOffset(this.AccumulatedOffset() + this.LastStep());
        return base.Contains(start, end);
    }

    public override bool Contains(System.Drawing.PointF start, System.Drawing.PointF control1, System.Drawing.PointF control2, System.Drawing.PointF end)
    {
        // The curve length is narrowed to float before it is stored and added to the total.
        this.LastStep((float)GeometryHelper3.CurveLength(start, control1, control2, end));
        this.AccumulatedOffset(this.AccumulatedOffset() + this.LastStep());
        return base.Contains(start, control1, control2, end);
    }

    protected float AccumulatedOffset()
    {
        return this.accumulatedOffset;
    }

    protected void AccumulatedOffset(float value)
    {
        this.accumulatedOffset = value;
    }

    protected float LastStep()
    {
        return this.lastStep;
    }

    protected void LastStep(float value)
    {
        this.lastStep = value;
    }
}

/// <summary>
/// The size defaults to eight per key byte, capped at 1024 once the key passes 128 bytes; 16 bytes
/// give 128, and 128 and 129 bytes both give 1024, so the cap joins the formula without a jump.
/// </summary>
internal sealed class SizedByteBuffer : KeyParameter
{
    private readonly int bufferSize;
    public SizedByteBuffer(byte[] key) : this(key, key.Length > 128 ? 1024 : key.Length * 8)
    {
    }

    /// <summary>
    /// The default here comes from the length argument, not from the whole array's length.
    /// </summary>
    public SizedByteBuffer(byte[] key, int offset, int length) : this(key, offset, length, length > 128 ? 1024 : length * 8)
    {
    }

    public SizedByteBuffer(byte[] key, int bufferSize) : base(key)
    {
        this.bufferSize = bufferSize;
    }

    public SizedByteBuffer(byte[] key, int offset, int length, int bufferSize) : base(key, offset, length)
    {
        this.bufferSize = bufferSize;
    }

    public int BufferSize()
    {
        return this.bufferSize;
    }
}

/// <summary>
/// Carries the styled element a filter belongs to alongside the filter context passed to the base.
/// </summary>
internal sealed class ItemOwnerWrapper : ImageFilterBase
{
    private readonly StyledElement owner;
    public ItemOwnerWrapper(StyledElement owner, FilterContext filterContext) : base(filterContext)
    {
        this.owner = owner;
    }

    internal StyledElement Owner()
    {
        return this.owner;
    }
}

internal sealed class UnsupportedFeatureMarker : DefaultLayoutBase
{
    internal UnsupportedFeatureMarker() : base(StringTable2.Lookup(-2076442157))
    {
    }
}

internal sealed partial class ShapeWrapInfo : NodeBase2
{
    /// <summary>
    /// Derived once in the constructor from the container and item lists; the fields are readonly,
    /// so it never changes afterwards.
    /// </summary>
    private readonly HeaderBlock wrapType;
    private readonly ValuePair5 container;
    private readonly Asn1Collection primaryItems;
    private readonly PackageDescriptor layoutContext;
    private readonly Asn1Collection secondaryItems;
    public ShapeWrapInfo(ValuePair5 container, Asn1Collection primaryItems, PackageDescriptor layoutContext, Asn1Collection secondaryItems)
    {
        this.wrapType = ShapeWrapInfo.CalculateWrapType(container, primaryItems, secondaryItems);
        this.container = container;
        this.primaryItems = primaryItems ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077925481));
        this.layoutContext = layoutContext ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077925492));
        this.secondaryItems = secondaryItems;
    }

    /// <summary>
    /// A single composite value is wrapped as a collection through Asn1Collection.FromValue before
    /// the main constructor runs.
    /// </summary>
    public ShapeWrapInfo(ValuePair5 container, Asn1Collection primaryItems, PackageDescriptor layoutContext, CompositeValue secondaryItems) : this(container, primaryItems, layoutContext, Asn1Collection.FromValue(secondaryItems))
    {
    }

    /// <summary>
    /// Null gives null, an existing ShapeWrapInfo is returned as is, and any other object is parsed
    /// through ArgumentList into a new instance.
    /// </summary>
    public static ShapeWrapInfo FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        ShapeWrapInfo info = obj as ShapeWrapInfo;
        return info != null ? info : new ShapeWrapInfo(ArgumentList.GetInstance(obj));
    }

    public static ShapeWrapInfo FromShape(SourceStream source, bool explicitly)
    {
        return new ShapeWrapInfo(ArgumentList.GetInstance(source, explicitly));
    }

    public static ShapeWrapInfo FromShapeWithFallback(SourceStream source, bool explicitly)
    {
        return new ShapeWrapInfo(ArgumentList.GetTaggedInstance(source, explicitly));
    }

    public HeaderBlock WrapType()
    {
        return this.wrapType;
    }

    public ValuePair5 Container()
    {
        return this.container;
    }

    public Asn1Collection PrimaryItems()
    {
        return this.primaryItems;
    }

    public PackageDescriptor LayoutContext()
    {
        return this.layoutContext;
    }

    public Asn1Collection SecondaryItems()
    {
        return this.secondaryItems;
    }

    /// <summary>
    /// Writes the fields in a fixed order: wrap type, container tagged 0, primary items with layout
    /// context, then secondary items tagged 1.
    /// </summary>
    public override AsnObject ToCollection()
    {
        ItemList5 items = new ItemList5(5);
        items.Add(this.wrapType);
        items.AddOptionalTagged(false, 0, this.container);
        items.Add(this.primaryItems, this.layoutContext);
        items.AddOptionalTagged(false, 1, this.secondaryItems);
        return new NodeCollection2(items);
    }

    /// <summary>
    /// Runs the same wrap-type rules as the constructor but returns the integer value without
    /// building an instance.
    /// </summary>
    public static int GetWrapValue(ValuePair5 container, Asn1Collection primaryItems, Asn1Collection secondaryItems)
    {
        return ShapeWrapInfo.CalculateWrapType(container, primaryItems, secondaryItems).GetIntValue();
    }

    /// <summary>
    /// Picks the wrap type in order of precedence: Four when a container second-list item has tag 1
    /// or a first-list item has tag 3; Three when a first-list item has tag 2 or any primary item
    /// requires version three; Zero only with no container, no secondary items and every primary
    /// item at version zero; Two otherwise. Example: no container, no secondary, one version-zero
    /// item gives Zero, and adding secondary items gives Two.
    /// </summary>
    private static HeaderBlock CalculateWrapType(ValuePair5 container, Asn1Collection primaryItems, Asn1Collection secondaryItems)
    {
        if (container != null)
        {
            Asn1Collection secondList = container.GetSecond();
            if (secondList != null)
            {
                foreach (NodeBase2 item in secondList)
                {
                    SourceStream source = SourceStream.FromObject(item);
                    if (source != null && source.HasTagNumber(1))
                    {
                        return HeaderBlock.Four;
                    }
                }
            }

            Asn1Collection firstList = container.GetFirst();
            if (firstList != null)
            {
                // Tag 2 is only noted during the scan, so a later item with tag 3 still returns
                // Four before Three is considered.
                bool hasTagTwo = false;
                foreach (NodeBase2 item in firstList)
                {
                    SourceStream source = SourceStream.FromObject(item);
                    if (source != null)
                    {
                        if (source.HasTagNumber(3))
                        {
                            return HeaderBlock.Four;
                        }

                        hasTagTwo = hasTagTwo || source.HasTagNumber(2);
                    }
                }

                if (hasTagTwo)
                {
                    return HeaderBlock.Three;
                }
            }
        }

        // Starts true so an empty primary list counts as all version zero.
        bool allVersionZero = true;
        foreach (NodeBase2 item in primaryItems)
        {
            EncryptionResult result = EncryptionResult.FromObject(item);
            if (result.RequiresVersionThree())
            {
                return HeaderBlock.Three;
            }

            allVersionZero = allVersionZero && result.IsVersionZero();
        }

        return container == null && secondaryItems == null && allVersionZero ? HeaderBlock.Zero : HeaderBlock.Two;
    }
}

internal sealed class TextShapeFactory
{
    /// <summary>
    /// Supplies the bounds mapper, the resource table, font and render settings, and the sink for
    /// warnings used by every method here.
    /// </summary>
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly FieldStateReader context;
    public TextShapeFactory(FieldStateReader context)
    {
        this.context = context;
    }

    /// <summary>
    /// Bounds are first passed through the context's bounds mapper for the node kind; the group
    /// then maps those mapped bounds onto the target and clips to them, so drawing outside them is
    /// cut.
    /// </summary>
    public ShapeGroup CreateShapeFromRectangle(ShapeSource source, System.Drawing.RectangleF bounds, NodeKindCode kind, System.Drawing.RectangleF target)
    {
        bounds = this.context.GetBoundsMapper().MapBounds(bounds, kind);
        ShapeGroup group = new ShapeGroup(null);
        group.Add(source.CreateDrawable());
        group.SetTransform(TransformMatrix.CreateMapping(bounds, target));
        group.SetClipPath(PathData.FromRectangle(bounds));
        return group;
    }

    public ShapeGroup CreateShapeFromPoints(ShapeSource source, System.Drawing.RectangleF bounds, NodeKindCode kind, System.Drawing.PointF[] target)
    {
        bounds = this.context.GetBoundsMapper().MapBounds(bounds, kind);
        ShapeGroup group = new ShapeGroup(null);
        group.Add(source.CreateDrawable());
        group.SetTransform(TransformMatrix.CreateMapping(bounds, target));
        group.SetClipPath(PathData.FromRectangle(bounds));
        return group;
    }

    /// <summary>
    /// Lays text out inside bounds with a font and frame from the resource table. An unknown font
    /// index gives null, while a missing frame falls back to a new default frame. Control
    /// characters are stripped first, the frame flag 2 lays out with width and height swapped and
    /// rotates the result back, and the output is clipped to bounds unless flag 16384 is set or
    /// bounds are empty.
    /// </summary>
    public ShapeGroup CreateTextShape(string text, System.Drawing.RectangleF bounds, int frameIndex, FillProvider fillProvider, int fontIndex)
    {
        TextFrameData frame;
        ShapeGroup result;
        FontInfo fontInfo = this.TextContext().GetFont(fontIndex);
        if (fontInfo == null)
        {
            return null;
        }

        FontBase font = fontInfo.GetFont(this.context);
        frame = this.TextContext().GetTextFrame(frameIndex);
        if (frame == null)
        {
            frame = new TextFrameData();
        }

        FillSource2 fill = fillProvider.GetFill();
        text = TextShapeFactory.RemoveControlCharacters(text);
        bool complexLayout = frame.HasFlag1() || Tokenizer.RequiresComplexLayout(text);
        LayoutEntry entry = new LayoutEntry(text, frame, fill, font, fontInfo.GetFontSize(), complexLayout);
        // A zero dimension, or frame flag 4096, makes that direction unbounded; bounds of 200 by 0
        // lay out in 200 by float.MaxValue.
        float width = frame.HasFlag4096() || MathUtil.IsZero(bounds.Width) ? float.MaxValue : bounds.Width;
        float height = frame.HasFlag4096() || MathUtil.IsZero(bounds.Height) ? float.MaxValue : bounds.Height;
        System.Drawing.RectangleF layoutRect;
        System.Drawing.SizeF layoutSize = new System.Drawing.SizeF(width, height);
        layoutRect = bounds;
        // Both the layout size and rectangle swap width and height, so a 200 by 50 box is laid out
        // as 50 by 200 before the rotation below.
        if (frame.HasFlag2())
        {
            layoutSize = new System.Drawing.SizeF(layoutSize.Height, layoutSize.Width);
            layoutRect = new System.Drawing.RectangleF(layoutRect.Location, new System.Drawing.SizeF(layoutRect.Height, layoutRect.Width));
        }

        TextLayoutBuilder builder = new TextLayoutBuilder();
        builder.Layout(entry, new PageLayout3(layoutSize, layoutRect, frame, this.context.GetFontSettings(), this.context.GetRenderSettings()));
        result = builder.GetResult();
        if (frame.HasFlag2())
        {
            if (result.GetTransform() == null)
            {
                result.SetTransform(new TransformMatrix());
            }

            // The 90 degree rotation about the bounds location is prepended, and the shift by the
            // bounds width is appended after it.
            result.GetTransform().RotateAt(90f, bounds.Location, System.Drawing.Drawing2D.MatrixOrder.Prepend);
            result.GetTransform().Translate(bounds.Width, 0f, System.Drawing.Drawing2D.MatrixOrder.Append);
        }

        if (!frame.HasFlag16384() && !bounds.IsEmpty)
        {
            ShapeGroup clipGroup = new ShapeGroup(null);
            clipGroup.SetClipPath(PathData.FromRectangle(bounds));
            clipGroup.Add(result);
            result = clipGroup;
        }

        return result;
    }

    /// <summary>
    /// Drops characters from U+0000 to U+001F except carriage return and line feed, so a string of
    /// a, tab, b, line feed becomes a, b, line feed.
    /// </summary>
    private static string RemoveControlCharacters(string text)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        foreach (char c in text)
        {
            if (!TextShapeFactory.IsControlCharacter(c))
            {
                builder.Append(c);
            }
        }

        return builder.ToString();
    }

    private static bool IsControlCharacter(char c)
    {
        return c == '\r' || c == '\n' ? false : c >= '\x00' && !(c > '\x1f');
    }

    /// <summary>
    /// Places one glyph node per code point. A singular transform or invalid text gives null.
    /// Origins come either from positions[0] stepped by transformed advance widths or straight from
    /// positions indexed per UTF-16 unit. Each glyph gets its vertical adjustment, then the linear
    /// transform, then a move to its origin.
    /// </summary>
    public static ShapeGroup BuildGlyphRun(string text, FontBase font, System.Drawing.PointF[] positions, FillProvider fillProvider, GlyphRunFlags flags, TransformMatrix transform)
    {
        if (transform.IsSingular())
        {
            return null;
        }

        if (!StringHelper.IsValid(text))
        {
            return null;
        }

        FillSource2 fill = fillProvider.GetFill();
        // The translation part is dropped so glyphs are placed only by their origins, while scale,
        // skew and rotation still apply to each glyph.
        transform = new TransformMatrix(transform.GetM11(), transform.GetM12(), transform.GetM21(), transform.GetM22(), 0f, 0f);
        bool vertical = (flags & GlyphRunFlags.Vertical) != 0;
        // A clone, so the vertical rotation affects only how advances step and not the transform
        // applied to each glyph.
        TransformMatrix advanceTransform = transform.Clone();
        if (vertical)
        {
            advanceTransform.Rotate(90f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }

        PointList2 origins = new PointList2();
        if ((flags & GlyphRunFlags.UseAdvances) != 0)
        {
            // With advances in use only the first position is read; every later origin is the
            // previous one plus the transformed advance of the previous code point.
            System.Drawing.PointF current = positions[0];
            foreach (int codePoint in new CodePointEnumerator(text))
            {
                origins.Add(current);
                System.Drawing.PointF advance = advanceTransform.TransformPoint(new System.Drawing.PointF(font.GetAdvanceWidth(codePoint), 0f));
                current = new System.Drawing.PointF(current.X + advance.X, current.Y + advance.Y);
            }
        }
        else
        {
            int index = 0;
            foreach (int codePoint in new CodePointEnumerator(text))
            {
                origins.Add(positions[index]);
                // Positions are indexed per UTF-16 unit, so a supplementary code point skips two
                // entries; a pair followed by one letter reads positions[0] and positions[2].
                index += UnicodeHelper2.IsSupplementary(codePoint) ? 2 : 1;
            }
        }

        ShapeGroup group = new ShapeGroup(null);
        int glyphIndex = 0;
        foreach (int codePoint in new CodePointEnumerator(text))
        {
            System.Drawing.PointF origin = origins[glyphIndex++];
            ShapeNode2 glyph = new ShapeNode2(font, fill, System.Drawing.PointF.Empty, UnicodeHelper2.CodePointToString(codePoint), 0f);
            glyph.SetTransform(new TransformMatrix());
            // Code points classed as CJK stay upright and shift by ascent and line height; all
            // others shift by descent and rotate 90 degrees.
            if (vertical)
            {
                if (CharClassifier.IsCjkCharCode(codePoint))
                {
                    glyph.GetTransform().Translate(-font.GetLineHeight() + font.GetAscent(), font.GetAscent(), System.Drawing.Drawing2D.MatrixOrder.Append);
                }
                else
                {
                    glyph.GetTransform().Translate(0f, font.GetDescent(), System.Drawing.Drawing2D.MatrixOrder.Append);
                    glyph.GetTransform().Rotate(90f, System.Drawing.Drawing2D.MatrixOrder.Append);
                }
            }

            glyph.GetTransform().Multiply(transform, System.Drawing.Drawing2D.MatrixOrder.Append);
            glyph.GetTransform().Translate(origin.X, origin.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
            group.Add(glyph);
        }

        return group;
    }

    public Drawable CreatePathShape(System.Drawing.PointF[] points, int offset, int count, float tension, int strokeIndex)
    {
        DrawingShape shape = new DrawingShape(GeometryFactory.FromCurveSegments(points, offset, count, tension));
        return this.FinishShape(shape, strokeIndex, null);
    }

    public Drawable CreateScaledPathShape(System.Drawing.PointF[] points, float tension, int strokeIndex, FillProvider fillProvider)
    {
        DrawingShape shape = new DrawingShape(GeometryFactory.FromCardinalSpline(points, tension));
        return this.FinishShape(shape, strokeIndex, fillProvider);
    }

    public Drawable CreateSimplePathShape(System.Drawing.PointF[] points, int strokeIndex, FillProvider fillProvider)
    {
        DrawingShape shape = new DrawingShape(GeometryFactory.FromPoints(points));
        return this.FinishShape(shape, strokeIndex, fillProvider);
    }

    public Drawable CreateRectangleShape(System.Drawing.RectangleF bounds, float startAngle, float sweepAngle, int strokeIndex, FillProvider fillProvider)
    {
        DrawingShape shape = new DrawingShape(GeometryFactory.FromArcRadii(bounds, startAngle, sweepAngle));
        return this.FinishShape(shape, strokeIndex, fillProvider);
    }

    public Drawable CreateRoundedRectangleShape(System.Drawing.RectangleF bounds, float startAngle, float sweepAngle, int strokeIndex, FillProvider fillProvider)
    {
        DrawingShape shape = new DrawingShape(GeometryFactory.FromArcRadiiClosed(bounds, startAngle, sweepAngle));
        return this.FinishShape(shape, strokeIndex, fillProvider);
    }

    public Drawable CreateSimpleRectangleShape(System.Drawing.RectangleF bounds, int strokeIndex, FillProvider fillProvider)
    {
        DrawingShape shape = new DrawingShape(GeometryFactory.FromRectangle(bounds));
        return this.FinishShape(shape, strokeIndex, fillProvider);
    }

    /// <summary>
    /// The resource path is cloned so filling and stroking here change only the copy, not the table
    /// entry.
    /// </summary>
    public Drawable CreateShapeByIndex(int pathIndex, int strokeIndex, FillProvider fillProvider)
    {
        PathData path = this.TextContext().GetPath(pathIndex);
        if (path == null)
        {
            return null;
        }

        DrawingShape shape = new DrawingShape(path.Clone());
        return this.FinishShape(shape, strokeIndex, fillProvider);
    }

    /// <summary>
    /// Unlike the other builders this only applies the fill; it sets no stroke and skips the stroke
    /// expansion in FinishShape.
    /// </summary>
    public DrawingShape GetPathByIndex(int geometryIndex, FillProvider fillProvider)
    {
        Geometry2 geometry = this.TextContext().GetGeometry(geometryIndex);
        if (geometry == null)
        {
            return null;
        }

        DrawingShape shape = new DrawingShape(GeometryConverter.ToPath(geometry));
        TextShapeFactory.ApplyFill(shape, fillProvider);
        return shape;
    }

    public Drawable CreateClosedPathShape(System.Drawing.PointF[] points, bool closed, int strokeIndex, FillProvider fillProvider)
    {
        DrawingShape shape = new DrawingShape(GeometryFactory.FromPolyline(points, closed));
        return this.FinishShape(shape, strokeIndex, fillProvider);
    }

    public Drawable CreateMultiRectangleShape(System.Drawing.RectangleF[] rectangles, int strokeIndex, FillProvider fillProvider)
    {
        DrawingShape shape = new DrawingShape();
        foreach (System.Drawing.RectangleF rectangle in rectangles)
        {
            shape.GetPath().GetFigures().Add(PathFigure.FromRectangle(rectangle));
        }

        return this.FinishShape(shape, strokeIndex, fillProvider);
    }

    /// <summary>
    /// Applies fill and stroke, then passes the shape to StrokeFactory with the stroke's layout
    /// options, or default options when there is no stroke. A null list returns the shape
    /// unchanged, a single result is returned alone, and several are wrapped in one group.
    /// </summary>
    private Drawable FinishShape(DrawingShape shape, int strokeIndex, FillProvider fillProvider)
    {
        if (shape == null)
        {
            return null;
        }

        TextShapeFactory.ApplyFill(shape, fillProvider);
        this.ApplyStroke(shape, strokeIndex);
        LayoutOptions2 options = shape.GetStroke() == null ? new LayoutOptions2() : shape.GetStroke().GetLayoutOptions();
        System.Collections.Generic.List<DrawingShape> shapes = StrokeFactory.Create(shape, new CollectOptions(options, false, false, false)).GetShapes();
        if (shapes == null)
        {
            return shape;
        }

        if (shapes.Count == 1)
        {
            return shapes[0];
        }

        ShapeGroup group = new ShapeGroup(null);
        group.AddRange(shapes);
        return group;
    }

    /// <summary>
    /// A null provider clears the fill rather than leaving any earlier one in place.
    /// </summary>
    private static void ApplyFill(DrawingShape shape, FillProvider fillProvider)
    {
        if (fillProvider == null)
        {
            shape.SetFill(null);
            return;
        }

        shape.SetFill(fillProvider.GetFill());
    }

    /// <summary>
    /// int.MaxValue means no stroke. A locked pen that is not selected raises a warning and is then
    /// marked selected, so the warning does not repeat while the pen stays selected.
    /// </summary>
    private void ApplyStroke(DrawingShape shape, int strokeIndex)
    {
        if (strokeIndex == int.MaxValue)
        {
            shape.SetStroke(null);
            return;
        }

        SelectableItem pen = this.TextContext().GetPen(strokeIndex);
        shape.SetStroke(pen.GetNode());
        if (pen.IsLocked() && !pen.IsSelected())
        {
            this.context.AddWarning(StringTable2.Lookup(-2076961322));
            pen.SetSelected(true);
        }
    }

    /// <summary>
    /// The resource table from which fonts, text frames, paths, geometries and pens are looked up
    /// by index.
    /// </summary>
    public ResourceTable TextContext()
    {
        return this.context.GetResources();
    }
}
