/*
 * Translates formatting enums to and from display names. Underlines and textures use two
 * NameCodeTable lookups filled once in the static constructor. Emphasis marks use fixed strings in
 * matching switch and if chains, and FormatFlagOrValue renders a LayoutState6 as one of two
 * attribute strings. ParseUnderline can also narrow which underlines it accepts when shape borders
 * are unsupported.
 */
using ZenbeMex;

internal static class FormattingNameMap
{
    private static readonly NameCodeTable underlineNames;
    private static readonly NameCodeTable textureNames;

    static FormattingNameMap()
    {
        underlineNames = new NameCodeTable();
        textureNames = new NameCodeTable();

        // "None" is mapped to code 0 directly rather than through an Underline member.
        underlineNames.Add("None", 0);
        underlineNames.Add("Single", (int)Underline.Single);
        underlineNames.Add("Words", (int)Underline.Words);
        underlineNames.Add("Dotted", (int)Underline.Dotted);
        underlineNames.Add("Dash", (int)Underline.Dash);
        underlineNames.Add("Dot-Dash", (int)Underline.DotDash);
        underlineNames.Add("Dot-Dot-Dash", (int)Underline.DotDotDash);
        underlineNames.Add("Double", (int)Underline.Double);
        underlineNames.Add("Wavy (Heavy)", (int)Underline.WavyHeavy);
        underlineNames.Add("Dash (Long)", (int)Underline.DashLong);
        underlineNames.Add("Single (Heavy)", (int)Underline.Heavy);
        underlineNames.Add("Dotted (Heavy)", (int)Underline.DottedHeavy);
        underlineNames.Add("Dash (Heavy)", (int)Underline.DashHeavy);
        underlineNames.Add("Dot-Dash (Heavy)", (int)Underline.DotDashHeavy);
        underlineNames.Add("Dot-Dot-Dash (Heavy)", (int)Underline.DotDotDashHeavy);
        underlineNames.Add("Long Dash (Heavy)", (int)Underline.DashLongHeavy);
        underlineNames.Add("Wavy (Double)", (int)Underline.WavyDouble);
        underlineNames.Add("Wavy", (int)Underline.Wavy);

        // Texture names come from the string table and map to codes 14 through 25. FormatTexture
        // casts a TextureIndex to int, so it finds a name only when the enum value equals one of
        // these codes.
        textureNames.Add(StringTable2.Lookup(-2076652087), 20);
        textureNames.Add(StringTable2.Lookup(-2076652040), 21);
        textureNames.Add(StringTable2.Lookup(-2076652056), 22);
        textureNames.Add(StringTable2.Lookup(-2076652513), 23);
        textureNames.Add(StringTable2.Lookup(-2076652530), 24);
        textureNames.Add(StringTable2.Lookup(-2076652483), 25);
        textureNames.Add(StringTable2.Lookup(-2076652509), 14);
        textureNames.Add(StringTable2.Lookup(-2076652464), 15);
        textureNames.Add(StringTable2.Lookup(-2076652474), 16);
        textureNames.Add(StringTable2.Lookup(-2076652437), 17);
        textureNames.Add(StringTable2.Lookup(-2076652392), 18);
        textureNames.Add(StringTable2.Lookup(-2076652403), 19);
    }

    /// <summary>
    /// Looks up the code for s. The method treats int.MinValue as "no match" and passes it through
    /// unchanged.
    /// </summary>
    internal static int ParseUnderline(string s, object shadingPatternAsDocumentProperty, bool isShapeBordersSupported)
    {
        int value = underlineNames.GetCode(s);

        // When shape borders are unsupported, a known name survives only if it is Single or equals
        // the underline in shadingPatternAsDocumentProperty, and then it reports 0; any other
        // known name becomes int.MinValue. For example, "Double" with a null property gives
        // int.MinValue, and "Single" gives 0. A non-null property must be a boxed Underline for
        // the unboxing cast to succeed.
        if (isShapeBordersSupported == false)
        {
            if (value != int.MinValue)
            {
                Underline underline = (Underline)value;
                if (underline == Underline.Single || (shadingPatternAsDocumentProperty != null && (Underline)shadingPatternAsDocumentProperty == underline))
                    value = 0;
                else
                    value = int.MinValue;
            }
        }

        return value;
    }

    internal static string FormatUnderline(Underline sp)
    {
        return underlineNames.GetName((int)sp);
    }

    internal static int ParseTexture(string value)
    {
        return textureNames.GetCode(value);
    }

    internal static string FormatTexture(TextureIndex value)
    {
        return textureNames.GetName((int)value);
    }

    /// <summary>
    /// Marks outside these four, including None, format as an empty string.
    /// </summary>
    internal static string FormatEmphasisMark(EmphasisMark e)
    {
        switch (e)
        {
            case EmphasisMark.OverWhiteCircle:
                return "Circle above Text (open)";
            case EmphasisMark.OverComma:
                return "Comma above Text";
            case EmphasisMark.OverSolidCircle:
                return "Circle above Text (solid)";
            case EmphasisMark.UnderSolidCircle:
                return "Circle below Text (solid)";
            default:
                return string.Empty;
        }
    }

    internal static string FormatFlagOrValue(LayoutState6 e)
    {
        if (e.IsFlag())
        {
            // A flag state renders its boolean as 1 or 0; otherwise the value is cast to int and
            // written in the second form.
            return $"Lock aspect ratio=\"{(e.GetFlag() ? 1 : 0)}\"";
        }

        return $"Handle position=\"{(int)e.GetValue()}\"";
    }

    /// <summary>
    /// Compares exactly, case-sensitively, against the strings FormatEmphasisMark produces, so
    /// those round-trip. Anything else, including the empty string, parses to None.
    /// </summary>
    internal static EmphasisMark ParseEmphasisMark(string value)
    {
        if (value == "Circle above Text (open)")
        {
            return EmphasisMark.OverWhiteCircle;
        }
        else if (value == "Comma above Text")
        {
            return EmphasisMark.OverComma;
        }
        else if (value == "Circle above Text (solid)")
        {
            return EmphasisMark.OverSolidCircle;
        }
        else if (value == "Circle below Text (solid)")
        {
            return EmphasisMark.UnderSolidCircle;
        }

        return EmphasisMark.None;
    }
}
