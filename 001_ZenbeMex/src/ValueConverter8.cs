/*
 * Static helpers that turn values into strings and back. They cover control-character escaping,
 * run encoding from a FontBuilder, integer, hex, color and version parsing, byte padding, unit
 * conversion and fixed string-to-code tables. Most of the formatting and parsing is handed to
 * NumberFormatter3, StringHelper and format strings from StringTable2, and no state is kept apart
 * from the '#' trim set.
 */
using System;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class ValueConverter8
{
    internal static string EscapeControlChars(string text)
    {
        // Character codes 0 through 8 are each replaced by the table format applied to the code
        // plus one, so code 0 becomes the format filled with 1.
        for (int i = 0; i < 9; i++)
        {
            text = text.Replace(((char)i).ToString(), FormatOneBasedIndex(i));
        }
        return text;
    }

    internal static string EncodeTextRuns(FontBuilder builder)
    {
        string text = builder.eejp();
        int[] values = builder.eejo();
        NumberStyle[] styles = builder.eejn();
        StringBuilder stringBuilder = new StringBuilder();
        int i = 0;
        int num = 0;
        // Each pass writes one run: the current character's code as a one-based index, then
        // values[num] and styles[num], each followed by ':'. A following character above code 8 is
        // then appended and consumed. Example: code 1, 'A', code 2 gives run 0 with index 2 and
        // 'A', and run 1 with index 3 and nothing after it. values and styles need an entry for
        // every run, or the indexing throws.
        while (i < text.Length)
        {
            stringBuilder.Append(FormatOneBasedIndex((int)text[i++]));
            stringBuilder.Append(':');
            stringBuilder.Append(NumberFormatter3.dxgm(values[num]));
            stringBuilder.Append(':');
            stringBuilder.Append(NumberFormatter3.dxgm((int)styles[num]));
            stringBuilder.Append(':');
            if (i < text.Length)
            {
                char c = text[i];
                if (c > '\b')
                {
                    stringBuilder.Append(c);
                    i++;
                }
            }
            num++;
        }
        return stringBuilder.ToString();
    }

    internal static string FormatOneBasedIndex(int index)
    {
        return string.Format(StringTable2.Lookup(-2077014148), index + 1);
    }

    internal static string UnescapeControlChars(string text)
    {
        // Codes 0 through 9 are restored in ascending order by replacing the table prefix followed
        // by i + 1 with the character whose code is i.
        for (int i = 0; i < 10; i++)
        {
            text = text.Replace(StringTable2.Lookup(-2076896335) + (i + 1).ToString(), ((char)i).ToString());
        }
        return text;
    }

    internal static string JoinIntList(int[] values)
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < values.Length; i++)
        {
            stringBuilder.Append(NumberFormatter3.dxgm(values[i]));
            stringBuilder.Append(',');
        }
        // Drops the trailing comma; an empty array gives an empty string.
        if (stringBuilder.Length > 0)
        {
            stringBuilder.Length--;
        }
        return stringBuilder.ToString();
    }

    internal static string ToHexString(byte[] bytes, int count)
    {
        return StringHelper.brpr(bytes, count, 4, true);
    }

    internal static string IntToString(int value)
    {
        return NumberFormatter3.dxhk(value);
    }

    internal static string ObjectToString(object value)
    {
        // Only boxed int values are formatted; anything else, including null, gives null.
        if (value is int)
        {
            return NumberFormatter3.dxhk((int)value);
        }
        return null;
    }

    internal static int ParseInt(string text)
    {
        return NumberFormatter3.dxhm(text);
    }

    internal static int ParseHexInt(string text)
    {
        return NumberFormatter3.dxhk(text);
    }

    internal static int ParseLastEightHex(string text)
    {
        // Only the last eight characters are parsed, so a ten-character input keeps characters
        // three through ten.
        if (text.Length > 8)
        {
            text = text.Substring(text.Length - 8);
        }
        return ParseHexInt(text);
    }

    internal static byte[] HexToBytes(string text, int length)
    {
        byte[] array = StringHelper.brqh(text);
        // The decoded bytes are returned as they are when their length matches. Otherwise they are
        // cut or zero-padded to length, so 3 bytes with length 5 give those 3 bytes followed by
        // two zeros.
        if (array.Length == length)
        {
            return array;
        }
        byte[] array2 = new byte[length];
        Array.Copy(array, array2, Math.Min(length, array.Length));
        return array2;
    }

    internal static void WriteHexBytes(string text, byte[] target, int offset)
    {
        // Pairs are written in reverse order. With text A1B2 and offset 10 the start index is 11,
        // so A1 goes to target[11] and B2 to target[10]. Text of odd length makes the last
        // Substring(i, 2) throw.
        offset = offset + text.Length / 2 - 1;
        for (int i = 0; i < text.Length; i += 2)
        {
            target[offset--] = (byte)NumberFormatter3.dxhk(text.Substring(i, 2));
        }
    }

    internal static string ColorToHex(ColorValue2 color)
    {
        if (color.dicj())
        {
            return StringTable2.Lookup(-2076768867);
        }
        // The text that dxhk produces for the color value loses its first two characters.
        return NumberFormatter3.dxhk(color.dick()).Substring(2);
    }

    internal static ColorValue2 ParseColor(string text)
    {
        // The text is lowered first, so both the table-string comparison and the hex check ignore
        // case.
        text = text.ToLower();
        if (text == StringTable2.Lookup(-2076768867))
        {
            return ColorValue2.Auto;
        }
        // Leading and trailing '#' characters are removed. Exactly six characters that all pass
        // brpv go to ParseRgb; any other text goes to vl.ziu.
        text = text.Trim(HashChars);
        if (IsHexColor(text))
        {
            return ParseRgb(text);
        }
        return vl.ziu(text);
    }

    private static ColorValue2 ParseRgb(string text)
    {
        int num = ParseHexInt(text);
        // The masks split the parsed number into three bytes: 0x336699 gives red 51, green 102 and
        // blue 153.
        int red = (num & 16711680) >> 16;
        int green = (num & 65280) >> 8;
        int blue = num & 255;
        return new ColorValue2(red, green, blue);
    }

    private static bool IsHexColor(string text)
    {
        if (text.Length != 6)
        {
            return false;
        }
        for (int i = 0; i < text.Length; i++)
        {
            if (!StringHelper.brpv(text[i]))
            {
                return false;
            }
        }
        return true;
    }

    internal static string FormatVersion(int version)
    {
        // The upper 16 bits form the major part and the remainder modulo 65536 forms the minor
        // part: 131077 gives 2 and 5.
        int major = version >> 16;
        int minor = version % 65536;
        string text = NumberFormatter3.dxgm(major);
        text = string.Format(StringTable2.Lookup(-2076897478), text, NumberFormatter3.dxgq((long)minor));
        return text;
    }

    internal static int ParseVersion(string text)
    {
        int num = 0;
        if (StringHelper.IsValid(text))
        {
            // Only the first two dot-separated parts count, so 2.5.9 gives (2 << 16) | 5 = 131077.
            // A minor part above 65535 spills into the major bits, and invalid text gives 0.
            string[] array = text.Split(new char[] { '.' });
            int major = NumberFormatter3.dxgs(array[0]);
            int minor = 0;
            if (array.Length > 1)
            {
                minor = NumberFormatter3.dxgs(array[1]);
            }
            num = (major << 16) | minor;
        }
        return num;
    }

    internal static string EncodeBytes(byte[] bytes)
    {
        return Base64Encoder.WrapLines(bytes, StringTable2.Lookup(-2076895631));
    }

    internal static int ParseTrailingNumber(string text)
    {
        if (!StringHelper.IsValid(text))
        {
            return int.MinValue;
        }
        int num = text.Length - 1;
        // Walks back over trailing digits and dots, so Heading12 passes 12 to dxhg; with no such
        // tail, an empty string is passed.
        while (num >= 0 && ((text[num] >= '0' && text[num] <= '9') || text[num] == '.'))
        {
            num--;
        }
        return NumberFormatter3.dxhg(text.Substring(num + 1));
    }

    internal static void SetColorProperty(FontProperties properties, int key, string text, bool parseFlags)
    {
        if (StringHelper.IsValid(text))
        {
            FontInfo4 value = (parseFlags ? FontInfo4.eidm(EnumTextMapper.ParseStyleFlags(text)) : FontInfo4.eidm(text));
            // When flag parsing gives a value whose eidp is false, nothing changes if
            // properties.bfvz(key) is true; otherwise the value from bvui(key) is stored under
            // key. Invalid text changes nothing at all.
            if (parseFlags && !value.eidp())
            {
                if (properties.bfvz(key))
                {
                    return;
                }
                value = (FontInfo4)properties.bvui(key);
                properties.bvuf(key, value);
                return;
            }
            else
            {
                properties.bvuf(key, value);
            }
        }
    }

    internal static bool IsKnownOption(string text)
    {
        return text == StringTable2.Lookup(-2077014266) || text == StringTable2.Lookup(-2076898735) || text == StringTable2.Lookup(-2076897078) || text == StringTable2.Lookup(-2076887458) || text == StringTable2.Lookup(-2076767933) || text == StringTable2.Lookup(-2076847721) || text == StringTable2.Lookup(-2076897058) || text == StringTable2.Lookup(-2076887042);
    }

    internal static int GetLocaleCode(string text)
    {
        // Maps fixed table strings to numeric codes, and two of the codes each accept two
        // different strings. Null or any other text throws InvalidOperationException.
        if (text != null)
        {
            if (text == StringTable2.Lookup(-2076939414))
            {
                return 3110;
            }
            if (text == StringTable2.Lookup(-2076799589))
            {
                return 3130;
            }
            if (text == StringTable2.Lookup(-2076939395) || text == StringTable2.Lookup(-2077014167))
            {
                return 3120;
            }
            if (text == StringTable2.Lookup(-2076934422) || text == StringTable2.Lookup(-2076799633))
            {
                return 3140;
            }
            if (text == StringTable2.Lookup(-2077014171))
            {
                return 3150;
            }
            if (text == StringTable2.Lookup(-2077014127))
            {
                return 3160;
            }
            if (text == StringTable2.Lookup(-2077014131))
            {
                return 3200;
            }
            if (text == StringTable2.Lookup(-2077014081))
            {
                return 3210;
            }
        }
        throw new InvalidOperationException(StringTable2.Lookup(-2077014103));
    }

    internal static double ConvertLength(double value, khh from, khh to)
    {
        double num = value;
        // Equal units return the value untouched. Otherwise the value is divided by the source
        // factor and multiplied by the target factor: 10 from unit 2 (factor 1.0) to unit 7
        // (factor 20.0) gives 200.
        if (from != to)
        {
            num = value / GetPointFactor(from) * GetPointFactor(to);
        }
        return num;
    }

    private static double GetPointFactor(khh unit)
    {
        // Each factor is how many of that unit make one unit 2, whose factor is 1.0; any unit not
        // listed throws.
        switch (unit)
        {
            case (khh)3:
                return 0.013888888888888888;
            case (khh)4:
                return 0.35277777777777775;
            case (khh)5:
                return 0.035277777777777776;
            case (khh)1:
                return 0.08333333333333333;
            case (khh)2:
                return 1.0;
            case (khh)6:
                return 2.0;
            case (khh)7:
                return 20.0;
            case (khh)9:
                return 12700.0;
            case (khh)8:
                return 100.0;
            default:
                throw new InvalidOperationException(StringTable2.Lookup(-2077014058));
        }
    }

    internal static string DescribeShape(ShapeBase shape)
    {
        // The format receives one of two table strings, chosen by IsInline, and feoe() as a long.
        return string.Format(StringTable2.Lookup(-2077014019), shape.IsInline ? StringTable2.Lookup(-2076873754) : StringTable2.Lookup(-2076887514), NumberFormatter3.dxgq((long)shape.feoe()));
    }

    private static readonly char[] HashChars = new char[] { '#' };
}
