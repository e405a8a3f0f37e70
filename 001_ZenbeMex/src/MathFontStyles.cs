using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Maps math style names to a slant and extent, and back again.
/// </summary>
internal static class MathFontStyles
{
    // Mapping from a style name to its style entry.
    private static readonly Dictionary<string, StyleEntry> styles;

    static MathFontStyles()
    {
        styles =
            new Dictionary<string, StyleEntry>();
        // Dictionary.Add throws on a duplicate, so each name may be registered only once, or the
        // type initializer fails.
        AddStyle(StringTable.cgza(1247208837), FontSlant.Plain, ExtentUnit.Roman);
        AddStyle(StringTable.cgza(1247208816), FontSlant.Bold, ExtentUnit.Roman);
        AddStyle(StringTable.cgza(1247208813), FontSlant.Italic, ExtentUnit.Roman);
        AddStyle(StringTable.cgza(1247790838), FontSlant.BoldItalic, ExtentUnit.Roman);
        AddStyle(StringTable.cgza(1246928286), FontSlant.Italic, ExtentUnit.Script);
        AddStyle(StringTable.cgza(1247790820), FontSlant.Bold, ExtentUnit.Script);
        AddStyle(StringTable.cgza(1246925123), FontSlant.Italic, ExtentUnit.Fraktur);
        AddStyle(StringTable.cgza(1247790794), FontSlant.Bold, ExtentUnit.Fraktur);
        AddStyle(StringTable.cgza(1246925101), FontSlant.Plain, ExtentUnit.SansSerif);
        AddStyle(StringTable.cgza(1247790783), FontSlant.Bold, ExtentUnit.SansSerif);
        AddStyle(StringTable.cgza(1247790753), FontSlant.Italic, ExtentUnit.SansSerif);
        AddStyle(StringTable.cgza(1247790729), FontSlant.BoldItalic, ExtentUnit.SansSerif);
        AddStyle(StringTable.cgza(1246925151), FontSlant.Italic, ExtentUnit.DoubleStruck);
        AddStyle(StringTable.cgza(1246925117), FontSlant.Italic, ExtentUnit.Monospace);
    }

    /// <summary>
    /// Reads a numeric constant inside of a string.
    /// Returns the given default value if no constant is found.
    /// </summary>
    internal static double ParseNumber(string text, double refWidth)
    {
        // The pattern is built on every call, and its first capture group must hold the number.
        Regex cmRegEx = new Regex(StringTable.cgza(1247790708));

        // text must not be null.
        Match match = cmRegEx.Match(text.Trim());

        // Return the default value if the expression didn't match.
        if (!match.Success || match.Groups.Count < 2)
            return refWidth;

        // Convert the first group to a number.
        double cmCount = FormatHelper.ParseDoubleFlexible(match.Groups[1].Value);

        // Return the default value if no number was found.
        if (double.IsNaN(cmCount))
            return refWidth;

        return cmCount;
    }

    /// <summary>
    /// Checks whether the text names one of the plain or italic roman styles.
    /// </summary>
    internal static bool IsRomanVariant(string text, bool isItal, bool isAlgnr)
    {
        // When not italic, either the plain or the italic roman name matches. When italic, exactly
        // one name matches, chosen by isAlgnr.
        if (!isItal)
            return text == StringTable.cgza(1247208837) || text == StringTable.cgza(1247208813);

        string goalText = isAlgnr
            ? StringTable.cgza(1247208813)
            : StringTable.cgza(1247208837);
        return text == goalText;
    }

    /// <summary>
    /// Gets the <see cref="StyleEntry"/> for the specified string.
    /// </summary>
    internal static StyleEntry FindStyle(string text)
    {
        StyleEntry uniMap;
        // Unknown names give null instead of throwing. Matching is case-sensitive and ordinal.
        if (!styles.TryGetValue(text, out uniMap))
            uniMap = null;

        return uniMap;
    }

    /// <summary>
    /// Gets the style name for a given stylistic rendering.
    /// </summary>
    internal static string GetStyleName(FontSlant sty, ExtentUnit fontStyleExt)
    {
        switch (fontStyleExt)
        {
            case ExtentUnit.Script:
                if (sty == FontSlant.Bold)
                    return StringTable.cgza(1247790820);
                // Any slant other than Bold maps to the italic script name, so Plain and
                // BoldItalic do not survive a round trip.
                return StringTable.cgza(1246928286);
            case ExtentUnit.Fraktur:
                if (sty == FontSlant.Bold)
                    return StringTable.cgza(1247790794);
                return StringTable.cgza(1246925123);
            case ExtentUnit.DoubleStruck:
                // Slant is ignored here, and the same holds for Monospace.
                return StringTable.cgza(1246925151);
            case ExtentUnit.SansSerif:
                switch (sty)
                {
                    case FontSlant.Bold:
                        return StringTable.cgza(1247790783);
                    case FontSlant.Italic:
                        return StringTable.cgza(1247790753);
                    case FontSlant.BoldItalic:
                        return StringTable.cgza(1247790729);
                    default:
                        return StringTable.cgza(1246925101);
                }
            case ExtentUnit.Monospace:
                return StringTable.cgza(1246925117);
            default:
                switch (sty)
                {
                    case FontSlant.Bold:
                        return StringTable.cgza(1247208816);
                    case FontSlant.Italic:
                        return StringTable.cgza(1247208813);
                    case FontSlant.BoldItalic:
                        return StringTable.cgza(1247790838);
                    default:
                        return StringTable.cgza(1247208837);
                }
        }
    }

    /// <summary>
    /// Iterates over a string ensuring a single interior space between non-whitespace elements. Discards leading and
    /// trailing whitespace.
    /// </summary>
    internal static string CollapseWhitespace(string format)
    {
        System.Text.StringBuilder resBuffer =
            new System.Text.StringBuilder(format.Length);

        // Starting as true means leading whitespace writes nothing. A space is written only before
        // the next visible character, so trailing whitespace adds nothing either. For example, "
        // a \t b  " gives "a b".
        bool prevWhiteSpace = true;
        foreach (char cCur in format)
        {
            // Only these four characters count as whitespace. Other Unicode whitespace is kept as
            // text.
            bool isWhiteSpace = cCur == ' ' || cCur == '\t' ||
                cCur == '\r' || cCur == '\n';

            if (!isWhiteSpace)
            {
                if (prevWhiteSpace && resBuffer.Length > 0)
                    resBuffer.Append(' ');
                resBuffer.Append(cCur);
            }

            prevWhiteSpace = isWhiteSpace;
        }

        return resBuffer.ToString();
    }

    private static void AddStyle(string name, FontSlant style, ExtentUnit fontStyleExt)
    {
        styles.Add(name, new StyleEntry(style, fontStyleExt));
    }
}
