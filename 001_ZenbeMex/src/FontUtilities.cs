/*
 * Classifies and rewrites font names, moves characters in and out of a private-use block, and
 * turns charset names, file extensions and code pages into charset numbers, all through static
 * tables in FontUtilities. The code-page, charset-name, extension and substitution tables are
 * filled once by the static constructor, while the glyph-width and width-factor tables are built
 * lazily on first use, each under its own lock. GetCodePage tries the charset name first and falls
 * back to the file extension. PointPairGeometry fixes the parameters of a ShapeBase4 and packs
 * operand pairs of its terms into a flat ulong array. PageBackgroundImage paints background,
 * border and then an image scaled and anchored inside a control's inner bounds, and PropertyKeys
 * builds a static tree of ResourceKey2 values by branching from root keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

/// <summary>
/// Holds only static state shared by all callers; the fixed tables are read without locking, and
/// the two lazily built tables use double-checked locks.
/// </summary>
internal static class FontUtilities
{
    /// <summary>
    /// The three name lists overlap: two entries of FixedPitchFonts also appear in SymbolFonts and
    /// one in SerifFonts, so IsFixedPitchFont, IsSerifFont and IsSymbolFont can all be true for one
    /// name. Matching against these arrays is exact and case-sensitive because Array.IndexOf uses
    /// default string equality.
    /// </summary>
    private static readonly string[] FixedPitchFonts = { StringTable2.Lookup(-2076910145), StringTable2.Lookup(-2076888577), StringTable2.Lookup(-2076889016), StringTable2.Lookup(-2076913400), StringTable2.Lookup(-2076913315) };

    private static readonly string[] SerifFonts = { StringTable2.Lookup(-2076913331), StringTable2.Lookup(-2076889016), StringTable2.Lookup(-2076888300), StringTable2.Lookup(-2076913282) };

    private static readonly string[] SymbolFonts = { StringTable2.Lookup(-2076888577), StringTable2.Lookup(-2076913297), StringTable2.Lookup(-2076913255), StringTable2.Lookup(-2076913269), StringTable2.Lookup(-2076910145), StringTable2.Lookup(-2076913217), StringTable2.Lookup(-2076913242) };

    /// <summary>
    /// The two case-insensitive exact matches are checked first, so those names are rejected even
    /// if they contain one of the four substrings tested afterwards; otherwise a name is kept when
    /// it contains any of those substrings, compared ordinally and so case-sensitively.
    /// </summary>
    public static bool ShouldKeepFontName(string name)
    {
        if (name.Equals(StringTable2.Lookup(-2076913487), StringComparison.OrdinalIgnoreCase))
            return false;
        if (name.Equals(StringTable2.Lookup(-2076913445), StringComparison.OrdinalIgnoreCase))
            return false;
        return name.IndexOf(StringTable2.Lookup(-2076913400), 0, StringComparison.Ordinal) >= 0 || name.IndexOf(StringTable2.Lookup(-2076913469), 0, StringComparison.Ordinal) >= 0 || name.IndexOf(StringTable2.Lookup(-2076913315), 0, StringComparison.Ordinal) >= 0 || name.IndexOf(StringTable2.Lookup(-2076913412), 0, StringComparison.Ordinal) >= 0;
    }

    /// <summary>
    /// Builds a copy that holds only the characters IsSafeChar accepts; an empty input gives an
    /// empty string.
    /// </summary>
    public static string StripUnsafeChars(string text)
    {
        StringBuilder builder = new StringBuilder();
        foreach (char c in text)
            if (IsSafeChar(c))
                builder.Append(c);
        return builder.ToString();
    }

    /// <summary>
    /// Accepts printable ASCII from 33 to 126, so space, control and non-ASCII characters are
    /// dropped, and then rejects the ten delimiters [ ] ( ) { } &lt; &gt; / and %. For example "Ab
    /// (x)/1" becomes "Abx1".
    /// </summary>
    private static bool IsSafeChar(char c)
    {
        return c >= 33 && c <= 126 && c != 91 && c != 93 && c != 40 && c != 41 && c != 123 && c != 125 && c != 60 && c != 62 && c != 47 && c != 37;
    }

    /// <summary>
    /// Uses exact, case-sensitive equality: five specific input names are replaced, two of them
    /// sharing one replacement, and every other name, including one that differs only in case,
    /// comes back as given.
    /// </summary>
    public static string NormalizeFontName(string name)
    {
        if (name == StringTable2.Lookup(-2076913427))
            return StringTable2.Lookup(-2076910145);
        if (name == StringTable2.Lookup(-2076912870) || name == StringTable2.Lookup(-2076912876))
            return StringTable2.Lookup(-2076888577);
        if (name == StringTable2.Lookup(-2076912891))
            return StringTable2.Lookup(-2076912855);
        if (name == StringTable2.Lookup(-2076912810))
            return StringTable2.Lookup(-2076889016);
        return name;
    }

    /// <summary>
    /// Reverses EncodePrivateUseChar: a character in 61472..61695 (0xF020..0xF0FF) loses the 61440
    /// (0xF000) offset, so 61505 becomes 'A' (65); anything outside that block passes through.
    /// </summary>
    public static char DecodePrivateUseChar(char c)
    {
        if (!IsPrivateUseChar(c))
            return c;
        return (char)(c - 61440);
    }

    public static string DecodePrivateUseString(string text)
    {
        StringBuilder builder = new StringBuilder();
        foreach (char c in text)
            builder.Append(DecodePrivateUseChar(c));
        return builder.ToString();
    }

    /// <summary>
    /// Adds 61440 to characters 32..255, which lands exactly in 61472..61695, the range
    /// IsPrivateUseChar tests; because the ranges match,
    /// DecodePrivateUseChar(EncodePrivateUseChar(c)) returns c for every char. Characters outside
    /// 32..255 are left as they are.
    /// </summary>
    public static char EncodePrivateUseChar(char c)
    {
        if (!IsLatin1Char(c))
            return c;
        return (char)(c + 61440);
    }

    public static string EncodePrivateUseString(string text)
    {
        StringBuilder builder = new StringBuilder();
        foreach (char c in text)
            builder.Append(EncodePrivateUseChar(c));
        return builder.ToString();
    }

    /// <summary>
    /// 61692 is 252 shifted by the same 61440 offset that EncodePrivateUseChar adds, so only that
    /// one encoded value becomes the check mark; a plain 252 is left unchanged.
    /// </summary>
    public static char MapCheckMarkChar(char c)
    {
        if (c == 61692)
            return '✓';
        return c;
    }

    public static bool IsPrivateUseChar(char c)
    {
        return c >= 61472 && c <= 61695;
    }

    public static bool IsLatin1Char(char c)
    {
        return c >= 32 && c <= 255;
    }

    /// <summary>
    /// Names here make IsFontAvailable answer true without asking the factory.
    /// </summary>
    private static readonly string[] AlwaysAvailableFonts = { StringTable2.Lookup(-2076913200), StringTable2.Lookup(-2076913157), StringTable2.Lookup(-2076913174), StringTable2.Lookup(-2076913177), StringTable2.Lookup(-2076913648), StringTable2.Lookup(-2076888853) };

    /// <summary>
    /// Names in AlwaysAvailableFonts are accepted at once; any other name is answered by the addm
    /// result of a regular-style font that the factory creates from that name, so each such call
    /// creates a font.
    /// </summary>
    public static bool IsFontAvailable(IFontFactory factory, string fontName)
    {
        if (ArrayUtil2.ctkt(AlwaysAvailableFonts, fontName))
            return true;
        return factory.CreateFontFromFile(fontName, FontStyle.Regular).addm();
    }

    private static readonly string[] NonTextFonts = { StringTable2.Lookup(-2076913657), StringTable2.Lookup(-2076913625), StringTable2.Lookup(-2076913588), StringTable2.Lookup(-2076913548), StringTable2.Lookup(-2076913516) };

    public static bool IsNonTextFont(string name)
    {
        return ArrayUtil2.ctkt(NonTextFonts, name);
    }

    public static bool IsFixedPitchFont(string name)
    {
        return Array.IndexOf(FixedPitchFonts, name) != -1;
    }

    public static bool IsSerifFont(string name)
    {
        return Array.IndexOf(SerifFonts, name) != -1;
    }

    public static bool IsSymbolFont(string name)
    {
        return Array.IndexOf(SymbolFonts, name) != -1;
    }

    /// <summary>
    /// The whole resource stream is read into a byte array before anything else is built, and only
    /// those bytes are passed on, so disposing the stream at the end of the using block does not
    /// reach what omj.deet receives.
    /// </summary>
    public static FontMatch LoadFontData()
    {
        using (System.IO.Stream stream = CultureLookup.beaq(StringTable2.Lookup(-2076912792)))
        {
            return omj.deet(new ContextBase2(new FontDataEntry(StreamUtil.ReadAllBytes(stream))));
        }
    }

    /// <summary>
    /// Exact, case-sensitive match against three fixed names.
    /// </summary>
    public static bool IsStandardFontName(string name)
    {
        return name == StringTable2.Lookup(-2076913255) || name == StringTable2.Lookup(-2076913269) || name == StringTable2.Lookup(-2076888933);
    }

    /// <summary>
    /// Flags codes outside 2..3276 inclusive, the same range ClampCode maps codes into.
    /// </summary>
    public static bool IsOutOfRangeCode(int code)
    {
        return code < 2 || code > 3276;
    }

    /// <summary>
    /// Codes beyond ±31681 are replaced by fallback, which is returned as given without a range
    /// check. Inside that band, negatives go to the top value 3276, 0 and 1 go up to 2, and values
    /// above 3276 are cut to 3276. Traced: -5 gives 3276, 1 gives 2, 5000 gives 3276, 40000 gives
    /// fallback, and 100 stays 100.
    /// </summary>
    public static int ClampCode(int code, int fallback)
    {
        int result = code;
        if (code < -31681 || code > 31681)
            result = fallback;
        else if (code < 2)
            result = code < 0 ? 3276 : 2;
        else if (code > 3276)
            result = 3276;
        return result;
    }

    /// <summary>
    /// The extension is the text after the last separator from the lookup; with no separator
    /// LastIndexOf gives -1, so the whole name is used. A registered extension returns its table
    /// value, which is a charset number. Otherwise two extensions, compared after upper-casing,
    /// give 129 and 128, and anything else gives -1.
    /// </summary>
    public static int GetCodePageFromExtension(string fileName)
    {
        string extension = fileName.Substring(fileName.LastIndexOf(StringTable2.Lookup(-2076895500), StringComparison.Ordinal) + 1);
        if (extensionCharsets.dglr(extension))
            return extensionCharsets[extension];
        string upperExtension = extension.ToUpper();
        if (upperExtension == StringTable2.Lookup(-2076912832))
            return 129;
        if (upperExtension == StringTable2.Lookup(-2076912781))
            return 128;
        return -1;
    }

    public static string TrimExtension(string fileName)
    {
        string extension = fileName.Substring(fileName.LastIndexOf(StringTable2.Lookup(-2076895500), StringComparison.Ordinal) + 1);
        // Only extensions registered in extensionCharsets are removed, so an unknown extension
        // stays. With no separator the whole name counts as the extension, and the length guard
        // below then leaves it unchanged.
        if (StringHelper.IsValid(extension) && extensionCharsets.dglr(extension))
        {
            int extensionLength = extension.Length;
            int nameLength = fileName.Length;
            // The guard keeps at least one character in front of the dot. A name made of only a
            // dot and the extension, such as ".pelvilia", comes back unchanged rather than empty.
            if (nameLength - 1 > extensionLength)
                return fileName.Substring(0, nameLength - extensionLength - 1);
        }
        return fileName;
    }

    /// <summary>
    /// Returns -1 only when neither the charset name nor the file extension resolves; a recognised
    /// charset name wins even if the extension would give a different value.
    /// </summary>
    public static int GetCodePage(string charsetName, string fileName)
    {
        int codePage = GetCodePageFromCharsetName(charsetName);
        if (codePage != -1)
            return codePage;
        return GetCodePageFromExtension(fileName);
    }

    /// <summary>
    /// A name rejected by StringHelper.IsValid gives -1 at once. A valid name is looked up in
    /// charsetNames first. Failing that, .NET's encoding registry is asked, and the encoding's
    /// Windows code page is turned into a charset through GetWindowsCodePageFallback, so any
    /// encoding .NET recognises yields a value of 0 or more.
    /// </summary>
    private static int GetCodePageFromCharsetName(string charsetName)
    {
        if (StringHelper.IsValid(charsetName))
        {
            int code = charsetNames.GetCode(charsetName);
            if (!NameCodeTable.IsMissing(code))
                return code;
            Encoding encoding = TryGetEncoding(charsetName);
            if (encoding != null)
                return GetWindowsCodePageFallback(encoding.WindowsCodePage);
        }
        return -1;
    }

    /// <summary>
    /// Reverse lookup in charsetNames; an unknown charset gives an empty string, not null. Charsets
    /// 77 and 130 have names here, although no code page in codePageToCharset maps to them.
    /// </summary>
    public static string GetCharsetName(int charset)
    {
        return charsetNames.GetNameOr(charset, string.Empty);
    }

    /// <summary>
    /// Despite its name the result is a charset number: code page 949 gives 129, and 1251 gives
    /// 204.
    /// </summary>
    public static int GetWindowsCodePageFallback(int codePage)
    {
        // A code page that was never registered in InitCodePageCharsets ends up at the fallback 0
        // (the same charset as 1252) when IsMissing reports the looked-up value.
        int charset = codePageToCharset[codePage];
        if (!ChangeList.IsMissing(charset))
            return charset;
        return 0;
    }

    /// <summary>
    /// Encoding.GetEncoding raises ArgumentException for a name it does not recognise; catching it
    /// turns that case into null, for which the caller returns -1. Other exceptions still
    /// propagate.
    /// </summary>
    private static Encoding TryGetEncoding(string name)
    {
        try
        {
            return Encoding.GetEncoding(name);
        }
        catch (ArgumentException)
        {
            return null;
        }
    }

    /// <summary>
    /// Keyed by Windows code page and valued by charset, filled by InitCodePageCharsets. Static
    /// field initialisers run before the static constructor body, so the table exists by the time
    /// it is filled.
    /// </summary>
    private static readonly ChangeList codePageToCharset = new ChangeList();

    private static void InitCodePageCharsets()
    {
        codePageToCharset.Set(1252, 0);
        codePageToCharset.Set(932, 128);
        codePageToCharset.Set(949, 129);
        codePageToCharset.Set(936, 134);
        codePageToCharset.Set(950, 136);
        codePageToCharset.Set(1253, 161);
        codePageToCharset.Set(1254, 162);
        codePageToCharset.Set(1258, 163);
        codePageToCharset.Set(1255, 177);
        codePageToCharset.Set(1256, 178);
        codePageToCharset.Set(1257, 186);
        codePageToCharset.Set(1251, 204);
        codePageToCharset.Set(874, 222);
        codePageToCharset.Set(1250, 238);
    }

    /// <summary>
    /// Pairs charset numbers with names and is read both ways: name to code in
    /// GetCodePageFromCharsetName, and code to name in GetCharsetName.
    /// </summary>
    private static readonly NameCodeTable charsetNames = new NameCodeTable();

    private static void InitCharsetNames()
    {
        charsetNames.Add(0, StringTable2.Lookup(-2076912755));
        charsetNames.Add(77, StringTable2.Lookup(-2076912708));
        charsetNames.Add(128, StringTable2.Lookup(-2076912724));
        charsetNames.Add(129, StringTable2.Lookup(-2076912676));
        charsetNames.Add(130, StringTable2.Lookup(-2076912697));
        charsetNames.Add(134, StringTable2.Lookup(-2076912662));
        charsetNames.Add(136, StringTable2.Lookup(-2076873317));
        charsetNames.Add(161, StringTable2.Lookup(-2076873439));
        charsetNames.Add(162, StringTable2.Lookup(-2076912672));
        charsetNames.Add(163, StringTable2.Lookup(-2076913129));
        charsetNames.Add(177, StringTable2.Lookup(-2076873386));
        charsetNames.Add(178, StringTable2.Lookup(-2076873238));
        charsetNames.Add(186, StringTable2.Lookup(-2076913148));
        charsetNames.Add(204, StringTable2.Lookup(-2076873275));
        charsetNames.Add(222, StringTable2.Lookup(-2076913111));
        charsetNames.Add(238, StringTable2.Lookup(-2076874008));
    }

    /// <summary>
    /// Maps file extensions to charset numbers for GetCodePageFromExtension and TrimExtension;
    /// elsewhere the one-argument dglr form serves as the membership test before indexing.
    /// </summary>
    private static readonly BookmarkIds extensionCharsets = new BookmarkIds();

    private static void InitExtensionCharsets()
    {
        extensionCharsets.dglr(StringTable2.Lookup(-2076913057), 178);
        extensionCharsets.dglr(StringTable2.Lookup(-2076913080), 238);
        extensionCharsets.dglr(StringTable2.Lookup(-2076913081), 204);
        extensionCharsets.dglr(StringTable2.Lookup(-2076913027), 163);
        extensionCharsets.dglr(StringTable2.Lookup(-2076913054), 0);
        extensionCharsets.dglr(StringTable2.Lookup(-2076912996), 177);
        extensionCharsets.dglr(StringTable2.Lookup(-2076913011), 162);
        extensionCharsets.dglr(StringTable2.Lookup(-2076912965), 161);
        extensionCharsets.dglr(StringTable2.Lookup(-2076912969), 186);
        extensionCharsets.dglr(StringTable2.Lookup(-2076912990), 222);
        extensionCharsets.dglr(StringTable2.Lookup(-2076912931), 128);
    }

    /// <summary>
    /// With the table, the width is size times the per-mille table value divided by 1000 in integer
    /// arithmetic: size 20 and a value of 582 give 11640 / 1000 = 11, and a font missing from the
    /// table gives 0. Without it, the value f from cfwr decides: f up to 0.5 gives half the size, f
    /// of 1 or more gives 0, and between those size × (1 − f) is truncated, so size 20 with f 0.75
    /// gives 5.
    /// </summary>
    public static int ComputeGlyphWidth(int size, FontBase font, bool useWidthTable)
    {
        if (useWidthTable)
        {
            EnsureWidthTable();
            return size * GetTableWidth(font) / 1000;
        }
        if (font.cfwr() <= 0.5f)
            return size / 2;
        if (font.cfwr() >= 1f)
            return 0;
        return (int)(size * (1f - font.cfwr()));
    }

    /// <summary>
    /// Bold fonts are looked up first under a key formatted from the name and then under the plain
    /// name, so a bold font without its own entry borrows the regular width; a font in neither
    /// gives 0.
    /// </summary>
    private static int GetTableWidth(FontBase font)
    {
        string key = (font.cfvs() & FontStyle.Bold) == 0 ? font.cfvv() : string.Format(StringTable2.Lookup(-2076912940), (object)font.cfvv());
        string name = font.cfvv();
        if (widthTable.dglr(key))
            return widthTable[key];
        if (widthTable.dglr(name))
            return widthTable[name];
        return 0;
    }

    /// <summary>
    /// Null until the first ComputeGlyphWidth call that asks for table widths; it is assigned only
    /// once after that.
    /// </summary>
    private static BookmarkIds widthTable;

    private static readonly object widthTableLock = new object();

    /// <summary>
    /// The table is filled completely in a local and only then stored in widthTable, so a thread
    /// that sees the field non-null finds every entry already added. The second null test inside
    /// the lock stops a thread that waited for the lock from building the table again.
    /// </summary>
    private static void EnsureWidthTable()
    {
        if (widthTable == null)
        {
            lock (widthTableLock)
            {
                if (widthTable == null)
                {
                    BookmarkIds table = new BookmarkIds();
                    table.dglr(StringTable2.Lookup(-2076889016), 582);
                    table.dglr(StringTable2.Lookup(-2076913331), 550);
                    table.dglr(StringTable2.Lookup(-2076888300), 575);
                    table.dglr(StringTable2.Lookup(-2076910145), 100);
                    table.dglr(StringTable2.Lookup(-2076912955), 100);
                    table.dglr(StringTable2.Lookup(-2076912905), 100);
                    table.dglr(StringTable2.Lookup(-2076888853), 500);
                    table.dglr(StringTable2.Lookup(-2076913297), 288);
                    table.dglr(StringTable2.Lookup(-2076913282), 500);
                    table.dglr(StringTable2.Lookup(-2076912358), 160);
                    table.dglr(StringTable2.Lookup(-2076912370), 425);
                    widthTable = table;
                }
            }
        }
    }

    /// <summary>
    /// useDefault skips the table entirely; both that case and a name absent from widthFactors
    /// yield 0.15. The lookup is exact and case-sensitive, since the dictionary uses the default
    /// string comparer.
    /// </summary>
    public static float GetWidthFactor(string name, bool useDefault)
    {
        if (useDefault)
            return 0.15f;
        EnsureWidthFactors();
        if (!widthFactors.ContainsKey(name))
            return 0.15f;
        return widthFactors[name];
    }

    /// <summary>
    /// Returns a fixed constant that does not come from widthFactors and differs from the 0.15
    /// fallback of GetWidthFactor.
    /// </summary>
    public static float GetDefaultWidthFactor()
    {
        return -0.303f;
    }

    /// <summary>
    /// Keeps at most the first 31 characters, so a 40-character name loses its last 9; shorter
    /// names come back as given.
    /// </summary>
    public static string TruncateFontName(string name)
    {
        if (name.Length > 31)
            return name.Substring(0, 31);
        return name;
    }

    private static Dictionary<string, float> widthFactors;

    private static readonly object widthFactorsLock = new object();

    /// <summary>
    /// Follows the same double-checked pattern as EnsureWidthTable: the dictionary is fully
    /// populated before it is published.
    /// </summary>
    private static void EnsureWidthFactors()
    {
        if (widthFactors == null)
        {
            lock (widthFactorsLock)
            {
                if (widthFactors == null)
                {
                    Dictionary<string, float> factors = new Dictionary<string, float>();
                    factors.Add(StringTable2.Lookup(-2076910145), 0.07f);
                    factors.Add(StringTable2.Lookup(-2076889016), 0.105f);
                    factors.Add(StringTable2.Lookup(-2076888853), 0.065f);
                    factors.Add(StringTable2.Lookup(-2076913255), 0.1f);
                    widthFactors = factors;
                }
            }
        }
    }

    public static StringMap GetSubstitutionTable()
    {
        return substitutionTable;
    }

    /// <summary>
    /// Assigned once, by InitSubstitutionTable during static construction, and handed out directly
    /// by GetSubstitutionTable.
    /// </summary>
    private static StringMap substitutionTable;

    /// <summary>
    /// Each call passes a pair of looked-up names. The first pair uses the same two lookups as one
    /// of the renames in NormalizeFontName, so both paths agree on that name.
    /// </summary>
    private static void InitSubstitutionTable()
    {
        substitutionTable = new StringMap(false);
        substitutionTable.aznj(StringTable2.Lookup(-2076912810), StringTable2.Lookup(-2076889016));
        substitutionTable.aznj(StringTable2.Lookup(-2076912331), StringTable2.Lookup(-2076912291));
        substitutionTable.aznj(StringTable2.Lookup(-2076912311), StringTable2.Lookup(-2076912278));
        substitutionTable.aznj(StringTable2.Lookup(-2076912225), StringTable2.Lookup(-2076912250));
        substitutionTable.aznj(StringTable2.Lookup(-2076912207), StringTable2.Lookup(-2076912165));
        substitutionTable.aznj(StringTable2.Lookup(-2076912175), StringTable2.Lookup(-2076888577));
    }

    /// <summary>
    /// Runs the four fillers once, after every static field initialiser. The width tables are not
    /// built here but on first use by ComputeGlyphWidth and GetWidthFactor.
    /// </summary>
    static FontUtilities()
    {
        InitCodePageCharsets();
        InitCharsetNames();
        InitExtensionCharsets();
        InitSubstitutionTable();
    }
}

/// <summary>
/// Passes fixed parameters (131, 2, 3, 8) to ShapeBase4, and GetArity/GetInputCount,
/// GetOutputCount, GetLeftCount and GetRightCount return those same values. Operands are
/// BinaryFieldElement2 values, and terms are SymbolicTerm instances created with this geometry as
/// their owner.
/// </summary>
internal sealed class PointPairGeometry : ShapeBase4
{
    private readonly SymbolicTerm CurveFactory;

    /// <summary>
    /// Holds the flat ulong array built by BuildPackedData, together with the term count and the
    /// geometry that produced it.
    /// </summary>
    private sealed class PackedPointData : ItemListBase
    {
        private readonly PointPairGeometry owner;
        private readonly ulong[] values;
        private readonly int count;
        internal PackedPointData(PointPairGeometry owner, ulong[] values, int count)
        {
            this.owner = owner;
            this.values = values;
            this.count = count;
        }
    }

    /// <summary>
    /// A one-element operand array built from BigNumber.axid when the type is initialised.
    /// </summary>
    private static readonly FieldElement[] DefaultOperands = {new BinaryFieldElement2(BigNumber.axid)};

    /// <summary>
    /// CurveFactory is built first, with null operands, and is what GetFactory returns. The
    /// inherited egd* fields are then set from values that NumberParser2.etry produces from
    /// string-table entries, and the first two are wrapped through CreateOperand. egdk is set to 6,
    /// the only kind IsSupportedKind accepts.
    /// </summary>
    public PointPairGeometry() : base(131, 2, 3, 8)
    {
        CurveFactory = new SymbolicTerm(this, null, null);
        egdg = CreateOperand(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077936258))));
        egdh = CreateOperand(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077936235))));
        egdi = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077936212)));
        egdj = BigNumber.axie;
        egdk = 6;
    }

    /// <summary>
    /// Returns a fresh instance with the same fixed parameters; no state of this instance carries
    /// over.
    /// </summary>
    protected override ExpressionContext CloneEmpty()
    {
        return new PointPairGeometry();
    }

    public override bool IsSupportedKind(int kind)
    {
        if (kind == 6)
            return true;
        return false;
    }

    public override Expression3 GetFactory()
    {
        return CurveFactory;
    }

    public override int GetArity()
    {
        return 131;
    }

    /// <summary>
    /// Every operand created here is a BinaryFieldElement2, which BuildPackedData relies on when it
    /// casts.
    /// </summary>
    public override FieldElement CreateOperand(BigNumber value)
    {
        return new BinaryFieldElement2(value);
    }

    /// <summary>
    /// CreateCurve and CreateCurveWithPoints both bind the new term to this geometry; the second
    /// also passes the point array on.
    /// </summary>
    protected internal override Expression3 CreateCurve(FieldElement first, FieldElement second)
    {
        return new SymbolicTerm(this, first, second);
    }

    protected internal override Expression3 CreateCurveWithPoints(FieldElement first, FieldElement second, FieldElement[] points)
    {
        return new SymbolicTerm(this, first, second, points);
    }

    public override bool IsVariadic()
    {
        return false;
    }

    public int GetInputCount()
    {
        return 131;
    }

    public bool IsCommutative()
    {
        return false;
    }

    public int GetOutputCount()
    {
        return 2;
    }

    public int GetLeftCount()
    {
        return 3;
    }

    public int GetRightCount()
    {
        return 8;
    }

    /// <summary>
    /// Gives each term six slots in an array of count × 6: position steps by three after the crqs
    /// call for the bwou operand and by three again after the one for bwov, each call starting from
    /// index 0 of that operand's breb array. For count 2, term 0 uses slots 0..5 and term 1 uses
    /// slots 6..11. Terms are read from terms[offset] through terms[offset + count − 1], and an
    /// operand that is not a BinaryFieldElement2 makes the cast throw InvalidCastException.
    /// </summary>
    public override BatchResult BuildPackedData(Expression3[] terms, int offset, int count)
    {
        ulong[] packed = new ulong[count * 3 * 2];
        int position = 0;
        for (int index = 0; index < count; index++)
        {
            Expression3 term = terms[offset + index];
            ArrayUtil.crqs(((BinaryFieldElement2)term.bwou()).breb, 0, packed, position);
            position += 3;
            ArrayUtil.crqs(((BinaryFieldElement2)term.bwov()).breb, 0, packed, position);
            position += 3;
        }
        return new PackedPointData(this, packed, count);
    }
}

/// <summary>
/// Draws an ImageOleControl's stored image inside the renderer's inner bounds, choosing between
/// stretching, tiling and a single placed copy from the control's settings.
/// </summary>
internal sealed class PageBackgroundImage : FormControlRenderer
{
    private readonly ImageOleControl control;

    public PageBackgroundImage(ZenbeMex.DocumentBase document, ImageOleControl control) : base(document, control)
    {
        this.control = control;
    }

    /// <summary>
    /// Background, border and image are painted in that order, so the image is drawn over the other
    /// two.
    /// </summary>
    protected override void PaintContent()
    {
        PaintBackground();
        PaintBorder();
        PaintImage();
    }

    /// <summary>
    /// Without image bytes nothing is drawn. Stretch mode places the bytes over the full inner
    /// bounds without decoding them, ignoring aspect ratio. Any other mode decodes the image to
    /// learn its size and computes a target rectangle with GetImageBounds. When zbw is true, a
    /// tiling brush whose transform maps the image rectangle onto that target fills the whole inner
    /// bounds; otherwise a single copy is added to a group built with a path from the inner bounds.
    /// </summary>
    private void PaintImage()
    {
        byte[] imageBytes = control.fecl();
        if (imageBytes == null)
            return;
        RectangleF bounds = GetInnerBounds();
        if (control.zbu() == PictureFillMode.Stretch)
        {
            exiv.ahsr(new Border3(bounds.Location, bounds.Size, imageBytes));
            return;
        }
        ImageInfo2 info = ImageCodecHelper.LoadFromBytes(imageBytes);
        SizeF imageSize = new SizeF(info.bezb(), info.bezc());
        RectangleF imageBounds = GetImageBounds(bounds, imageSize);
        if (control.zbw())
        {
            BrushTarget brush = new BrushTarget(imageBytes, WrapMode.Tile);
            brush.byjt(TransformMatrix.elfp(new RectangleF(0f, 0f, (float)info.beyw(), (float)info.beyx()), imageBounds));
            DrawingShape shape = DrawingShape.dbyc(bounds);
            shape.dbyc(brush);
            exiv.ahsr(shape);
        }
        else
        {
            ShapeGroup group = new ShapeGroup(null);
            group.bcgk(PathData.aegy(bounds));
            group.ahsr(new Border3(imageBounds.Location, imageBounds.Size, imageBytes));
            exiv.ahsr(group);
        }
    }

    /// <summary>
    /// PictureFillMode.None keeps the natural size; any other mode scales both sides by the smaller
    /// of the two ratios, keeping the aspect ratio and fitting inside bounds. Bounds of 200×100
    /// with a 400×100 image give ratios 0.5 and 1, so 200×50; a 50×50 image gives ratios 4 and 2,
    /// so it grows to 100×100. Stretch never reaches here, because PaintImage handles it first.
    /// </summary>
    private SizeF GetScaledSize(RectangleF bounds, SizeF size)
    {
        if (control.zbu() == PictureFillMode.None)
            return size;
        float scaleX = bounds.Width / size.Width;
        float scaleY = bounds.Height / size.Height;
        float scale = Math.Min(scaleX, scaleY);
        return new SizeF(size.Width * scale, size.Height * scale);
    }

    /// <summary>
    /// The four corner anchors pin the scaled rectangle to that corner of bounds, and any other
    /// anchor value centres it. With bounds at (0,0) sized 200×100 and a 200×50 image, centring
    /// gives left 0 and top 100/2 − 50/2 = 25. In None mode, an image larger than bounds extends
    /// past them.
    /// </summary>
    private RectangleF GetImageBounds(RectangleF bounds, SizeF size)
    {
        SizeF scaled = GetScaledSize(bounds, size);
        switch (control.zbv())
        {
            case AnchorPosition.TopLeft:
                return new RectangleF(bounds.Location, scaled);
            case AnchorPosition.TopRight:
                return RectangleF.FromLTRB(bounds.Right - scaled.Width, bounds.Top, bounds.Right, bounds.Top + scaled.Height);
            case AnchorPosition.BottomLeft:
                return RectangleF.FromLTRB(bounds.Left, bounds.Bottom - scaled.Height, bounds.Left + scaled.Width, bounds.Bottom);
            case AnchorPosition.BottomRight:
                return RectangleF.FromLTRB(bounds.Right - scaled.Width, bounds.Bottom - scaled.Height, bounds.Right, bounds.Bottom);
            default:
                return new RectangleF(bounds.Left + bounds.Width / 2f - scaled.Width / 2f, bounds.Top + bounds.Height / 2f - scaled.Height / 2f, scaled.Width, scaled.Height);
        }
    }
}

/// <summary>
/// An exception with one fixed message from the string table; its internal constructor takes no
/// arguments.
/// </summary>
internal sealed class DefaultFontFallback : ExceptionBase
{
    internal DefaultFontFallback() : base(StringTable2.Lookup(-2076441694))
    {
    }
}

/// <summary>
/// Abstract with only a protected constructor, so it is never instantiated directly; the keys are
/// static and read through the class name.
/// </summary>
internal abstract class PropertyKeys
{
    protected PropertyKeys()
    {
    }

    /// <summary>
    /// Each child key is derived from its parent by Branch. Parents must therefore be declared above
    /// their children, because static fields initialise in textual order and a later parent would
    /// still be null.
    /// </summary>
    public static readonly ResourceKey2 Core = new ResourceKey2(StringTable2.Lookup(-2077943243));
    public static readonly ResourceKey2 CoreId = Core.Branch(StringTable2.Lookup(-2076898735));
    public static readonly ResourceKey2 CoreTitle = Core.Branch(StringTable2.Lookup(-2076934533));
    public static readonly ResourceKey2 CoreAuthor = Core.Branch(StringTable2.Lookup(-2076955947));
    public static readonly ResourceKey2 CoreSubject = Core.Branch(StringTable2.Lookup(-2076955955));
    public static readonly ResourceKey2 CoreKeywords = Core.Branch(StringTable2.Lookup(-2076779135));
    public static readonly ResourceKey2 CoreDescription = Core.Branch(StringTable2.Lookup(-2076985976));
    public static readonly ResourceKey2 CoreCategory = Core.Branch(StringTable2.Lookup(-2076986025));
    public static readonly ResourceKey2 CoreComments = Core.Branch(StringTable2.Lookup(-2076986034));
    public static readonly ResourceKey2 Custom = new ResourceKey2(StringTable2.Lookup(-2077943213));
    public static readonly ResourceKey2 CustomName = Custom.Branch(StringTable2.Lookup(-2077943175));
    public static readonly ResourceKey2 CustomType = Custom.Branch(StringTable2.Lookup(-2077943177));
    public static readonly ResourceKey2 CustomValue = Custom.Branch(StringTable2.Lookup(-2077943187));
    public static readonly ResourceKey2 CustomLink = Custom.Branch(StringTable2.Lookup(-2077943142));
    public static readonly ResourceKey2 CustomFlag = Custom.Branch(StringTable2.Lookup(-2077943145));
    public static readonly ResourceKey2 CustomSource = Custom.Branch(StringTable2.Lookup(-2077943156));
    public static readonly ResourceKey2 Extended = new ResourceKey2(StringTable2.Lookup(-2077943110));
    public static readonly ResourceKey2 ExtendedApplication = Extended.Branch(StringTable2.Lookup(-2077943134));
    public static readonly ResourceKey2 Statistics = new ResourceKey2(StringTable2.Lookup(-2077943076));
    public static readonly ResourceKey2 StatisticsPages = Statistics.Branch(StringTable2.Lookup(-2077943099));
    public static readonly ResourceKey2 StatisticsWords = Statistics.Branch(StringTable2.Lookup(-2077943054));
    public static readonly ResourceKey2 Settings = new ResourceKey2(StringTable2.Lookup(-2077943058));
    public static readonly ResourceKey2 Security = new ResourceKey2(StringTable2.Lookup(-2077942506));
    public static readonly ResourceKey2 Layout = new ResourceKey2(StringTable2.Lookup(-2077927508));
    /// <summary>
    /// Some segments reuse lookups found under other parents: LayoutSection uses the same one as
    /// CoreId, DocumentCore the same as CoreAuthor, and DocumentCoreId the same as CoreDescription,
    /// each branched from a different parent.
    /// </summary>
    public static readonly ResourceKey2 LayoutSection = Layout.Branch(StringTable2.Lookup(-2076898735));
    public static readonly ResourceKey2 LayoutSectionStart = LayoutSection.Branch(StringTable2.Lookup(-2076717197));
    public static readonly ResourceKey2 LayoutSectionEnd = LayoutSection.Branch(StringTable2.Lookup(-2076591968));
    public static readonly ResourceKey2 LayoutSectionRow = LayoutSection.Branch(StringTable2.Lookup(-2077942480));
    public static readonly ResourceKey2 LayoutSectionColumn = LayoutSection.Branch(StringTable2.Lookup(-2077942482));
    public static readonly ResourceKey2 Document = new ResourceKey2(StringTable2.Lookup(-2077942492));
    public static readonly ResourceKey2 DocumentName = Document.Branch(StringTable2.Lookup(-2077927467));
    public static readonly ResourceKey2 DocumentVersion = Document.Branch(StringTable2.Lookup(-2077942464));
    public static readonly ResourceKey2 DocumentRevision = Document.Branch(StringTable2.Lookup(-2077942402));
    public static readonly ResourceKey2 DocumentEdition = Document.Branch(StringTable2.Lookup(-2077942421));
    public static readonly ResourceKey2 DocumentLanguage = Document.Branch(StringTable2.Lookup(-2077907974));
    public static readonly ResourceKey2 DocumentStyle = Document.Branch(StringTable2.Lookup(-2077924693));
    public static readonly ResourceKey2 DocumentTemplate = Document.Branch(StringTable2.Lookup(-2077924641));
    public static readonly ResourceKey2 DocumentFormat = Document.Branch(StringTable2.Lookup(-2077924651));
    public static readonly ResourceKey2 DocumentCore = Document.Branch(StringTable2.Lookup(-2076955947));
    public static readonly ResourceKey2 DocumentCoreId = DocumentCore.Branch(StringTable2.Lookup(-2076985976));
    public static readonly ResourceKey2 Content = new ResourceKey2(StringTable2.Lookup(-2077942432));
    public static readonly ResourceKey2 Media = new ResourceKey2(StringTable2.Lookup(-2077942397));
    public static readonly ResourceKey2 Markup = new ResourceKey2(StringTable2.Lookup(-2077942353));
    public static readonly ResourceKey2 Annotation = new ResourceKey2(StringTable2.Lookup(-2077942328));
}
