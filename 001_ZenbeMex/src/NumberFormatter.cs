/*
 * Turns a list or field number into text in one of many numbering styles. FormatNumber is a switch
 * over CallNode that either formats the value here or hands it to another converter. Local styles
 * are Arabic, Roman, full-width, enclosed characters, repeated letters or symbols, and kana.
 * Styles not listed fall back to plain Arabic digits. Letter styles share RepeatSymbol, which
 * cycles through an alphabet and repeats the chosen letter on each pass. ParseColumnIndex and
 * NumberToColumnLetters convert between zero-based column indexes and spreadsheet-style letter
 * names of at most seven letters.
 */
using System;
using System.Collections.Generic;

internal static class NumberFormatter
{
    /// <summary>
    /// Rows are places (0 ones, 1 tens, 2 hundreds) and columns are digits 0 to 9. Column 0 is
    /// empty, so zero digits add nothing. ToLowerRoman indexes the table as [place, digit].
    /// </summary>
    static readonly string[,] RomanDigits = new string[,]
    {
        { string.Empty,StringTable.cgza(1247037702),StringTable.cgza(1247114084),StringTable.cgza(1247114067),StringTable.cgza(1247082334),StringTable.cgza(1247024129),StringTable.cgza(1247134728),StringTable.cgza(1247114057),StringTable.cgza(1247114055),StringTable.cgza(1247114044) },
        { string.Empty,StringTable.cgza(1247031777),StringTable.cgza(1247114027),StringTable.cgza(1247114018),StringTable.cgza(1247114008),StringTable.cgza(1247024209),StringTable.cgza(1247114007),StringTable.cgza(1247113998),StringTable.cgza(1247113988),StringTable.cgza(1247113969) },
        { string.Empty,StringTable.cgza(1247031683),StringTable.cgza(1247113960),StringTable.cgza(1247113959),StringTable.cgza(1247113949),StringTable.cgza(1247024257),StringTable.cgza(1247113940),StringTable.cgza(1247113923),StringTable.cgza(1247113913),StringTable.cgza(1247139166) }
    };

    /// <summary>
    /// Bullet and None give an empty string, and any style not listed uses FormatArabic. Russian
    /// and Thai styles force their culture, whatever culture is passed in.
    /// </summary>
    public static string FormatNumber(long value, CallNode format, bool prevTabsNumberingLevel, ColorValue3 culture)
    {
        switch (format)
        {
            case CallNode.IdeographLegalTraditional:
                return NumeralConverter2.ToWords(value, false);
            case CallNode.JapaneseLegal:
                return NumeralConverter2.ToWords(value, true);
            case CallNode.Arabic:
                return FormatArabic(value);
            case CallNode.DecimalFullWidth:
                return ToFullWidthDigits(value);
            case CallNode.Bullet:
                return string.Empty;
            case CallNode.KanjiDigitIdeographicEnclosingCircle:
                return lhn.cofa(value);
            case CallNode.DecimalEnclosingFullstopLegal:
                return lhn.cofb(value);
            case CallNode.DecimalHalfWidth:
                return FormatFixedWidth(value);
            case CallNode.JapaneseDigitalTenThousand:
                return NumeralConverter2.ToWordsDefault(value);
            case CallNode.IdeographDigital:
                return NumeralConverter2.ToPaddedDigits(value, 0);
            case CallNode.JapaneseCounting:
                return NumeralConverter2.ToNumeral(value);
            case CallNode.DecimalZero:
                return FormatHelper.FormatLongPadded(value);
            case CallNode.DecimalGrouped:
                return FormatHelper.FormatLongGrouped(value);
            case CallNode.DecimalSigned:
                return FormatHelper.FormatLongSigned(value);
            case CallNode.DecimalFixed:
                return FormatHelper.FormatLongFixed(value);
            case CallNode.LowercaseLetter:
                return ToLowerLetter(value, culture);
            case CallNode.LowercaseRoman:
                return ToLowerRoman(value);
            case CallNode.LowercaseRussian:
                return ToLowerLetter(value, ColorValue3.RussianRussia);
            case CallNode.CardinalText:
                return tgc.eemt(value, true, prevTabsNumberingLevel, culture);
            case CallNode.DecimalEnclosedCircle:
                return ToCircledNumber(value);
            case CallNode.NumberInDash:
                return FormatWithTemplate(value);
            case CallNode.Ordinal:
                return jqz.cgzi(value);
            case CallNode.OrdinalText:
                return tgc.eemt(value, false, prevTabsNumberingLevel, culture);
            case CallNode.UppercaseLetter:
                return ToUpperLetter(value, culture);
            case CallNode.UppercaseRoman:
                return ToUpperRoman(value);
            case CallNode.UppercaseRussian:
                return ToUpperLetter(value, ColorValue3.RussianRussia);
            case CallNode.Chicago:
                return FormatChicago(value);
            case CallNode.TaiwaneseCounting:
            case CallNode.TaiwaneseCountingThousand:
            case CallNode.TaiwaneseDigital:
            case CallNode.ChineseCounting:
            case CallNode.ChineseLegalSimplified:
            case CallNode.ChineseCountingThousand:
                return qmq.dqlq(value, format);
            case CallNode.Iroha:
            case CallNode.Aiueo:
                return ToKanaLetter(value, format);
            case CallNode.KoreanDigital:
                return obk.dbfw(value);
            case CallNode.KoreanCounting:
                return obk.dbfx(value);
            case CallNode.KoreanLegal:
                return obk.dbfy(value);
            case CallNode.DecimalEnclosedFullstop:
                return ToFullStopNumber(value);
            case CallNode.DecimalEnclosedParen:
                return ToParenthesizedNumber(value);
            case CallNode.DecimalEnclosedCircleChinese:
                return ToCircledChineseNumber(value);
            case CallNode.IdeographEnclosedCircle:
                return ToParenthesizedIdeograph(value);
            case CallNode.None:
                return string.Empty;
            case CallNode.ThaiLetters:
                return ToLowerLetter(value, ColorValue3.Thai);
            case CallNode.CardinalWords:
                return NumberWords.ToEnglishWords(value);
            case CallNode.ArabicAlpha:
                return wtp.ewfc(value);
            case CallNode.HebrewAlpha:
                return NumberWordConverter.ToFirstCycleName(value);
            case CallNode.HebrewAlphaDigits:
                return NumberWordConverter.ToDigitString(value);
            case CallNode.HebrewAlpha2:
                return NumberWordConverter.ToSecondCycleName(value);
            case CallNode.HebrewAlpha1000:
                return NumberWordConverter.ToNumeralWords(value);
            default:
                return FormatArabic(value);
        }
    }

    /// <summary>
    /// Ordinal is the only style that receives the raw integer culture. Every other style gets it
    /// cast to ColorValue3, and ToUpperLetter later hands that value to CultureInfo.
    /// </summary>
    public static string FormatNumberWithCode(long value, CallNode format,
        bool prevTabsNumberingLevel, int culture)
    {
        if (format == CallNode.Ordinal)
        {
            return jqz.cgzi(value, culture);
        }
        return FormatNumber(value, format, prevTabsNumberingLevel, (ColorValue3)culture);
    }

    /// <summary>
    /// Reads a letter name back to a zero-based column index. Returns -1 when StringHelper.dwlf
    /// rejects the text or it is longer than seven characters. Every letter but the last adds its
    /// dwle value plus one before multiplying by 26; this undoes the minus-one step in
    /// NumberToColumnLetters.
    /// </summary>
    public static int ParseColumnIndex(string value)
    {
        if (!StringHelper.dwlf(value) || value.Length > 7)
            return -1;

        // ret is a long, so a seven-letter name can exceed int.MaxValue without wrapping; such
        // names become -1 below.
        long ret = 0;
        for (int i = 0; i < value.Length - 1; i++)
        {
            ret += StringHelper.dwle(value[i]) + 1;
            ret *= 26;
        }
        ret += StringHelper.dwle(value[value.Length - 1]);

        if (ret > int.MaxValue)
            return -1;

        return (int)ret;
    }

    /// <summary>
    /// Fills a seven-slot builder from the right end. Each step writes value % 26 as a letter and
    /// continues with value / 26 - 1. For example, 27 gives 'B', then 0 gives 'A', so the result is
    /// "AB"; 0 is "A", 25 is "Z" and 26 is "AA". int.MaxValue needs seven letters, so the slots
    /// suffice. Negative input returns null.
    /// </summary>
    public static string NumberToColumnLetters(int value)
    {
        if (value < 0)
            return null;

        int i = 7;

        System.Text.StringBuilder ret = new System.Text.StringBuilder(StringTable.cgza(1247113910));

        for (; value >= 0; value = value / 26 - 1)
        {
            ret[--i] = (char)(value % 26 + 'A');
        }

        return ret.ToString(i, 7 - i);
    }

    /// <summary>
    /// Folds any positive value into 1..392 so kana styles repeat on a fixed cycle: 392 stays 392
    /// and 393 maps to 1. C# % keeps the sign, so 0 gives 0 and negatives go lower; ToKanaLetter
    /// screens those out first.
    /// </summary>
    internal static int CycleIndex(long value)
    {
        // 2 * 14 * 14
        return (int)((value - 1) % 392) + 1;
    }

    static string FormatWithTemplate(long value)
    {
        return string.Format(StringTable.cgza(1247113888), value);
    }

    static string FormatArabic(long value)
    {
        return value.ToString();
    }

    /// <summary>
    /// Longs outside the int range go to a separate long formatter, because FormatIntFixed takes an
    /// int.
    /// </summary>
    static string FormatFixedWidth(long value)
    {
        if (value < Int32.MinValue || value > Int32.MaxValue)
            return FormatHelper.FormatLongWidthA(value);
        return FormatHelper.FormatIntFixed((int)value);
    }

    static string FormatChicago(long value)
    {
        return RepeatSymbol(value, StringTable.cgza(1247113874));
    }

    static string ToLowerRoman(long value)
    {
        // As used here, Split(value, 3) gives three-digit groups, lowest first. For 1994 that is
        // [994, 1], so one 'm' is written for the thousands. 994 is then split into digits [4, 9,
        // 9], which are read from the hundreds down.
        List<int> digitArray = DigitSplitter.Split(value, 3);
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        if (digitArray.Count > 1)
        {
            for (int i = 0; i < digitArray[1]; i++)
                sb.Append('m');
        }

        List<int> lastDigitArray = DigitSplitter.Split(digitArray[0], 1);
        for (int i = lastDigitArray.Count - 1; i >= 0; i--)
        {
            sb.Append(RomanDigits[i, lastDigitArray[i]]);
        }
        return sb.ToString();
    }

    static string ToUpperRoman(long value)
    {
        return ToLowerRoman(value).ToUpperInvariant();
    }

    /// <summary>
    /// 65296 is U+FF10, the full-width digit zero, so digit d becomes U+FF10 + d. Digits are
    /// appended from the highest place down.
    /// </summary>
    static string ToFullWidthDigits(long value)
    {
        List<int> digitArray = DigitSplitter.Split(value, 1);
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = digitArray.Count - 1; i >= 0; --i)
        {
            sb.Append((char)(65296 + digitArray[i]));
        }
        return sb.ToString();
    }

    static string ToCircledNumber(long value)
    {
        return ToEnclosedChar(value, 9312, 9331);
    }

    /// <summary>
    /// Values below 1 give an empty string. With an alphabet of length n, the zero-based cycle
    /// position num picks letter num % n and repeats it num / n + 1 times. CycleIndex keeps num
    /// below 392, which bounds the repeat count.
    /// </summary>
    static string ToKanaLetter(long value, CallNode style)
    {
        if (value <= 0)
            return string.Empty;

        string str = style == CallNode.Iroha ? StringTable.cgza(1247113804) : StringTable.cgza(1247113859);
        int num = CycleIndex(value) - 1;
        return new string(str[num % str.Length], num / str.Length + 1);
    }

    /// <summary>
    /// Values outside 1..int.MaxValue give an empty string. Otherwise num = value - 1 picks letter
    /// num % length, repeated num / length + 1 times. With a three-letter string, value 5 gives num
    /// 4, so the second letter appears twice.
    /// </summary>
    static string RepeatSymbol(long value, string str)
    {
        if (value < 1)
            return string.Empty;

        if (value > int.MaxValue)
            return string.Empty;

        int num = (int)value - 1;
        int number = num / str.Length;
        int index = num - number * str.Length;
        return new string(str[index], number + 1);
    }

    /// <summary>
    /// Greek goes to osr.dfoj; every other culture takes an alphabet from GetAlphabet and goes
    /// through RepeatSymbol.
    /// </summary>
    static string ToLowerLetter(long value, ColorValue3 culture)
    {
        if (culture == ColorValue3.GreekGreece)
            return osr.dfoj(value);

        string str = GetAlphabet(culture);
        return RepeatSymbol(value, str);
    }

    /// <summary>
    /// The culture value is used as a culture identifier for CultureInfo, so upper-casing follows
    /// that culture's rules. A value that is not a valid identifier makes that constructor throw.
    /// </summary>
    static string ToUpperLetter(long value, ColorValue3 culture)
    {
        return ToLowerLetter(value, culture).ToUpper(new System.Globalization.CultureInfo((int)culture));
    }

    /// <summary>
    /// Only Russian, Turkish, Thai and Swedish get their own alphabets; every other culture uses
    /// the default string.
    /// </summary>
    static string GetAlphabet(ColorValue3 culture)
    {
        switch (culture)
        {
            case ColorValue3.RussianRussia:
                return StringTable.cgza(1247113741);
            case ColorValue3.TurkishTurkey:
                return StringTable.cgza(1247113676);
            case ColorValue3.Thai:
                return StringTable.cgza(1247113603);
            case ColorValue3.SwedishSweden:
                return StringTable.cgza(1247113514);
            default:
                return StringTable.cgza(1247113486);
        }
    }

    static string ToFullStopNumber(long value)
    {
        return ToEnclosedChar(value, 9352, 9371);
    }

    static string ToParenthesizedNumber(long value)
    {
        return ToEnclosedChar(value, 9332, 9351);
    }

    static string ToCircledChineseNumber(long value)
    {
        return ToCircledNumber(value);
    }

    static string ToParenthesizedIdeograph(long value)
    {
        return ToEnclosedChar(value, 12832, 12841);
    }

    /// <summary>
    /// Maps 1 to beginUnicode and counts up. Any value whose code falls outside [beginUnicode,
    /// endUnicode] is written as Arabic digits instead. For circled numbers (9312 is U+2460) that
    /// covers 1 to 20: 3 gives U+2462, while 0 and 21 come out as "0" and "21". The parenthesized
    /// ideograph range holds ten values.
    /// </summary>
    static string ToEnclosedChar(long value, int beginUnicode, int endUnicode)
    {
        long newValue = value - 1 + beginUnicode;
        if (newValue >= beginUnicode && newValue <= endUnicode)
        {
            return ((char)(newValue)).ToString();
        }
        else
        {
            return FormatArabic(value);
        }
    }
}
