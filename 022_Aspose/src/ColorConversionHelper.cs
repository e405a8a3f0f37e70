/*
 * Caches the ARGB ints of white and black once in the static constructor, converts whole arrays
 * between Color values and ARGB ints (a null array gives null), and widens 8-bit ARGB channels
 * into 16-bit channels packed in a long.
 */
using Aspose.PSD;

[LabelAttribute3]
internal static class ColorConversionHelper
{
  private static readonly int whiteArgb;
  private static readonly int blackArgb;

  static ColorConversionHelper()
  {
    Color color = Color.White;
    ColorConversionHelper.whiteArgb = color.ToArgb();
    ColorConversionHelper.blackArgb = Color.Black.ToArgb();
  }

  public static int WhiteArgb() => ColorConversionHelper.whiteArgb;

  public static int BlackArgb() => ColorConversionHelper.blackArgb;

  public static Color[] ArgbToColors(int[] argbValues)
  {
    if (argbValues == null)
      return null;
    Color[] colors = new Color[argbValues.Length];
    for (int index = 0; index < colors.Length; ++index)
      colors[index] = Color.FromArgb(argbValues[index]);
    return colors;
  }

  public static int[] ColorsToArgb(Color[] colors)
  {
    if (colors == null)
      return null;
    int[] argbValues = new int[colors.Length];
    for (int index = 0; index < argbValues.Length; ++index)
      argbValues[index] = colors[index].ToArgb();
    return argbValues;
  }

  /// <summary>
  /// Each 8-bit channel v becomes (v &lt;&lt; 8) | v, which is v * 257, so 0 stays 0 and 255
  /// becomes 65535; alpha lands in bits 48 to 63, then red, green and blue. Example: 0xFF102030
  /// gives 0xFFFF101020203030.
  /// </summary>
  public static long ExpandArgb(int argb)
  {
    int alpha = argb >> 24 & byte.MaxValue;
    int red = argb >> 16 & byte.MaxValue;
    int green = argb >> 8 & byte.MaxValue;
    int blue = argb & byte.MaxValue;
    long alpha16 = alpha << 8 | alpha;
    long red16 = red << 8 | red;
    long green16 = green << 8 | green;
    long blue16 = blue << 8 | blue;
    return alpha16 << 48 | red16 << 32 | green16 << 16 | blue16;
  }

  /// <summary>
  /// Same per-element expansion as ExpandArgb, built up channel by channel; unlike the array
  /// converters above, a null array is not passed through but fails on Length.
  /// </summary>
  public static long[] ExpandArgbArray(int[] argbValues)
  {
    long[] expanded = new long[argbValues.Length];
    for (int index = 0; index < argbValues.Length; ++index)
    {
      int alpha = argbValues[index] >> 24 & byte.MaxValue;
      long alpha16 = alpha << 8 | alpha;
      expanded[index] = alpha16 << 48;
      int red = argbValues[index] >> 16 & byte.MaxValue;
      long red16 = red << 8 | red;
      expanded[index] |= red16 << 32;
      int green = argbValues[index] >> 8 & byte.MaxValue;
      long green16 = green << 8 | green;
      expanded[index] |= green16 << 16;
      int blue = argbValues[index] & byte.MaxValue;
      long blue16 = blue << 8 | blue;
      expanded[index] |= blue16;
    }
    return expanded;
  }
}
