 /*
  * Converts integers to numbering text by mapping the public NumberStyle to the internal
  * NumberStyleCode and handing both to NumberWriter together with a language. The language comes
  * either from a custom format string through GetLanguage, or from a caller or thread LCID; on the
  * LCID paths it only affects letter styles. Parsing and plain number-to-text conversion go
  * straight to NumberWriter.
  */
 using System;
using System.Threading;

internal static class NumberFormatter {
    /// <summary>
    /// Used by the letter-style fallback in FormatLongWithLcid: 1053 is kept as given and every
    /// other LCID becomes 1033 when no valid format is supplied.
    /// </summary>
    private const int SwedishLcid = 1053;
    private const int EnglishUsLcid = 1033;

    /// <summary>
    /// Shortcut without custom format text; a Custom style then resolves through GetCustomStyleCode
    /// with that format.
    /// </summary>
    internal static string FormatInt(int value, ZenbeMex.NumberStyle style, bool upperCase) {
        return NumberFormatter.FormatIntWithCulture(value, style, string.Empty, upperCase);
    }

    /// <summary>
    /// Unlike the LCID paths, the language here comes from the format string for every style, and
    /// the int is widened to long for NumberWriter.
    /// </summary>
    internal static string FormatIntWithCulture(int value, ZenbeMex.NumberStyle style, string format, bool upperCase) {
        NumberStyleCode code = ToStyleCode(style, format);
        LanguageId language = GetLanguage(format);
        return NumberWriter.Write((long)value, code, upperCase, language);
    }

    /// <summary>
    /// The lcid argument only changes for letter styles. Example: LowercaseLetter with no valid
    /// format and lcid 1031 writes with 1033, while 1053 passes unchanged; Arabic with 1031 keeps
    /// 1031. A valid format takes priority and replaces lcid with the language GetLanguage picks
    /// from it.
    /// </summary>
    internal static string FormatLongWithLcid(long value, ZenbeMex.NumberStyle style, string format, bool upperCase, int lcid) {
        NumberStyleCode code = ToStyleCode(style, format);

        // A Custom style whose format starts with a letter also lands here, since
        // GetCustomStyleCode turns it into a letter code.
        if (code == NumberStyleCode.LowercaseLetter || code == NumberStyleCode.UppercaseLetter) {
            if (StringHelper.IsValid(format))
                lcid = (int)GetLanguage(format);
            else
                if (lcid != SwedishLcid)
                    lcid = EnglishUsLcid;
        }

        return NumberWriter.Write(value, code, upperCase, lcid);
    }

    internal static string FormatLongCurrentCulture(long value, ZenbeMex.NumberStyle style, bool upperCase) {
        // Reads the calling thread's culture, so the same value can format differently on threads
        // with different cultures.
        int lcid = System.Threading.Thread.CurrentThread.CurrentCulture.LCID;
        return FormatLongForLcid(value, style, upperCase, lcid);
    }

    internal static string FormatLongForLcid(long value, ZenbeMex.NumberStyle style, bool upperCase, int lcid) {
        return FormatLongWithLcid(value, style, string.Empty, upperCase, lcid);
    }

    /// <summary>
    /// Parsing is done entirely by NumberWriter.Parse; this wrapper adds no checks of its own.
    /// </summary>
    internal static int ParseNumber(string text) {
        return NumberWriter.Parse(text);
    }

    internal static string ConvertIntToText(int value) {
        return NumberWriter.ToText(value);
    }

    /// <summary>
    /// Each NumberStyle maps to the code of the same name and only Custom depends on the format.
    /// Any NumberStyle member without a case here throws ArgumentException, so a new style needs a
    /// case here as well as a NumberStyleCode member.
    /// </summary>
    private static NumberStyleCode ToStyleCode(ZenbeMex.NumberStyle style, string format) {
        switch (style) {
            case ZenbeMex.NumberStyle.None:
                return NumberStyleCode.None;
            case ZenbeMex.NumberStyle.Arabic:
                return NumberStyleCode.Arabic;
            case ZenbeMex.NumberStyle.UppercaseRoman:
                return NumberStyleCode.UppercaseRoman;
            case ZenbeMex.NumberStyle.LowercaseRoman:
                return NumberStyleCode.LowercaseRoman;
            case ZenbeMex.NumberStyle.UppercaseLetter:
                return NumberStyleCode.UppercaseLetter;
            case ZenbeMex.NumberStyle.LowercaseLetter:
                return NumberStyleCode.LowercaseLetter;
            case ZenbeMex.NumberStyle.Ordinal:
                return NumberStyleCode.Ordinal;
            case ZenbeMex.NumberStyle.Number:
                return NumberStyleCode.Number;
            case ZenbeMex.NumberStyle.OrdinalText:
                return NumberStyleCode.OrdinalText;
            case ZenbeMex.NumberStyle.Hex:
                return NumberStyleCode.Hex;
            case ZenbeMex.NumberStyle.ChicagoManual:
                return NumberStyleCode.ChicagoManual;
            case ZenbeMex.NumberStyle.Kanji:
                return NumberStyleCode.Kanji;
            case ZenbeMex.NumberStyle.KanjiDigit:
                return NumberStyleCode.KanjiDigit;
            case ZenbeMex.NumberStyle.AiueoHalfWidth:
                return NumberStyleCode.AiueoHalfWidth;
            case ZenbeMex.NumberStyle.IrohaHalfWidth:
                return NumberStyleCode.IrohaHalfWidth;
            case ZenbeMex.NumberStyle.ArabicFullWidth:
                return NumberStyleCode.ArabicFullWidth;
            case ZenbeMex.NumberStyle.ArabicHalfWidth:
                return NumberStyleCode.ArabicHalfWidth;
            case ZenbeMex.NumberStyle.KanjiTraditional:
                return NumberStyleCode.KanjiTraditional;
            case ZenbeMex.NumberStyle.KanjiTraditional2:
                return NumberStyleCode.KanjiTraditional2;
            case ZenbeMex.NumberStyle.NumberInCircle:
                return NumberStyleCode.NumberInCircle;
            case ZenbeMex.NumberStyle.DecimalFullWidth:
                return NumberStyleCode.DecimalFullWidth;
            case ZenbeMex.NumberStyle.Aiueo:
                return NumberStyleCode.Aiueo;
            case ZenbeMex.NumberStyle.Iroha:
                return NumberStyleCode.Iroha;
            case ZenbeMex.NumberStyle.LeadingZero:
                return NumberStyleCode.LeadingZero;
            case ZenbeMex.NumberStyle.Bullet:
                return NumberStyleCode.Bullet;
            case ZenbeMex.NumberStyle.Ganada:
                return NumberStyleCode.Ganada;
            case ZenbeMex.NumberStyle.Chosung:
                return NumberStyleCode.Chosung;
            case ZenbeMex.NumberStyle.GB1:
                return NumberStyleCode.GB1;
            case ZenbeMex.NumberStyle.GB2:
                return NumberStyleCode.GB2;
            case ZenbeMex.NumberStyle.GB3:
                return NumberStyleCode.GB3;
            case ZenbeMex.NumberStyle.GB4:
                return NumberStyleCode.GB4;
            case ZenbeMex.NumberStyle.Zodiac1:
                return NumberStyleCode.Zodiac1;
            case ZenbeMex.NumberStyle.Zodiac2:
                return NumberStyleCode.Zodiac2;
            case ZenbeMex.NumberStyle.Zodiac3:
                return NumberStyleCode.Zodiac3;
            case ZenbeMex.NumberStyle.TradChinNum1:
                return NumberStyleCode.TradChinNum1;
            case ZenbeMex.NumberStyle.TradChinNum2:
                return NumberStyleCode.TradChinNum2;
            case ZenbeMex.NumberStyle.TradChinNum3:
                return NumberStyleCode.TradChinNum3;
            case ZenbeMex.NumberStyle.TradChinNum4:
                return NumberStyleCode.TradChinNum4;
            case ZenbeMex.NumberStyle.SimpChinNum1:
                return NumberStyleCode.SimpChinNum1;
            case ZenbeMex.NumberStyle.SimpChinNum2:
                return NumberStyleCode.SimpChinNum2;
            case ZenbeMex.NumberStyle.SimpChinNum3:
                return NumberStyleCode.SimpChinNum3;
            case ZenbeMex.NumberStyle.SimpChinNum4:
                return NumberStyleCode.SimpChinNum4;
            case ZenbeMex.NumberStyle.HanjaRead:
                return NumberStyleCode.HanjaRead;
            case ZenbeMex.NumberStyle.HanjaReadDigit:
                return NumberStyleCode.HanjaReadDigit;
            case ZenbeMex.NumberStyle.Hangul:
                return NumberStyleCode.Hangul;
            case ZenbeMex.NumberStyle.Hanja:
                return NumberStyleCode.Hanja;
            case ZenbeMex.NumberStyle.Hebrew1:
                return NumberStyleCode.Hebrew1;
            case ZenbeMex.NumberStyle.Arabic1:
                return NumberStyleCode.Arabic1;
            case ZenbeMex.NumberStyle.Hebrew2:
                return NumberStyleCode.Hebrew2;
            case ZenbeMex.NumberStyle.Arabic2:
                return NumberStyleCode.Arabic2;
            case ZenbeMex.NumberStyle.HindiLetter1:
                return NumberStyleCode.HindiLetter1;
            case ZenbeMex.NumberStyle.HindiLetter2:
                return NumberStyleCode.HindiLetter2;
            case ZenbeMex.NumberStyle.HindiArabic:
                return NumberStyleCode.HindiArabic;
            case ZenbeMex.NumberStyle.HindiCardinalText:
                return NumberStyleCode.HindiCardinalText;
            case ZenbeMex.NumberStyle.ThaiLetter:
                return NumberStyleCode.ThaiLetter;
            case ZenbeMex.NumberStyle.ThaiArabic:
                return NumberStyleCode.ThaiArabic;
            case ZenbeMex.NumberStyle.ThaiCardinalText:
                return NumberStyleCode.ThaiCardinalText;
            case ZenbeMex.NumberStyle.VietCardinalText:
                return NumberStyleCode.VietCardinalText;
            case ZenbeMex.NumberStyle.NumberInDash:
                return NumberStyleCode.NumberInDash;
            case ZenbeMex.NumberStyle.LowercaseRussian:
                return NumberStyleCode.LowercaseRussian;
            case ZenbeMex.NumberStyle.UppercaseRussian:
                return NumberStyleCode.UppercaseRussian;
            // Custom is resolved from the format text rather than from the enum value.
            case ZenbeMex.NumberStyle.Custom:
                return GetCustomStyleCode(format);

            default:
                // The message is built with string.Format and includes the unmatched style value.
                throw new System.ArgumentException(string.Format(StringTable2.Lookup(-2077014047), style));
        }
    }

    /// <summary>
    /// Order matters: the first character's case is tested before the exact matches, so a format
    /// beginning with a letter never reaches them. Example: "abc" gives LowercaseLetter and "Abc"
    /// gives UppercaseLetter; an invalid format returns None, and a non-letter start matching none
    /// of the three strings throws ArgumentException.
    /// </summary>
    private static NumberStyleCode GetCustomStyleCode(string format) {
        if (!StringHelper.IsValid(format)) {
            return NumberStyleCode.None;
        }

        char first = format[0];
        // char.IsLower and char.IsUpper follow Unicode categories, so non-Latin letters such as
        // 'é' also count.
        if (char.IsLower(first)) {
            return NumberStyleCode.LowercaseLetter;
        }

        if (char.IsUpper(first)) {
            return NumberStyleCode.UppercaseLetter;
        }

        if (format == StringTable2.Lookup(-2077014524)) {
            return NumberStyleCode.CustomFormat1;
        }

        if (format == StringTable2.Lookup(-2077014493)) {
            return NumberStyleCode.CustomFormat2;
        }

        if (format == StringTable2.Lookup(-2077014449)) {
            return NumberStyleCode.CustomFormat3;
        }

        throw new System.ArgumentException(string.Format(StringTable2.Lookup(-2077014424), format));
    }

    /// <summary>
    /// Only exact matches against four looked-up strings select Turkish or Greek; any other format
    /// falls through to EnglishUS.
    /// </summary>
    private static LanguageId GetLanguage(string format) {
        if (format == StringTable2.Lookup(-2077014339) || format == StringTable2.Lookup(-2077014306))
            return LanguageId.TurkishTurkey;
        else if (format == StringTable2.Lookup(-2077014273) || format == StringTable2.Lookup(-2077001448))
            return LanguageId.GreekGreece; 
        else
            return LanguageId.EnglishUS; 
    }
}
