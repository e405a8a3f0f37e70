/*
 * Converts between Color2 and text, and between Color2 and an int with red in the low byte.
 * ParseColor tries hex forms first, then one named string that maps to LightGray, then the Color2
 * type converter. FormatColor goes the other way: a known name when the colour has one, otherwise
 * a looked-up prefix followed by three formatted components. PackRgb and FromPackedRgb are
 * inverses over the RGB bytes, and alpha is dropped.
 */
using System;
using System.ComponentModel;

#nullable enable
internal sealed class ColorConverter3
{
  private ColorConverter3()
  {
  }

  public static Color2 ParseColor(string text)
  {
    Color2 empty = Color2.Empty();
    if (text != null && text.Length > 0)
    {
      // Only '#' followed by 6 or 3 hex digits counts as hex. In the short form each digit is
      // doubled, so "#a3f" reads as aa, 33, ff.
      if ((int) text[0] == 35 && (text.Length == 7 || text.Length == 4))
      {
        if (text.Length == 7)
          empty = Color2.FromRgb(Convert.ToInt32(text.Substring(1, 2), 16), Convert.ToInt32(text.Substring(3, 2), 16), Convert.ToInt32(text.Substring(5, 2), 16));
        else
          empty = Color2.FromRgb(Convert.ToInt32(char.ToString(text[1]) + char.ToString(text[1]), 16), Convert.ToInt32(char.ToString(text[2]) + char.ToString(text[2]), 16), Convert.ToInt32(char.ToString(text[3]) + char.ToString(text[3]), 16));
      }
      // The comparison ignores case, and it is tried only when the hex forms gave nothing.
      if (empty.IsEmpty() && string.Equals(text, ResourceCache.Lookup(596721611), StringComparison.OrdinalIgnoreCase))
        empty = Color2.LightGray();
      // Any text still unmatched, including a malformed '#' string, goes to the Color2 type
      // converter.
      if (empty.IsEmpty())
        empty = (Color2) TypeDescriptor.GetConverter(typeof (Color2)).ConvertFromString(text)!;
    }
    return empty;
  }

  public static Color2 FromPackedRgb(int value)
  {
    // Byte 0 is red, byte 1 green and byte 2 blue. For example, 0x00336699 gives red 0x99, green
    // 0x66 and blue 0x33.
    return Color2.FromRgb((int) (byte) value, (int) (byte) (value >> 8), (int) (byte) (value >> 16));
  }

  public static Color2 FromPackedRgbValue(int value)
  {
    return ColorConverter3.FromPackedRgb(value);
  }

  public static string FormatColor(Color2 color)
  {
    string empty = string.Empty;
    if (color.IsEmpty())
      return empty;
    if (color.HasName())
      return color == Color2.LightGray() ? ResourceCache.Lookup(596721611) : color.GetDisplayName();
    int num = color.ToArgb();
    int red = num >> 16 & byte.MaxValue;
    int green = num >> 8 & byte.MaxValue;
    int blue = num & byte.MaxValue;
    return ResourceCache.Lookup(596706729) + red.ToString(ResourceCache.Lookup(596699778), (IFormatProvider) null) + green.ToString(ResourceCache.Lookup(596699778), (IFormatProvider) null) + blue.ToString(ResourceCache.Lookup(596699778), (IFormatProvider) null);
  }

  public static int ToPackedRgb(Color2 color)
  {
    return ColorConverter3.PackRgb(color);
  }

  public static int PackRgb(Color2 color)
  {
    int num = color.ToArgb();
    int red = num >> 16 & (int) byte.MaxValue;
    int green = num >> 8 & (int) byte.MaxValue;
    int blue = num & (int) byte.MaxValue;
    // Red goes into the low byte and blue into bits 16 to 23, matching FromPackedRgb.
    return red | green << 8 | blue << 16;
  }
}
