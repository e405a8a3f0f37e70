/*
 * Converts Color2 to and from text, and to and from an integer whose low byte holds the first
 * component. Parse tries hex forms, then one case-insensitive text match, then the Color2 type
 * converter; ToText follows the same order in reverse.
 */
using System;

internal sealed class HexColor
{
    private HexColor()
    {
    }

    public static Color2 Parse(string sr)
    {
        Color2 uq = Color2.d();
        if (sr != null && sr.Length > 0)
        {
            if (sr[0] == '#' && (sr.Length == 7 || sr.Length == 4))
            {
                if (sr.Length == 7)
                    uq = Color2.d(Convert.ToInt32(sr.Substring(1, 2), 16), Convert.ToInt32(sr.Substring(3, 2), 16), Convert.ToInt32(sr.Substring(5, 2), 16));
                else
                {
                    // The short form doubles each digit, so "#f80" gives 0xff, 0x88 and 0x00; a
                    // non-hex digit makes Convert.ToInt32 throw FormatException.
                    string red = char.ToString(sr[1]);
                    string green = char.ToString(sr[2]);
                    string blue = char.ToString(sr[3]);
                    uq = Color2.d(Convert.ToInt32(red + red, 16), Convert.ToInt32(green + green, 16), Convert.ToInt32(blue + blue, 16));
                }
            }
            // While the result still reports jxg(), a case-insensitive match with one resource
            // string yields Color2.V3().
            if (uq.jxg() && string.Equals(sr, ResourceStrings.GetString(-1405631800), StringComparison.OrdinalIgnoreCase))
                uq = Color2.V3();
            if (uq.jxg())
            {
                // Other text goes to the type converter, whose result is returned directly.
                System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Color2));
                return (Color2)converter.ConvertFromString(sr);
            }
        }
        return uq;
    }

    /// <summary>
    /// 0x00FF8000 gives the arguments 0x00, 0x80 and 0xFF; the top byte is ignored.
    /// </summary>
    public static Color2 FromPacked(int colorInt)
    {
        return Color2.d((byte)colorInt, (byte)(colorInt >> 8), (byte)(colorInt >> 16));
    }

    public static Color2 FromPackedInt(int c)
    {
        return FromPacked(c);
    }

    public static string ToText(Color2 d)
    {
        string s=string.Empty;
        if (!d.jxg())
        {
            if (d.jxj())
            {
                if (d == Color2.V3())
                return ResourceStrings.GetString(-1405631800);
                return d.jxa();
            }
            int rgb=d.jxc();
            int r = (rgb >> 16) & 0xFF;
            int g = (rgb >> 8) & 0xFF;
            int b = rgb & 0xFF;
            return ResourceStrings.GetString(-1405616290) + r.ToString(ResourceStrings.GetString(-1405741134), null) + g.ToString(ResourceStrings.GetString(-1405741134), null) + b.ToString(ResourceStrings.GetString(-1405741134), null);

        }
        return s;
    }
    public static int ToPackedValue(Color2 c)
    {
        return HexColor.ToPacked(c);
    }
    /// <summary>
    /// Bits 16 to 23 of jxc() land in the low byte and bits 0 to 7 in bits 16 to 23, so 0x12345678
    /// gives 0x785634.
    /// </summary>
    public static int ToPacked(Color2 c)
    {
        int argb = c.jxc();
        int r = (argb >> 16) & 0xFF;
        int g = (argb >> 8) & 0xFF;
        int b = argb & 0xFF;
        return r | (g << 8) | (b << 16);
    }
}
