/*
 * Reads the paragraph properties of the reader's current element into a style and a
 * ParagraphFormatData2. ReadParagraph first walks the attributes. Four shared readers on
 * DocumentContext9 get the first claim on each attribute, and the rest are matched by local name
 * against StringTable2 entries. It then walks child elements for tab stops and drop-cap settings.
 * Finally it merges the collected format into the style. Text alignment, widow and orphan counts
 * and the shadow flag are only gathered inside the attribute loop and applied after it, because
 * they combine values that can arrive in any order. Unknown or unsupported attributes produce
 * warnings through the context instead of failing.
 */
using System;

internal static class ParagraphReader2 {
    internal static void ReadParagraph(DocumentContext9 context, ParagraphStyleInfo style)
    {
        ParagraphFormatData2 format = new ParagraphFormatData2();
        ParagraphReader2.ReadParagraphProperties(context, style, format);
        ParagraphReader2.ReadChildElements(context, style, format);
        // An empty format is dropped and the style is left untouched. If the style already has a
        // paragraph format, the new entries go to CopyEntriesTo on it instead of replacing it.
        if (format.Count() > 0)
        {
            if (style.GetParagraphFormat() == null)
            {
                style.SetParagraphFormat(format);
                return;
            }
            format.CopyEntriesTo((PropertyMap)style.GetParagraphFormat());
        }
    }

    internal static void ReadDropCap(DocumentContext9 context, ParagraphStyleInfo style)
    {
        // The style changes only when the attributes yield a fill. Font properties are then
        // created if absent, and the fill is stored under key 830.
        FillStyle3 fill = ParagraphReader2.ReadBackgroundFill(context);
        if (fill != null)
        {
            if (style.GetFontProperties() == null)
            {
                style.SetFontProperties(new FontProperties());
            }
            style.GetFontProperties()[830] = fill;
        }
    }

    private static void ReadParagraphProperties(DocumentContext9 context, ParagraphStyleInfo style, ParagraphFormatData2 format)
    {
        string textAlign = null;
        PathDataStream reader = context.GetReader();
        string textAlignLast = null;
        bool shadow = false;
        // Both counts default to 0 when their attributes are missing, and that matters to
        // ApplyWidowControl.
        int widows = 0;
        int orphans = 0;
        while (reader.HasAttributes())
        {
            // The four shared readers are tried in order, and the first one that accepts the
            // attribute consumes it; short-circuiting means later readers never see an attribute
            // that an earlier one took.
            if (DocumentContext9.TryReadAttribute(reader, style, format) || DocumentContext9.TryReadAttribute(reader, style.GetExtents()) || DocumentContext9.TryReadAttribute(reader, style.GetEdgeDistances()) || DocumentContext9.TryReadAttribute(reader, style.GetPaddings()))
            {
                continue;
            }
            // Value, integer value and name are read for every remaining attribute, whether or not
            // the matching branch uses them.
            string value = reader.GetValue();
            int intValue = reader.ValueInt();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076584600))
            {
                style.SetAutoTextIndent(value == StringTable2.Lookup(-2076897078));
            }
            else if (name == StringTable2.Lookup(-2076581980))
            {
                // An existing valid display name wins; the unescaped value is only used when the
                // style has none.
                if (!StringHelper.IsValid(style.GetDisplayName()))
                {
                    style.SetDisplayName(FormatHelper3.UnescapeXmlName(value));
                }
            }
            else if (name == StringTable2.Lookup(-2076939467))
            {
                if (value != StringTable2.Lookup(-2076720842))
                {
                    // The new value is combined with whatever is already stored under key 1460,
                    // cast to Shading.
                    format.SetValue(1460, FormatHelper3.ApplyShadingColor(value, (ZenbeMex.Shading)format[1460]));
                }
            }
            else if (name == StringTable2.Lookup(-2076584559))
            {
                // Only one value writes key 1090, and it writes false; any other value leaves the
                // key as it was.
                if (value == StringTable2.Lookup(-2076255345))
                {
                    format.SetValue(1090, false);
                }
            }
            else if (name == StringTable2.Lookup(-2076430212))
            {
                // Deferred: applied after the loop together with the last-line alignment.
                textAlign = value;
            }
            else if (name == StringTable2.Lookup(-2076432237))
            {
                ParagraphReader2.ReadTextIndent(context, format, value);
            }
            else if (name == StringTable2.Lookup(-2076426468))
            {
                if (value != StringTable2.Lookup(-2076768867))
                {
                    style.SetPageNumber(value);
                }
            }
            else if (name == StringTable2.Lookup(-2076427012))
            {
                style.SetLineNumberStart(intValue);
            }
            else if (name == StringTable2.Lookup(-2076940181))
            {
                ParagraphReader2.ReadLineHeight(format, value);
            }
            else if (name == StringTable2.Lookup(-2076584453))
            {
                // Unlike its neighbours, this branch writes key 1240 whether the comparison is
                // true or false.
                format.SetValue(1240, value == StringTable2.Lookup(-2076584169));
            }
            else if (name == StringTable2.Lookup(-2076584466))
            {
                if (value == StringTable2.Lookup(-2076936575))
                {
                    format.SetValue(1050, true);
                }
            }
            else if (name == StringTable2.Lookup(-2076432183))
            {
                ZenbeMex.BaselineAlignment baselineAlignment = ValueConverter2.ParseBaselineAlignment(value);
                // The Baseline result is not stored, so only non-default alignments reach key
                // 1510.
                if (baselineAlignment != ZenbeMex.BaselineAlignment.Baseline)
                {
                    format.SetValue(1510, baselineAlignment);
                }
            }
            else if (name == StringTable2.Lookup(-2076582638))
            {
                // Contextual spacing is on for every value except one.
                format.SetContextualSpacing(value != StringTable2.Lookup(-2076897078));
            }
            else if (name == StringTable2.Lookup(-2076430237))
            {
                // One attribute feeds both the drawing-defaults layout flow and key 1560.
                ParagraphReader2.ApplyVerticalLayout(style, value);
                ParagraphReader2.ReadWritingMode(context, format, value);
            }
            else if (name == StringTable2.Lookup(-2076584925))
            {
                if (value == StringTable2.Lookup(-2076936575))
                {
                    format.SetValue(1040, true);
                }
            }
            else if (name == StringTable2.Lookup(-2076584837))
            {
                if (value == StringTable2.Lookup(-2076897078))
                {
                    format.SetValue(1260, true);
                }
            }
            else if (name == StringTable2.Lookup(-2076584817))
            {
                if (value == StringTable2.Lookup(-2076584135))
                {
                    format.SetValue(1410, true);
                }
            }
            else if (name == StringTable2.Lookup(-2076584792))
            {
                // The parsed length goes into the loader's document settings, and only when the
                // style's name is null.
                if (style.GetStyleName() == null)
                {
                    context.GetLoader().GetSettingsState().DefaultTabStop = MathUtils.ParseLength(value);
                }
            }
            else if (name == StringTable2.Lookup(-2077014539))
            {
                // The shadow flag is true for every value except one and is used later when
                // borders are built.
                shadow = value != StringTable2.Lookup(-2076936680);
            }
            else if (name == StringTable2.Lookup(-2076432255))
            {
                widows = intValue;
            }
            else if (name == StringTable2.Lookup(-2076431964))
            {
                orphans = intValue;
            }
            else if (name == StringTable2.Lookup(-2076584541))
            {
                // If the attribute repeats, the last occurrence wins.
                textAlignLast = ParagraphReader2.ReadTextAlignLast(context, textAlignLast, value);
            }
            else if (name == StringTable2.Lookup(-2076584954))
            {
                // This and the line-height branch both set the spacing and its rule, so if both
                // attributes appear, whichever comes later in the element decides.
                format.SetLineSpacingRule(ZenbeMex.LineSpacingRule.AtLeast);
                format.SetLineSpacing(MathUtils.ParseLength(value));
            }
            else if (name == StringTable2.Lookup(-2076584518) || name == StringTable2.Lookup(-2076258241) || name == StringTable2.Lookup(-2076584491) || name == StringTable2.Lookup(-2076584943) || name == StringTable2.Lookup(-2076584873) || name == StringTable2.Lookup(-2076584863) || name == StringTable2.Lookup(-2076300255) || name == StringTable2.Lookup(-2076301072) || name == StringTable2.Lookup(-2076297617) || name == StringTable2.Lookup(-2076301039) || name == StringTable2.Lookup(-2076299471) || name == StringTable2.Lookup(-2076584752) || name == StringTable2.Lookup(-2076299386) || name == StringTable2.Lookup(-2076584717))
            {
                // Names that are recognized but not supported warn as a major formatting loss. Any
                // other name falls to the next branch, which warns with the name itself.
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076584150));
            }
            else
            {
                context.Warn(StringTable2.Lookup(-2076584150), reader.GetLocalName());
            }
        }
        // Runs after the loop because it needs the deferred values. Borders also need the extents,
        // edge distances and paddings that the shared readers filled during the loop.
        ParagraphReader2.ApplyTextAlign(context, format, textAlign, textAlignLast);
        ParagraphReader2.ApplyWidowControl(context.GetLoader().GetSettingsState(), style, format, widows, orphans);
        ParagraphReader2.ApplyBordersAndMargins((ILegacyCollection)format, style, shadow);
    }

    private static void ApplyVerticalLayout(ParagraphStyleInfo style, string writingMode)
    {
        ElementWrapper element = style as ElementWrapper;
        // Applies only to styles that are ElementWrapper instances and to one writing-mode value.
        // Drawing defaults are created on demand before key 136 is set to TopToBottom.
        if (element != null && writingMode == StringTable2.Lookup(-2076431105))
        {
            if (element.GetDrawingDefaults() == null)
            {
                element.SetDrawingDefaults(new DrawingDefaults());
            }
            element.GetDrawingDefaults().SetValue(136, ZenbeMex.Drawing.LayoutFlow.TopToBottom);
        }
    }

    private static void ReadTextIndent(DocumentContext9 context, ParagraphFormatData2 format, string value)
    {
        // A value with one suffix triggers a warning but is still parsed by ParseLength and stored
        // as the indent end.
        if (value.EndsWith(StringTable2.Lookup(-2076896335), StringComparison.Ordinal))
        {
            context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076584150), StringTable2.Lookup(-2076302708), StringTable2.Lookup(-2076887727));
        }
        format.SetIndentEnd(MathUtils.ParseLength(value));
    }

    private static string ReadTextAlignLast(DocumentContext9 context, string current, string value)
    {
        // Every value except one warns. The value is returned unchanged, replacing the previous
        // one.
        if (value != StringTable2.Lookup(-2076434121))
        {
            context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076584150), StringTable2.Lookup(-2076584119), value);
        }
        return value;
    }

    private static void ReadLineHeight(ParagraphFormatData2 format, string value)
    {
        // One value leaves line spacing untouched.
        if (value == StringTable2.Lookup(-2076939930))
        {
            return;
        }
        format.SetLineSpacing(FormatHelper3.ParseSizeOrPercent(value));
        // The same suffix checked in ReadTextIndent selects the Multiple rule; any other value
        // means Exactly.
        format.SetLineSpacingRule(value.EndsWith(StringTable2.Lookup(-2076896335), StringComparison.Ordinal) ? ZenbeMex.LineSpacingRule.Multiple : ZenbeMex.LineSpacingRule.Exactly);
    }

    private static void ReadWritingMode(DocumentContext9 context, ParagraphFormatData2 format, string value)
    {
        // The three checks are separate ifs, not an else-if chain, so a value could both set key
        // 1560 and raise a warning.
        if (value == StringTable2.Lookup(-2076433744) || value == StringTable2.Lookup(-2076585006))
        {
            format.SetValue(1560, true);
        }
        if (value == StringTable2.Lookup(-2076431165) || value == StringTable2.Lookup(-2076585015))
        {
            format.SetValue(1560, false);
        }
        if (value == StringTable2.Lookup(-2076299730) || value == StringTable2.Lookup(-2076800281) || value == StringTable2.Lookup(-2076431105) || value == StringTable2.Lookup(-2076431125))
        {
            context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076584150), StringTable2.Lookup(-2076585045), value);
        }
    }

    private static void ApplyTextAlign(DocumentContext9 context, ParagraphFormatData2 format, string textAlign, string textAlignLast)
    {
        // When no text alignment was read, nothing is applied, so a last-line alignment on its own
        // is ignored.
        if (textAlign == null)
        {
            return;
        }
        if (textAlign == StringTable2.Lookup(-2077014167))
        {
            context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076584150), StringTable2.Lookup(-2076302351), textAlign);
        }
        format.SetAlignment(ValueConverter2.ParseParagraphAlignment(textAlign));
        // Key 1020 becomes Distributed only for the one last-line value that ReadTextAlignLast
        // accepts without a warning.
        if (textAlignLast == StringTable2.Lookup(-2076434121))
        {
            format.SetValue(1020, ZenbeMex.ParagraphAlignment.Distributed);
        }
    }

    private static void ApplyWidowControl(DocumentSettingsState state, ParagraphStyleInfo style, ParagraphFormatData2 format, int widows, int orphans)
    {
        // For an unnamed style, or one with a specific name, the document-wide setting is changed.
        // With widows 2 and orphans 2 it is turned on. With 3 and 2 it is left as it was. If
        // either count is below 2, it is turned off, and that includes 0 for a missing attribute.
        // For any other style, only exactly 2 and 2 sets key 1470.
        bool widowControl = widows == 2 && orphans == 2;
        if (style.GetStyleName() == null || style.GetStyleName() == StringTable2.Lookup(-2077113310))
        {
            if (widows >= 2 && orphans >= 2)
            {
                if (widowControl)
                {
                    state.WidowControl = true;
                    return;
                }
            }
            else
            {
                state.WidowControl = false;
            }
        }
        else if (widowControl)
        {
            format.SetValue(1470, true);
        }
    }

    private static void ApplyBordersAndMargins(ILegacyCollection properties, ParagraphStyleInfo style, bool shadow)
    {
        EdgeDistances borders = style.GetEdgeDistances();
        QuadValues paddings = style.GetPaddings();
        ShapeExtents extents = style.GetExtents();
        // Each side pairs a border key and a margin key with its own border, padding value and
        // extent: top uses the first padding and the vertical before, bottom the second and after,
        // left the third and the horizontal left, right the fourth and the horizontal right.
        ParagraphReader2.ApplyBorderSide(properties, 1350, 1200, borders.GetTop(), paddings.GetFirstValue(), extents.GetVertical().GetBefore(), extents.GetVertical().HasBefore(), shadow);
        ParagraphReader2.ApplyBorderSide(properties, 1370, 1220, borders.GetBottom(), paddings.GetSecondValue(), extents.GetVertical().GetAfter(), extents.GetVertical().HasAfter(), shadow);
        ParagraphReader2.ApplyBorderSide(properties, 1360, 1160, borders.GetLeft(), paddings.GetThirdValue(), extents.GetHorizontal().GetLeft(), extents.GetHorizontal().HasLeft(), shadow);
        ParagraphReader2.ApplyBorderSide(properties, 1380, 1150, borders.GetRight(), paddings.GetFourthValue(), extents.GetHorizontal().GetRight(), extents.GetHorizontal().HasRight(), shadow);
    }

    private static void ApplyBorderSide(ILegacyCollection properties, int borderKey, int marginKey, BorderSpec2 border, double padding, double margin, bool hasMargin, bool shadow)
    {
        // A border is written when a border spec exists or the padding is non-zero, so a padding
        // alone produces a border built from a null spec.
        if (border != null || !MathUtil.IsZero(padding))
        {
            properties.SetValue(borderKey, ParagraphReader2.CreateBorder(border, padding, shadow));
        }
        // The margin is written only when the extent reports it as set, after conversion by
        // UnitConverter.ConvertLength.
        if (hasMargin)
        {
            properties.SetValue(marginKey, UnitConverter.ConvertLength(margin));
        }
    }

    private static ZenbeMex.Border CreateBorder(BorderSpec2 spec, double padding, bool shadow)
    {
        ZenbeMex.Border result = BorderSpec2.ToBorder(spec, padding, false);
        // The shadow flag is set after ToBorder, so it overrides whatever the conversion produced.
        result.Shadow = shadow;
        return result;
    }

    private static void ReadChildElements(DocumentContext9 context, ParagraphStyleInfo style, ParagraphFormatData2 format)
    {
        PathDataStream reader = context.GetReader();
        // Reads the children of one parent element. One child name is read into a tab-stop
        // collection stored under key 1140, another goes to ReadDropCapElement, and everything
        // else is skipped with SkipToEnd.
        while (reader.ReadChild(StringTable2.Lookup(-2076584080)))
        {
            string text = reader.GetLocalName();
            if (!(text == StringTable2.Lookup(-2076191474)))
            {
                if (!(text == StringTable2.Lookup(-2076273056)))
                {
                    reader.SkipToEnd();
                }
                else
                {
                    ParagraphReader2.ReadDropCapElement(context, format, style);
                }
            }
            else
            {
                format.SetValue(1140, ParagraphReader2.ReadTabStops(context, style));
            }
        }
    }

    private static ZenbeMex.TabStopCollection ReadTabStops(DocumentContext9 context, ParagraphStyleInfo style)
    {
        ZenbeMex.TabStopCollection tabStopCollection = new ZenbeMex.TabStopCollection();
        PathDataStream reader = context.GetReader();
        while (reader.ReadChild(StringTable2.Lookup(-2076191474)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076297792))
            {
                // The left margin is looked up again for each tab stop, walking the parent chain
                // each time.
                tabStopCollection.Add(ParagraphReader2.ReadTabStop(context, ParagraphReader2.GetLeftMargin(context.GetStyles(), style)));
            }
            else
            {
                reader.SkipToEnd();
            }
        }
        return tabStopCollection;
    }

    private static ZenbeMex.TabStop ReadTabStop(DocumentContext9 context, double leftMargin)
    {
        ZenbeMex.TabStop tabStop = new ZenbeMex.TabStop();
        PathDataStream reader = context.GetReader();
        string leaderStyle = string.Empty;
        string leaderText = string.Empty;
        string alignment = string.Empty;
        while (reader.HasAttributes())
        {
            string value = reader.GetValue();
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076907344))
            {
                alignment = value;
            }
            else if (name == StringTable2.Lookup(-2076584035))
            {
                leaderStyle = value;
            }
            else if (name == StringTable2.Lookup(-2076584028))
            {
                leaderText = value;
            }
            else if (name == StringTable2.Lookup(-2076936298))
            {
                // The position is the parsed length plus the converted left margin. For example,
                // 36 parsed and 18 converted give 54.
                tabStop.SetPosition(MathUtils.ParseLength(value) + UnitConverter.ConvertLength(leftMargin));
            }
            else if (name == StringTable2.Lookup(-2076734781) || name == StringTable2.Lookup(-2076584062) || name == StringTable2.Lookup(-2076584009) || name == StringTable2.Lookup(-2076583990) || name == StringTable2.Lookup(-2076583944))
            {
                context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076583968));
            }
            else
            {
                context.Warn(StringTable2.Lookup(-2076583968), reader.GetLocalName());
            }
        }
        // A leader is set only when at least one leader attribute holds a valid string.
        if (StringHelper.IsValid(leaderStyle) || StringHelper.IsValid(leaderText))
        {
            tabStop.Leader = ValueConverter2.ParseTabLeader(leaderStyle, leaderText);
        }
        // The alignment is always parsed, even when the attribute was missing and the string is
        // still empty.
        tabStop.Alignment = ValueConverter2.ParseTabAlignment(alignment);
        return tabStop;
    }

    private static void ReadDropCapElement(DocumentContext9 context, ParagraphFormatData2 format, ParagraphStyleInfo style)
    {
        PathDataStream reader = context.GetReader();
        while (reader.HasAttributes())
        {
            string text = reader.GetLocalName();
            if (!(text == StringTable2.Lookup(-2076272404)))
            {
                if (text == StringTable2.Lookup(-2076274848))
                {
                    format.SetValue(1500, MathUtils.ParseLength(reader.GetValue()));
                }
                else if (text == StringTable2.Lookup(-2076744240))
                {
                    // One value calls the boolean overload of SetDropCapLength; any other value is
                    // taken as an integer length.
                    if (reader.GetValue() == StringTable2.Lookup(-2076584437))
                    {
                        style.SetDropCapLength(true);
                    }
                    else
                    {
                        style.SetDropCapLength(reader.ValueInt());
                    }
                }
                else if (text == StringTable2.Lookup(-2076304612))
                {
                    context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076584448));
                }
                else
                {
                    context.Warn(StringTable2.Lookup(-2076584448), reader.GetLocalName());
                }
            }
            else
            {
                // The line count comes from ValueInt.
                format.SetDropCapLines(reader.ValueInt());
            }
        }
    }

    /// <summary>
    /// Walks up the parent chain until it finds a style that has a left value set. For example, a
    /// style with no left value whose parent has left 1.5 returns 1.5. If no ancestor has the
    /// value, or a parent name doesn't resolve, the last style reached supplies its own left value.
    /// </summary>
    private static double GetLeftMargin(StyleIndex styles, ParagraphStyleInfo style)
    {
        double num = style.GetExtents().GetHorizontal().GetLeft();
        if (style.GetExtents().GetHorizontal().HasLeft())
        {
            return num;
        }
        if (!string.IsNullOrEmpty(style.GetParentName()))
        {
            ParagraphStyleInfo parent = (ParagraphStyleInfo)styles.LookupStyle(style.GetParentName(), style.GetStyleFamily());
            if (parent != null)
            {
                num = ParagraphReader2.GetLeftMargin(styles, parent);
            }
        }
        return num;
    }

    private static FillStyle3 ReadBackgroundFill(DocumentContext9 context)
    {
        // Color and transparency are stored first and applied after the loop, so the order of the
        // attributes doesn't matter.
        FillStyle3 result = null;
        string color = null;
        string transparency = null;
        PathDataStream reader = context.GetReader();
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name != StringTable2.Lookup(-2076299626))
            {
                if (name != StringTable2.Lookup(-2076431958))
                {
                    if (name != StringTable2.Lookup(-2076715305))
                    {
                        context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076302852), StringTable2.Lookup(-2076299575), reader.GetValue());
                    }
                    else
                    {
                        // Only this attribute creates the fill. Without it the method returns
                        // null, and any color or transparency is dropped.
                        result = FillStyle3.Create(ValueConverter2.ParseFillKind(reader.GetValue()));
                    }
                }
                else
                {
                    transparency = reader.GetValue();
                }
            }
            else
            {
                color = reader.GetValue();
            }
        }
        if (result != null)
        {
            // A color is applied only to a solid fill; transparency is applied to any kind of
            // fill.
            if (StringHelper.IsValid(color) && result.GetFillType() == FillKind.Solid)
            {
                result.ForeColor(FormatHelper3.ParseColor(color));
            }
            if (StringHelper.IsValid(transparency))
            {
                result.ForeOpacity(UnitConverter.ToOpacity(FormatHelper3.ParseTransparency(transparency)));
            }
        }
        return result;
    }
}
