/*
 * Maps math font-style names to and from (FontStyle2, MathVariant) pairs, and offers small helpers
 * for numbers and whitespace. The static constructor fills a name-to-style dictionary once.
 * FindMapping reads that dictionary, and GetFontName goes the other way using the same table
 * strings, so each registered pair maps back to its own name. Styles that a variant has no name
 * for fall back to a default name of that variant, which makes the reverse direction many-to-one.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal static class MathVariantMapper
{
    /// <summary>
    /// Written only by the static constructor. Keys use the default ordinal, case-sensitive string
    /// comparison.
    /// </summary>
    private static readonly Dictionary<string, MathFontStyle> s_mapStyleClass;

    static MathVariantMapper()
    {
        s_mapStyleClass = new Dictionary<string, MathFontStyle>();

        // Dictionary.Add throws on a repeated name, so each name can be registered only once. A
        // duplicate would make type initialization fail.
        Register(StringTable2.Lookup(-2076939930), FontStyle2.Plain, MathVariant.Roman);
        Register(StringTable2.Lookup(-2076720487), FontStyle2.Bold, MathVariant.Roman);
        Register(StringTable2.Lookup(-2076720490), FontStyle2.Italic, MathVariant.Roman);
        Register(StringTable2.Lookup(-2076250145), FontStyle2.BoldItalic, MathVariant.Roman);

        Register(StringTable2.Lookup(-2076984789), FontStyle2.Italic, MathVariant.Script);
        Register(StringTable2.Lookup(-2076250163), FontStyle2.Bold, MathVariant.Script);

        Register(StringTable2.Lookup(-2076983656), FontStyle2.Italic, MathVariant.Fraktur);
        Register(StringTable2.Lookup(-2076250125), FontStyle2.Bold, MathVariant.Fraktur);

        Register(StringTable2.Lookup(-2076983622), FontStyle2.Plain, MathVariant.SansSerif);
        Register(StringTable2.Lookup(-2076250144), FontStyle2.Bold, MathVariant.SansSerif);
        Register(StringTable2.Lookup(-2076250614), FontStyle2.Italic, MathVariant.SansSerif);
        Register(StringTable2.Lookup(-2076250574), FontStyle2.BoldItalic, MathVariant.SansSerif);

        Register(StringTable2.Lookup(-2076983692), FontStyle2.Italic, MathVariant.DoubleStruck);

        Register(StringTable2.Lookup(-2076983670), FontStyle2.Italic, MathVariant.Monospace);
    }

    // Parses the number captured by the pattern, returning defaultValue on failure.
    internal static double ParseNumber(string str, double defaultValue)
    {
        // A new Regex is built on every call from the table pattern, and group 1 must hold the
        // number text.
        Regex fmt = new Regex(StringTable2.Lookup(-2076250531));

        Match mcp = fmt.Match(str.Trim());

        // Groups.Count includes group 0, so a count below 2 means there is no capture group to
        // read.
        if (!mcp.Success || mcp.Groups.Count < 2)
            return defaultValue;

        double dblVal = NumberFormatter3.ParseDouble(mcp.Groups[1].Value);

        // A NaN from ParseDouble counts as failure. ParseNumber(text, 1.0) returns 1.0 both when
        // nothing matches and when the captured text does not parse.
        return double.IsNaN(dblVal) ? defaultValue : dblVal;
    }

    // returns true if "str" names the roman style matching the given plain/italic flavor.
    internal static bool IsStyleName(string str, bool exact, bool italic)
    {
        // With exact set, only the name matching the italic flag is accepted. Otherwise either the
        // roman plain or the roman italic name is accepted, whatever italic says.
        if (exact)
        {
            string defs = italic ? StringTable2.Lookup(-2076720490) : StringTable2.Lookup(-2076939930);
            return str == defs;
        }
        return str == StringTable2.Lookup(-2076939930) || str == StringTable2.Lookup(-2076720490); //plain || italic
    }

    internal static MathFontStyle FindMapping(string fontNameString)
    {
        MathFontStyle w;
        // Unknown names give null instead of throwing.
        return !s_mapStyleClass.TryGetValue(fontNameString, out w) ? null : w;
    }

    internal static string GetFontName(FontStyle2 style, MathVariant variant)
    {
        switch (variant)
        {
            case MathVariant.Script:
                // Any style other than Bold, including Plain and BoldItalic, gets the italic
                // script name, the only other script entry.
                return style != FontStyle2.Bold
                                      ? StringTable2.Lookup(-2076984789)
                                      : StringTable2.Lookup(-2076250163);
            case MathVariant.Fraktur:
                return style != FontStyle2.Bold
                                      ? StringTable2.Lookup(-2076983656)
                                      : StringTable2.Lookup(-2076250125);
            case MathVariant.DoubleStruck:
                // DoubleStruck and Monospace have one name each, so the style is ignored for them.
                return StringTable2.Lookup(-2076983692);
            case MathVariant.SansSerif:
                switch (style)
                {
                    case FontStyle2.Bold:
                        return StringTable2.Lookup(-2076250144);
                    case FontStyle2.Italic:
                        return StringTable2.Lookup(-2076250614);
                    case FontStyle2.BoldItalic:
                        return StringTable2.Lookup(-2076250574);
                    case FontStyle2.Plain:
                    default:
                        return StringTable2.Lookup(-2076983622);
                }
            case MathVariant.Monospace:
                return StringTable2.Lookup(-2076983670);
            case MathVariant.Roman:
            // Unrecognised variants fall through to the roman names.
            default:
                switch (style)
                {
                    case FontStyle2.Bold:
                        return StringTable2.Lookup(-2076720487);
                    case FontStyle2.Italic:
                        return StringTable2.Lookup(-2076720490);
                    case FontStyle2.BoldItalic:
                        return StringTable2.Lookup(-2076250145);
                    case FontStyle2.Plain:
                    default:
                        return StringTable2.Lookup(-2076939930);
                }
        }
    }

    // collapses each run of whitespace to a single space and drops leading and trailing whitespace.
    internal static string CollapseWhitespace(string strSb)
    {
        System.Text.StringBuilder sbSingle = new System.Text.StringBuilder(strSb.Length);

        // iVal records whether the previous character was whitespace. Tracing "  a \t b ": the
        // leading blanks add nothing because the builder is empty. 'a' is appended. The blanks set
        // iVal. 'b' adds one space, then itself. The trailing blank adds nothing. The result is "a
        // b".
        bool iVal = true;
        foreach (char chLetter in strSb)
        {
            // Only space, tab, CR and LF count as whitespace; other characters, such as a
            // non-breaking space, are kept.
            bool bIsSpace = chLetter == ' ' || chLetter == '\t' || chLetter == '\r' || chLetter == '\n';
            if (!bIsSpace)
            {
                if (iVal && sbSingle.Length > 0)
                    sbSingle.Append(' ');
                sbSingle.Append(chLetter);
            }
                
            iVal = bIsSpace;
        }

        return sbSingle.ToString();
    }

    private static void Register(string fontNameString, FontStyle2 style, MathVariant variant)
    {
        s_mapStyleClass.Add(fontNameString, new MathFontStyle(style, variant));
    }
}
