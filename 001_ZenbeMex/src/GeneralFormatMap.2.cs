/*
 * Maps each GeneralFormat value to a looked-up name and back, and translates formats into a
 * NumberStyle or a CaseStyle. The static constructor fills two dictionaries once through Register,
 * in the order listed, before any member is used. The forward map holds every registered format;
 * the reverse map is keyed by the upper-cased name. The two switch methods do not touch the
 * dictionaries. Most formats give a number style, the four case formats and DBChar give a case
 * style, and anything unmatched falls back to None.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;

internal static class GeneralFormatMap
{
    /// <summary>
    /// Forward map from each format to its registered name. Dictionary.Add throws if the same
    /// format is registered a second time.
    /// </summary>
    private static readonly Dictionary<GeneralFormat, string> formatNames;
    /// <summary>
    /// Reverse map keyed by the invariant upper-case form of each name, so two names that differ
    /// only in case share one entry.
    /// </summary>
    private static readonly Dictionary<string, GeneralFormat> formatsByName;

    /// <summary>
    /// If Register throws here, for example on a format added twice, every later use of this class
    /// fails with a type initialization error.
    /// </summary>
    static GeneralFormatMap()
    {
        formatNames = new Dictionary<GeneralFormat, string>();
        formatsByName = new Dictionary<string, GeneralFormat>();
        Register(GeneralFormat.Aiueo, StringTable2.Lookup(-2076831178));
        Register(GeneralFormat.UppercaseAlphabetic, StringTable2.Lookup(-2076831198));
        Register(GeneralFormat.LowercaseAlphabetic, StringTable2.Lookup(-2076726565));
        Register(GeneralFormat.Arabic, StringTable2.Lookup(-2076749326));
        Register(GeneralFormat.ArabicAbjad, StringTable2.Lookup(-2076831151));
        Register(GeneralFormat.ArabicAlpha, StringTable2.Lookup(-2076831161));
        Register(GeneralFormat.ArabicDash, StringTable2.Lookup(-2076831115));
        Register(GeneralFormat.BahtText, StringTable2.Lookup(-2076831132));
        Register(GeneralFormat.CardText, StringTable2.Lookup(-2076831083));
        Register(GeneralFormat.ChineseNum1, StringTable2.Lookup(-2076831098));
        Register(GeneralFormat.ChineseNum2, StringTable2.Lookup(-2076831052));
        Register(GeneralFormat.ChineseNum3, StringTable2.Lookup(-2076831014));
        Register(GeneralFormat.Chosung, StringTable2.Lookup(-2076831032));
        Register(GeneralFormat.CircleNum, StringTable2.Lookup(-2076830982));
        Register(GeneralFormat.DBChar, StringTable2.Lookup(-2076830998));
        Register(GeneralFormat.DBNum1, StringTable2.Lookup(-2076831003));
        Register(GeneralFormat.DBNum2, StringTable2.Lookup(-2076830448));
        Register(GeneralFormat.DBNum3, StringTable2.Lookup(-2076830461));
        Register(GeneralFormat.DBNum4, StringTable2.Lookup(-2076830402));
        Register(GeneralFormat.DollarText, StringTable2.Lookup(-2076830423));
        Register(GeneralFormat.Ganada, StringTable2.Lookup(-2076830376));
        Register(GeneralFormat.GB1, StringTable2.Lookup(-2076830389));
        Register(GeneralFormat.GB2, StringTable2.Lookup(-2076830399));
        Register(GeneralFormat.GB3, StringTable2.Lookup(-2076830337));
        Register(GeneralFormat.GB4, StringTable2.Lookup(-2076830347));
        Register(GeneralFormat.Hebrew1, StringTable2.Lookup(-2076830365));
        Register(GeneralFormat.Hebrew2, StringTable2.Lookup(-2076830307));
        Register(GeneralFormat.Hex, StringTable2.Lookup(-2076830321));
        Register(GeneralFormat.HindiArabic, StringTable2.Lookup(-2076830331));
        Register(GeneralFormat.HindiCardText, StringTable2.Lookup(-2076830293));
        Register(GeneralFormat.HindiLetter1, StringTable2.Lookup(-2076830241));
        Register(GeneralFormat.HindiLetter2, StringTable2.Lookup(-2076830260));
        Register(GeneralFormat.Iroha, StringTable2.Lookup(-2076830223));
        Register(GeneralFormat.KanjiNum1, StringTable2.Lookup(-2076830227));
        Register(GeneralFormat.KanjiNum2, StringTable2.Lookup(-2076830691));
        Register(GeneralFormat.KanjiNum3, StringTable2.Lookup(-2076830707));
        Register(GeneralFormat.Ordinal, StringTable2.Lookup(-2076830659));
        Register(GeneralFormat.OrdText, StringTable2.Lookup(-2076830673));
        Register(GeneralFormat.UppercaseRoman, StringTable2.Lookup(-2076910813));
        Register(GeneralFormat.LowercaseRoman, StringTable2.Lookup(-2076726582));
        Register(GeneralFormat.SBChar, StringTable2.Lookup(-2076830631));
        Register(GeneralFormat.ThaiArabic, StringTable2.Lookup(-2076830636));
        Register(GeneralFormat.ThaiCardText, StringTable2.Lookup(-2076830597));
        Register(GeneralFormat.ThaiLetter, StringTable2.Lookup(-2076830616));
        Register(GeneralFormat.VietCardText, StringTable2.Lookup(-2076830561));
        Register(GeneralFormat.Zodiac1, StringTable2.Lookup(-2076830580));
        Register(GeneralFormat.Zodiac2, StringTable2.Lookup(-2076830530));
        Register(GeneralFormat.Zodiac3, StringTable2.Lookup(-2076830552));
        // The case formats and the merge formats are registered like the numbering ones, even
        // though ToNumberStyle gives them None.
        Register(GeneralFormat.Caps, StringTable2.Lookup(-2076830502));
        Register(GeneralFormat.FirstCap, StringTable2.Lookup(-2076830505));
        Register(GeneralFormat.Lower, StringTable2.Lookup(-2076830528));
        Register(GeneralFormat.Upper, StringTable2.Lookup(-2076830468));
        Register(GeneralFormat.CharFormat, StringTable2.Lookup(-2076830488));
        // CharFormat, MergeFormat and MergeFormatInet match no case in either switch, so both
        // methods return None for them.
        Register(GeneralFormat.MergeFormat, StringTable2.Lookup(-2076829921));
        Register(GeneralFormat.MergeFormatInet, StringTable2.Lookup(-2076829939));
    }

    private static void Register(GeneralFormat format, string name)
    {
        formatNames.Add(format, name);
        // Keys are upper-cased with the invariant culture, so the reverse map does not depend on
        // the current locale.
        string key = name.ToUpperInvariant();
        // On a key collision the first registered format keeps the name. Later formats with that
        // name stay only in the forward map.
        if (!formatsByName.ContainsKey(key))
            formatsByName.Add(key, format);
    }

    /// <summary>
    /// True for each numbering format listed in ToNumberStyle, including DBChar. False for Caps,
    /// FirstCap, Lower, Upper, CharFormat, MergeFormat, MergeFormatInet and any value with no case.
    /// </summary>
    internal static bool HasNumberStyle(GeneralFormat format)
    {
        return ToNumberStyle(format) != NumberStyle.None;
    }

    /// <summary>
    /// The mapping is not one-to-one: several formats share a style, and some format names differ
    /// from the name of their style.
    /// </summary>
    internal static NumberStyle ToNumberStyle(GeneralFormat format)
    {
        switch (format)
        {
            case GeneralFormat.Aiueo:
                return NumberStyle.Aiueo;
            case GeneralFormat.UppercaseAlphabetic:
                return NumberStyle.UppercaseLetter;
            case GeneralFormat.LowercaseAlphabetic:
                return NumberStyle.LowercaseLetter;
            case GeneralFormat.Arabic:
                return NumberStyle.Arabic;
            // ArabicAbjad maps to Arabic2 while ArabicAlpha maps to Arabic1. The numbering of the
            // targets runs opposite to the order of the cases, so keep each pair as written.
            case GeneralFormat.ArabicAbjad:
                return NumberStyle.Arabic2;
            case GeneralFormat.ArabicAlpha:
                return NumberStyle.Arabic1;
            case GeneralFormat.ArabicDash:
                return NumberStyle.NumberInDash;
            // BahtText, DollarText and HindiLetter1 all fall back to plain Arabic numbering
            // instead of a style of their own.
            case GeneralFormat.BahtText:
                return NumberStyle.Arabic;
            // CardText maps to the generic Number style.
            case GeneralFormat.CardText:
                return NumberStyle.Number;
            case GeneralFormat.ChineseNum1:
                return NumberStyle.SimpChinNum1;
            case GeneralFormat.ChineseNum2:
                return NumberStyle.SimpChinNum2;
            case GeneralFormat.ChineseNum3:
                return NumberStyle.SimpChinNum3;
            case GeneralFormat.Chosung:
                return NumberStyle.Chosung;
            case GeneralFormat.CircleNum:
                return NumberStyle.NumberInCircle;
            // ToCaseStyle also gives DBChar the DoubleByte case, so a DBChar format carries both a
            // number style and a case style.
            case GeneralFormat.DBChar:
                return NumberStyle.ArabicFullWidth;
            // DBNum1 to DBNum4 map in order onto the Kanji family of styles.
            case GeneralFormat.DBNum1:
                return NumberStyle.Kanji;
            case GeneralFormat.DBNum2:
                return NumberStyle.KanjiDigit;
            case GeneralFormat.DBNum3:
                return NumberStyle.KanjiTraditional;
            case GeneralFormat.DBNum4:
                return NumberStyle.KanjiTraditional2;
            case GeneralFormat.DollarText:
                return NumberStyle.Arabic;
            case GeneralFormat.Ganada:
                return NumberStyle.Ganada;
            case GeneralFormat.GB1:
                return NumberStyle.GB1;
            case GeneralFormat.GB2:
                return NumberStyle.GB2;
            case GeneralFormat.GB3:
                return NumberStyle.GB3;
            case GeneralFormat.GB4:
                return NumberStyle.GB4;
            case GeneralFormat.Hebrew1:
                return NumberStyle.Hebrew1;
            case GeneralFormat.Hebrew2:
                return NumberStyle.Hebrew2;
            case GeneralFormat.Hex:
                return NumberStyle.Hex;
            case GeneralFormat.HindiArabic:
                return NumberStyle.HindiArabic;
            case GeneralFormat.HindiCardText:
                return NumberStyle.HindiCardinalText;
            case GeneralFormat.HindiLetter1:
                return NumberStyle.Arabic;
            case GeneralFormat.HindiLetter2:
                return NumberStyle.HindiLetter2;
            case GeneralFormat.Iroha:
                return NumberStyle.Iroha;
            // KanjiNum1 and KanjiNum2 map to the Hanja styles and KanjiNum3 to Hangul, not to
            // Kanji styles.
            case GeneralFormat.KanjiNum1:
                return NumberStyle.HanjaRead;
            case GeneralFormat.KanjiNum2:
                return NumberStyle.HanjaReadDigit;
            case GeneralFormat.KanjiNum3:
                return NumberStyle.Hangul;
            case GeneralFormat.Ordinal:
                return NumberStyle.Ordinal;
            case GeneralFormat.OrdText:
                return NumberStyle.OrdinalText;
            case GeneralFormat.UppercaseRoman:
                return NumberStyle.UppercaseRoman;
            case GeneralFormat.LowercaseRoman:
                return NumberStyle.LowercaseRoman;
            // SBChar maps to half-width digits, the counterpart of DBChar's full-width digits.
            case GeneralFormat.SBChar:
                return NumberStyle.ArabicHalfWidth;
            case GeneralFormat.ThaiArabic:
                return NumberStyle.ThaiArabic;
            case GeneralFormat.ThaiCardText:
                return NumberStyle.ThaiCardinalText;
            case GeneralFormat.ThaiLetter:
                return NumberStyle.ThaiLetter;
            case GeneralFormat.VietCardText:
                return NumberStyle.VietCardinalText;
            case GeneralFormat.Zodiac1:
                return NumberStyle.Zodiac1;
            case GeneralFormat.Zodiac2:
                return NumberStyle.Zodiac2;
            case GeneralFormat.Zodiac3:
                return NumberStyle.Zodiac3;
            // Case formats, merge formats and any value not listed give None, which HasNumberStyle
            // reads as false.
            default:
                return NumberStyle.None;
        }
    }

    /// <summary>
    /// Only five formats carry a case style, and DBChar is the one of them that also has a number
    /// style.
    /// </summary>
    internal static CaseStyle ToCaseStyle(GeneralFormat format)
    {
        switch (format)
        {
            case GeneralFormat.Caps:
                return CaseStyle.Caps;
            case GeneralFormat.FirstCap:
                return CaseStyle.FirstCap;
            case GeneralFormat.Lower:
                return CaseStyle.Lower;
            case GeneralFormat.Upper:
                return CaseStyle.Upper;
            case GeneralFormat.DBChar:
                return CaseStyle.DoubleByte;
            default:
                return CaseStyle.None;
        }
    }
}
