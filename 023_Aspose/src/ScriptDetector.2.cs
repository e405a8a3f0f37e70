/*
 * Picks a language code for a run of text from the Unicode block its characters fall in.
 * FindSupportedScript reads four 32-bit masks from the provider (htm().klw()) and tries each
 * flagged script against the text, falling back to plain first-character detection.
 * ResolveLanguageCodeWithScript maps that script to candidate codes from ResourceStrings and
 * returns the first one the provider's table for the given context holds. ScriptFromCode maps
 * those codes back to a script.
 */
using System.Collections.Generic;

internal static partial class ScriptDetector
{
    /// <summary>
    /// Same lookup as ResolveLanguageCodeWithScript, with the detected script discarded.
    /// </summary>
    public static string ResolveLanguageCode(FontProvider provider, ItemContext context, string text) {
        ScriptKind script;
        return ResolveLanguageCodeWithScript(provider, context, text, out script);
    }

    /// <summary>
    /// Devanagari and Telugu each try two codes in order, while the four Latin blocks share one
    /// code. Unknown and every other script, Arabic included, fall back to a single code. The
    /// result is null when no candidate is in the provider's table.
    /// </summary>
    public static string ResolveLanguageCodeWithScript(FontProvider provider, ItemContext context, string text, out ScriptKind script) {
        script = FindSupportedScript(provider, text);
        switch (script) {
            case ScriptKind.Devanagari: {
                return FirstAvailableFont(provider, context, new string[] { ResourceStrings.GetString(-1405643577), ResourceStrings.GetString(-1405643574) });
            }
            case ScriptKind.Telugu: {
                return FirstAvailableFont(provider, context, new string[] { ResourceStrings.GetString(-1405643567), ResourceStrings.GetString(-1405643548) });
            }
            case ScriptKind.BasicLatin:
            case ScriptKind.Latin1Supplement:
            case ScriptKind.LatinExtendedA:
            case ScriptKind.LatinExtendedB: {
                return FirstAvailableFont(provider, context, new string[] { ResourceStrings.GetString(-1405643600) });
            }
            case ScriptKind.Unknown: {
                return FirstAvailableFont(provider, context, new string[] { ResourceStrings.GetString(-1405642051) });
            }
            default: {
                return FirstAvailableFont(provider, context, new string[] { ResourceStrings.GetString(-1405642051) });
            }
        }
    }

    /// <summary>
    /// ItemContext.Secondary looks the code up through hsu(), and every other context through d().
    /// The code counts as available when the indexer returns non-null.
    /// </summary>
    private static bool IsFontAvailable(FontProvider provider, ItemContext context, string fontName) {
        return ((context == ItemContext.Secondary) ? provider.GYiFd().hsu().kei()[fontName] : provider.GYiFd().d().kei()[fontName]) != null;
    }

    /// <summary>
    /// Array order is priority order: the first available code wins, and null comes back if none is
    /// available.
    /// </summary>
    private static string FirstAvailableFont(FontProvider provider, ItemContext context, string[] fontNames) {
        foreach (string fontName in fontNames) {
            if (IsFontAvailable(provider, context, fontName)) {
                return fontName;
            }
        }
        return null;
    }

    public static ScriptKind FindSupportedScript(FontProvider provider, string text) {
        // Without the htm() data the method returns Unknown at once, skipping even the
        // DetectScript fallback.
        if (provider.GYiFd().htm() == null) {
            return ScriptKind.Unknown;
        }
        List<ScriptKind> list = new List<ScriptKind>();
        // Bit indices 0 to 122 span four 32-bit words, so i=70 gives n=2 and bit 70-64=6. The
        // index is cast straight to ScriptKind, so bit position equals the enum value.
        for (int i = 0; i < 123; ++i) {
            int n;
            if (i < 32) {
                n = 0;
            }
            else if (i < 64) {
                n = 1;
            }
            else if (i < 96) {
                n = 2;
            }
            else {
                n = 3;
            }
            if (BitCodec.IsBitSet(provider.GYiFd().htm().klw()[n], (ushort)(i - n * 32))) {
                list.Add((ScriptKind)(byte)i);
            }
        }
        ScriptKind found = ScriptKind.Unknown;
        if (list.Count != 0) {
            // Candidates are tried in ascending bit order. Because Basic Latin characters pass
            // every range check, pure ASCII text matches whichever supported script has the lowest
            // set bit.
            foreach (ScriptKind candidate in list) {
                if (MatchesScript(text, candidate)) {
                    found = candidate;
                    break;
                }
            }
        }
        if (found != ScriptKind.Unknown) {
            return found;
        }
        // Reached when nothing is flagged or no flagged script covers every character.
        return DetectScript(text);
    }

    public static ScriptKind GetScriptOfText(string text) {
        return DetectScript(text);
    }

    /// <summary>
    /// Latin codes map only to BasicLatin, so the three other Latin blocks cannot be recovered. The
    /// fallback code is not listed here and yields Unknown.
    /// </summary>
    internal static ScriptKind ScriptFromCode(string code) {
        if (code == ResourceStrings.GetString(-1405643574) || code == ResourceStrings.GetString(-1405643577)) {
            return ScriptKind.Devanagari;
        }
        if (code == ResourceStrings.GetString(-1405643567) || code == ResourceStrings.GetString(-1405643548)) {
            return ScriptKind.Telugu;
        }
        if (code == ResourceStrings.GetString(-1405643600)) {
            return ScriptKind.BasicLatin;
        }
        return ScriptKind.Unknown;
    }

    private static bool MatchesScript(string text, ScriptKind script) {
        // Empty text never matches, and DetectScript also returns Unknown for it, so the final
        // result is Unknown.
        if (text.Length == 0) {
            return false;
        }
        UnicodeRange range = RangeForScript(script);
        return IsCharInRange(text[0], range) && RestInRange(text, range);
    }

    private static bool RestInRange(string text, UnicodeRange range) {
        for (int i = 1; i < text.Length; ++i) {
            if (!IsCharInRange(text[i], range)) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Basic Latin characters (spaces, digits, punctuation) pass in every range, so Telugu letters
    /// separated by spaces still count as Telugu.
    /// </summary>
    private static bool IsCharInRange(char c, UnicodeRange range) {
        return range.Contains(c) || IsBasicLatin(c);
    }

    private static UnicodeRange RangeForScript(ScriptKind script) {
        switch (script) {
            case ScriptKind.BasicLatin: {
                return UnicodeRange.BasicLatin;
            }
            case ScriptKind.Latin1Supplement: {
                return UnicodeRange.Latin1Supplement;
            }
            case ScriptKind.LatinExtendedA: {
                return UnicodeRange.LatinExtendedA;
            }
            case ScriptKind.LatinExtendedB: {
                return UnicodeRange.LatinExtendedB;
            }
            case ScriptKind.Devanagari: {
                return UnicodeRange.Devanagari;
            }
            case ScriptKind.Telugu: {
                return UnicodeRange.Telugu;
            }
            default: {
                return UnicodeRange.Unknown;
            }
        }
    }

    /// <summary>
    /// The first character decides the range, and every later character must share it or be Basic
    /// Latin. "é a" gives Latin1Supplement (233 is in 128-255), but "a é" gives Unknown because 'é'
    /// is outside Basic Latin.
    /// </summary>
    private static ScriptKind DetectScript(string text) {
        if (text.Length == 0) {
            return ScriptKind.Unknown;
        }
        UnicodeRange range = RangeForChar(text[0]);
        return RestInRange(text, range) ? range.Script : ScriptKind.Unknown;
    }

    private static UnicodeRange RangeForChar(char c) {
        // The listed ranges do not overlap, so at most one can contain a given character.
        foreach (UnicodeRange range in UnicodeRange.AllRanges) {
            if (range.Contains(c)) {
                return range;
            }
        }
        return UnicodeRange.Unknown;
    }

    private static bool IsBasicLatin(char c) {
        return UnicodeRange.BasicLatin.Contains(c);
    }

    /// <summary>
    /// An inclusive code-point interval tied to a script, where -1 bounds mark the Unknown
    /// sentinel.
    /// </summary>
    internal sealed class UnicodeRange
    {
        public int RangeStart;
        public int RangeEnd;
        public ScriptKind Script;

        public UnicodeRange(int rangeStart, int rangeEnd, ScriptKind script) {
            this.RangeStart = rangeStart;
            this.RangeEnd = rangeEnd;
            this.Script = script;
        }

        /// <summary>
        /// Contains never matches a char against -1 bounds, and Unknown is not in AllRanges.
        /// </summary>
        public static UnicodeRange Unknown = new UnicodeRange(-1, -1, ScriptKind.Unknown);
        public static UnicodeRange BasicLatin = new UnicodeRange(0, 127, ScriptKind.BasicLatin);
        public static UnicodeRange Latin1Supplement = new UnicodeRange(128, 255, ScriptKind.Latin1Supplement);
        public static UnicodeRange LatinExtendedA = new UnicodeRange(256, 383, ScriptKind.LatinExtendedA);
        public static UnicodeRange LatinExtendedB = new UnicodeRange(384, 591, ScriptKind.LatinExtendedB);
        public static UnicodeRange Arabic = new UnicodeRange(1536, 2303, ScriptKind.Arabic);
        public static UnicodeRange Devanagari = new UnicodeRange(2304, 2431, ScriptKind.Devanagari);
        public static UnicodeRange Telugu = new UnicodeRange(3072, 3199, ScriptKind.Telugu);
        public static readonly UnicodeRange[] AllRanges = new UnicodeRange[] { BasicLatin, Latin1Supplement, LatinExtendedA, LatinExtendedB, Arabic, Devanagari, Telugu };

        public bool Contains(char c) {
            // Compares the UTF-16 code unit, so each half of a surrogate pair falls outside every
            // listed range.
            return c >= this.RangeStart && c <= this.RangeEnd;
        }

        public bool IsEmpty() {
            return this.RangeStart == -1 || this.RangeEnd == -1;
        }
    }
}
