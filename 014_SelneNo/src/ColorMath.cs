/*
 * Static helpers for ARGB colour math: a weighted luma (0.3 R, 0.59 G, 0.11 B), the channel
 * spread, moving a colour to a target luma, and forcing saturation. ShiftLuminance relies on
 * ClipToRgb to pull out-of-range channels back toward the luma while keeping alpha.
 */
#nullable disable
using System;

internal sealed class ColorMath
{
  /// <summary>
  /// The parameters are R, G and B in that order, and the weights sum to 1. For example, (255, 0,
  /// 0) gives 76.5.
  /// </summary>
  public static float ToLuma(int a, int b, int c)
  {
    return 0.3f * a + 0.59f * b + 0.11f * c;
  }

  public static float ToLumaFromArgb(int argb) => ColorMath.ToLuma(argb >> 16 & (int) byte.MaxValue, argb >> 8 & (int) byte.MaxValue, argb & (int) byte.MaxValue);

  /// <summary>
  /// Returns the largest channel minus the smallest. For example, (200, 50, 100) gives 150. The
  /// result is never negative, so the byte cast cannot wrap.
  /// </summary>
  public static byte ChromaRange(byte r, byte g, byte b) => (byte) ((int) Math.Max((int) Math.Max(r, g), (int) b) - (int) Math.Min((int) Math.Min(r, g), (int) b));

  public static byte ChromaRangeFromArgb(int argb) => ColorMath.ChromaRange((byte) (argb >> 16 & (int) byte.MaxValue), (byte) (argb >> 8 & (int) byte.MaxValue), (byte) (argb & (int) byte.MaxValue));

  public static int ShiftLuminance(int argb, float luminosity)
  {
    // The same offset is added to every channel, and because the weights sum to 1 the luma moves
    // by exactly that offset before clipping. For example, grey 100 with a target of 150 becomes
    // 150 in each channel.
    float num1 = luminosity - ColorMath.ToLumaFromArgb(argb);
    byte num2 = (byte) (argb >> 24);
    float num3 = (float) (argb >> 16 & (int) byte.MaxValue) + num1;
    float num4 = (float) (argb >> 8 & (int) byte.MaxValue) + num1;
    float num5 = (float) (argb & (int) byte.MaxValue) + num1;
    return ColorMath.ClipToRgb(Convert.ToInt32(num3), Convert.ToInt32(num4), Convert.ToInt32(num5), num2);
  }

  public static int AdjustSaturation(int argb, byte max)
  {
    byte num = (byte) (argb >> 24);
    byte[] numArray1 = new byte[3]
    {
      (byte) (argb >> 16),
      (byte) (argb >> 8),
      (byte) argb
    };
    byte[][] numArray2 = new byte[3][]
    {
      new byte[2]{ (byte) 0, numArray1[0] },
      new byte[2]{ (byte) 1, numArray1[1] },
      new byte[2]{ (byte) 2, numArray1[2] }
    };
    // Selection sort by channel value, ascending. Each entry carries its original index (0 = R, 1
    // = G, 2 = B) so the results can be put back in place afterwards.
    for (int index1 = 0; index1 < numArray2.Length; ++index1)
    {
      byte num2 = numArray2[index1][1];
      int index2 = index1;
      for (int index3 = index1 + 1; index3 < numArray2.Length; ++index3)
      {
        if ((int) numArray2[index3][1] < (int) num2)
        {
          num2 = numArray2[index3][1];
          index2 = index3;
        }
      }
      byte[] numArray3 = numArray2[index2];
      numArray2[index2] = numArray2[index1];
      numArray2[index1] = numArray3;
    }
    // The top channel becomes max, the bottom becomes 0, and the middle is scaled proportionally.
    // For example, (200, 50, 100) with max 255 sorts to G50, B100, R200. The middle is (100 − 50)
    // × 255 / 150 = 85, which gives (255, 0, 85).
    if ((int) numArray2[2][1] > (int) numArray2[0][1])
    {
      numArray2[1][1] = Convert.ToByte(((int) numArray2[1][1] - (int) numArray2[0][1]) * (int) max / ((int) numArray2[2][1] - (int) numArray2[0][1]));
      numArray2[2][1] = max;
    }
    else
    {
      // When all three channels are equal there is no hue to keep, so RGB becomes 0 and only alpha
      // survives.
      numArray2[1][1] = (byte) 0;
      numArray2[2][1] = (byte) 0;
    }
    numArray2[0][1] = (byte) 0;
    for (int index = 0; index < 3; ++index)
      numArray1[(int) numArray2[index][0]] = numArray2[index][1];
    return (int) num << 24 | (int) numArray1[0] << 16 | (int) numArray1[1] << 8 | (int) numArray1[2];
  }

  public static int ClipToRgb(int r, int g, int b, byte a)
  {
    // A negative channel scales all three channels about the luma so the lowest lands on 0. A
    // channel above 255 scales them so the highest lands on 255. Both steps keep the luma, and the
    // final clamp removes rounding leftovers.
    float num = ColorMath.ToLuma(r, g, b);
    int a1 = Math.Min(Math.Min(r, g), b);
    int num1 = Math.Max(Math.Max(r, g), b);
    if (a1 < 0)
    {
      r = Convert.ToInt32(num + ((float) r - num) * num / (num - (float) a1));
      g = Convert.ToInt32(num + ((float) g - num) * num / (num - (float) a1));
      b = Convert.ToInt32(num + ((float) b - num) * num / (num - (float) a1));
    }
    if (num1 > (int) byte.MaxValue)
    {
      r = Convert.ToInt32(num + ((float) r - num) * ((float) byte.MaxValue - num) / ((float) num1 - num));
      g = Convert.ToInt32(num + ((float) g - num) * ((float) byte.MaxValue - num) / ((float) num1 - num));
      b = Convert.ToInt32(num + ((float) b - num) * ((float) byte.MaxValue - num) / ((float) num1 - num));
    }
    int num2 = Math.Max(0, Math.Min((int) byte.MaxValue, r));
    int num3 = Math.Max(0, Math.Min((int) byte.MaxValue, g));
    int num4 = Math.Max(0, Math.Min((int) byte.MaxValue, b));
    return (int) a << 24 | (int) (byte) num2 << 16 | (int) (byte) num3 << 8 | (int) (byte) num4;
  }
}
