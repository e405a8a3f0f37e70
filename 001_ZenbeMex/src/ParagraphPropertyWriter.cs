/*
 * Turns the formatting of a paragraph or style into one paragraph-properties element on the
 * OdtWriter's content writer. WriteParagraphCore first fills a fresh ParagraphFormatData: list
 * indent overrides come first, then CollectProperties passes each key/value pair through
 * ProcessProperty and its helpers. These turn values into attribute strings and keep a running
 * count in data.firstLineIndent. Section, alignment, spacing and frame steps then refine that
 * data. Writing follows: attributes when HasProperties finds something, then tab stops and a drop
 * cap. Each of these opens the element if nothing has yet, and one end tag closes it.
 */
using System;
using ZenbeMex;

internal sealed partial class ParagraphPropertyWriter
{
    /// <summary>
    /// Read through IsSuppressed. It makes HasProperties true, picks the break-before value in
    /// WriteBreakBefore and blocks the page-number step in ApplySectionSettings.
    /// </summary>
    private bool suppressed;

    /// <summary>
    /// Read through IsInHeading, with the same effects as suppressed, except that in
    /// WriteBreakBefore it picks the first break-before value whatever the page setup key holds.
    /// </summary>
    private bool inHeading;

    [ZenbeMex.XAttr.FieldMarker]
    private readonly OdtWriter writer;

    /// <summary>
    /// Replaced at the start of each WriteParagraphCore call, so nothing carries over between
    /// paragraphs. The collection methods fill it, and the write methods only read it, apart from
    /// WriteBreakBefore.
    /// </summary>
    private ParagraphFormatData data;

    /// <summary>
    /// Set true for the span of WriteParagraphCore and cleared at its end.
    /// </summary>
    private bool isWriting;

    internal ParagraphPropertyWriter(OdtWriter d)
    {
        writer = d;
        this.SetInHeading(false);
        this.SetSuppressed(false);
    }

    /// <summary>
    /// Passes false for the extra flag. Key 1220 is then processed, HasProperties is not forced and
    /// no default tab stop attribute is written.
    /// </summary>
    internal void WriteParagraph(IRevisionAccessor2 d, BorderStyleTarget e)
    {
        this.WriteParagraphCore(d, e, false);
    }

    /// <summary>
    /// When x is true, it forces the element to be written, makes ProcessSpacingAndFlow skip key
    /// 1220 and lets WriteAttributes add the document's default tab stop.
    /// </summary>
    internal void WriteParagraphCore(IRevisionAccessor2 d, BorderStyleTarget e, bool x)
    {
        isWriting = true;
        MarkupWriter y = writer.GetContentWriter();
        data = new ParagraphFormatData();
        // Runs before CollectProperties, so any later value for key 1160 or 1170 in the collected
        // properties overwrites what this step stored.
        this.ApplyListIndentOverrides(d, x);
        this.CollectProperties(d, e, x);
        // GetFormat is set only when key 10010 appears. Its attributes then go through a second
        // CollectProperties pass into the same data, which recomputes outlineLevel and can
        // overwrite fields from the first pass.
        if (data.GetFormat() != null)
        {
            this.CollectProperties(d, (BorderStyleTarget) data.GetFormat().GetAttributes(), x);
        }
        bool @as = this.IsDefaultStyle(d);
        bool by = this.HasProperties(x, @as);
        if (by)
        {
            this.WriteAttributes(d, x, y, @as);
        }

        // WriteTabStops is told whether the element is already open and reports whether it wrote
        // tabs. WriteDropCap gets the union of both and returns true exactly when the element has
        // been opened, so the end tag is written only then.
        bool @do = this.WriteTabStops(d, by);
        if (this.WriteDropCap(d, @do | by))
        {
            y.WriteEndElement(StringTable.Get(1247342424));
        }
        isWriting = false;
    }

    /// <summary>
    /// Only list-item paragraphs with no direct key 1120, whose formatting holds key 1160 or 1170,
    /// go through this step. Every other accessor returns at once.
    /// </summary>
    private void ApplyListIndentOverrides(IRevisionAccessor2 d, bool e)
    {
        Paragraph x = d as ZenbeMex.Paragraph;
        if (x == null)
        {
            return;
        }
        if (x.GetDirectProperties().HasProperty(1120))
        {
            return;
        }
        if (!x.GetFormatAccessor().ParagraphFormat.IsListItem)
        {
            return;
        }
        ParagraphFormat3 y = x.GetFormatAccessor().GetParagraphProperties();
        if (!y.HasAny(new int[]{1160, 1170}))
        {
            return;
        }
        ParagraphFormat3 by = x.FindListLevel(false).GetParagraphProperties();
        ParagraphFormat3 @as = new ParagraphFormat3();
        by.CopyTo(@as, new int[]{1160, 1170});
        y.CopyTo(@as, new int[]{1160, 1170});
        // A null accessor sends SetIndent and SetFirstLineIndent down their non-paragraph
        // branches. The merged values are stored as given, with no list adjustment and no cell
        // marking.
        this.ProcessProperties(null, @as, e);
    }

    /// <summary>
    /// True only when the save settings ask for default styles and the accessor is a style with the
    /// Normal identifier or one fixed name. WriteParagraphCore uses it to force the element, and
    /// WriteAttributes uses it to add the two paired attributes.
    /// </summary>
    private bool IsDefaultStyle(IRevisionAccessor2 d)
    {
        if (!writer.GetDocument().GetSaveSettings().exportDefaultStyles)
        {
            return false;
        }
        Style e = d as ZenbeMex.Style;
        if (e == null)
        {
            return false;
        }
        if (e.StyleIdentifier == StyleIdentifier.Normal)
        {
            return true;
        }

        if (e.Name == StringTable.Get(1246813058))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Opens the element and writes attributes from data in a fixed order. WriteBreakBefore can
    /// still change data.breakBefore just before its own attribute is written.
    /// </summary>
    private void WriteAttributes(IRevisionAccessor2 d, bool e, MarkupWriter x, bool y)
    {
        x.WriteStartElement(StringTable.Get(1247342424));
        x.WriteAttribute(StringTable.Get(1247324516), this.data.wrapOption);
        x.WriteAttribute(StringTable.Get(1247345319), this.data.baseStyleName);
        x.WriteAttribute(StringTable.Get(1247342399), this.data.textAlignLast);
        this.WriteBreakBefore(d, x);
        x.WriteAttribute(StringTable.Get(1247329142), this.data.GetTitle());
        x.WriteAttribute(StringTable.Get(1247345138), this.data.textIndent);
        this.WriteLineSpacing(x);
        this.WriteBorders();
        x.WriteAttribute(StringTable.Get(1247324481), this.data.fontNameFarEast);
        x.WriteAttribute(StringTable.Get(1247324457), this.data.locale);
        // The same fixed value goes into both attributes when widowOrphanControl was set by key
        // 1470 or when the accessor is a default style.
        if (this.data.widowOrphanControl | y)
        {
            x.WriteAttribute(StringTable.Get(1247324434), StringTable.Get(1247106046));
            x.WriteAttribute(StringTable.Get(1247324417), StringTable.Get(1247106046));
        }

        x.WriteAttribute(StringTable.Get(1247341273), this.data.GetCaption());
        x.WriteAttribute(StringTable.Get(1247324401), this.data.numberLines);
        x.WriteAttribute(StringTable.Get(1247324377), this.data.lineNumberStart);
        x.WriteAttribute(StringTable.Get(1247324354), this.data.numberingFormat);
        x.WriteAttribute(StringTable.Get(1247324322), this.data.nextParagraphStyle);
        x.WriteAttribute(StringTable.Get(1247324301), this.data.snapToGrid);
        x.WriteAttribute(StringTable.Get(1247329116), this.data.GetDescription());
        int @as = writer.GetDocument().GetSaveSettings().defaultTabStop;
        // Written only when the extra flag is set and the default tab stop is neither 0 nor 1134.
        if (e && @as != 0 && @as != 1134)
        {
            x.WriteAttribute(StringTable.Get(1247324259), writer.FormatTwips(@as));
        }

        x.WriteAttribute(StringTable.Get(1247324237), this.data.pageNumber);
    }

    /// <summary>
    /// With uniform borders, one width attribute is taken from the first border and the per-side
    /// widths are skipped. The four sides are then written in order, and the writer adds its own
    /// width output for the whole set.
    /// </summary>
    private void WriteBorders()
    {
        BorderSet5 d = this.data.GetBorderValidator();
        if (d.HasUniformBorders())
        {
            ZenbeMex.Border e = d.GetFirstBorder();
            if (e != null)
            {
                writer.GetContentWriter().WriteAttribute(StringTable.Get(1247324213), writer.FormatTwips(UnitConverter4.ToTwips(e.GetLineWidth())));
            }
        }

        this.WriteBorderSide(StringTable.Get(1247104922));
        this.WriteBorderSide(StringTable.Get(1247259707));
        this.WriteBorderSide(StringTable.Get(1247104941));
        this.WriteBorderSide(StringTable.Get(1247259727));
        writer.WriteParagraphBorderWidth(d);
    }

    /// <summary>
    /// For each side: line width, line style, padding, then the writer's own width attribute, all
    /// keyed by the side name.
    /// </summary>
    private void WriteBorderSide(string d)
    {
        this.WriteBorderLineWidth(d);
        this.WriteBorderLine(d);
        this.WriteBorderPadding(d);
        writer.WriteBorderWidth(this.data.GetBorderValidator(), d);
    }

    private void WriteBorderLine(string d)
    {
        ZenbeMex.Border e = this.data.GetBorderValidator().GetBorder(d);
        if (e != null)
        {
            // A visible border gets the writer's built style string. An invisible one gets a fixed
            // value, so the side is still written.
            string x = BorderSet5.IsBorderVisible(e) ? writer.BuildBorderStyle(e) : StringTable.Get(1247103498);
            writer.GetContentWriter().WriteAttribute(string.Format(StringTable.Get(1247327510), d), x);
        }
    }

    private void WriteBorderLineWidth(string d)
    {
        // Skipped for uniform borders, because WriteBorders already wrote the shared width.
        if (this.data.GetBorderValidator().HasUniformBorders())
        {
            return;
        }
        ZenbeMex.Border e = this.data.GetBorderValidator().GetBorder(d);
        if (e != null)
        {
            string x = writer.FormatTwips(UnitConverter4.ToTwips(e.GetLineWidth()));
            writer.GetContentWriter().WriteAttribute(string.Format(StringTable.Get(1247329039), d), x);
        }
    }

    private void WriteBorderPadding(string d)
    {
        writer.GetContentWriter().WriteAttribute(string.Format(StringTable.Get(1247327482), d), this.GetBorderPadding(d));
    }

    /// <summary>
    /// The padding comes from data.ResolveFirstEdge for the side and is formatted with the writer's
    /// twips formatter.
    /// </summary>
    private string GetBorderPadding(string d)
    {
        int e = this.data.ResolveFirstEdge(d);
        return writer.FormatTwips(e);
    }

    /// <summary>
    /// The attribute name depends on whether the rule is AtLeast. The value is data.fontNameBidi,
    /// which SetLineSpacing fills with the formatted spacing.
    /// </summary>
    private void WriteLineSpacing(MarkupWriter d)
    {
        string e = this.data.lineSpacingRule == LineSpacingRule.AtLeast ? StringTable.Get(1247324175) : StringTable.Get(1247324196);
        d.WriteAttribute(e, this.data.fontNameBidi);
    }

    /// <summary>
    /// Every operand is evaluated, and any one being true makes the element be written: a positive
    /// count, inHeading, suppressed, widowOrphanControl or either argument.
    /// </summary>
    private bool HasProperties(bool d, bool e)
    {
        return (this.data.firstLineIndent > 0 || this.IsInHeading() || this.IsSuppressed() || this.data.widowOrphanControl) | e | d;
    }

    private void WriteBreakBefore(IRevisionAccessor2 d, MarkupWriter e)
    {
        // Only paragraphs read key 2350 from the current section's page setup, and y is true when
        // that value is positive.
        object x = d is Paragraph ? writer.GetCurrentSection().GetPageSetup().GetValue(2350) : null;
        bool y = x != null && (int) x > 0;
        // This reads as inHeading or (suppressed and not y). Headings always get the first value.
        // Suppressed paragraphs get it only without a positive key 2350; with one, they get the
        // second value unless key 1060 already set a break.
        if (this.IsInHeading() || this.IsSuppressed() && !y)
        {
            this.data.breakBefore = StringTable.Get(1247259847);
        }
        else if (this.IsSuppressed() & y && this.data.breakBefore == null)
        {
            this.data.breakBefore = StringTable.Get(1247259767);
        }
        e.WriteAttribute(StringTable.Get(1247326190), this.data.breakBefore);
    }

    /// <summary>
    /// Returns its argument unchanged when neither drop-cap lines nor a distance was collected.
    /// Otherwise it writes the drop-cap element, opening the properties element first if the caller
    /// had not, and returns true.
    /// </summary>
    private bool WriteDropCap(IRevisionAccessor2 d, bool e)
    {
        string x = this.data.dropCapLines;
        if (x == null && this.data.dropCapDistance == null)
        {
            return e;
        }
        if (!e)
        {
            writer.GetContentWriter().WriteStartElement(StringTable.Get(1247342424));
        }
        string by = null;
        ZenbeMex.Paragraph @do = d as ZenbeMex.Paragraph;
        if (@do != null)
        {
            // For paragraphs, the length is the total character count of all runs, at least 1.
            // Runs "Ab" and "c" give "3", and a paragraph with no text gives "1". Styles pass
            // null.
            int y = 0;
            foreach (Run em in @do.Runs)
            {
                y += em.Text.Length;
            }

            by = (y > 0 ? y : 1).ToString();
        }

        // A missing line count falls back to a fixed string. The distance is present only when key
        // 1450 was also collected.
        writer.GetContentWriter().WriteElement(StringTable.Get(1247342198), new object[]{StringTable.Get(1247326160), x != null ? x : StringTable.Get(1247029289), StringTable.Get(1247326150), this.data.dropCapDistance, StringTable.Get(1247326121), by});
        return true;
    }

    /// <summary>
    /// Takes a paragraph's absolute-position tabs, falling back to data.tabStops, and merges the
    /// paragraph's own tab stops in by position. by stays true until the first tab is written. The
    /// method returns true only if some tab was written, and only then is the tab stops element
    /// closed here.
    /// </summary>
    private bool WriteTabStops(IRevisionAccessor2 d, bool e)
    {
        TabStopCollection x = null;
        TabStopCollection @as = new TabStopCollection();
        x = null;
        bool by;
        int @do;
        ZenbeMex.Paragraph em = d as ZenbeMex.Paragraph;
        if (em != null)
        {
            x = em.GetFormatAccessor().GetParagraphProperties().GetTabStops();
            @as = GetAbsolutePositionTabs(em);
        }

        if (@as.Count == 0)
        {
            @as = this.data.tabStops;
        }

        if (@as == null || @as.Count == 0)
        {
            return false;
        }

        int y;
        y = 0;
        by = true;
        for (@do = 0; @do < @as.Count; @do++)
        {
            TabStop id = @as[@do];
            int @if = id.GetPositionTwips();
            if (x != null)
            {
                // Own tabs up to the current position are consumed. Those strictly before it are
                // written, and one at the same position is dropped in favour of the current tab.
                // With own tabs at 360 and 720 and a current tab at 720, only 360 is written from
                // the own list before 720.
                for (; y < x.Count && x[y].GetPositionTwips() <= @if; y++)
                {
                    TabStop @in = x[y];
                    if (@in.GetPositionTwips() < @if)
                    {
                        by = this.WriteTabStop(@in, by, e);
                    }
                }
            }

            by = this.WriteTabStop(id, by, e);
        }

        // Own tabs beyond the last merged position are written afterwards, so the output stays in
        // position order when both lists are sorted.
        while (x != null && y < x.Count)
        {
            by = this.WriteTabStop(x[y++], by, e);
        }

        if (by)
        {
            return false;
        }

        writer.GetContentWriter().WriteEndElement(StringTable.Get(1247326110));
        return true;
    }

    /// <summary>
    /// Collects direct special-character children that are absolute-position tabs with a non-zero
    /// alignment value, and converts their position, alignment and leader into tab stops.
    /// </summary>
    private static TabStopCollection GetAbsolutePositionTabs(Paragraph d)
    {
        TabStopCollection e = new TabStopCollection();
        foreach (Node by in d.GetChildNodes(ZenbeMex.NodeType.SpecialChar, false))
        {
            AbsolutePositionTab y = by as AbsolutePositionTab;
            if (y != null && (int) y.GetAlignment() != 0)
            {
                TabStop @as = new ZenbeMex.TabStop(WordValueConverter.GetTabPosition(d, y), WordValueConverter.ToTabAlignment(y.GetAlignment()), WordValueConverter.ToTabLeader(y.GetLeader()));
                e.Add(@as);
            }
        }

        return e;
    }

    /// <summary>
    /// A tab whose alignment has no code is skipped, and the state is returned unchanged. The first
    /// tab written opens the properties element, unless the caller already did, and then the tab
    /// stops element. After that, false is returned.
    /// </summary>
    private bool WriteTabStop(TabStop d, bool e, bool x)
    {
        TabAlignment y = d.Alignment;
        if (DocumentCodeTables.TabAlignmentToCode(y, writer.GetWarningCallback()) == null)
        {
            return e;
        }

        MarkupWriter @as = writer.GetContentWriter();
        if (e)
        {
            if (!x)
            {
                @as.WriteStartElement(StringTable.Get(1247342424));
            }

            @as.WriteStartElement(StringTable.Get(1247326110));
        }

        // The position is written relative to data.outlineLevel: a tab at 1440, with GetLeftIndent
        // giving 720, is written as 720. The decimal attribute is set only for decimal tabs.
        @as.WriteElement(StringTable.Get(1247342230), new object[]{StringTable.Get(1247326953), DocumentCodeTables.TabAlignmentToCode(y, writer.GetWarningCallback()), StringTable.Get(1247326080), DocumentCodeTables.TabLeaderToSecondaryCode(d.Leader), StringTable.Get(1247326063), DocumentCodeTables.TabLeaderToCode(d.Leader), StringTable.Get(1247326039), y == ZenbeMex.TabAlignment.Decimal ? StringTable.Get(1247030383) : null, StringTable.Get(1247326022), writer.FormatTwips(d.GetPositionTwips() - this.data.outlineLevel)});
        return false;
    }

    /// <summary>
    /// The order matters. Properties are processed first, then section settings, alignment and the
    /// two spacing adjustments, which read what processing stored. An auto-height frame clears both
    /// widths last.
    /// </summary>
    private void CollectProperties(IRevisionAccessor2 d, BorderStyleTarget e, bool x)
    {
        // outlineLevel holds the value from GetLeftIndent, which later serves as the origin for
        // tab positions.
        this.data.outlineLevel = GetLeftIndent(d);
        BorderStyleTarget y = this.GetEffectiveProperties(d, e, x);
        ParagraphFormat @as = GetParagraphFormat(d);
        this.ProcessProperties(d, y, x);
        this.ApplySectionSettings(d);
        this.ResolveAlignment(d, @as);
        this.AdjustSpaceBeforeAuto(d);
        this.AdjustSpaceAfterAuto(d);
        if (HasAutoHeightFrame(d as Paragraph))
        {
            this.data.SetLeftWidth(0);
            this.data.SetRightWidth(0);
        }
    }

    /// <summary>
    /// Null values are skipped. Each key that a handler reports as handled adds one to the count,
    /// and setters that decline subtract one, so the net change is zero.
    /// </summary>
    private void ProcessProperties(IRevisionAccessor2 d, BorderStyleTarget e, bool x)
    {
        for (int y = 0; y < e.GetCount(); y++)
        {
            object @as = e.GetValueAt(y);
            if (@as != null)
            {
                int by = e.GetKeyAt(y);
                if (this.ProcessProperty(d, e, x, by, @as))
                {
                    this.data.firstLineIndent++;
                }
            }
        }
    }

    private bool ProcessProperty(IRevisionAccessor2 d, BorderStyleTarget e, bool x, int y, object @as)
    {
        // The helpers are tried in order, and the first true ends the search. A helper can store
        // values while returning false, which records data without counting it.
        if (this.ProcessIndentAndAlignment(d, y, @as) || this.ProcessSpacingAndFlow(d, x, y, @as) || this.ProcessBorderProperty(y, @as) || this.ProcessShadingAndDropCap(e, y, @as))
        {
            return true;
        }
        switch (y)
        {
            // Counted only when true. A false value leaves data untouched.
            case 1470:
                if ((bool) @as)
                {
                    data.widowOrphanControl = true;
                    return true;
                }

                return false;
            case 1260:
                if ((bool) @as)
                {
                    data.numberingFormat = StringTable.Get(1247031850);
                    return true;
                }

                return false;
            case 1130:
                this.SetLineNumbering(@as);
                return true;
            // Stores the format for WriteParagraphCore's second pass without counting it.
            case 10010:
                data.SetFormat((ColumnBalance) @as);
                return false;
            case 1060:
                data.breakBefore = (bool) @as ? StringTable.Get(1247259847) : StringTable.Get(1247159308);
                return true;
            case 1560:
                data.SetCaption((bool) @as ? StringTable.Get(1247738540) : StringTable.Get(1247608959));
                return true;
            // These keys are not written. Each one raises a formatting-loss warning with flags
            // true and false; key 1580 uses false and true.
            case 1022:
            case 1030:
            case 1070:
            case 1080:
            case 1100:
            case 1125:
            case 1145:
            case 1155:
            case 1165:
            case 1175:
            case 1205:
            case 1225:
            case 1250:
            case 1270:
            case 1390:
            case 1400:
            case 1440:
            case 1585:
            case 1590:
            case 1592:
            case 1593:
            case 1594:
            case 1595:
            case 1610:
            case 1620:
            case 1630:
            case 1640:
                writer.WarnFormattingLoss(y, StringTable.Get(1247021708), true, false);
                return false;
            case 1580:
                writer.WarnFormattingLoss(y, StringTable.Get(1247021708), false, true);
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Key 1460 is counted only when the shading pattern formats to a non-null string. Keys 1450
    /// and 1500 store drop-cap data without counting it, and the distance is stored only when 1450
    /// is in the same set.
    /// </summary>
    private bool ProcessShadingAndDropCap(BorderStyleTarget d, int e, object x)
    {
        switch (e)
        {
            case 1460:
                data.SetTitle(WordValueConverter.FormatShadingPattern((Shading) x));
                if (data.GetTitle() == null)
                {
                    return false;
                }

                return true;
            case 1450:
                data.dropCapLines = ((int) x).ToString();
                return false;
            case 1500:
                if (d.Contains(1450))
                {
                    data.dropCapDistance = writer.FormatTwips((int) x);
                }

                return false;
            default:
                return false;
        }
    }

    private bool ProcessBorderProperty(int d, object e)
    {
        return data.ValidateBorder(d, e);
    }

    /// <summary>
    /// The indent keys go to setters that may undo the count. Key 1020 stores the alignment and
    /// sets widowControl, which ResolveAlignment reads to balance the count.
    /// </summary>
    private bool ProcessIndentAndAlignment(IRevisionAccessor2 d, int e, object x)
    {
        switch (e)
        {
            case 1150:
                this.SetIndent(d, x, 1150);
                return true;
            case 1160:
                this.SetIndent(d, x, 1160);
                return true;
            case 1170:
                this.SetFirstLineIndent(d, x);
                return true;
            case 1020:
                data.widowControl = true;
                data.alignment = (ZenbeMex.ParagraphAlignment) x;
                return true;
            case 1510:
                data.SetLeftWidth(DocumentCodeTables.BaselineToCode((ZenbeMex.BaselineAlignment) x));
                return true;
            default:
                return false;
        }
    }

    private bool ProcessSpacingAndFlow(IRevisionAccessor2 d, bool e, int x, object y)
    {
        ZenbeMex.Style @as = d as ZenbeMex.Style;
        // by is true for a style with one fixed name, and SetKeepValue then declines the value.
        bool by = @as != null && @as.Name == StringTable.Get(1247226380);
        switch (x)
        {
            // The keep flags are stored without counting, and the two AdjustSpace methods read
            // them later.
            case 1230:
                data.keepTogether = (bool) y;
                return false;
            case 1210:
                data.keepWithNext = (bool) y;
                return false;
            case 1200:
                data.SetLeftWidth((int) y);
                return true;
            case 1220:
                // Skipped when the caller's flag is set.
                if (e)
                {
                    return false;
                }

                this.SetSpaceAfter(d, y);
                return true;
            case 1650:
                this.SetLineSpacing(d, y);
                return true;
            case 1240:
                data.wrapOption = (bool) y ? StringTable.Get(1247342469) : StringTable.Get(1247103498);
                return true;
            case 1050:
                this.SetKeepValue(y, by, ref data.fontNameFarEast);
                return true;
            case 1040:
                this.SetKeepValue(y, by, ref data.locale);
                return true;
            case 1140:
                this.SetTabStops(y);
                return true;
            // Key 1090 sets a fixed value only when false, and key 1410 only when true. The
            // opposite value is neither stored nor counted.
            case 1090:
                if ((bool) y)
                {
                    return false;
                }

                data.nextParagraphStyle = StringTable.Get(1247802135);
                return true;
            case 1410:
                if (!(bool) y)
                {
                    return false;
                }

                data.snapToGrid = StringTable.Get(1247342447);
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// True for paragraphs in a shape, or body paragraphs, whose frame height rule is Auto.
    /// </summary>
    private static bool HasAutoHeightFrame(Paragraph d)
    {
        if (d != null)
        {
            if (d.IsInShape() || OdtWriter.IsBodyParagraph(d))
            {
                if (d.ParagraphFormat != null)
                {
                    return d.ParagraphFormat.GetFrameHeightRule() == ZenbeMex.HeightRule.Auto;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Acts only when keepWithNext is set and the left width is not int.MinValue. A paragraph with
    /// no previous paragraph gets int.MinValue and one count removed. Any other accessor, styles
    /// included, gets 280.
    /// </summary>
    private void AdjustSpaceBeforeAuto(IRevisionAccessor2 d)
    {
        if (!data.keepWithNext || data.GetLeftWidth() == int.MinValue)
        {
            return;
        }
        Paragraph e = d as ZenbeMex.Paragraph;
        if (e != null && e.GetPreviousParagraph() == null)
        {
            data.SetLeftWidth(int.MinValue);
            data.firstLineIndent--;
            return;
        }

        data.SetLeftWidth(280);
    }

    /// <summary>
    /// Same scheme, using keepTogether, the right width and the next paragraph.
    /// </summary>
    private void AdjustSpaceAfterAuto(IRevisionAccessor2 d)
    {
        if (!data.keepTogether || data.GetRightWidth() == int.MinValue)
        {
            return;
        }
        Paragraph e = d as ZenbeMex.Paragraph;
        if (e != null && e.GetNextParagraph() == null)
        {
            data.SetRightWidth(int.MinValue);
            data.firstLineIndent--;
            return;
        }

        data.SetRightWidth(280);
    }

    private static ParagraphFormat GetParagraphFormat(IRevisionAccessor2 d)
    {
        Paragraph e = d as Paragraph;
        if (e != null)
        {
            return e.ParagraphFormat;
        }

        Style x = d as Style;
        if (x != null)
        {
            return x.ParagraphFormat;
        }

        return null;
    }

    /// <summary>
    /// Stores a fixed string only for a true value outside the specially named style. Otherwise it
    /// removes one count, cancelling the one added for the key.
    /// </summary>
    private void SetKeepValue(object d, bool e, ref string x)
    {
        if ((bool) d && !e)
        {
            x = StringTable.Get(1247103347);
            return;
        }

        data.firstLineIndent--;
    }

    /// <summary>
    /// Always removes one count, so tab stops never add to the count. A non-empty collection is
    /// kept for WriteTabStops.
    /// </summary>
    private void SetTabStops(object d)
    {
        if (d != null && ((TabStopCollection) d).Count != 0)
        {
            data.tabStops = (TabStopCollection) d;
        }

        data.firstLineIndent--;
    }

    /// <summary>
    /// The rule is always stored. The formatted value is stored only for styles and for paragraphs
    /// whose line spacing is not locked; otherwise the count is undone.
    /// </summary>
    private void SetLineSpacing(IRevisionAccessor2 d, object e)
    {
        FieldInfo2 x = (FieldInfo2) e;
        data.lineSpacingRule = x.GetRule();
        Paragraph y = d as Paragraph;
        Style @as = d as Style;
        bool @do = y != null && y.GetDirectProperties().IsLineSpacingLocked();
        bool by = y != null || @as != null;
        if (!@do & by)
        {
            data.fontNameBidi = this.FormatLineSpacing(x);
            return;
        }

        data.firstLineIndent--;
    }

    /// <summary>
    /// Written when the accessor is not a paragraph, the value is non-negative, the paragraph is
    /// not a list item, or it has direct key 1170 and is not a heading. Only negative values on
    /// list items without such a direct value are dropped.
    /// </summary>
    private void SetFirstLineIndent(IRevisionAccessor2 d, object e)
    {
        Paragraph x = d as ZenbeMex.Paragraph;
        bool y = x != null && x.GetDirectProperties().GetValue(1170) != null && !x.ParagraphFormat.IsHeading;
        if ((x == null || (int) e >= 0 || !x.IsListItem) | y)
        {
            int @as = AdjustForListIndent(x, 1170, (int) e);
            data.textIndent = writer.FormatTwips(@as);
            return;
        }

        data.firstLineIndent--;
    }

    /// <summary>
    /// HasOwnIndent decides whether to store. A stored value is adjusted for the list level and
    /// marks paragraphs that are in a cell.
    /// </summary>
    private void SetIndent(IRevisionAccessor2 d, object e, int x)
    {
        Paragraph y = d as ZenbeMex.Paragraph;
        if (HasOwnIndent(y, x))
        {
            int @as = AdjustForListIndent(y, x, (int) e);
            this.StoreIndent(x, @as);
            this.MarkCellParagraph(d);
            return;
        }

        data.firstLineIndent--;
    }

    /// <summary>
    /// Key 1150 goes to the bottom width and key 1160 to the top width. Any other key throws,
    /// though only these two reach this method.
    /// </summary>
    private void StoreIndent(int d, int e)
    {
        if (d != 1150)
        {
            if (d == 1160)
            {
                data.SetTopWidth(e);
                return;
            }
        }
        else
        {
            data.SetBottomWidth(e);
            return;
        }

        throw new InvalidOperationException(string.Format(StringTable.Get(1247325993), d));
    }

    /// <summary>
    /// Subtracts the list level's value for the key only for list items in documents loaded from
    /// ODT, whose level is not IsTrailingNothing and holds that key. For example, 1080 with a level
    /// value of 360 gives 720. Anything else returns the value unchanged.
    /// </summary>
    private static int AdjustForListIndent(Paragraph d, int e, int x)
    {
        if (d == null)
        {
            return x;
        }
        Document y = d.Document as Document;
        if (y == null)
        {
            return x;
        }
        if (y.OriginalLoadFormat != ZenbeMex.LoadFormat.Odt)
        {
            return x;
        }
        if (!d.IsListItem)
        {
            return x;
        }
        ZenbeMex.Lists.ListLevel @as = d.GetListLevel();
        if (OdtDocumentWriter.IsTrailingNothing(@as))
        {
            return x;
        }
        ParagraphFormat3 by = @as.GetParagraphProperties();
        if (!by.HasProperty(e))
        {
            return x;
        }

        return x - (int) by[e];
    }

    /// <summary>
    /// Tries GetRevision first, adjusted for the list level. Paragraphs of ODT-loaded documents
    /// then return the Original-view value, or 0. Every other accessor returns the value from
    /// GetRevisionDate, or 0.
    /// </summary>
    private static int GetLeftIndent(IRevisionAccessor2 d)
    {
        Paragraph e = d as Paragraph;
        object x = d.GetRevision(1160);
        Document y;
        object @as, by;
        if (x != null)
        {
            int @do = (int) x;
            return AdjustForListIndent(e, 1160, @do);
        }

        if (e != null)
        {
            y = e.Document as Document;
            if (y != null && y.OriginalLoadFormat == ZenbeMex.LoadFormat.Odt)
            {
                @as = e.GetFormatAccessor().GetPropertyForView(1160, ZenbeMex.RevisionsView.Original);
                if (@as == null)
                {
                    return 0;
                }

                return (int) @as;
            }
        }

        by = d.GetRevisionDate(1160);
        if (by != null)
        {
            return (int) by;
        }

        return 0;
    }

    /// <summary>
    /// True unless the paragraph is a list item whose level holds the key and the paragraph has no
    /// direct value for it outside a heading.
    /// </summary>
    private static bool HasOwnIndent(Paragraph d, int e)
    {
        bool x = d != null && d.GetDirectProperties().GetValue(e) != null && !d.ParagraphFormat.IsHeading;
        return (d == null || !d.IsListItem || d.GetListLevel().GetParagraphProperties().GetValue(e) == null) | x;
    }

    /// <summary>
    /// A false value stores one fixed string. A true value stores another only when key 2120 of the
    /// first section's page setup is non-zero; otherwise the count is undone.
    /// </summary>
    private void SetLineNumbering(object d)
    {
        if (!(bool) d)
        {
            data.numberLines = StringTable.Get(1247031850);
            return;
        }

        object e = writer.GetDocument().FirstSection.GetPageSetup().GetValue(2120);
        if (e != null && (int) e != 0)
        {
            data.numberLines = StringTable.Get(1247031870);
            return;
        }

        data.firstLineIndent--;
    }

    /// <summary>
    /// For paragraphs, the value is kept only when there is no next paragraph, or the next one's
    /// key 1200 is null or smaller; auto spacing on the next paragraph counts as 280. With 240
    /// here, a next value of 120 keeps 240, and 360 drops it and undoes the count. Non-paragraph
    /// accessors always store the value.
    /// </summary>
    private void SetSpaceAfter(IRevisionAccessor2 d, object e)
    {
        Paragraph x = d as ZenbeMex.Paragraph;
        if (x != null)
        {
            Paragraph y = x.GetNextParagraph() as ZenbeMex.Paragraph;
            if (y == null)
            {
                data.SetRightWidth((int) e);
                this.MarkCellParagraph(x);
                return;
            }

            object @as = y.GetDirectProperties()[1200];
            if (@as != null && y.GetDirectProperties().HasAutoSpacing())
            {
                @as = 280;
            }

            if (@as == null || (int) @as < (int) e)
            {
                data.SetRightWidth((int) e);
                this.MarkCellParagraph(x);
                return;
            }

            data.firstLineIndent--;
            return;
        }

        data.SetRightWidth((int) e);
    }

    /// <summary>
    /// Only paragraphs inside a table cell set the writer's flag, and nothing here clears it.
    /// </summary>
    private void MarkCellParagraph(IRevisionAccessor2 d)
    {
        Paragraph x = d as ZenbeMex.Paragraph;
        if (x == null)
        {
            return;
        }
        if (x.IsInCell)
        {
            writer.SetIsInListItem(true);
        }
    }

    /// <summary>
    /// Only paragraphs act. The first paragraph of its section's body gets a fixed numberLines
    /// value when key 2180 or 2110 is present. Outside headings and suppression, it also gets a
    /// page number from GetColumns when odd and even pages are on.
    /// </summary>
    private void ApplySectionSettings(IRevisionAccessor2 d)
    {
        Paragraph x = d as ZenbeMex.Paragraph;
        if (x == null)
        {
            return;
        }
        ZenbeMex.Section y = x.ParentSection;
        PageSetup2 e = y.GetPageSetup();
        object @object;
        if (x == y.Body.FirstParagraph)
        {
            object @do = e.GetValue(2180);
            object em = e.GetValue(2110);
            if (@do != null || em != null)
            {
                data.numberLines = StringTable.Get(1247031850);
            }

            if (e.GetOddAndEvenPages() && !this.IsInHeading() && !this.IsSuppressed())
            {
                data.pageNumber = FormatHelper.FormatInt(e.GetColumns());
                data.firstLineIndent++;
            }
        }

        // When numberLines holds that fixed value and no start is set, the start becomes key 2180
        // or a default string, counted once.
        if (data.numberLines != StringTable.Get(1247031850) || StringHelper.IsNotEmpty(data.lineNumberStart))
        {
            return;
        }
        @object = e.GetValue(2180);
        data.lineNumberStart = @object != null ? FormatHelper.FormatInt((int) @object) : StringTable.Get(1247029289);
        data.firstLineIndent++;
    }

    /// <summary>
    /// For cell paragraphs, orientation and vertical alignment come from the parent cell; otherwise
    /// they stay Horizontal and Top. The count is kept in step with baseStyleName: a counted key
    /// 1020 that yields no code is removed, and a code found without 1020 is added.
    /// </summary>
    private void ResolveAlignment(IRevisionAccessor2 d, ParagraphFormat e)
    {
        ZenbeMex.TextOrientation x = ZenbeMex.TextOrientation.Horizontal;
        ZenbeMex.Tables.CellVerticalAlignment y = ZenbeMex.Tables.CellVerticalAlignment.Top;
        Paragraph @as = d as ZenbeMex.Paragraph;
        bool by = data.widowControl;
        ZenbeMex.ParagraphAlignment @do = data.alignment;
        if (@as != null && @as.IsInCell)
        {
            x = @as.GetParentCell().GetCellFormat().GetOrientation();
            y = @as.GetParentCell().GetCellFormat().GetVerticalAlignment();
        }

        string em = DocumentCodeTables.ParagraphAlignmentCode(by, @do, x, y);
        if (StringHelper.IsNotEmpty(em))
        {
            data.baseStyleName = em;
        }

        if (e != null && @do == ZenbeMex.ParagraphAlignment.Distributed)
        {
            data.textAlignLast = StringTable.Get(1247610403);
        }

        if (!StringHelper.IsNotEmpty(data.baseStyleName) & by)
        {
            data.firstLineIndent--;
        }

        if (StringHelper.IsNotEmpty(data.baseStyleName) && !by)
        {
            data.firstLineIndent++;
        }

        this.ResolveMathAlignment(d);
    }

    /// <summary>
    /// Applies only to paragraphs that still have no baseStyleName and do have a direct OfficeMath
    /// child. A default name is set, then replaced by one for Left or Right justification, and
    /// counted.
    /// </summary>
    private void ResolveMathAlignment(IRevisionAccessor2 d)
    {
        ZenbeMex.Paragraph e = d as ZenbeMex.Paragraph;
        if (StringHelper.IsNotEmpty(data.baseStyleName) || e == null)
        {
            return;
        }
        ZenbeMex.Node x = e.GetChild(ZenbeMex.NodeType.OfficeMath, 0, false);
        if (x == null)
        {
            return;
        }

        data.baseStyleName = StringTable.Get(1247037715);
        object y = ((ZenbeMex.Math.OfficeMath) x).GetMathProperties().GetValue(15010);
        if (y != null)
        {
            ZenbeMex.Math.OfficeMathJustification @as = (ZenbeMex.Math.OfficeMathJustification) y;
            if (@as == ZenbeMex.Math.OfficeMathJustification.Left)
            {
                data.baseStyleName = StringTable.Get(1247104941);
            }

            if (@as == ZenbeMex.Math.OfficeMathJustification.Right)
            {
                data.baseStyleName = StringTable.Get(1247259727);
            }
        }

        data.firstLineIndent++;
    }

    internal bool IsSuppressed()
    {
        return this.suppressed;
    }

    internal void SetSuppressed(bool d)
    {
        this.suppressed = d;
    }

    internal bool IsInHeading()
    {
        return this.inHeading;
    }

    internal void SetInHeading(bool d)
    {
        this.inHeading = d;
    }

    /// <summary>
    /// Spacing with the Multiple rule becomes a rounded number inside a format string, so
    /// ToLineMultiple giving 1.15 yields 115. Other rules are formatted as twips.
    /// </summary>
    private string FormatLineSpacing(FieldInfo2 d)
    {
        if (d.GetRule() == ZenbeMex.LineSpacingRule.Multiple)
        {
            return string.Format(StringTable.Get(1247208789), FormatHelper.FormatDoubleInvariant(System.Math.Round(UnitConverter4.ToLineMultiple(d.GetValue()) * 100.0)));
        }

        return writer.FormatTwips(d.GetValue());
    }
}
