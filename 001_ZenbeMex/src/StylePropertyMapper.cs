/*
 * Translates run formatting between a TextFormat and a FontProperties cache keyed by integer tags.
 * ExtractProperties reads each tag in CachedTags through ReadPropertyValue and stores the non-null
 * results. ApplyProperties replays a cache into a new TextFormat through WritePropertyValue, in
 * the same array order. HasProperty and WriteDefaultValue map tags to ChartSlot entries to test
 * for or remove explicit settings. Several tags share one underlying setting (190 and 350, 60 and
 * 250, 70 and 260, and 340, 380 and 390), and the theme argument resolves colors and font names.
 */
using System;


internal sealed class StylePropertyMapper
{
    // Fields
    static readonly int[] CachedTags = new int[]
    {
		190,
		220,
		150,
		230,
		270,
		235,
		240,
		60,
		70,
		140,
		300,
		80,
		120,
		110,
		210,
		160,
		830,
		20,
		825,
		810,
		815,
		820,
		340,
		390,
		380,
		730
	};

    // Methods
    public StylePropertyMapper()
    {
    }

    /// <summary>
    /// Reads with rawValues false, so the 830 fill is normalized and each language tag gets a value
    /// only for the language it matches. A tag with no case in ReadPropertyValue, such as 730,
    /// reads null and is not stored.
    /// </summary>
    internal static FontProperties ExtractProperties(TextFormat format, ZenbeMex.Themes.Theme theme)
    {
        FontProperties properties = new FontProperties();
        int[] tags = StylePropertyMapper.CachedTags;

        // Iterate over all cachable tags
        foreach (int tag in tags)
        {
            // Obtain value for cachable tag
            object value = StylePropertyMapper.ReadPropertyValue(format, tag, theme, false);

            // Check whether tag is set (value is not null)
            if (value == null)
                continue;

            // Cache property value
            properties.SetValue(tag, value);
        }

        return properties;
    }

    /// <summary>
    /// Order follows CachedTags, which matters when tags touch the same setting. Tag 300 is written
    /// before 80, so a cache with both true ends with a single strike. Tag 730, written last,
    /// overrides the bold and italic set by 60 and 70.
    /// </summary>
    internal static TextFormat ApplyProperties(FontProperties properties, ZenbeMex.Themes.Theme theme)
    {
        TextFormat format = new TextFormat();
        int[] tags = StylePropertyMapper.CachedTags;

        // Iterate over all cachable tags
        foreach (int tag in tags)
        {
            // Obtain cached value
            object value = properties[tag];

            // Check whether tag is set in cache (value is not null)
            if (value == null)
                continue;

            // Revert property value from cache
            StylePropertyMapper.WritePropertyValue(format, tag, value, theme);
        }

        return format;
    }

    /// <summary>
    /// Tells whether the format carries an explicit setting in the tag's slot. The effect tags 810,
    /// 815 and 820 instead look for the matching entry in the format's effect style. Unmapped tags
    /// give false.
    /// </summary>
    internal static bool HasProperty(TextFormat format, int tag)
    {
        switch (tag)
        {
            // Tags that share a setting test the same slot, so 190 and 350 always give the same
            // answer.
            case 350:
            case 190:
                return format.HasProperty(ChartSlot.FontSize);

            case 220:
                return format.HasProperty(ChartSlot.FontSizeComplex);

            case 150:
                return format.HasProperty(ChartSlot.Spacing);

            case 230:
                return format.HasProperty(ChartSlot.AsciiFont);

            case 270:
                return format.HasProperty(ChartSlot.ComplexFont);

            case 235:
                return format.HasProperty(ChartSlot.EastAsiaFont);

            case 240:
                return format.HasProperty(ChartSlot.HighAnsiFont);

            case 250:
            case 60:
                return format.HasProperty(ChartSlot.Bold);

            case 260:
            case 70:
                return format.HasProperty(ChartSlot.Italic);

            case 140:
                return format.HasProperty(ChartSlot.Underline);

            case 300:
            case 80:
                return format.HasProperty(ChartSlot.Strikethrough);

            case 120:
            case 110:
                return format.HasProperty(ChartSlot.Caps);

            case 210:
                return format.HasProperty(ChartSlot.Position);

            case 160:
                return format.HasProperty(ChartSlot.HighlightColor);

            case 830:
                return format.HasProperty(ChartSlot.HighlightColor);

            case 20:
                return format.HasProperty(ChartSlot.FontColor);

            case 825:
                return format.HasProperty(ChartSlot.TextOutline);

            case 810:
                return format.Style() != null && format.Style()[NodeKind7.Glow] != null;

            case 815:
                return format.Style() != null && format.Style()[NodeKind7.Shadow] != null;

            case 820:
                return format.Style() != null && format.Style()[NodeKind7.Reflection] != null;

            case 380:
            case 390:
            case 340:
                return format.HasProperty(ChartSlot.Lcid);

            default:
                return false;
        }
    }

    /// <summary>
    /// Accepts exactly the tags that HasProperty maps to a setting.
    /// </summary>
    internal static bool IsSupportedProperty(int tag)
    {
        switch (tag)
        {
            case 20:
            case 60:
            case 70:
            case 80:
            case 110:
            case 120:
            case 140:
            case 150:
            case 160:
            case 190:
            case 210:
            case 220:
            case 230:
            case 235:
            case 240:
            case 250:
            case 260:
            case 270:
            case 300:
            case 340:
            case 350:
            case 380:
            case 390:
            case 810:
            case 815:
            case 820:
            case 825:
            case 830:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Returns a boxed value per tag, or null when nothing applies. rawValues changes only two
    /// cases: tag 830 skips normalization, and the language tags return their value under all three
    /// tags.
    /// </summary>
    internal static object ReadPropertyValue(TextFormat format, int tag, ZenbeMex.Themes.Theme theme, bool rawValues)
    {
        switch (tag)
        {
            case 190:
            case 350:
                // Converts to whole half-points, truncating: 11.75 pt gives 23.
                return ((int)(format.Shadow().ToPoints() * 2d));
            case 220:
                return ((int)(format.Border().ToPoints() * 2d));
            case 150:
                // Spacing is read in points and returned in twips.
                return (UnitConverter.PointsToTwips(format.Outline().ToPoints()));
            case 230:
                return (GetFontInfo(format.AsciiFormat(), FontSlot2.Latin, theme));
            case 270:
                return (GetFontInfo(format.ComplexScriptFormat(), FontSlot2.ComplexScript, theme));
            case 235:
                return (GetFontInfo(format.EastAsiaFormat(), FontSlot2.EastAsian, theme));
            case 240:
                // High-ANSI falls back to the ASCII font when none is set, and resolves with the
                // Latin slot.
                return (GetFontInfo((format.HighAnsiFormat() != null ? format.HighAnsiFormat() : format.AsciiFormat()), FontSlot2.Latin, theme));
            case 60:
            case 250:
                return BoolValueWrapper.From(format.IsBold());
            case 70:
            case 260:
                return BoolValueWrapper.From(format.IsItalic());
            case 140:
                return format.UnderlineStyle();
            case 300:
                // Each strike tag is true only for its own kind; with no strike, both 300 and 80
                // read false.
                return BoolValueWrapper.From(format.StrikeStyle() == StrikeKind.Double);
            case 80:
                return BoolValueWrapper.From(format.StrikeStyle() == StrikeKind.Single);
            case 120:
                // Tags 120 and 110 test format.Color() against CellMergeKind.After and Before in
                // the same exclusive way.
                return BoolValueWrapper.From(format.Color() == CellMergeKind.After);
            case 110:
                return BoolValueWrapper.From(format.Color() == CellMergeKind.Before);
            case 210:
                return (GetVerticalPosition(format));
            case 160:
                return (GetHighlight(format, theme));
            case 830:
                if (format.Frame() == null)
                    return null;
                // Without rawValues, the frame goes through ScaleInfo.Normalize before it is
                // returned.
                if (!rawValues)
                    return ScaleInfo.Normalize(format.Frame());
                return format.Frame();
            case 20:
                // Null when no color is set; otherwise the color is resolved against the supplied
                // theme.
                if (format.Theme() == null)
                    return null;
                return format.Theme().Resolve(theme, null);
            case 825:
                return GetOutline(format);
            case 810:
                return GetGlow(format);
            case 815:
                return GetShadow(format);
            case 820:
                return GetReflection(format);
            case 340:
            case 380:
            case 390:
                // Non-raw reads return the value only under the tag GetLanguageTag picks for it.
                // For a complex-script language only 340 gets a value, while 380 and 390 read
                // null.
                if (rawValues || GetLanguageTag(format.SpacingBefore()) == tag)
                    return (int)format.SpacingBefore();
                return null;
            default:
                return null;
        }
    }

    /// <summary>
    /// Treats FontSize as a signed offset: a value equal to 0 gives Baseline, below 0 gives
    /// Subscript, and above 0 gives Superscript. The write side stores 0.3 and -0.25, which read
    /// back as the same emphasis.
    /// </summary>
    private static object GetVerticalPosition(TextFormat format)
    {
        if (MathUtil.AreEqual(format.FontSize(), 0.0))
            return FontEmphasis.Baseline;

        return (format.FontSize() < 0.0)
            ? FontEmphasis.Subscript
            : FontEmphasis.Superscript;
    }

    /// <summary>
    /// Only a solid fill yields a highlight. A resolved color with alpha 0 and no theme reference
    /// is rebuilt as ColorValue2(255, color) before it is returned.
    /// </summary>
    private static object GetHighlight(TextFormat format, ZenbeMex.Themes.Theme theme)
    {
        if (format.Frame() == null || format.Frame().GetFillType() != FillKind.Solid)
            return null;

        var solidFill = (ShadingNode)format.Frame();
        var solidFillColor = solidFill.Holder().Resolve(theme, null);
        if (solidFillColor.GetAlpha() == 0 && solidFill.Holder().GetThemeReference() == null)
            solidFillColor = new ColorValue2(255, solidFillColor);
        return solidFillColor;
    }


    /// <summary>
    /// A zero outline width is replaced with 9525, so the returned line has a non-zero width.
    /// </summary>
    private static object GetOutline(TextFormat format)
    {
        LineFormat outline = ScaleInfo.Normalize(format.Language(), false);
        if (MathUtil.IsZero(outline.GetWidth()))
            outline.SetWidth(9525d);

        return outline;
    }

    /// <summary>
    /// Works on Clone() of the stored glow and normalizes the clone's owner, so the format's own
    /// effect entry is not reassigned. The cast requires an OptionNode.
    /// </summary>
    private static object GetGlow(TextFormat format)
    {
        if (format.Style() == null)
            return null;

        ChildShapeData effect = format.Style()[NodeKind7.Glow];
        if (effect == null)
            return null;

        OptionNode glow = (OptionNode)effect.Clone();
        glow.SetOwner(ScaleInfo.Normalize(glow.Owner()));
        return glow;
    }

    /// <summary>
    /// Same pattern as GetGlow, but normalizes the shadow color on the clone.
    /// </summary>
    private static object GetShadow(TextFormat format)
    {
        if (format.Style() == null)
            return null;

        ChildShapeData effect = format.Style()[NodeKind7.Shadow];
        if (effect == null)
            return null;

        ShadowFormat shadow = (ShadowFormat)effect.Clone();
        shadow.SetColor(ScaleInfo.Normalize(shadow.GetColor()));
        return shadow;
    }

    /// <summary>
    /// Returns a clone with no normalization.
    /// </summary>
    private static ChildShapeData GetReflection(TextFormat format)
    {
        if (format.Style() == null)
            return null;

        ChildShapeData effect = format.Style()[NodeKind7.Reflection];
        if (effect == null)
            return null;

        return effect.Clone();
    }


    /// <summary>
    /// Casts value to the type each tag needs and throws InvalidCastException on a mismatch. Tags
    /// with no case are ignored.
    /// </summary>
    internal static void WritePropertyValue(TextFormat format, int tag, object value, ZenbeMex.Themes.Theme theme)
    {
        switch (tag)
        {
            case 20:
                format.Theme(ColorConverter4.FromColor((ColorValue2)value));
                break;
            case 60:
            case 250:
                format.IsBold(((BoolValueWrapper)value).GetValue());
                break;
            case 70:
            case 260:
                format.IsItalic(((BoolValueWrapper)value).GetValue());
                break;
            case 80:
            {
                bool single = ((BoolValueWrapper)value).GetValue();
                // Changes the strike only when the requested state differs. Clearing resets to
                // None only from Single, so writing false for 80 leaves a double strike in place.
                if (single != (format.StrikeStyle() == StrikeKind.Single))
                    format.StrikeStyle(single ? StrikeKind.Single : StrikeKind.None);
                break;
            }
            case 300:
            {
                bool isDouble = ((BoolValueWrapper)value).GetValue();
                if (isDouble != (format.StrikeStyle() == StrikeKind.Double))
                    format.StrikeStyle(isDouble ? StrikeKind.Double : StrikeKind.None);
                break;
            }
            case 110:
            {
                // The caps flags follow the same rule: writing false for 110 leaves After
                // untouched.
                bool before = ((BoolValueWrapper)value).GetValue();
                if (before != (format.Color() == CellMergeKind.Before))
                    format.Color(before ? CellMergeKind.Before : CellMergeKind.None);
                break;
            }
            case 120:
            {
                bool after = ((BoolValueWrapper)value).GetValue();
                if (after != (format.Color() == CellMergeKind.After))
                    format.Color(after ? CellMergeKind.After : CellMergeKind.None);
                break;
            }
            case 140:
                format.UnderlineStyle((ZenbeMex.Underline)value);
                break;
            case 150:
                // Twips become points, scaled by 100 and truncated: 240 twips give 12 pt, stored
                // as 1200.
                format.Outline(new BorderFormat((int)(UnitConverter.TwipsToPoints((int)value) * 100d)));
                break;
            case 160:
                format.Frame(new ShadingNode((ColorConverter4)LinkNode.Wrap((ColorValue2)value)));
                break;
            case 190:
            case 350:
                // Half-points are scaled by 100 and then halved; e.g. 23 is stored as 1150.
                format.Shadow(new BorderFormat((int)value * 100 / 2));
                break;
            case 210:
                // Superscript and subscript become offsets of 0.3 and -0.25; any other emphasis,
                // including Baseline, resets the offset to 0.
                switch ((FontEmphasis)value)
                {
                    case FontEmphasis.Superscript:
                        format.FontSize(0.3);
                        break;
                    case FontEmphasis.Subscript:
                        format.FontSize(-0.25);
                        break;
                    default:
                        format.FontSize(0.0);
                        break;
                }
                break;
            case 220:
                // Same half-point scaling as tags 190 and 350.
                format.Border(new BorderFormat((int)value * 100 / 2));
                break;
            case 230:
                // Each font tag replaces its CloneableState with a new one before setting the name
                // resolved through FontInfo4.GetFontName.
                format.AsciiFormat(new CloneableState());
                format.AsciiFormat().SetText(FontInfo4.GetFontName(value, theme));
                break;
            case 235:
                format.EastAsiaFormat(new CloneableState());
                format.EastAsiaFormat().SetText(FontInfo4.GetFontName(value, theme));
                break;
            case 240:
                format.HighAnsiFormat(new CloneableState());
                format.HighAnsiFormat().SetText(FontInfo4.GetFontName(value, theme));
                break;
            case 270:
                format.ComplexScriptFormat(new CloneableState());
                format.ComplexScriptFormat().SetText(FontInfo4.GetFontName(value, theme));
                break;
            case 340:
            case 380:
            case 390:
                // All three language tags write the same setting, so the last one applied wins; in
                // CachedTags order, that is 380.
                format.SpacingBefore((LanguageId)value);
                break;
            case 730:
                // Sets bold and italic together from one style value; a value outside the four
                // listed changes nothing.
                switch ((FontStyle2)value)
                {
                    case FontStyle2.Plain:
                        format.IsBold(false);
                        format.IsItalic(false);
                        break;
                    case FontStyle2.Bold:
                        format.IsBold(true);
                        format.IsItalic(false);
                        break;
                    case FontStyle2.Italic:
                        format.IsBold(false);
                        format.IsItalic(true);
                        break;
                    case FontStyle2.BoldItalic:
                        format.IsBold(true);
                        format.IsItalic(true);
                        break;
                }
                break;
            case 830:
                // The fill is stored as given, with no normalization.
                format.Frame((FillStyle3)value);
                break;
        }
    }

    /// <summary>
    /// Removes the explicit setting in the tag's slot. Strike and caps tags remove their shared
    /// slot only while the format holds their own kind, so clearing 80 keeps a double strike. Tags
    /// with no slot here, such as 210 or 830, change nothing.
    /// </summary>
    internal static void WriteDefaultValue(TextFormat format, int tag)
    {
        ChartSlot slot;
        switch (tag)
        {
            case 350:
            case 190:
                slot = ChartSlot.FontSize;
                break;
            case 220:
                slot = ChartSlot.FontSizeComplex;
                break;
            case 150:
                slot = ChartSlot.Spacing;
                break;
            case 230:
                slot = ChartSlot.AsciiFont;
                break;
            case 270:
                slot = ChartSlot.ComplexFont;
                break;
            case 235:
                slot = ChartSlot.EastAsiaFont;
                break;
            case 240:
                slot = ChartSlot.HighAnsiFont;
                break;
            case 250:
            case 60:
                slot = ChartSlot.Bold;
                break;
            case 260:
            case 70:
                slot = ChartSlot.Italic;
                break;
            case 140:
                slot = ChartSlot.Underline;
                break;
            case 300:
                if (format.StrikeStyle() != StrikeKind.Double)
                    return;
                slot = ChartSlot.Strikethrough;
                break;
            case 80:
                if (format.StrikeStyle() != StrikeKind.Single)
                    return;
                slot = ChartSlot.Strikethrough;
                break;
            case 120:
                if (format.Color() != CellMergeKind.After)
                    return;
                slot = ChartSlot.Caps;
                break;
            case 110:
                if (format.Color() != CellMergeKind.Before)
                    return;
                slot = ChartSlot.Caps;
                break;
            case 160:
                slot = ChartSlot.HighlightColor;
                break;
            case 20:
                slot = ChartSlot.FontColor;
                break;
            case 380:
            case 390:
            case 340:
                slot = ChartSlot.Lcid;
                break;
            default:
                return;
        }
        format.RemoveProperty(slot);
    }

    /// <summary>
    /// Complex script is checked before CJK, so a language matching both maps to 340; every other
    /// language maps to 380.
    /// </summary>
    private static int GetLanguageTag(LanguageId language)
    {
        int id = ((int)(language));
        if (LanguageTests.IsComplexScript(id))
            return 340;
        if (LanguageTests.IsCjkLanguage(id))
            return 390;
        return 380;
    }

    /// <summary>
    /// A null state, or a resolved name that StringHelper.IsValid rejects, falls back to the
    /// FontInfo4 for the slot.
    /// </summary>
    private static FontInfo4 GetFontInfo(CloneableState state, FontSlot2 slot, ZenbeMex.Themes.Theme theme)
    {
        string name = (state != null ? FontNameResolver.Resolve(state.GetText(), theme) : string.Empty);

        if (!StringHelper.IsValid(name))
            return FontInfo4.Create(slot);
        return FontInfo4.Create(name);
    }
}
