/*
 * Converts style property values, read from PropertyBag2 by StringTable keys, into the library's
 * enums and numbers, maps text direction and baseline values both ways, and writes section and
 * page settings into a PropertyBag7. The width helpers form a chain: GetDefaultWidth calls
 * GetWidthOrMin, which calls GetLineWidth, which tries ReadLineSize and then ScaleWidth. In that
 * chain double.MinValue marks a width that could not be resolved and is tested with MathUtil.adyr
 * before a fallback is chosen. HasVisibleBorder decides per style id whether a table style counts
 * as bordered, using HasBorderOrShading for non-first rows.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Provides methods to convert from <c>ZenbeMex</c> values to OOXML values and vice versa.
/// </summary>
internal static class BorderHelper2
{
    /// <summary>
    /// Compiled and culture-invariant; MatchTokens is its only user.
    /// </summary>
    private static readonly Regex TokenPattern = new Regex(StringTable.cgza(1247609027),
        RegexOptions.CultureInvariant | RegexOptions.Compiled);

    internal static BorderKindEnum ReadBorderKind(PropertyBag2 style)
    {
        // Returned unchanged when style is null, when the property is absent, or when the value
        // matches neither symbol.
        BorderKindEnum kind = BorderKindEnum._1nht;
        if (style != null)
        {
            PropertyValue prop = style[StringTable.cgza(1247103195)];
            if (prop != null)
            {
                // TextSymbol007 is tested first, so it wins if both symbols would match.
                if (prop.bmlt().cssb(Value2.TextSymbol007)) kind = BorderKindEnum._1brc;
                else if (prop.bmlt().cssb(Value2.TextSymbol008)) kind = BorderKindEnum._1brd;
            }
        }

        return kind;
    }
    
    internal static MergeResult CreateBorderSet(BorderKindEnum align)
    {
        // Only _1brd selects TextSymbol045. Every other kind, _1nht included, gets TextSymbol044.
        var pw = align == BorderKindEnum._1brd
            ? new DecorationSet(Value2.TextSymbol045)
            : new DecorationSet(Value2.TextSymbol044);
        return new MergeResult(pw);
    }

    internal static ChangeKind ReadFlag(PropertyBag2 style, bool tableStyle)
    {
        // Table styles always yield pwpe without reading the bag. Otherwise _1ups is returned only
        // when the property is present and matches TextSymbol042.
        ChangeKind kind = ChangeKind.pwpe;
        if (!tableStyle && style != null)
        {
            PropertyValue prop = style[StringTable.cgza(1247207640)];
            if (prop != null && prop.bmlt().cssb(Value2.TextSymbol042))
                kind = ChangeKind._1ups;
        }

        return kind;
    }

    internal static MatchContext MapAlignment(AlignInput val)
    {
        switch (val)
        {
            case AlignInput._1ysc:
                return MatchContext.pzjd;
            case AlignInput._1ysb:
                return MatchContext.pzje;
            case AlignInput._1ysa:
                return MatchContext.pzjf;
            // Any unlisted input maps to pzjd, the same result as _1ysc.
            default:
                return MatchContext.pzjd;
        }
    }

    internal static double GetLineWidth(Value2 prop)
    {
        // Absolute sizes are tried first. Relative units leave MinValue, which then falls back to
        // ScaleWidth with no style bag and a base of 12. For example, a dlvt value of 2 gives 12 ×
        // 2 = 24, and a dlvu value of 2 gives 12 × 2 × 0.5 = 12.
        double ind = ReadLineSize(prop);
        if (MathUtil.adyr(ind))
            ind = ScaleWidth(prop, null, 12.0);

        return ind;
    }

    /// <summary>
    /// Extract length value from property.
    /// </summary>
    internal static double GetWidthOrMin(MergeResult prop)
    {
        // Only a property holding exactly one value is measured; every other count yields
        // MinValue.
        if (1 != prop.cssb())
            return double.MinValue;

        return GetLineWidth(prop.cssi());
    }

    internal static double ScaleWidth(Value2 prop, PropertyBag2 styleProps, double relativeTo)
    {
        // Stays MinValue for non-length values and for units other than the three relative ones.
        double ind = double.MinValue;

        if (ValueKind4.dkyi == prop.GetKind())
        {
            CssLength val = (CssLength)prop;
            switch (val.bavs())
            {
                case LengthUnit.dlvt:
                    ind = relativeTo * val.GetNumber();
                    break;
                case LengthUnit.dlvu:
                    ind = relativeTo * val.GetNumber() * 0.5;
                    break;
                case LengthUnit.dlvv:
                    // Unlike the other two units, dlvv scales the width read from styleProps and
                    // ignores relativeTo.
                    ind = ReadWidth(styleProps) * val.GetNumber();
                    break;
            }
        }

        return ind;
    }

    /// <summary>
    /// Convert border width to points.
    /// </summary>
    internal static double GetDefaultWidth(MergeResult prop)
    {
        double borderWidth;
        // The three keyword symbols map to fixed widths of 1.5, 3 and 4.5. Any other value is
        // measured, and an unresolved measurement becomes 0.
        if (prop.cssb(Value2.TextSymbol118))
            borderWidth = 1.5;
        else if (prop.cssb(Value2.TextSymbol117))
            borderWidth = 3;
        else if (prop.cssb(Value2.TextSymbol119))
            borderWidth = 4.5;
        else
        {
            double width = GetWidthOrMin(prop);
            borderWidth = MathUtil.adyr(width) ? 0 : width;
        }

        return borderWidth;
    }

    /// <summary>
    /// Convert OOXML border to LineStyle property.
    /// </summary>
    internal static ZenbeMex.LineStyle ToLineStyle(Value2 prop)
    {
        // Values that are not EncodableObject give None. Otherwise the text is lowercased with the
        // invariant culture before parsing, so letter case does not affect the result.
        EncodableObject val = prop as EncodableObject;
        if (val == null)
            return ZenbeMex.LineStyle.None;

        return LineStyleParser.dufx(val.bvzj().ToLowerInvariant());
    }

    /// <summary>
    /// Extract line size from property.
    /// </summary>
    private static double ReadLineSize(Value2 prop)
    {
        double val = double.MinValue;
        // Plain numbers (dddd) are rounded. Lengths (dkyi) are converted to _1nez unless they use
        // one of the three relative units, which stay MinValue for ScaleWidth to handle. Every
        // other kind also stays MinValue.
        switch (prop.GetKind())
        {
            case ValueKind4.dddd:
            {
                val = ((RealNumberToken)prop).RoundedValue();
                break;
            }

            case ValueKind4.dkyi:
            {
                CssLength length = (CssLength)prop;
                switch (length.bavs())
                {
                    case LengthUnit.dlvt:
                    case LengthUnit.dlvu:
                    case LengthUnit.dlvv:
                        break;
                    default:
                        val = length.bavp(LengthUnit._1nez);
                        break;
                }

                break;
            }
        }

        return val;
    }

    internal static double ReadWidth(PropertyBag2 style)
    {
        double fontSize = double.MinValue;
        if (style != null)
        {
            // A property that is missing, holds more than one value, or cannot be resolved leaves
            // MinValue, which the fallback below replaces with 12.
            PropertyValue prop = style[StringTable.cgza(1247103544)];
            if (prop != null && 1 == prop.bmlt().cssb())
                fontSize = ReadLineSize(prop.bmlt().cssi());
        }

        if (MathUtil.adyr(fontSize))
            fontSize = 12;

        return fontSize;
    }

    internal static FontFlagValue ReadFieldState(PropertyBag2 style, string name)
    {
        // style is indexed directly, so it must not be null. An absent property gives afqm;
        // otherwise the result is true when either TextSymbol020 or TextSymbol021 matches.
        PropertyValue prop = style[name];
        if (prop == null)
            return FontFlagValue.afqm;

        return TriStateConverter.FromBool(prop.bmlt().cssb(Value2.TextSymbol020) ||
                                  prop.bmlt().cssb(Value2.TextSymbol021));
    }

    /// <summary>
    /// Returns true if property is defined and bold.
    /// </summary>
    internal static FontFlagValue ReadBoolState(PropertyBag2 style, string name)
    {
        PropertyValue prop = style[name];
        // Missing or multi-valued properties give afqm, as does any value kind other than the two
        // handled below.
        if (prop == null || 1 != prop.bmlt().cssb())
            return FontFlagValue.afqm;

        Value2 prop1 = prop.bmlt().cssi();
        bool isBold;
        switch (prop1.GetKind())
        {
            case ValueKind4.djsb:
                // A keyword (djsb) counts as bold when it matches TextSymbol022 or TextSymbol023.
                isBold = prop1.MatchesValue(Value2.TextSymbol022) || prop1.MatchesValue(Value2.TextSymbol023);
                break;
            case ValueKind4.dddd:
                // A numeric weight counts as bold from 600 upward: 600 gives true and 500 gives
                // false.
                isBold = prop1.GetNumber() >= 600d;
                break;
            default:
                return FontFlagValue.afqm;
        }

        return TriStateConverter.FromBool(isBold);
    }

    internal static string[] MatchTokens(string value)
    {
        // Returns every match in order of appearance, and an empty array when nothing matches.
        // Regex.Matches throws ArgumentNullException for a null value.
        MatchCollection matches = TokenPattern.Matches(value);
        string[] styles = new string[matches.Count];
        for (int i = 0; i < matches.Count; i++)
            styles[i] = matches[i].Value;

        return styles;
    }


    internal static LengthValue2 GetParagraphOrientation(ZenbeMex.Paragraph para)
    {
        // A paragraph with no parent section is treated as qsls.
        if (para.ParentSection == null)
            return LengthValue2.qsls;

        return ToOrientationKind(para.ParentSection.PageSetup.fhkp());
    }

    internal static LengthValue2 ToOrientationKind(ShadingOptions orientation)
    {
        // Four horizontal-type options map to qsls and the two vertical ones to qslt; anything
        // else also gives qsls. This method never returns qshm.
        switch (orientation)
        {
            case ShadingOptions.Horizontal:
            case ShadingOptions.LrBt:
            case ShadingOptions.RlTb:
            case ShadingOptions.HorizontalRotatedFarEast:
                return LengthValue2.qsls;
            case ShadingOptions.Vertical:
            case ShadingOptions.VNonV:
                return LengthValue2.qslt;
        }
        return LengthValue2.qsls;
    }

    internal static ShadingOptions ToTextDirection(LengthValue2 textDirection)
    {
        // qslt and qshm both become Vertical, so a round trip loses detail. For example, LrBt maps
        // to qsls and comes back as Horizontal.
        switch (textDirection)
        {
            case LengthValue2.qsls: return ShadingOptions.Horizontal;
            case LengthValue2.qslt:
            case LengthValue2.qshm:
                return ShadingOptions.Vertical;
        }
        return ShadingOptions.Horizontal;
    }

    internal static string ToOrientationName(LengthValue2 textDirection)
    {
        // Uses the same three strings that ParseOrientation tests, so the two methods reverse each
        // other for qsls, qslt and qshm.
        switch (textDirection)
        {
            case LengthValue2.qsls: return StringTable.cgza(1247609015);
            case LengthValue2.qslt: return StringTable.cgza(1247608987);
            case LengthValue2.qshm: return StringTable.cgza(1247608969);
            default: return StringTable.cgza(1247609015);
        }
    }

    /// <summary>
    /// String to text direction.
    /// </summary>
    internal static LengthValue2 ParseOrientation(string value)
    {
        // The == operator compares strings ordinally and case-sensitively. Any unmatched string,
        // null included, gives qsls.
        if (value == StringTable.cgza(1247609015)) return LengthValue2.qsls;
        if (value == StringTable.cgza(1247608987)) return LengthValue2.qslt;
        if (value == StringTable.cgza(1247608969)) return LengthValue2.qshm;
        return LengthValue2.qsls;
    }

    /// <summary>
    /// Text direction to string.
    /// </summary>
    internal static string ToOrientationAttr(LengthValue2 textDirection)
    {
        // Uses a different string set from ToOrientationName. Unknown values fall back to the qsls
        // string.
        switch (textDirection)
        {
            case LengthValue2.qsls: return StringTable.cgza(1247608959);
            case LengthValue2.qslt: return StringTable.cgza(1247608939);
            case LengthValue2.qshm: return StringTable.cgza(1247608935);
            default: return StringTable.cgza(1247608959);
        }
    }

    internal static string ToVerticalName(ZenbeMex.TextOrientation textOrientation)
    {
        // The vertical case returns the same string that ToOrientationAttr writes for qslt. That
        // string is what ParseTextOrientation recognises, so Downward and Upward come back as
        // VerticalFarEast.
        switch (textOrientation)
        {
            case ZenbeMex.TextOrientation.Downward:
            case ZenbeMex.TextOrientation.Upward:
            case ZenbeMex.TextOrientation.VerticalFarEast:
                return StringTable.cgza(1247608939);
            default:
                return StringTable.cgza(1247608959);
        }
    }

    internal static ZenbeMex.TextOrientation ParseTextOrientation(string textDirection)
    {
        // Any text that fails the StringHelper.dwlh test against that string is read as
        // Horizontal.
        if (StringHelper.dwlh(textDirection, StringTable.cgza(1247608939)))
            return ZenbeMex.TextOrientation.VerticalFarEast;
        return ZenbeMex.TextOrientation.Horizontal;
    }

    /// <summary>
    /// Convert value from ZenbeMex.SectionStart to OOXML start type.
    /// </summary>
    internal static void WriteSectionStart(ZenbeMex.SectionStart sectionStart, PropertyBag7 properties)
    {
        // Each case writes one pair. NewColumn uses a different key from the other cases, and
        // NewPage shares its value with any unlisted start.
        switch (sectionStart)
        {
            case ZenbeMex.SectionStart.Continuous:
                properties.fbpi(StringTable.cgza(1247612251), StringTable.cgza(1247159308));
                break;
            case ZenbeMex.SectionStart.NewColumn:
                properties.fbpi(StringTable.cgza(1247608915), StringTable.cgza(1247103347));
                break;
            case ZenbeMex.SectionStart.EvenPage:
                properties.fbpi(StringTable.cgza(1247612251), StringTable.cgza(1247104941));
                break;
            case ZenbeMex.SectionStart.OddPage:
                properties.fbpi(StringTable.cgza(1247612251), StringTable.cgza(1247259727));
                break;
            case ZenbeMex.SectionStart.NewPage:
            default:
                properties.fbpi(StringTable.cgza(1247612251), StringTable.cgza(1247103347));
                break;
        }

        // These two fixed pairs are written whatever the section start is.
        properties.fbpi(StringTable.cgza(1247608893), StringTable.cgza(1247608864));
        properties.fbpi(StringTable.cgza(1247252494), StringTable.cgza(1247183712));
    }

    /// <summary>
    /// PageSetup to formatting attributes.
    /// </summary>
    internal static void WritePageSetup(ZenbeMex.PageSetup pageSetup, PropertyBag7 properties)
    {
        // Page size is written with unit _1nez. The margins follow in the order top, right,
        // bottom, left.
        properties.fbpi(pageSetup.PageWidth, pageSetup.PageHeight, LengthUnit._1nez);
        properties.fbpi(pageSetup.TopMargin, pageSetup.RightMargin, pageSetup.BottomMargin, pageSetup.LeftMargin);
    }

    /// <summary>
    /// String to BaselineAlignment.
    /// </summary>
    internal static ZenbeMex.BaselineAlignment ParseBaseline(string value)
    {
        // Lowercasing first makes the match ignore case. A null value throws here, and unmatched
        // text gives Baseline.
        string lowered = value.ToLowerInvariant();
        if (lowered == StringTable.cgza(1247608852)) return ZenbeMex.BaselineAlignment.Center;
        if (lowered == StringTable.cgza(1247104922)) return ZenbeMex.BaselineAlignment.Top;
        if (lowered == StringTable.cgza(1247259707)) return ZenbeMex.BaselineAlignment.Bottom;
        return ZenbeMex.BaselineAlignment.Baseline;
    }

    internal static Value2 ToBaselineKind(ZenbeMex.BaselineAlignment value)
    {
        // Reverse of ParseBaseline; Baseline and any other value map to TextSymbol032.
        switch (value)
        {
            case ZenbeMex.BaselineAlignment.Center: return Value2.TextSymbol029;
            case ZenbeMex.BaselineAlignment.Top: return Value2.TextSymbol027;
            case ZenbeMex.BaselineAlignment.Bottom: return Value2.TextSymbol028;
            default: return Value2.TextSymbol032;
        }
    }

    internal static bool HasVisibleBorder(string styleId, PropertyBag2 styleProps, bool topLevelTable, bool firstRow)
    {
        // For this style id the first row always counts as bordered. Other rows count only if
        // HasBorderOrShading finds a border, shading or dimension.
        if (styleId == StringTable.cgza(1247037775))
        {
            if (!firstRow)
                return HasBorderOrShading(styleProps);
            return true;
        }

        if (styleId == StringTable.cgza(1247609090))
            return true;

        // For this style id nested tables always count. A top-level table does not count when a
        // particular property is set; otherwise it counts unless its lowercased font name fails
        // dwlf or equals one of the nine listed names.
        if (styleId == StringTable.cgza(1247037694))
        {
            if (!topLevelTable)
                return true;
            if (styleProps[StringTable.cgza(1247259847)] != null)
                return false;
            
            var fontName = styleProps.byxv(StringTable.cgza(1247608839)).ToLowerInvariant();
            if (!StringHelper.dwlf(fontName))
                return true;
            if (fontName != StringTable.cgza(1247610869) && fontName !=
                StringTable.cgza(1247610847)
                && fontName != StringTable.cgza(1247610822) && fontName != StringTable.cgza(1247610776) && fontName != StringTable.cgza(1247610749) &&
                fontName
                != StringTable.cgza(1247610725) && fontName != StringTable.cgza(1247610680) && fontName != StringTable.cgza(1246944153) && fontName != StringTable.cgza(1246944174))
                return true;

            return false;
        }

        // Any unlisted style id is treated as having no visible border.
        return false;
    }

    private static bool HasBorderOrShading(PropertyBag2 style)
    {
        // A side counts only when it exists, its line style is not None and its width is above
        // zero.
        ZenbeMex.BorderType[] borders = new ZenbeMex.BorderType[]
        {
            ZenbeMex.BorderType.Top, ZenbeMex.BorderType.Right, ZenbeMex.BorderType.Bottom, ZenbeMex.BorderType.Left
        };
        foreach (var border in borders)
        {
            var prop = BorderInfo.bsfm(style, border, false);
            if (prop != null && ZenbeMex.LineStyle.None != prop.bsfp() && 0.0F < prop.bsfs())
                return true;
        }

        string[] colours = new string[]
            {StringTable.cgza(1247618061), StringTable.cgza(1247615968), StringTable.cgza(1247615929), StringTable.cgza(1247615912)};
        foreach (var colour in colours)
        {
            // For each of the four keys, a match comes either from the string value equalling the
            // listed text or from either numeric read being a valid number.
            if (StringTable.cgza(1247159308).Equals(style.byxv(colour)))
                return true;
            if (IsValidNumber(style.byxt(colour)) || IsValidNumber(style.byxy(colour)))
                return true;
        }

        string[] dimensionProps = new string[]
            {StringTable.cgza(1247618751), StringTable.cgza(1247617055), StringTable.cgza(1247617221), StringTable.cgza(1247618927)};
        foreach (var prop in dimensionProps)
        {
            // Any one of the four dimension properties being present is enough.
            if (null != style.byyb(prop))
                return true;
        }

        return false;
    }

    private static bool IsValidNumber(double value)
    {
        // A value is valid only when it fails both MathUtil tests.
        return !MathUtil.adyr(value) && !MathUtil.adyp(value);
    }
}
