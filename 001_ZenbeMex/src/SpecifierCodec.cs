/*
 * Converts between text specifiers and ColorValue2 values. ParseCode matches one compiled pattern
 * and acts on the first non-empty group among a relative form, a named value and several hex
 * forms. FormatCodeOptions goes the other way, trying the dicj() and relative kinds first, then a
 * name, then a short or full hex form. ParseTriple and ParseSigned read two further forms with
 * their own patterns.
 */
using System;
using System.Text.RegularExpressions;

internal static class SpecifierCodec
{
    private static readonly Regex codePattern = new Regex(StringTable2.Lookup(-2076667361), RegexOptions.IgnoreCase | RegexOptions.Compiled);
    private static readonly Regex triplePattern = new Regex(StringTable2.Lookup(-2076667293), RegexOptions.IgnoreCase | RegexOptions.Compiled);
    private static readonly Regex signedPattern = new Regex(StringTable2.Lookup(-2076667254), RegexOptions.IgnoreCase | RegexOptions.Compiled);
    internal static ColorValue2 ParseCode(string text)
    {
        Match match = SpecifierCodec.codePattern.Match(text);
        // Group numbers are fixed by the pattern text, so changing the pattern means renumbering
        // these lookups and those in the relative branch.
        string relativePart = match.Groups[2].Value;
        string namedPart = match.Groups[8].Value;
        string hexPart = match.Groups[6].Value;
        string altHexPart = match.Groups[10].Value;
        string hex3 = match.Groups[12].Value;
        string shortPart = match.Groups[13].Value;
        // The groups are tested in a fixed order, relative first, so an earlier group wins; when
        // all are empty, the last check throws InvalidOperationException.
        if (StringHelper.IsValid(relativePart))
        {
            // Relative values use kind 239 with a scheme code 240 to 243 from group 3, a sign code
            // 1 to 3 from group 4 and an amount from group 5; any other scheme or sign text
            // throws.
            int kind = 239;
            string schemeText = match.Groups[3].Value;
            int scheme;
            if (!(schemeText == StringTable2.Lookup(-2076715305)))
            {
                if (!(schemeText == StringTable2.Lookup(-2076667218)))
                {
                    if (!(schemeText == StringTable2.Lookup(-2076795550)))
                    {
                        if (!(schemeText == StringTable2.Lookup(-2077014539)))
                            throw new InvalidOperationException(SpecifierCodec.BuildErrorMessage(text));
                        scheme = 243;
                    }
                    else
                        scheme = 242;
                }
                else
                    scheme = 241;
            }
            else
                scheme = 240;
            string signText = match.Groups[4].Value;
            int sign;
            if (!(signText == StringTable2.Lookup(-2076802543)))
            {
                if (!(signText == StringTable2.Lookup(-2076802548)))
                {
                    if (!(signText == StringTable2.Lookup(-2076667171)))
                        throw new InvalidOperationException(SpecifierCodec.BuildErrorMessage(text));
                    sign = 3;
                }
                else
                    sign = 2;
            }
            else
                sign = 1;
            int amount = NumberFormatter3.dxhi(match.Groups[5].Value);
            return new ColorValue2(kind, scheme, sign, amount);
        }
        if (StringHelper.IsValid(namedPart))
        {
            // Three fixed names map to predefined values; any other name is resolved by bxy.aoof.
            if (namedPart == StringTable2.Lookup(-2076901369))
                return ColorValue2.diby;
            if (namedPart == StringTable2.Lookup(-2076667189))
                return ColorValue2.dhwv;
            if (namedPart == StringTable2.Lookup(-2076667142))
                return ColorValue2.Auto;
            return bxy.aoof(namedPart);
        }
        if (StringHelper.IsValid(hexPart))
            return ValueConverter8.ParseColor(hexPart);
        if (StringHelper.IsValid(altHexPart))
            return ValueConverter8.ParseColor(altHexPart);
        if (StringHelper.IsValid(hex3))
        {
            // Each of the three digits is doubled, so "1a2" becomes "11aa22" before parsing.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(6);
            for (int index = 0; index < hex3.Length; ++index)
            {
                char ch = hex3[index];
                stringBuilder.Append(ch);
                stringBuilder.Append(ch);
            }
            return ValueConverter8.ParseColor(stringBuilder.ToString());
        }
        if (!StringHelper.IsValid(shortPart))
            throw new InvalidOperationException(SpecifierCodec.BuildErrorMessage(text));
        System.Text.StringBuilder shortBuilder = new System.Text.StringBuilder(6);
        // Only the character at index 1 of the short part is used, appended twice after a fixed
        // prefix.
        shortBuilder.Append(StringTable2.Lookup(-2076650453));
        shortBuilder.Append(shortPart[1]);
        shortBuilder.Append(shortPart[1]);
        return ValueConverter8.ParseColor(shortBuilder.ToString());
    }

    internal static string FormatCode(ColorValue2 value)
    {
        return SpecifierCodec.FormatCodeOptions(value, true, false);
    }

    internal static string FormatCodeOptions(ColorValue2 value, bool allowShortForm, bool upperCase)
    {
        // dicj() values format as the same text that ParseCode maps to ColorValue2.Auto.
        if (value.dicj())
        {
            return StringTable2.Lookup(-2076667142);
        }
        if (value.dicf() == 239)
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            // For kind 239, GetRed holds the scheme code, GetGreen the sign code and GetBlue the
            // amount, as ParseCode builds them; red 17 formats as the text ParseCode maps to
            // ColorValue2.diby, and any other code returns null.
            if (value.GetRed() >= 240)
            {
                switch (value.GetRed())
                {
                    case 240:
                        stringBuilder.Append(StringTable2.Lookup(-2076667145));
                        break;
                    case 241:
                        stringBuilder.Append(StringTable2.Lookup(-2076667165));
                        break;
                    case 242:
                        stringBuilder.Append(StringTable2.Lookup(-2076666607));
                        break;
                    case 243:
                        stringBuilder.Append(StringTable2.Lookup(-2076666611));
                        break;
                    default:
                        return null;
                }
                switch (value.GetGreen())
                {
                    case 1:
                        stringBuilder.Append(StringTable2.Lookup(-2076802543));
                        break;
                    case 2:
                        stringBuilder.Append(StringTable2.Lookup(-2076802548));
                        break;
                    case 3:
                        stringBuilder.Append(StringTable2.Lookup(-2076667171));
                        break;
                    default:
                        return null;
                }
                stringBuilder.AppendFormat(StringTable2.Lookup(-2076896362), (object)value.GetBlue());
            }
            else
            {
                if (value.GetRed() != 17)
                    return null;
                stringBuilder.Append(StringTable2.Lookup(-2076901369));
            }
            return stringBuilder.ToString();
        }

        string text = bxy.aoof(value);
        // A name from bxy.aoof wins over hex; an empty string means no name.
        if (text != string.Empty)
            return text;
        // The short form needs allowShortForm, dicf() of 255 and equal hex digits in every
        // component; for 0x33, 0x66, 0x99 FormatDigit yields 3, 6 and 9. upperCase applies only to
        // the full form.
        if (allowShortForm && value.dicf() == byte.MaxValue && (SpecifierCodec.IsDoubledDigit(value.GetRed()) && SpecifierCodec.IsDoubledDigit(value.GetGreen())) && SpecifierCodec.IsDoubledDigit(value.GetBlue()))
        {
            return string.Format(StringTable2.Lookup(-2076666561), (object)SpecifierCodec.FormatDigit(value.GetRed()), (object)SpecifierCodec.FormatDigit(value.GetGreen()), (object)SpecifierCodec.FormatDigit(value.GetBlue()));
        }
        string formatted = string.Format(StringTable2.Lookup(-2076666561), (object)SpecifierCodec.FormatComponent(value.GetRed()), (object)SpecifierCodec.FormatComponent(value.GetGreen()), (object)SpecifierCodec.FormatComponent(value.GetBlue()));
        if (!upperCase)
            return formatted;
        return formatted.ToUpper();
    }

    internal static ColorValue2 ParseTriple(string text)
    {
        MatchCollection matchCollection = SpecifierCodec.triplePattern.Matches(text);
        // Exactly three matches are needed and the first must contain a fixed marker text;
        // otherwise null is returned. int.Parse throws on numbers that do not fit an int.
        if (matchCollection.Count != 3 || !matchCollection[0].Groups[1].Value.Contains(StringTable2.Lookup(-2076429868)))
            return (ColorValue2)null;
        return ColorValue2.dicc(int.Parse(matchCollection[0].Groups[2].Value), int.Parse(matchCollection[1].Groups[2].Value), int.Parse(matchCollection[2].Groups[2].Value));
    }

    internal static int ParseSigned(string text)
    {
        Match match = SpecifierCodec.signedPattern.Match(text);
        StringComparison comparison1 = StringComparison.InvariantCulture;
        // One sign prefix returns the number as is, the other returns it negated, and text with
        // neither prefix gives 0.
        if (match.Groups[1].Value.StartsWith(StringTable2.Lookup(-2076802548), comparison1))
        {
            return int.Parse(match.Groups[2].Value);
        }
        StringComparison comparison2 = StringComparison.InvariantCulture;
        if (!match.Groups[1].Value.StartsWith(StringTable2.Lookup(-2076802543), comparison2))
            return 0;
        return -int.Parse(match.Groups[2].Value);
    }

    private static string BuildErrorMessage(string text)
    {
        return string.Format(StringTable2.Lookup(-2076666578), (object)text);
    }

    private static string FormatComponent(int component)
    {
        return NumberFormatter3.dxhc(component);
    }

    private static string FormatDigit(int component)
    {
        // Uses only the low hex digit, which IsDoubledDigit has already found equal to the high
        // one.
        return NumberFormatter3.dxgs(component % 16);
    }

    private static bool IsDoubledDigit(int component)
    {
        // True when both hex digits match: 0x33 (51) gives 3 and 3, while 0x34 (52) gives 3 and 4.
        return component / 16 == component % 16;
    }
}
