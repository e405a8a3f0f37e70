/*
 * Converts one shape element from the document reader into a ShapeAttributes set and applies frame
 * geometry, spacing and borders to the DrawingImage. ConvertShape makes a single pass over the
 * current token's attributes in ReadShapeProperties, where each attribute is offered to the
 * frame's format readers and then to a chain of Read* helpers. Those helpers either write keyed
 * values into the attribute set at once or park raw strings in locals, which the Apply* steps
 * after the loop turn into final keys. It then walks child elements to raise warnings for
 * unsupported content, and hands the attribute set to the frame only if bedi() reports a count
 * above zero.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static partial class ShapeConverter
{
    /// <summary>
    /// Attribute names that raise a MajorFormattingLoss warning instead of the generic
    /// unknown-attribute report. Each entry is a StringTable key resolved through cgza at lookup
    /// time, not a name itself.
    /// </summary>
    private static readonly int[] UnsupportedAttributeKeys =
    {
        1247743891, 1247743873, 1247743863, 1247743845, 1247743819, 1247750848,
        1247027224, 1247604020, 1247743778, 1247743755, 1247743740, 1247743717,
        1247743694, 1247743641, 1247743619, 1247743605, 1247743583, 1247207859,
        1247743553, 1247743531, 1247743449, 1247743419, 1247743397, 1247743367,
        1247743329, 1247743315, 1247747309, 1247207694, 1247743293, 1247743277,
        1247743261, 1247614324, 1247614265, 1247742004, 1247743245, 1246983197,
        1247743229, 1247743197, 1247614341, 1247743180, 1247614282, 1247742021,
        1247743155, 1247743136, 1247743125, 1247743098, 1247743087, 1247743068,
        1247743041, 1247743030, 1247743006, 1247742982, 1247740910, 1247740886,
        1247740862, 1247740838, 1247740814, 1247740790, 1247740766, 1247740740,
        1247740706, 1247740680, 1247740662, 1247740636, 1247752910, 1247740602,
        1247740590, 1247752882, 1247740562, 1247740550, 1247740522, 1247740510,
        1247740482, 1247740470, 1247158334, 1246899124, 1247028261, 1247139337,
        1247740442, 1247740417, 1247740392, 1247740375, 1247750728, 1247740350,
        1247740321, 1247740308, 1247740287, 1247748012, 1247740258, 1247207891,
        1247740245, 1247740216, 1247740195, 1247740182, 1247740150, 1247740118,
        1247740086, 1247740054, 1247740022, 1247739991, 1247739952, 1247739926,
        1247741940, 1247741905, 1247741886, 1247741849, 1247741828, 1247741799,
        1247741762, 1247741741, 1247741704, 1247741684, 1247741648, 1247741559,
        1247210752, 1247139313, 1247026779, 1247741628, 1247741584
    };

    internal static void ConvertShape(DocumentContext3 reader, DrawingImage frame)
    {
        ShapeAttributes textboxShapeAttrs = new ShapeAttributes();
        // The helper's return value replaces the fresh instance, so later steps work on whatever
        // bseo returns.
        textboxShapeAttrs = bseo(reader, frame, textboxShapeAttrs);

        // Must run before ReportUnsupportedChildren, because both use the same reader's current
        // token and this step consumes its attributes first.
        ReadShapeProperties(reader, frame, textboxShapeAttrs);

        ReportUnsupportedChildren(reader);

        // Only attribute sets that bedi() counts above zero are passed to the frame. An empty set
        // leaves the frame untouched.
        if (textboxShapeAttrs.bedi() > 0)
            frame.fbkn(textboxShapeAttrs);
    }

    private static void ReadShapeProperties(DocumentContext3 reader, DrawingImage frame, ShapeAttributes textboxShapeAttrs)
    {
        string name, value;

        // The Read* helpers each fetch the current token again from the same reader and read the
        // same name and value that this loop's subreader is positioned on.
        TokenReader4 subreader = reader.GetCurrentToken();

        // These locals collect raw attribute values during the loop. They are only interpreted
        // after the loop, so an attribute's position among the others does not matter for them.
        string strokeValue = null;
        string strokeStyleId = null;
        string startArrow = string.Empty;
        string endArrow = string.Empty;
        string fillId = null;
        string fillType = null;
        // Stays None when no vertical-alignment attribute appears, and ApplyVerticalAlignment
        // still writes it afterwards.
        VerticalAlignment vAnchor = VerticalAlignment.None;

        while (subreader.aavb())
        {
            // Both boolean groups are evaluated on every step. Within each group, || stops at the
            // first reader that claims the attribute, so helper order decides precedence.
            bool isFormatNode = DocumentContext3.czir(subreader, frame.Shading()) ||
                DocumentContext3.ReadSizeAttributes(subreader, frame.Borders()) ||
                DocumentContext3.czir(subreader, frame.Spacing());

            // Helper order matters: an attribute name accepted by an earlier helper is never seen
            // by a later one.
            bool isKnownAttribute = ReadEffectAttributes(reader, textboxShapeAttrs) ||
                ReadPositionAttributes(reader, textboxShapeAttrs, ref vAnchor) ||
                ReadStrokeAttributes(reader, textboxShapeAttrs, ref strokeValue, ref strokeStyleId) ||
                ReadFillAttributes(reader, textboxShapeAttrs, ref fillId, ref fillType) ||
                ReadArrowAttributes(reader, textboxShapeAttrs, ref startArrow, ref endArrow);

            if (isFormatNode || isKnownAttribute)
                continue;

            value = subreader.aavm();
            name = subreader.aavj();

            // The name and value tests below are exclusive else-if branches, and anything
            // unmatched ends in a warning.
            if (name == StringTable.cgza(1247743917))
            {
                textboxShapeAttrs.eekw(133, value == StringTable.cgza(1247741538) ? TextBoxWrapMode.None : TextBoxWrapMode.Square);
            }
            else if (name == StringTable.cgza(1247595715))
            {
                textboxShapeAttrs.eekw(4097, DocumentCodeTables.ParseWrapType(value));
                textboxShapeAttrs.eekw(4098, DocumentCodeTables.ParseWrapSide(value));
            }
            else if (name == StringTable.cgza(1247743801) || name == StringTable.cgza(1247743671))
            {
                textboxShapeAttrs.eekw(190, value == StringTable.cgza(1247031850));
            }
            else if (name == StringTable.cgza(1247104819))
            {
                ApplyFramePosition(frame, value);
            }
            else if (name == StringTable.cgza(1247763279))
            {
                textboxShapeAttrs.eekw(954, value == StringTable.cgza(1247568700));
            }
            else if (name == StringTable.cgza(1247104974))
            {
                // The fill colour here is written only if key 385 is still empty, and it also sets
                // 443 to true. If ReadFillAttributes already stored 385 from an earlier attribute,
                // this value is ignored. ApplyFill may still overwrite 385 afterwards.
                if (textboxShapeAttrs.eekw(385) == null)
                {
                    textboxShapeAttrs.eekw(385, WordValueConverter.ParseColor(value));
                    textboxShapeAttrs.eekw(443, true);
                }
            }
            else if (name == StringTable.cgza(1247743517))
            {
                // Keys 386 are written by this branch and the next with opposite parsers, so
                // whichever attribute comes later wins. ApplyFill can overwrite it again.
                textboxShapeAttrs.eekw(386, WordValueConverter.ParseInverseFraction(value));
            }
            else if (name == StringTable.cgza(1247612326))
            {
                textboxShapeAttrs.eekw(386, WordValueConverter.ParseFraction(value));
            }
            else if (name == StringTable.cgza(1247743309))
            {
                textboxShapeAttrs.eekw(265, WordValueConverter.ParseImageContrast(value));
            }
            else if (name == StringTable.cgza(1247595501))
            {
                textboxShapeAttrs.eekw(264, WordValueConverter.ParseImageBrightness(value));
            }
            else if (name == StringTable.cgza(1247743214))
            {
                ApplyWrapStyle(reader, textboxShapeAttrs, value);
            }
            else if (name == StringTable.cgza(1247614527))
            {
                // Any of the three listed values selects TopToBottom. Other values leave key 136
                // unset without a warning.
                if (value == StringTable.cgza(1247608939) || value == StringTable.cgza(1247608935) || value == StringTable.cgza(1247741532))
                    textboxShapeAttrs.eekw(136, LayoutFlow.TopToBottom);
            }
            else if (name == StringTable.cgza(1247743487))
            {
                TextBoxAnchor anchor = DocumentCodeTables.ParseTextBoxAnchor(value);
                textboxShapeAttrs.eekw(135, anchor);
            }
            else if (IsUnsupportedAttribute(name))
            {
                // Known but unsupported names warn with MajorFormattingLoss. Everything else goes
                // through the two-string overload, which also receives the attribute name.
                reader.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247741515));
            }
            else
            {
                reader.czir(StringTable.cgza(1247741515), subreader.aavj());
            }
        }

        // The post-loop steps depend on keys written during the loop: 914 gates the vertical
        // alignment, and 508 gates the stroke-colour step at the end.
        ApplyVerticalAlignment(textboxShapeAttrs, vAnchor);
        ApplyDashStyle(reader, textboxShapeAttrs, strokeStyleId, strokeValue);
        // outBorder is false only when the raw stroke value equals the entry that ParseStrokedFlag
        // maps to 508 = false. Any other value, including none seen, forces borders to be written.
        ApplyBorders(textboxShapeAttrs, frame, strokeValue != StringTable.cgza(1247103498));

        // Padding keys 129 to 132 are copied from the frame spacing only when the reader's czjx()
        // check is true.
        if (reader.czjx())
            ApplyPadding(frame, textboxShapeAttrs);

        ApplyArrow(startArrow, textboxShapeAttrs, true);
        ApplyArrow(endArrow, textboxShapeAttrs, false);

        ApplyFill(reader, textboxShapeAttrs, fillType, fillId);

        // Runs last so it sees the final values of 508 and 448, whatever order the stroke
        // attributes arrived in.
        RemoveStrokeColorIfNotStroked(textboxShapeAttrs);
    }

    private static bool IsUnsupportedAttribute(string name)
    {
        // The literal names "x" and "y" are treated as unsupported before the table is searched.
        if (name == "x" || name == "y")
            return true;

        // Linear search that resolves every table key through cgza on each call. A name that
        // matches no entry falls through to false.
        foreach (int key in UnsupportedAttributeKeys)
        {
            if (name == StringTable.cgza(key))
                return true;
        }
        return false;
    }

    private static void RemoveStrokeColorIfNotStroked(ShapeAttributes attr)
    {
        // Key 508 is set only by ParseStrokedFlag. When it is absent, or when it is true, key 448
        // is left as it is.
        object stroked = attr.eekw(508);
        if (stroked != null && !((bool)stroked))
            attr.bedi(448);
    }

    private static bool ReadArrowAttributes(DocumentContext3 reader, ShapeAttributes attr, ref string startArrow, ref string endArrow)
    {
        TokenReader4 subreader = reader.GetCurrentToken();
        string value = subreader.aavm();
        string name = subreader.aavj();

        // The first two names are applied at once through ApplyArrowStyle, with true or false
        // selecting the line start or end. The last two are only stored for ApplyArrow after the
        // loop.
        if (name == StringTable.cgza(1247734890))
            DocumentCodeTables.ApplyArrowStyle(reader, value, attr, true);
        else if (name == StringTable.cgza(1247734932))
            DocumentCodeTables.ApplyArrowStyle(reader, value, attr, false);
        else if (name == StringTable.cgza(1247741492))
            startArrow = value;
        else if (name == StringTable.cgza(1247741459))
            endArrow = value;
        else
            return false;
        return true;
    }

    private static bool ReadFillAttributes(DocumentContext3 reader, ShapeAttributes attr, ref string fillId, ref string fillType)
    {
        TokenReader4 subreader = reader.GetCurrentToken();
        string value = subreader.aavm();
        string name = subreader.aavj();

        // Returns true for all four names, so ReadShapeProperties stops offering those attributes
        // to later helpers.
        if (name == StringTable.cgza(1247741444))
        {
            attr.eekw(385, WordValueConverter.ParseColor(value));
        }
        else if (name == StringTable.cgza(1247741419))
        {
            attr.eekw(647, WordValueConverter.ParseColor(value));
        }
        else if (name == StringTable.cgza(1247741392))
        {
            fillId = value;
        }
        else if (name == StringTable.cgza(1247210091))
        {
            // fillType is kept even when it triggers the warning, so ApplyFill still processes it.
            fillType = value;
            if (value == StringTable.cgza(1247209020))
                reader.czir(WarningType.MajorFormattingLoss, StringTable.cgza(1247741515), StringTable.cgza(1247741375), value);
        }
        else
        {
            return false;
        }
        return true;
    }

    private static bool ReadEffectAttributes(DocumentContext3 reader, ShapeAttributes attr)
    {
        TokenReader4 subreader = reader.GetCurrentToken();
        string value = subreader.aavm();
        string name = subreader.aavj();

        // Keys 513, 516, 517 and 518 are set from colour, fraction and dcbh conversions. The
        // extrusion name is dispatched on a second value.
        if (name == StringTable.cgza(1247741359))
            attr.eekw(513, WordValueConverter.ParseColor(value));
        else if (name == StringTable.cgza(1246911448))
            ApplyExtrusion(reader, attr, subreader.aavi(), value);
        else if (name == StringTable.cgza(1247741340))
            attr.eekw(516, WordValueConverter.ParseFraction(value));
        else if (name == StringTable.cgza(1247741319))
            attr.eekw(517, NumberConverter.dcbh(value));
        else if (name == StringTable.cgza(1247741289))
            attr.eekw(518, NumberConverter.dcbh(value));
        else
            return false;
        return true;
    }

    private static bool ReadStrokeAttributes(DocumentContext3 reader, ShapeAttributes attr, ref string strokeValue, ref string strokeStyleId)
    {
        TokenReader4 subreader = reader.GetCurrentToken();
        string value = subreader.aavm();
        string name = subreader.aavj();

        // The stroked flag and the style id are the only two kept as strings. Both are needed
        // together after the loop by ApplyDashStyle, and the flag also feeds ApplyBorders.
        if (name == StringTable.cgza(1247207918))
            attr.eekw(459, NumberConverter.dcbh(value));
        else if (name == StringTable.cgza(1247741267))
            attr.eekw(448, WordValueConverter.ParseColor(value));
        else if (name == StringTable.cgza(1247207801))
            attr.eekw(449, WordValueConverter.ParseFraction(value));
        else if (name == StringTable.cgza(1247209888))
            strokeValue = ParseStrokedFlag(attr, value);
        else if (name == StringTable.cgza(1247741248))
            strokeStyleId = WordValueConverter.DecodeEscapedChars(value);
        else
            return false;
        return true;
    }

    private static bool ReadPositionAttributes(DocumentContext3 reader, ShapeAttributes attr, ref VerticalAlignment va)
    {
        TokenReader4 subreader = reader.GetCurrentToken();
        string value = subreader.aavm();
        string name = subreader.aavj();

        if (name == StringTable.cgza(1247741238))
        {
            ApplyHorizontalAlignment(reader, value, attr);
        }
        else if (name == StringTable.cgza(1247741209))
        {
            ApplyRelativeHorizontal(reader, value, attr);
        }
        else if (name == StringTable.cgza(1247741196))
        {
            // The parsed alignment goes into the caller's local and key 913 is passed to bedi
            // here. The final 913 value is written after the loop by ApplyVerticalAlignment.
            va = DocumentCodeTables.ParseVerticalAlignment(value);
            attr.bedi(913);
        }
        else if (name == StringTable.cgza(1247741169))
        {
            attr.eekw(914, DocumentCodeTables.ParseRelativeVertical(value));
        }
        else
        {
            return false;
        }
        return true;
    }

    private static void ApplyVerticalAlignment(ShapeAttributes attr, VerticalAlignment vertAlignment)
    {
        // 913 is written unless key 914 holds RelativeVerticalPosition.Line. With 914 unset, it is
        // always written, even with the default None.
        object objTextVertAnchorCtrl = attr.eekw(914);
        if (objTextVertAnchorCtrl == null || ((RelativeVerticalPosition)objTextVertAnchorCtrl != RelativeVerticalPosition.Line))
            attr.eekw(913, vertAlignment);
    }

    private static void ApplyDashStyle(DocumentContext3 reader, ShapeAttributes attr, string strokeStyleId, string strokeValue)
    {
        // The style lookup uses the stroke style id, and the result is null when the id resolves
        // to nothing or to a non-DashSettings object. ParseDashStyle receives that possibly null
        // settings object.
        DashSettings settings = (object)reader.GetStyles()[strokeStyleId, (string)null, false, false] as DashSettings;
        DashStyle ds = DocumentCodeTables.ParseDashStyle(strokeValue, settings);
        // Solid and Default are not stored, so key 462 only appears for other dash styles.
        if (ds != DashStyle.Solid && ds != DashStyle.Default)
            attr.eekw(462, ds);

        if (settings != null)
        {
            // The end cap is Round for one specific value and Flat for any other value that
            // StringHelper.dwlf accepts. Otherwise key 471 stays unset.
            if (settings.bjku() == StringTable.cgza(1247208866))
                attr.eekw(471, EndCap.Round);
            else if (StringHelper.dwlf(settings.bjku()))
                attr.eekw(471, EndCap.Flat);
        }
    }

    private static void ApplyPadding(DrawingImage frame, ShapeAttributes attr)
    {
        PaddingSet textFrame = frame.Spacing();
        attr.eekw(129, UnitConverter4.dosj(textFrame.esyi()));
        attr.eekw(131, UnitConverter4.dosj(textFrame.esyj()));
        attr.eekw(130, UnitConverter4.dosj(textFrame.esyg()));
        attr.eekw(132, UnitConverter4.dosj(textFrame.esyh()));
    }

    private static void ApplyWrapStyle(DocumentContext3 reader, ShapeAttributes attr, string value)
    {
        // Exactly two values are recognised, setting 317 or 318 to true. Every other value warns
        // and sets neither key.
        if (value == StringTable.cgza(1247741158))
            attr.eekw(317, true);
        else if (value == StringTable.cgza(1247741142))
            attr.eekw(318, true);
        else
            reader.czir(WarningType.MajorFormattingLoss, StringTable.cgza(1247741515), StringTable.cgza(1247741123), value);
    }

    private static string ParseStrokedFlag(ShapeAttributes attr, string value)
    {
        // Only two values set 508. Others leave it unset, and the raw string is returned either
        // way so the caller can compare it later.
        if (value == StringTable.cgza(1247103498))
            attr.eekw(508, false);
        else if (value == StringTable.cgza(1247257348))
            attr.eekw(508, true);
        return value;
    }

    private static void ApplyExtrusion(DocumentContext3 reader, ShapeAttributes attr, string name, string value)
    {
        // One extrusion name toggles key 574 for two values and ignores any other value. Two other
        // names only warn, and all remaining names are ignored without a warning.
        if (name == StringTable.cgza(1247745359))
        {
            if (value == StringTable.cgza(1247610003))
                attr.eekw(574, true);
            else if (value == StringTable.cgza(1247103430))
                attr.eekw(574, false);
        }
        else if (name == StringTable.cgza(1247103895) || name == StringTable.cgza(1247741109))
        {
            reader.czir(WarningType.MajorFormattingLoss, false, StringTable.cgza(1247741515));
        }
    }

    private static void ReportUnsupportedChildren(DocumentContext3 reader)
    {
        TokenReader4 subreader = reader.GetCurrentToken();
        // aaux is given a table entry and loops over the children it yields. Warning branches do
        // not call aauy, while every other child name does.
        while (subreader.aaux(StringTable.cgza(1247741090)))
        {
            string name = subreader.aavj();
            if (name == StringTable.cgza(1247617977))
                reader.czir(WarningType.DataLoss, true, StringTable.cgza(1247741515));
            else if (name == StringTable.cgza(1247753489) || name == StringTable.cgza(1247614380))
                reader.czir(WarningType.MajorFormattingLoss, true, StringTable.cgza(1247741515));
            else
                subreader.aauy();
        }
    }

    private static void ApplyRelativeHorizontal(DocumentContext3 reader, string value, ShapeAttributes attr)
    {
        // Any value outside the two accepted entries warns, but 912 is still written from the
        // parser's result.
        if (value != StringTable.cgza(1247194456) && value != StringTable.cgza(1247259847))
        {
            reader.czir(WarningType.MajorFormattingLoss, StringTable.cgza(1247741515), StringTable.cgza(1247741065), value);
        }

        attr.eekw(912, DocumentCodeTables.ParseRelativeHorizontal(value));
    }

    private static void ApplyHorizontalAlignment(DocumentContext3 reader, string value, ShapeAttributes attr)
    {
        // The two listed values warn but are still parsed and stored at 911.
        if (value == StringTable.cgza(1247763175) || value == StringTable.cgza(1247741046))
        {
            reader.czir(WarningType.MajorFormattingLoss, StringTable.cgza(1247741515), StringTable.cgza(1247741028), value);
        }

        attr.eekw(911, DocumentCodeTables.ParseHorizontalAlignment(value));
    }

    private static void ApplyFramePosition(DrawingImage frame, string v)
    {
        // Three substrings are removed, commas become spaces, one entry is replaced by another,
        // outer spaces are trimmed, and the result is split on single spaces. For example
        // "1,2,3,4" with none of the removed entries present becomes "1 2 3 4" and splits into
        // four parts. At least four parts are required.
        string[] position = v.Replace(StringTable.cgza(1247208258), string.Empty).Replace(StringTable.cgza(1247083904), string.Empty).Replace(StringTable.cgza(1247083896), string.Empty).Replace(',', ' ').Replace(StringTable.cgza(1247106617), StringTable.cgza(1247032340)).Trim(' ').Split(' ');
        // The four parts are parsed by dcbg and passed in order to fbko, fbkn, fbkq and fbkp.
        frame.fbko(NumberConverter.dcbg(position[0]));
        frame.fbkn(NumberConverter.dcbg(position[1]));
        frame.fbkq(NumberConverter.dcbg(position[2]));
        frame.fbkp(NumberConverter.dcbg(position[3]));
    }

    private static void ApplyFill(DocumentContext3 reader, BorderStyleTarget shapeAttr, string fillType, string fillId)
    {
        // The style is looked up before the null check, and the cast yields null unless fillId
        // resolves to an ArrowSettings.
        ArrowSettings style = (object)reader.GetStyles()[fillId, (string)null, false, false] as ArrowSettings;
        // With no fill-type attribute, key 443 keeps whatever the loop set, which may be true from
        // the fill-colour branch.
        if (fillType == null)
            return;

        // This is the same entry that ParseStrokedFlag treats as not stroked. Here it turns the
        // fill off and skips the kind.
        if (fillType == StringTable.cgza(1247103498))
        {
            shapeAttr.eekw(443, false);
            return;
        }

        shapeAttr.eekw(443, true);
        shapeAttr.eekw(384, DocumentCodeTables.ParseUqkKind(fillType, style));

        // The style-driven keys below apply only to one fill type with a resolved style. Each
        // non-empty field overrides colours and fractions stored during the loop.
        if (fillType != StringTable.cgza(1247209041) || style == null)
            return;

        if (StringHelper.dwlf(style.epdw()))
            shapeAttr.eekw(385, WordValueConverter.ParseColor(style.epdw()));
        if (StringHelper.dwlf(style.epdx()))
            shapeAttr.eekw(387, WordValueConverter.ParseColor(style.epdx()));
        if (StringHelper.dwlf(style.epdy()))
            shapeAttr.eekw(386, WordValueConverter.ParseFraction(style.epdy()));
        if (StringHelper.dwlf(style.epdz()))
            shapeAttr.eekw(388, WordValueConverter.ParseFraction(style.epdz()));
        if (StringHelper.dwlf(style.epds()))
            shapeAttr.eekw(397, WordValueConverter.ParsePercentage(style.epds()));
        if (StringHelper.dwlf(style.epdt()))
            shapeAttr.eekw(398, WordValueConverter.ParsePercentage(style.epdt()));
        // The parsed angle or length is divided by ten before storing, so a parsed 900 is stored
        // as 90.
        if (StringHelper.dwlf(style.epdu()))
            shapeAttr.eekw(395, WordValueConverter.ParseAngleOrLength(style.epdu()) / 10);
        if (style.epdr() == StringTable.cgza(1247763325))
            shapeAttr.eekw(396, -1);
        if (style.epdr() == StringTable.cgza(1247606033))
            shapeAttr.eekw(396, 100);
    }

    private static void ApplyArrow(string arrowType, BorderStyleTarget shapeAttr, bool begin)
    {
        // An arrow value rejected by dwlf leaves all arrow keys untouched.
        if (!StringHelper.dwlf(arrowType))
            return;

        int ai = NumberConverter.dcbe(arrowType);
        // The start arrow uses width key 466 and type key 464, and the end arrow uses 468 and 465.
        int stAttr = begin ? 466 : 468;
        int enumType = begin ? 464 : 465;
        // 140, 210 and 350 set only the width: Narrow, Medium or Wide. 245, 315 and 420 also set
        // the type to Open with those same widths. Any other number sets nothing.
        switch (ai)
        {
            case 210:
                shapeAttr.eekw(stAttr, ArrowWidth.Medium);
                break;

            case 245:
                shapeAttr.eekw(enumType, ArrowType.Open);
                shapeAttr.eekw(stAttr, ArrowWidth.Narrow);
                break;

            case 140:
                shapeAttr.eekw(stAttr, ArrowWidth.Narrow);
                break;

            case 350:
                shapeAttr.eekw(stAttr, ArrowWidth.Wide);
                break;

            case 315:
                shapeAttr.eekw(enumType, ArrowType.Open);
                shapeAttr.eekw(stAttr, ArrowWidth.Medium);
                break;

            case 420:
                shapeAttr.eekw(enumType, ArrowType.Open);
                shapeAttr.eekw(stAttr, ArrowWidth.Wide);
                break;
            default:
                break;
        }
    }

    private static void ApplyBorders(BorderStyleTarget textboxShapes, FormatState3 frame, bool outBorder)
    {
        // Each side pairs a shading slot, a spacing value, a border-size value and three keys. For
        // example, First uses spacing esyg and bjhf().abjp(), writing to 4106, 901 and 130.
        ImageSlots hor = frame.Shading();
        PaddingSet textFrame = frame.Spacing();
        BorderFormat border = frame.Borders();

        ApplyBorderSide(hor.First(), textFrame.esyg(), border.bjhf().abjp(), textboxShapes, 4106, 901, 130, outBorder);
        ApplyBorderSide(hor.Second(), textFrame.esyh(), border.bjhf().abjq(), textboxShapes, 4108, 903, 132, outBorder);
        ApplyBorderSide(hor.Third(), textFrame.esyi(), border.bjhe().acnr(), textboxShapes, 4107, 900, 129, outBorder);
        ApplyBorderSide(hor.Fourth(), textFrame.esyj(), border.bjhe().acns(), textboxShapes, 4109, 902, 131, outBorder);
    }

    private static void ApplyBorderSide(BorderSpec border, double v, double v1, BorderStyleTarget textboxShapes, int borderDistanceType, int borderType, int margin, bool outBorder)
    {
        // The margin key always gets the converted spacing value. The key passed as
        // borderDistanceType gets the border object, and the one passed as borderType gets the
        // converted v1.
        textboxShapes.eekw(margin, UnitConverter4.dosj(v));
        if (HasBorder(border, v, outBorder))
            textboxShapes.eekw(borderDistanceType, BorderSpec.ToBorder(border, v, true));

        textboxShapes.eekw(borderType, UnitConverter4.dosj(v1));
    }

    private static bool HasBorder(BorderSpec border, double v, bool outBorder)
    {
        // A styled border, a true outBorder, or MathUtil.adyp(v) returning false is each enough.
        // With a null border and outBorder false, the result rests on adyp alone.
        if (border != null && border.GetStyle() != LineStyle.None)
            return true;
        if (outBorder)
            return true;
        if (!MathUtil.adyp(v))
            return true;
        return false;
    }
}
