/*
 * Translates between GeneralFormat values and their registered name text, and derives a
 * NumberStyle and an ArgumentList case mode from a format. The static constructor fills two
 * private dictionaries once, before any member runs. The name-keyed dictionary holds upper-cased
 * keys, so a lookup needs an upper-cased name to match. GetNumberStyle and GetCaseMode are
 * independent switches. DBChar is the only format that both has a number style and yields a case
 * mode other than Original, while the case and merge formats have NumberStyle.None. HasNumberStyle
 * is a None test on GetNumberStyle.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;

/// <summary>
/// Provides mapping between GeneralFormat enum and corresponding number style and case.
/// </summary>
internal static class GeneralFormatMap
{
    /// <summary>
    /// Holds one name per format in the exact spelling passed to Add, so the ALPHABETIC and
    /// alphabetic entries stay distinct here.
    /// </summary>
    private static readonly Dictionary<GeneralFormat, string> mFormatToName = new Dictionary<GeneralFormat, string>();
    /// <summary>
    /// Keyed by the upper-cased name. Where two names differ only in case, the format registered
    /// first owns the key: ALPHABETIC maps to UppercaseAlphabetic and ROMAN to UppercaseRoman, and
    /// alphabetic and roman get no entry of their own.
    /// </summary>
    private static readonly Dictionary<string, GeneralFormat> mNameToFormat = new Dictionary<string, GeneralFormat>();

    /// <summary>
    /// Runs once, before first use of the class. The order of the Add calls decides which format
    /// wins a name that clashes ignoring case, so moving a lowercase variant above its uppercase
    /// twin would change which format the reverse map returns.
    /// </summary>
    static GeneralFormatMap()
    {
        Add(GeneralFormat.Aiueo, "Aiueo");
        Add(GeneralFormat.UppercaseAlphabetic, "ALPHABETIC");
        Add(GeneralFormat.LowercaseAlphabetic, "alphabetic");
        Add(GeneralFormat.Arabic, "Arabic");
        Add(GeneralFormat.ArabicAbjad, "ArabicAbjad");
        Add(GeneralFormat.ArabicAlpha, "ArabicAlpha");
        Add(GeneralFormat.ArabicDash, "ArabicDash");
        Add(GeneralFormat.BahtText, "BahtText");
        Add(GeneralFormat.CardText, "CardText");
        Add(GeneralFormat.ChineseNum1, "ChineseNum1");
        Add(GeneralFormat.ChineseNum2, "ChineseNum2");
        Add(GeneralFormat.ChineseNum3, "ChineseNum3");
        Add(GeneralFormat.Chosung, "Chosung");
        Add(GeneralFormat.CircleNum, "CircleNum");
        Add(GeneralFormat.DBChar, "DBChar");
        Add(GeneralFormat.DBNum1, "DBNum1");
        Add(GeneralFormat.DBNum2, "DBNum2");
        Add(GeneralFormat.DBNum3, "DBNum3");
        Add(GeneralFormat.DBNum4, "DBNum4");
        Add(GeneralFormat.DollarText, "DollarText");
        Add(GeneralFormat.Ganada, "Ganada");
        Add(GeneralFormat.GB1, "GB1");
        Add(GeneralFormat.GB2, "GB2");
        Add(GeneralFormat.GB3, "GB3");
        Add(GeneralFormat.GB4, "GB4");
        Add(GeneralFormat.Hebrew1, "Hebrew1");
        Add(GeneralFormat.Hebrew2, "Hebrew2");
        Add(GeneralFormat.Hex, "Hex");
        Add(GeneralFormat.HindiArabic, "HindiArabic");
        Add(GeneralFormat.HindiCardText, "HindiCardText");
        Add(GeneralFormat.HindiLetter1, "HindiLetter1");
        Add(GeneralFormat.HindiLetter2, "HindiLetter2");
        Add(GeneralFormat.Iroha, "Iroha");
        Add(GeneralFormat.KanjiNum1, "KanjiNum1");
        Add(GeneralFormat.KanjiNum2, "KanjiNum2");
        Add(GeneralFormat.KanjiNum3, "KanjiNum3");
        Add(GeneralFormat.Ordinal, "Ordinal");
        Add(GeneralFormat.OrdText, "OrdText");
        Add(GeneralFormat.UppercaseRoman, "ROMAN");
        Add(GeneralFormat.LowercaseRoman, "roman");
        Add(GeneralFormat.SBChar, "SBCHAR");
        Add(GeneralFormat.ThaiArabic, "ThaiArabic");
        Add(GeneralFormat.ThaiCardText, "ThaiCardText");
        Add(GeneralFormat.ThaiLetter, "ThaiLetter");
        Add(GeneralFormat.VietCardText, "VietCardText");
        Add(GeneralFormat.Zodiac1, "Zodiac1");
        Add(GeneralFormat.Zodiac2, "Zodiac2");
        Add(GeneralFormat.Zodiac3, "Zodiac3");
        Add(GeneralFormat.Caps, "Caps");
        Add(GeneralFormat.FirstCap, "FirstCap");
        Add(GeneralFormat.Lower, "Lower");
        Add(GeneralFormat.Upper, "Upper");
        Add(GeneralFormat.CharFormat, "CHARFORMAT");
        Add(GeneralFormat.MergeFormat, "MERGEFORMAT");
        Add(GeneralFormat.MergeFormatInet, "MERGEFORMATINET");
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException if a format is registered twice. Inside the static
    /// constructor that surfaces as TypeInitializationException and leaves every member of the
    /// class unusable. A repeated name, by contrast, is skipped only in the reverse map.
    /// </summary>
    private static void Add(GeneralFormat generalFormat, string name)
    {
        mFormatToName.Add(generalFormat, name);
        // ToUpperInvariant keeps keys independent of the current culture. The ContainsKey guard is
        // what lets alphabetic and roman register after their uppercase forms without throwing.
        if (!mNameToFormat.ContainsKey(name.ToUpperInvariant()))
            mNameToFormat.Add(name.ToUpperInvariant(), generalFormat);
    }

    /// <summary>
    /// Checks whether the format maps to a number style.
    /// </summary>
    internal static bool HasNumberStyle(GeneralFormat generalFormat)
    {
        // True for every format listed in GetNumberStyle's switch. False for Caps, FirstCap,
        // Lower, Upper, CharFormat, MergeFormat, MergeFormatInet and any other value reaching the
        // default branch.
        return (GetNumberStyle(generalFormat) != NumberStyle.None);
    }

    /// <summary>
    /// Converts GeneralFormat enum to NumberStyle if possible.
    /// </summary>
    internal static NumberStyle GetNumberStyle(GeneralFormat generalFormat)
    {
        // Several formats share one style: Arabic, BahtText, DollarText and HindiLetter1 all
        // return NumberStyle.Arabic. The returned style alone therefore cannot tell which of them
        // was passed in.
        switch (generalFormat)
        {
            case GeneralFormat.Aiueo:
                return NumberStyle.Aiueo;
            case GeneralFormat.UppercaseAlphabetic:
                return NumberStyle.UppercaseLetter;
            case GeneralFormat.LowercaseAlphabetic:
                return NumberStyle.LowercaseLetter;
            case GeneralFormat.Arabic:
                return NumberStyle.Arabic;
            case GeneralFormat.ArabicAbjad:
                return NumberStyle.Arabic2;
            case GeneralFormat.ArabicAlpha:
                return NumberStyle.Arabic1;
            case GeneralFormat.ArabicDash:
                return NumberStyle.NumberInDash;
            case GeneralFormat.BahtText:
                return NumberStyle.Arabic;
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
            case GeneralFormat.DBChar:
                return NumberStyle.ArabicFullWidth;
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
            // Unlisted values return None rather than throwing, including integers cast to
            // GeneralFormat that match no member.
            default:
                return NumberStyle.None;
        }
    }

    /// <summary>
    /// Determines which case mode must be applied to the number format.
    /// </summary>
    internal static ArgumentList GetCaseMode(GeneralFormat generalFormat)
    {
        // Only five formats produce something other than Original. Every number-style format
        // except DBChar falls to the default branch here.
        switch (generalFormat)
        {
            case GeneralFormat.Caps:
                return ArgumentList.UpperCase;
            case GeneralFormat.FirstCap:
                return ArgumentList.FirstCharUpperCase;
            case GeneralFormat.Lower:
                return ArgumentList.Lowercase;
            case GeneralFormat.Upper:
                return ArgumentList.Uppercase;
            // DBChar appears in both switches, so a caller consulting both gets ArabicFullWidth
            // from GetNumberStyle and FullWidth from this method.
            case GeneralFormat.DBChar:
                return ArgumentList.FullWidth;
            default:
                return ArgumentList.Original;
        }
    }
}
