/*
 * Font name and charset helpers. They recognise symbol fonts and shift characters between the
 * 0xF000 private-use block and Latin-1. They also map legacy font names, resolve a charset id from
 * an encoding name or from a trailing script word in a font name, and estimate text widths. The
 * static constructor fills three lookup tables once, before any member runs. A fourth table,
 * fontWidths, is built lazily under a lock on the first width-based measurement.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;

internal static class FontHelper3
{
    /// <summary>
    /// These lists are searched with Array.IndexOf, which compares exactly and case-sensitively, so
    /// "arial" is not a base font.
    /// </summary>
    private static readonly string[] BaseFonts = new string[5]
    {
        "Arial",
        "Times New Roman",
        "Courier New",
        "Symbol",
        "Wingdings"
    };
    private static readonly string[] MonospaceFonts = new string[4]
    {
        "Consolas",
        "Courier New",
        "Lucida Console",
        "DotumChe"
    };
    private static readonly string[] CommonFonts = new string[7]
    {
        "Times New Roman",
        "Verdana",
        "Calibri",
        "Calibri Light",
        "Arial",
        "Arabic Typesetting",
        "Cambria"
    };
    /// <summary>
    /// Null until EnsureFontWidths runs. After that it holds per-family widths, which MeasureText
    /// treats as thousandths of the font size.
    /// </summary>
    private static StringIntDictionary fontWidths;
    private static readonly object fontWidthsLock = new object();
    /// <summary>
    /// Maps a Windows code page to a charset id. InitializeCodePageMap fills it and MapCodePage
    /// reads it.
    /// </summary>
    private static readonly IntDictionary codePageToCharset = new IntDictionary();
    /// <summary>
    /// Links charset id and encoding name in both directions: FindCode looks up by name and
    /// GetNameOrDefault by id.
    /// </summary>
    private static readonly TwoWayIdMap charsetEncodingNames = new TwoWayIdMap();
    /// <summary>
    /// Maps the last word of a font name to a charset id, e.g. "CE" to 238.
    /// </summary>
    private static readonly StringIntDictionary charsetSuffixes = new StringIntDictionary();

    /// <summary>
    /// Fills the three read-only tables before any member of the class can be used, so lookups
    /// never see them half built.
    /// </summary>
    static FontHelper3()
    {
        FontHelper3.InitializeCodePageMap();
        FontHelper3.InitializeEncodingNames();
        FontHelper3.InitializeCharsetSuffixes();
    }

    /// <summary>
    /// "Segoe UI Symbol" is ruled out first, ignoring case. The remaining tests are ordinal,
    /// case-sensitive substring searches, so "Wingdings 2" counts as a symbol font while "my
    /// symbol" does not.
    /// </summary>
    public static bool IsSymbolFont(string fontName)
    {
        if (fontName.Equals("Segoe UI Symbol", StringComparison.OrdinalIgnoreCase))
            return false;
        if (fontName.IndexOf("Symbol", StringComparison.Ordinal) < 0 && fontName.IndexOf("Webdings", StringComparison.Ordinal) < 0 && fontName.IndexOf("Wingdings", StringComparison.Ordinal) < 0)
            return fontName.IndexOf("Dingbats", StringComparison.Ordinal) >= 0;
        return true;
    }

    /// <summary>
    /// Only exact, case-sensitive matches are mapped. Any other name, including null, is returned
    /// unchanged.
    /// </summary>
    public static string MapFontName(string fontName)
    {
        if (fontName == "Helv")
            return "Arial";
        if (fontName == "Tms Rmn")
            return "Times New Roman";
        if (fontName == "MS Serif")
            return "Times New Roman";
        if (fontName == "MS Sans Serif")
            return "Microsoft Sans Serif";
        return fontName == "Courier" ? "Courier New" : fontName;
    }

    /// <summary>
    /// Subtracts 0xF000 from characters in 0xF020..0xF0FF, e.g. U+F041 becomes 'A' (0x41). All
    /// other characters pass through.
    /// </summary>
    public static char StripSymbolOffset(char ch) => !FontHelper3.IsSymbolRange(ch) ? ch : (char)((uint)ch - 61440U);

    /// <summary>
    /// Maps each character on its own. An empty string gives an empty string, and null throws in
    /// the foreach.
    /// </summary>
    public static string StripSymbolOffsets(string text)
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (char ch in text)
            stringBuilder.Append(FontHelper3.StripSymbolOffset(ch));
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Inverse of StripSymbolOffset for 0x20..0xFF: 'A' becomes U+F041. Control characters below
    /// 0x20 and anything above 0xFF are left alone, so a round trip restores every character in
    /// that range.
    /// </summary>
    public static char AddSymbolOffset(char ch) => !FontHelper3.IsLatin1Char(ch) ? ch : (char)((int)ch + 61440);

    public static string AddSymbolOffsets(string text)
    {
        StringBuilder stringBuilder = new StringBuilder();
        foreach (char ch in text)
            stringBuilder.Append(FontHelper3.AddSymbolOffset(ch));
        return stringBuilder.ToString();
    }

    public static bool IsSymbolRange(char ch) => ch >= '\xF020' && ch <= '\xF0FF';

    public static bool IsLatin1Char(char ch) => ch >= ' ' && ch <= 'ÿ';

    /// <summary>
    /// Uses the same inner bounds as ClampValue: 2 through 3276 inclusive is in range.
    /// </summary>
    public static bool IsOutOfRange(int value) => value < 2 || value > 3276;

    /// <summary>
    /// Values outside -31681..31681 take defaultValue. Negatives inside that band jump to 3276, 0
    /// and 1 become 2, and values above 3276 become 3276. Examples: 40000 gives defaultValue, -5
    /// gives 3276, 1 gives 2, 5000 gives 3276, and 100 stays 100.
    /// </summary>
    public static int ClampValue(int value, int defaultValue)
    {
        int result = value;
        if (value < -31681 || value > 31681)
            result = defaultValue;
        else if (value < 2)
        {
            result = value < 0 ? 3276 : 2;
        }
        else
        {
            if (value > 3276)
                return 3276;
        }
        return result;
    }

    /// <summary>
    /// Takes the word after the last space, or the whole name when there is no space, so "Arial CE"
    /// gives "CE" and 238. If the table misses, "Batang" in any case gives 129 and "明朝" gives 128.
    /// Anything else returns -1.
    /// </summary>
    public static int GetCharsetCodePage(string fontName)
    {
        string suffix = fontName.Substring(fontName.LastIndexOf(" ") + 1);
        if (FontHelper3.charsetSuffixes.ContainsKey(suffix))
            return FontHelper3.charsetSuffixes[suffix];
        switch (suffix.ToUpper())
        {
            case "BATANG":
                return 129;
            case "明朝":
                return 128;
            default:
                return -1;
        }
    }

    /// <summary>
    /// Removes the suffix and its space only when the suffix is in charsetSuffixes and something
    /// precedes it. "Arial CE" (length 8, suffix 2) gives Substring(0, 5), which is "Arial". A bare
    /// "CE" or " CE" fails the length test and is returned unchanged. Batang is never stripped.
    /// </summary>
    public static string StripCharsetSuffix(string fontName)
    {
        string suffix = fontName.Substring(fontName.LastIndexOf(" ") + 1);
        if (TextUtilities.HasText(suffix) && FontHelper3.charsetSuffixes.ContainsKey(suffix))
        {
            int suffixLength = suffix.Length;
            int nameLength = fontName.Length;
            if (nameLength - 1 > suffixLength)
                return fontName.Substring(0, nameLength - suffixLength - 1);
        }
        return fontName;
    }

    /// <summary>
    /// Uses the encoding name first and falls back to the font-name suffix only when that gives -1.
    /// If both fail, the result is -1.
    /// </summary>
    public static int GetFontCodePage(string encodingName, string fontName)
    {
        int charset = FontHelper3.GetCharsetByEncodingName(encodingName);
        return charset == -1 ? FontHelper3.GetCharsetCodePage(fontName) : charset;
    }

    /// <summary>
    /// Tries the name table first, then any encoding the runtime recognises, converted through its
    /// WindowsCodePage. A recognised encoding whose code page is missing from codePageToCharset
    /// yields 0, not -1. Unrecognised names give -1.
    /// </summary>
    private static int GetCharsetByEncodingName(string encodingName)
    {
        if (TextUtilities.HasText(encodingName))
        {
            int charset = FontHelper3.charsetEncodingNames.FindCode(encodingName);
            if (!TwoWayIdMap.IsMissing(charset))
                return charset;
            Encoding encoding = FontHelper3.TryGetEncoding(encodingName);
            if (encoding != null)
                return FontHelper3.MapCodePage(encoding.WindowsCodePage);
        }
        return -1;
    }

    /// <summary>
    /// Passes "" as the default for ids that have no name.
    /// </summary>
    public static string GetEncodingName(int charset) => FontHelper3.charsetEncodingNames.GetNameOrDefault(charset, "");

    /// <summary>
    /// An unmapped code page comes back as 0, the same id mapped from 1252, so callers cannot tell
    /// the two cases apart.
    /// </summary>
    public static int MapCodePage(int codePage)
    {
        int charset = FontHelper3.codePageToCharset[codePage];
        return IntDictionary.IsMissingValue(charset) ? 0 : charset;
    }

    public static bool IsFontAvailable(IFontProvider provider, string fontName) => provider.GetFallbackFont(fontName, FontStyle.Regular).IsHinted();

    public static bool IsBaseFont(string fontName) => Array.IndexOf<string>(FontHelper3.BaseFonts, fontName) != -1;

    public static bool IsMonospaceFont(string fontName) => Array.IndexOf<string>(FontHelper3.MonospaceFonts, fontName) != -1;

    public static bool IsCommonFont(string fontName) => Array.IndexOf<string>(FontHelper3.CommonFonts, fontName) != -1;

    [MarkerAttribute3]
    public static FontDescriptor2 LoadFanwoodFont()
    {
        // The embedded font is copied to a byte array and parsed with a null second argument. The
        // resource stream closes when the using block exits.
        using (Stream stream = EmbeddedResources.GetResourceStream("Aspose.Resources.Fanwood.ttf"))
        {
            byte[] fontData = StreamUtils.ReadAllBytes(stream);
            return new DocumentWriter().ReadFont(fontData, (string)null);
        }
    }

    /// <summary>
    /// Exact, case-sensitive match on three names, "MS Gothic" among them.
    /// </summary>
    public static bool IsCalibriFamily(string fontName)
    {
        switch (fontName)
        {
            case "Calibri":
            case "Calibri Light":
            case "MS Gothic":
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Only ArgumentException, which Encoding.GetEncoding raises for unknown names, becomes null.
    /// Other exceptions propagate.
    /// </summary>
    private static Encoding TryGetEncoding(string encodingName)
    {
        try
        {
            return Encoding.GetEncoding(encodingName);
        }
        catch (ArgumentException)
        {
            return (Encoding)null;
        }
    }

    private static void InitializeCodePageMap()
    {
        // Keys are compared with Encoding.WindowsCodePage values. Every value here also appears as
        // an id in charsetEncodingNames.
        FontHelper3.codePageToCharset.Add(1252, 0);
        FontHelper3.codePageToCharset.Add(932, 128);
        FontHelper3.codePageToCharset.Add(949, 129);
        FontHelper3.codePageToCharset.Add(936, 134);
        FontHelper3.codePageToCharset.Add(950, 136);
        FontHelper3.codePageToCharset.Add(1253, 161);
        FontHelper3.codePageToCharset.Add(1254, 162);
        FontHelper3.codePageToCharset.Add(1258, 163);
        FontHelper3.codePageToCharset.Add(1255, 177);
        FontHelper3.codePageToCharset.Add(1256, 178);
        FontHelper3.codePageToCharset.Add(1257, 186);
        FontHelper3.codePageToCharset.Add(1251, 204);
        FontHelper3.codePageToCharset.Add(874, 222);
        FontHelper3.codePageToCharset.Add(1250, 238);
    }

    private static void InitializeEncodingNames()
    {
        // Ids 77 and 130 have names but no code page in codePageToCharset. They can be found by
        // name but are never produced by MapCodePage.
        FontHelper3.charsetEncodingNames.Add(0, "iso-8859-1");
        FontHelper3.charsetEncodingNames.Add(77, "macintosh");
        FontHelper3.charsetEncodingNames.Add(128, "shift_fendevia");
        FontHelper3.charsetEncodingNames.Add(129, "ks_c-5601-1987");
        FontHelper3.charsetEncodingNames.Add(130, "KS C-5601-1992");
        FontHelper3.charsetEncodingNames.Add(134, "GBK");
        FontHelper3.charsetEncodingNames.Add(136, "Big5");
        FontHelper3.charsetEncodingNames.Add(161, "windows-1253");
        FontHelper3.charsetEncodingNames.Add(162, "iso-8859-9");
        FontHelper3.charsetEncodingNames.Add(163, "windows-1258");
        FontHelper3.charsetEncodingNames.Add(177, "windows-1255");
        FontHelper3.charsetEncodingNames.Add(178, "windows-1256");
        FontHelper3.charsetEncodingNames.Add(186, "windows-1257");
        FontHelper3.charsetEncodingNames.Add(204, "windows-1251");
        FontHelper3.charsetEncodingNames.Add(222, "windows-874");
        FontHelper3.charsetEncodingNames.Add(238, "windows-1250");
    }

    private static void InitializeCharsetSuffixes()
    {
        // Keys are matched against the last space-separated word of a font name, so parenthesised
        // forms such as "(Thai)" must include the parentheses.
        FontHelper3.charsetSuffixes.Add("(Arabic)", 178);
        FontHelper3.charsetSuffixes.Add("CE", 238);
        FontHelper3.charsetSuffixes.Add("Cyr", 204);
        FontHelper3.charsetSuffixes.Add("(Vietnamese)", 163);
        FontHelper3.charsetSuffixes.Add("Western", 0);
        FontHelper3.charsetSuffixes.Add("(Hebrew)", 177);
        FontHelper3.charsetSuffixes.Add("Tur", 162);
        FontHelper3.charsetSuffixes.Add("Greek", 161);
        FontHelper3.charsetSuffixes.Add("Baltic", 186);
        FontHelper3.charsetSuffixes.Add("(Thai)", 222);
    }

    /// <summary>
    /// With useCharWidths, a size of 12 in Courier New gives 12*600/1000 = 7 after integer
    /// division, and an unlisted family gives 0. Otherwise only vertical scale counts: at or below
    /// 0.5 the result is half the size, at 1.0 or above it is 0, and in between, e.g. size 20 at
    /// 0.75, it is (int)(20*0.25) = 5.
    /// </summary>
    public static int MeasureText(int fontSize, SizedFont font, bool useCharWidths)
    {
        if (useCharWidths)
        {
            FontHelper3.EnsureFontWidths();
            return fontSize * FontHelper3.GetFontWidth(font) / 1000;
        }
        if ((double)font.GetVerticalScale() <= 0.5)
            return fontSize / 2;
        if ((double)font.GetVerticalScale() >= 1.0)
            return 0;
        return (int)(fontSize * (1f - font.GetVerticalScale()));
    }

    private static int GetFontWidth(SizedFont font)
    {
        // Bold fonts first try "<family> Bold", then the plain family. Bold Comic Sans MS gives
        // 425, and bold Arial falls back to Arial's 100.
        string styledName = (font.GetFontStyle() & FontStyle.Bold) == FontStyle.Regular ? font.GetFamilyName() : string.Format("{0} Bold", (object)font.GetFamilyName());
        string familyName = font.GetFamilyName();
        if (FontHelper3.fontWidths.ContainsKey(styledName))
            return FontHelper3.fontWidths[styledName];
        return FontHelper3.fontWidths.ContainsKey(familyName) ? FontHelper3.fontWidths[familyName] : 0;
    }

    private static void EnsureFontWidths()
    {
        if (FontHelper3.fontWidths != null)
            return;
        // Double-checked locking. The first null test skips the lock once the table exists, and
        // the second stops two racing threads from both building it. The table is filled in a
        // local and published by one assignment, so readers never see it partly filled.
        object widthsLock = FontHelper3.fontWidthsLock;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(widthsLock, ref lockTaken);
            if (FontHelper3.fontWidths == null)
            {
                StringIntDictionary widths = new StringIntDictionary();
                widths.Add("Courier New", 600);
                widths.Add("Consolas", 550);
                widths.Add("Lucida Console", 575);
                widths.Add("Arial", 100);
                widths.Add("Century", 100);
                widths.Add("Century Gothic", 100);
                widths.Add("SimSun", 500);
                widths.Add("Verdana", 288);
                widths.Add("DotumChe", 500);
                widths.Add("Comic Sans MS", 160);
                widths.Add("Comic Sans MS Bold", 425);
                FontHelper3.fontWidths = widths;
            }
        }
        finally
        {
            // lockTaken guards Exit, so an exception before the lock is held never releases a lock
            // this thread does not own.
            if (lockTaken)
                Monitor.Exit(widthsLock);
        }
    }
}
