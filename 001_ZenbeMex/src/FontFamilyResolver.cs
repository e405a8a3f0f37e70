/*
 * Finds font names for a font, style and column settings by calling Downloader.exyi with a query
 * from BuildQueryName and parsing name lines from its reply. GetSplitFonts caches each non-empty
 * list by font name. FindFont walks that list and returns the first entry the FontCatalog
 * resolves, and HasFontFamily checks that a fixed probe name yields any names.
 */
using System;
using System.Collections.Generic;

internal sealed class FontFamilyResolver
{
    /// <summary>
    /// Keyed by font name only; lookups that give null are not stored, so they repeat on the next
    /// call.
    /// </summary>
    private readonly Dictionary<string, string[]> cache = new Dictionary<string, string[]>();

    public bool HasFontFamily()
    {
        var splitFonts = this.GetSplitFonts(StringTable2.Lookup(-2076910145), System.Drawing.FontStyle.Regular, null);
        return splitFonts != null
               && splitFonts.Length > 0;
    }

    public void ClearCache()
    {
        cache.Clear();
    }

    public FontMatch FindFont(string fontName, System.Drawing.FontStyle style, ColumnInfo2 columnInfo, FontCatalog catalog)
    {
        string[] splitFonts = this.GetSplitFonts(fontName, style, columnInfo);
        if (splitFonts == null)
            return null;

        // Candidates are tried in list order; null means none matched.
        foreach (var komb in splitFonts)
        {
            var fontInfo = catalog.eqro(komb, style);
            if (fontInfo != null)
                return fontInfo;
        }

        return null;
    }

    private string[] GetSplitFonts(string fontName, System.Drawing.FontStyle style, ColumnInfo2 columnInfo)
    {
        if (!StringHelper.IsValid(fontName))
            return null;

        if (cache.ContainsKey(fontName))
            return cache[fontName];

        string name = BuildQueryName(fontName, style, columnInfo);
        ResponseResult outline = Downloader.exyi(StringTable2.Lookup(-2076910165),
            new string[] { StringTable2.Lookup(-2076910172), name });
        // A reply rejected by aevq, with null text, or lacking the marker string gives null.
        if (!outline.aevq()
            || outline.aevn() == null
            || !outline.aevn().Contains(StringTable2.Lookup(-2076895508)))
            return null;

        var res = ParseFontList(outline.aevn());
        if (res.Length == 0)
            return null;

        cache.Add(fontName, res);
        return res;
    }

    private static string[] ParseFontList(string output)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        var result = new List<string>();
        foreach (var str in output.Split('\n'))
        {
            var pair = str.Split(':');
            // Only lines whose text before the first colon ends with the lookup string are kept;
            // the field after that colon is read as a quoted name.
            if (!pair[0].EndsWith(StringTable2.Lookup(-2076910125), StringComparison.Ordinal))
                continue;

            // The builder is shared across lines, so it is emptied before each read.
            sb.Length = 0;
            string value = pair[1].Trim();
            string s = ReadQuoted(sb, value);
            if (!string.IsNullOrEmpty(s))
                result.Add(s);
        }

        return result.ToArray();
    }

    private static string ReadQuoted(System.Text.StringBuilder builder, string value)
    {
        // Index 1 steps over the opening character and the next double quote ends the name:
        // "Arial" (bold) yields Arial, and with no closing quote everything after the first
        // character is kept.
        for (int i = 1; i < value.Length; i++)
        {
            char ch = value[i];
            if (ch == '\"')
                break;

            builder.Append(ch);
        }

        return builder.ToString();
    }

    private static string BuildQueryName(string baseFontName, System.Drawing.FontStyle style, ColumnInfo2 columnInfo)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(baseFontName);
        builder.Append(StringTable2.Lookup(-2076910136));
        builder.Append(style);
        if (columnInfo != null)
        {
            if (columnInfo.exii() != 0)
                builder.Append(StringTable2.Lookup(-2076910086)).Append(columnInfo.exii());

            // exii is appended when nonzero and exih when neither -1 nor 0, each after its own
            // separator string.
            if (columnInfo.exih() != -1 &&
                columnInfo.exih() != 0)
                builder.Append(StringTable2.Lookup(-2076910101)).Append(columnInfo.exih());
        }

        return builder.ToString();
    }
}
