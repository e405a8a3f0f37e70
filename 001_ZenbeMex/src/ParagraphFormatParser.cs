/*
 * Reads the attributes and child elements of the current token into a new ParagraphFormat3 and
 * folds the result into a FormatState3, and separately reads a fill for run attributes.
 * ApplyParagraph runs ReadAttributes before ReadChildElements on the same token reader, so
 * attributes are consumed before children are walked. ReadAttributes hands each attribute first to
 * the shared DocumentContext3 readers, which fill the state's border, shading and spacing holders,
 * then handles the rest itself, holding back alignment, widow and shadow values until every
 * attribute is seen. Unsupported or unknown attributes raise formatting-loss warnings through the
 * context instead of failing.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class ParagraphFormatParser
{
    /// <summary>
    /// A fresh format is used so that an element which sets nothing leaves the state untouched; if
    /// the state has no paragraph attributes yet, the non-empty format becomes them outright,
    /// otherwise it is merged into the existing ones.
    /// </summary>
    internal static void ApplyParagraph(DocumentContext3 context, FormatState3 state)
    {
        ParagraphFormat3 format = new ParagraphFormat3();
        ReadAttributes(context, state, format);
        ReadChildElements(context, state, format);
        if (format.Count() > 0)
        {
            if (state.GetParagraphAttributes() == null)
            {
                state.SetParagraphAttributes(format);
                return;
            }
            format.MergeInto((BorderStyleTarget)state.GetParagraphAttributes());
        }
    }

    internal static void ApplyListInfo(DocumentContext3 context, FormatState3 state)
    {
        // Run attributes are created only when a fill was read, so an element whose attributes
        // yield no fill leaves the state unchanged; the fill is stored under key 830.
        FillFormat2 fill = ReadFill(context);
        if (fill != null)
        {
            if (state.GetRunAttributes() == null)
            {
                state.SetRunAttributes(new PropertyBag4());
            }
            state.GetRunAttributes()[830] = fill;
        }
    }

    private static void ReadAttributes(DocumentContext3 context, FormatState3 state, ParagraphFormat3 format)
    {
        // These locals hold values that depend on each other or on the whole attribute set, so
        // their handling does not depend on attribute order.
        TokenReader4 reader = context.GetCurrentToken();
        bool shadow = false;
        int widows = 0;
        int orphans = 0;
        string textJustify = null;
        string textAlign = null;
        while (reader.ReadAttribute())
        {
            // Each shared reader returns true when it consumed the attribute; the first that does
            // ends this attribute's handling, so these readers take precedence over every name
            // check below.
            if (DocumentContext3.ReadParagraphAttributes(reader, state, format)
                || DocumentContext3.ReadSizeAttributes(reader, state.Borders())
                || DocumentContext3.ReadShadingAttributes(reader, state.Shading())
                || DocumentContext3.ReadSpacingAttributes(reader, state.Spacing()))
            {
                continue;
            }

            string value = reader.Value();
            int intValue = reader.IntValue();
            string name = reader.LocalName();

            if (name == StringTable.Get(1247340830))
            {
                // This shadow flag goes to the state itself, unlike the local shadow below, which
                // only marks the borders built after the loop.
                state.SetShadow(value == StringTable.Get(1247031850));
            }
            else if (name == StringTable.Get(1247340753))
            {
                // Unexpected justification values warn but are still kept, and ApplyTextAlign
                // later checks the stored value.
                textJustify = CheckTextJustify(context, textJustify, value);
            }
            else if (name == StringTable.Get(1247614536))
            {
                textAlign = value;
            }
            else if (name == StringTable.Get(1247612111))
            {
                ApplyIndent(context, format, value);
            }
            else if (name == StringTable.Get(1247340713))
            {
                format.SetAttr(1240, value == StringTable.Get(1247342469));
            }
            else if (name == StringTable.Get(1247613352))
            {
                // One specific value is treated as no title and ignored.
                if (value != StringTable.Get(1247159308))
                {
                    state.SetTitle(value);
                }
            }
            else if (name == StringTable.Get(1247613384))
            {
                state.SetDepth(intValue);
            }
            else if (name == StringTable.Get(1247342976))
            {
                format.SetFlag(value != StringTable.Get(1247031850));
            }
            else if (name == StringTable.Get(1247344330))
            {
                // The display name is set only if the state has none yet, so an existing name wins
                // over this attribute.
                if (!StringHelper.HasText(state.GetDisplayName()))
                {
                    state.SetDisplayName(WordValueConverter.DecodeEscapedChars(value));
                }
            }
            else if (name == StringTable.Get(1247614527))
            {
                // One attribute drives both calls: ApplyLayoutFlow affects only drawing images,
                // ApplyTextDirection affects the paragraph format.
                ApplyLayoutFlow(state, value);
                ApplyTextDirection(context, format, value);
            }
            else if (name == StringTable.Get(1247103116))
            {
                ApplyLineHeight(format, value);
            }
            else if (name == StringTable.Get(1247340660))
            {
                // This attribute sets an at-least rule with the number parsed as is, while
                // ApplyLineHeight chooses between exact and multiple.
                format.SetLineSpacingRule(LineSpacingRule.AtLeast);
                format.SetLineSpacing(NumberConverter.ParseDouble(value));
            }
            else if (name == StringTable.Get(1247340625))
            {
                if (value == StringTable.Get(1247103347))
                {
                    format.SetAttr(1040, true);
                }
            }
            else if (name == StringTable.Get(1247340700))
            {
                if (value == StringTable.Get(1247103347))
                {
                    format.SetAttr(1050, true);
                }
            }
            else if (name == StringTable.Get(1247104974))
            {
                if (value != StringTable.Get(1247207928))
                {
                    // The new fill is combined with any shading already stored under key 1460
                    // rather than simply replacing it.
                    format.SetAttr(1460, WordValueConverter.ApplyShadingFill(value, (Shading)format[1460]));
                }
            }
            else if (name == StringTable.Get(1247340807))
            {
                if (value == StringTable.Get(1247802135))
                {
                    format.SetAttr(1090, false);
                }
            }
            else if (name == StringTable.Get(1247612037))
            {
                BaselineAlignment baseline = DocumentCodeTables.ParseBaseline(value);
                // Only a non-default baseline is stored under key 1510.
                if (baseline != BaselineAlignment.Baseline)
                {
                    format.SetAttr(1510, baseline);
                }
            }
            else if (name == StringTable.Get(1247340585))
            {
                if (value == StringTable.Get(1247031850))
                {
                    format.SetAttr(1260, true);
                }
            }
            else if (name == StringTable.Get(1247342589))
            {
                if (value == StringTable.Get(1247342447))
                {
                    format.SetAttr(1410, true);
                }
            }
            else if (name == StringTable.Get(1247342558))
            {
                // The default tab stop is a document setting, so it is written only when the state
                // has no style name; inside a style definition the attribute is ignored.
                if (state.GetStyleName() == null)
                {
                    context.GetDocument().GetSettings().DefaultTabStop = NumberConverter.ParseDouble(value);
                }
            }
            else if (name == StringTable.Get(1246911448))
            {
                // Any value but one turns shadow on for every border that ApplyBordersAndSpacing
                // creates.
                shadow = value != StringTable.Get(1247103498);
            }
            else if (name == StringTable.Get(1247612093))
            {
                // Widow and orphan counts stay 0 when absent, which ApplyWidowControl treats as
                // below the minimum of 2.
                widows = intValue;
            }
            else if (name == StringTable.Get(1247612304))
            {
                orphans = intValue;
            }
            else if (name == StringTable.Get(1247340776)
                || name == StringTable.Get(1247802503)
                || name == StringTable.Get(1247340731)
                || name == StringTable.Get(1247340679)
                || name == StringTable.Get(1247340613)
                || name == StringTable.Get(1247340567)
                || name == StringTable.Get(1247739991)
                || name == StringTable.Get(1247740838)
                || name == StringTable.Get(1247743517)
                || name == StringTable.Get(1247743367)
                || name == StringTable.Get(1247741799)
                || name == StringTable.Get(1247342534)
                || name == StringTable.Get(1247741684)
                || name == StringTable.Get(1247342497))
            {
                // These names are recognised but not supported, so they only warn of formatting
                // loss; anything else is reported as an unknown attribute.
                context.Warn(WarningType.MajorFormattingLoss, false, StringTable.Get(1247342424));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable.Get(1247342424), reader.LocalName());
            }
        }
        // Order after the loop: alignment needs both the align and justify values, widow control
        // needs both counts, and borders need the shadow flag plus everything the shared readers
        // stored during the loop.
        ApplyTextAlign(context, format, textAlign, textJustify);
        ApplyWidowControl(context.GetDocument().GetSettings(), state, format, widows, orphans);
        ApplyBordersAndSpacing(format, state, shadow);
    }

    private static void ApplyLayoutFlow(FormatState3 state, string value)
    {
        // Only a state that is also a DrawingImage is affected, and only for one value; shape
        // attributes are created on first use and key 136 is set to top-to-bottom flow.
        DrawingImage image = state as DrawingImage;
        if (image != null && value == StringTable.Get(1247608939))
        {
            if (image.GetShapeAttributes() == null)
            {
                image.SetShapeAttributes(new ShapeAttributes());
            }
            image.GetShapeAttributes().SetAttr(136, LayoutFlow.TopToBottom);
        }
    }

    private static void ApplyIndent(DocumentContext3 context, ParagraphFormat3 format, string value)
    {
        // A value with this suffix warns of formatting loss but is still parsed and applied as the
        // indent.
        if (value.EndsWith(StringTable.Get(1247031633), StringComparison.Ordinal))
        {
            context.Warn(WarningType.MajorFormattingLoss, StringTable.Get(1247342424), StringTable.Get(1247345138), StringTable.Get(1247024916));
        }
        format.SetIndent(NumberConverter.ParseDouble(value));
    }

    private static string CheckTextJustify(DocumentContext3 context, string current, string value)
    {
        if (value != StringTable.Get(1247610403))
        {
            context.Warn(WarningType.MajorFormattingLoss, StringTable.Get(1247342424), StringTable.Get(1247342399), value);
        }
        return value;
    }

    private static void ApplyLineHeight(ParagraphFormat3 format, string value)
    {
        // One value leaves line spacing unchanged.
        if (value == StringTable.Get(1247208837))
        {
            return;
        }
        format.SetLineSpacing(WordValueConverter.ParseWidthValue(value));
        // The same suffix that ApplyIndent warns about selects a multiple rule here; any other
        // value gives an exact spacing.
        format.SetLineSpacingRule(value.EndsWith(StringTable.Get(1247031633), StringComparison.Ordinal) ? LineSpacingRule.Multiple : LineSpacingRule.Exactly);
    }

    private static void ApplyTextDirection(DocumentContext3 context, ParagraphFormat3 format, string value)
    {
        // Two value pairs set key 1560 on or off, and values in neither pair leave it unchanged.
        // The warning list includes the value ApplyLayoutFlow acts on, so that value both warns
        // here and changes an image's flow.
        if (value == StringTable.Get(1247738540) || value == StringTable.Get(1247341248))
        {
            format.SetAttr(1560, true);
        }
        if (value == StringTable.Get(1247608959) || value == StringTable.Get(1247341247))
        {
            format.SetAttr(1560, false);
        }
        if (value == StringTable.Get(1247741532) || value == StringTable.Get(1247259847) || value == StringTable.Get(1247608939) || value == StringTable.Get(1247608935))
        {
            context.Warn(WarningType.MajorFormattingLoss, StringTable.Get(1247342424), StringTable.Get(1247341273), value);
        }
    }

    private static void ApplyTextAlign(DocumentContext3 context, ParagraphFormat3 format, string textAlign, string textJustify)
    {
        // Without an align attribute nothing is set, even if a justify value was read.
        if (textAlign == null)
        {
            return;
        }
        if (textAlign == StringTable.Get(1246911068))
        {
            context.Warn(WarningType.MajorFormattingLoss, StringTable.Get(1247342424), StringTable.Get(1247345319), textAlign);
        }
        format.SetAlignment(DocumentCodeTables.ParseParagraphAlignment(textAlign));
        // The accepted justify value additionally stores Distributed under key 1020 after the
        // mapped alignment.
        if (textJustify == StringTable.Get(1247610403))
        {
            format.SetAttr(1020, ParagraphAlignment.Distributed);
        }
    }

    private static void ApplyWidowControl(DocumentSettings settings, FormatState3 state, ParagraphFormat3 format, int widows, int orphans)
    {
        bool both = widows == 2 && orphans == 2;
        // With no style name or one particular style name, either count below 2 turns the
        // document's widow control off and exactly 2 and 2 turns it on; other counts, such as 3
        // and 2, change nothing. For any other style only 2 and 2 has an effect, setting key 1470
        // on the format.
        if (state.GetStyleName() == null || state.GetStyleName() == StringTable.Get(1246813058))
        {
            if (widows < 2 || orphans < 2)
            {
                settings.WidowControl = false;
                return;
            }
            if (both)
            {
                settings.WidowControl = true;
                return;
            }
        }
        else if (both)
        {
            format.SetAttr(1470, true);
        }
    }

    private static void ApplyBordersAndSpacing(IRevisionAccessor2 target, FormatState3 state, bool shadow)
    {
        // Top and bottom take their indent from the vertical border data, left and right from the
        // horizontal; each side pairs a shading slot with its padding.
        ImageSlots slots = state.Shading();
        PaddingSet padding = state.Spacing();
        BorderFormat borders = state.Borders();
        ApplySide(target, 1350, 1200, slots.First(), padding.Top(), borders.Vertical().Top(), borders.Vertical().HasTop(), shadow);
        ApplySide(target, 1370, 1220, slots.Second(), padding.Bottom(), borders.Vertical().Bottom(), borders.Vertical().HasBottom(), shadow);
        ApplySide(target, 1360, 1160, slots.Third(), padding.Left(), borders.Horizontal().Left(), borders.Horizontal().HasLeft(), shadow);
        ApplySide(target, 1380, 1150, slots.Fourth(), padding.Right(), borders.Horizontal().Right(), borders.Horizontal().HasRight(), shadow);
    }

    private static void ApplySide(IRevisionAccessor2 target, int borderKey, int indentKey, BorderSpec border, double spacing, double indent, bool hasIndent, bool shadow)
    {
        // A border is written when a spec exists or the spacing is non-zero, so spacing alone
        // produces a border built from a null spec; the indent is written, in points, only when
        // that side's indent was set.
        if (border != null || !MathUtil.IsZero(spacing))
        {
            target.SetRevision(borderKey, CreateBorder(border, spacing, shadow));
        }
        if (hasIndent)
        {
            target.SetRevision(indentKey, UnitConverter4.ToPoints(indent));
        }
    }

    private static Border CreateBorder(BorderSpec spec, double spacing, bool shadow)
    {
        // The shadow flag is set after conversion and applies uniformly to each side.
        Border border = BorderSpec.ToBorder(spec, spacing, false);
        border.Shadow = shadow;
        return border;
    }

    private static void ReadChildElements(DocumentContext3 context, FormatState3 state, ParagraphFormat3 format)
    {
        TokenReader4 reader = context.GetCurrentToken();
        // Only tab-stop and list children are read; other children are skipped whole so the reader
        // stays positioned for the next sibling.
        while (reader.ReadChild(StringTable.Get(1247342374)))
        {
            string name = reader.LocalName();
            if (name == StringTable.Get(1247734166))
            {
                format.SetAttr(1140, ReadTabStops(context, state));
            }
            else if (name == StringTable.Get(1247784536))
            {
                ReadListElement(context, format, state);
            }
            else
            {
                reader.Skip();
            }
        }
    }

    private static TabStopCollection ReadTabStops(DocumentContext3 context, FormatState3 state)
    {
        TabStopCollection tabStops = new TabStopCollection();
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.ReadChild(StringTable.Get(1247734166)))
        {
            if (reader.LocalName() == StringTable.Get(1247742134))
            {
                // The inherited indent is recomputed for each tab stop and offsets its position.
                tabStops.Add(ReadTabStop(context, GetInheritedIndent(context.GetStyles(), state)));
            }
            else
            {
                reader.Skip();
            }
        }
        return tabStops;
    }

    private static TabStop ReadTabStop(DocumentContext3 context, double indent)
    {
        TabStop tabStop = new TabStop();
        TokenReader4 reader = context.GetCurrentToken();
        string leader = string.Empty;
        string leaderStyle = string.Empty;
        string alignment = string.Empty;
        while (reader.ReadAttribute())
        {
            string value = reader.Value();
            string name = reader.LocalName();
            if (name == StringTable.Get(1247136171))
            {
                alignment = value;
            }
            else if (name == StringTable.Get(1247342339))
            {
                leader = value;
            }
            else if (name == StringTable.Get(1247342282))
            {
                leaderStyle = value;
            }
            else if (name == StringTable.Get(1247103616))
            {
                // Example: a position of 36 with an inherited indent that converts to 18 points is
                // stored as 54.
                tabStop.SetPosition(NumberConverter.ParseDouble(value) + UnitConverter4.ToPoints(indent));
            }
            else if (name == StringTable.Get(1247194456)
                || name == StringTable.Get(1247342320)
                || name == StringTable.Get(1247342309)
                || name == StringTable.Get(1247342264)
                || name == StringTable.Get(1247342254))
            {
                context.Warn(WarningType.MajorFormattingLoss, false, StringTable.Get(1247342230));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable.Get(1247342230), reader.LocalName());
            }
        }
        // A leader is set only when either leader attribute had text; alignment is always parsed,
        // from an empty string when absent.
        if (StringHelper.HasText(leader) || StringHelper.HasText(leaderStyle))
        {
            tabStop.Leader = DocumentCodeTables.ParseTabLeader(leader, leaderStyle);
        }
        tabStop.Alignment = DocumentCodeTables.ParseTabAlignment(alignment);
        return tabStop;
    }

    private static void ReadListElement(DocumentContext3 context, ParagraphFormat3 format, FormatState3 state)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.ReadAttribute())
        {
            string name = reader.LocalName();
            if (name == StringTable.Get(1247785915))
            {
                format.SetListId(reader.IntValue());
            }
            else if (name == StringTable.Get(1247782744))
            {
                format.SetAttr(1500, NumberConverter.ParseDouble(reader.Value()));
            }
            else if (name == StringTable.Get(1247167597))
            {
                // One value of this attribute marks the state hidden instead of giving a level
                // number.
                if (reader.Value() == StringTable.Get(1247342201))
                {
                    state.SetHidden(true);
                }
                else
                {
                    state.SetLevel(reader.IntValue());
                }
            }
            else if (name == StringTable.Get(1247753090))
            {
                context.Warn(WarningType.MajorFormattingLoss, false, StringTable.Get(1247342198));
            }
            else
            {
                context.WarnUnknownAttribute(StringTable.Get(1247342198), reader.LocalName());
            }
        }
    }

    private static double GetInheritedIndent(CacheContext styles, FormatState3 state)
    {
        // Uses the state's own left indent when it has one, otherwise walks up the base style
        // chain by name and kind; if no base style yields one, the state's own unset left value is
        // returned.
        double indent = state.Borders().Horizontal().Left();
        if (state.Borders().Horizontal().HasLeft())
        {
            return indent;
        }
        if (!string.IsNullOrEmpty(state.GetBaseStyleName()))
        {
            FormatState3 baseState = (FormatState3)(object)styles.FindStyle(state.GetBaseStyleName(), state.GetStyleKind());
            if (baseState != null)
            {
                indent = GetInheritedIndent(styles, baseState);
            }
        }
        return indent;
    }

    private static FillFormat2 ReadFill(DocumentContext3 context)
    {
        // Color and opacity are collected first and applied only after the loop, so they may
        // appear before or after the attribute that creates the fill.
        FillFormat2 fill = null;
        string color = null;
        string opacity = null;
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.ReadAttribute())
        {
            string name = reader.LocalName();
            if (name == StringTable.Get(1247741444))
            {
                color = reader.Value();
            }
            else if (name == StringTable.Get(1247612326))
            {
                opacity = reader.Value();
            }
            else if (name == StringTable.Get(1247210091))
            {
                fill = FillFormat2.CreateFill(DocumentCodeTables.ParseDdeCode(reader.Value()));
            }
            else
            {
                // Every other attribute warns with its value and is otherwise ignored.
                context.Warn(WarningType.MajorFormattingLoss, StringTable.Get(1247741090), StringTable.Get(1247741375), reader.Value());
            }
        }
        // With no fill, color and opacity are discarded and null is returned; color applies only
        // to a solid fill, while opacity is parsed with ParseInverseFraction and normalized for
        // any fill kind.
        if (fill != null)
        {
            if (StringHelper.HasText(color) && fill.FillKind() == TextRunKind.Solid)
            {
                fill.ForeColor(WordValueConverter.ParseColor(color));
            }
            if (StringHelper.HasText(opacity))
            {
                fill.Opacity(UnitConverter4.NormalizeFraction(WordValueConverter.ParseInverseFraction(opacity)));
            }
        }
        return fill;
    }
}
