/*
 * Produces count opaque colors for a chart scheme from six palette colors whose names are a
 * looked-up prefix plus 1 to 6. schemeIndex modulo 8 picks the base set: kind 0 uses the sixth
 * color, kinds 3 to 7 use the first to fifth, kind 2 uses all six, and kind 1 derives six from a
 * separate accent color. BuildShades spreads the bases over count entries with rising then falling
 * factors. MakeOpaque then sets alpha to 255.
 */
using System;
using System.Drawing;

internal sealed class ColorSchemeBuilder
{
  internal static Color[] CreateColorScheme(Workbook workbook, int schemeIndex, int count)
  {
    // A zero or negative count returns null. A negative schemeIndex gives a negative kind that
    // BuildShades rejects, so it also returns null.
    if (count <= 0)
      return (Color[]) null;
    Color[] colorArray1 = new Color[6];
    for (int index = 1; index < 7; ++index)
      colorArray1[index - 1] = workbook.GetPaletteState().GetColor(StringPool.Lookup(-187720612) + index.ToString());
    int kind = schemeIndex % 8;
    Color[] result;
    switch (kind)
    {
      case 0:
        result = ColorSchemeBuilder.BuildShades(new Color[1]
        {
          colorArray1[5]
        }, kind, count);
        break;
      case 1:
        Color accentColor = workbook.GetPaletteState().GetColor(StringPool.Lookup(-187720669));
        // Scheme 41 (41 % 8 = 1) uses other factors for the first and fourth derived colors.
        if (schemeIndex == 41)
        {
          double[] numArray = new double[6]
          {
            0.05,
            0.55,
            0.78,
            0.15,
            0.7,
            0.3
          };
          for (int index = 0; index < 6; ++index)
            colorArray1[index] = ColorMath.AdjustLinearBrightness(accentColor, numArray[index]);
          result = ColorSchemeBuilder.BuildShades(colorArray1, kind, count);
          break;
        }
        double[] numArray1 = new double[6]
        {
          0.88,
          0.55,
          0.78,
          0.92,
          0.7,
          0.3
        };
        for (int index = 0; index < 6; ++index)
          colorArray1[index] = ColorMath.AdjustLinearBrightness(accentColor, numArray1[index]);
        result = ColorSchemeBuilder.BuildShades(colorArray1, kind, count);
        break;
      case 2:
        result = ColorSchemeBuilder.BuildShades(colorArray1, kind, count);
        break;
      case 3:
        result = ColorSchemeBuilder.BuildShades(new Color[1]
        {
          colorArray1[0]
        }, kind, count);
        break;
      case 4:
        result = ColorSchemeBuilder.BuildShades(new Color[1]
        {
          colorArray1[1]
        }, kind, count);
        break;
      case 5:
        result = ColorSchemeBuilder.BuildShades(new Color[1]
        {
          colorArray1[2]
        }, kind, count);
        break;
      case 6:
        result = ColorSchemeBuilder.BuildShades(new Color[1]
        {
          colorArray1[3]
        }, kind, count);
        break;
      case 7:
        result = ColorSchemeBuilder.BuildShades(new Color[1]
        {
          colorArray1[4]
        }, kind, count);
        break;
      default:
        result = ColorSchemeBuilder.BuildShades(colorArray1, kind, count);
        break;
    }
    ColorSchemeBuilder.MakeOpaque(result);
    return result;
  }

  private static Color[] BuildShades(Color[] baseColors, int kind, int count)
  {
    Color[] colorArray = new Color[count];
    int index1 = 0;
    // Only six bases for kinds 1 and 2, or one base for kind 0 and kinds above 2, are accepted;
    // any other pairing returns null.
    if (!((kind == 1 || kind == 2) && baseColors.Length == 6 || (kind == 0 || kind > 2) && baseColors.Length == 1))
      return (Color[]) null;
    if (baseColors.Length == 6)
    {
      // With six bases and count below 6, the bases are returned as is, e.g. count 4 gives the
      // first four; count 6 or more goes through the scaling loops.
      if (count < baseColors.Length)
      {
        while (index1 < count)
        {
          colorArray[index1] = baseColors[index1];
          ++index1;
        }
        return colorArray;
      }
    }
    else if (kind > 2 && count == 1)
    {
      colorArray[0] = baseColors[0];
      return colorArray;
    }
    // num1 is the number of steps: count for one base, or count / 6 + 1 groups of six for six
    // bases. The first half of the steps, rounded up, uses ScaleLinearChannels and the rest use
    // AdjustLinearBrightness.
    int num1 = baseColors.Length != 6 ? count : count / 6 + 1;
    int num2 = (int) ((double) num1 / 2.0 + 0.5);
    int step = 1;
    for (; step < num2 + 1 && index1 < count; ++step)
    {
      // Example with one base and count 3: num1 is 3 and num2 is 2, giving factors 0.65 and 1.00
      // here, then 0.65 in the second loop.
      double num3 = Math.Floor(30.0 + 140.0 * (double) step / ((double) num1 + 1.0)) / 100.0;
      if (baseColors.Length == 6)
      {
        for (int index3 = 0; index3 < 6 && index1 < count; ++index3)
        {
          Color color = ColorMath.ScaleLinearChannels(baseColors[index3], num3);
          colorArray[index1] = color;
          ++index1;
        }
      }
      else
      {
        Color color = ColorMath.ScaleLinearChannels(baseColors[0], num3);
        colorArray[index1] = color;
        ++index1;
      }
    }
    // With six bases and count 14, num1 is 3: six colors at 0.65, six at 1.00, and two at 0.65 in
    // this loop.
    for (; step < num1 + 1 && index1 < count; ++step)
    {
      double num4 = Math.Ceiling(170.0 - 140.0 * (double) step / ((double) num1 + 1.0)) / 100.0;
      if (baseColors.Length == 6)
      {
        for (int index5 = 0; index5 < 6 && index1 < count; ++index5)
        {
          Color color = ColorMath.AdjustLinearBrightness(baseColors[index5], num4);
          colorArray[index1] = color;
          ++index1;
        }
      }
      else
      {
        Color color = ColorMath.AdjustLinearBrightness(baseColors[0], num4);
        colorArray[index1] = color;
        ++index1;
      }
    }
    return colorArray;
  }

  private static void MakeOpaque(Color[] colors)
  {
    if (colors == null)
      return;
    for (int index = 0; index < colors.Length; ++index)
    {
      Color color = colors[index];
      colors[index] = Color.FromArgb(byte.MaxValue, color);
    }
  }
}
