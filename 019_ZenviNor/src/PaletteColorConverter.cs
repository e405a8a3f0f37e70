/*
 * Turns palette index bytes into 32-bit ARGB pixels by looking each byte up in the palette given
 * at construction, which must not be null.
 */
using System;

[StringValue]
internal sealed class PaletteColorConverter : IPixelWriter
  {
    private readonly ZenviNor.IColorPalette palette;

    internal PaletteColorConverter(ZenviNor.IColorPalette a)
    {
      if (a == null)
        throw new ArgumentNullException(ResourceStrings2.GetString(-923670293));
      this.palette = a;
    }

    public void CopyPixels(
      int a,
      int[] b,
      int c,
      int g,
      byte[] i,
      int j,
      int k)
    {
      // Copies g pixels, taking bytes from i starting at j and writing colors into b starting at
      // c.
      for (int index = 0; index < g; ++index)
      {
        byte colorIndex = i[j++];
        b[c++] = this.palette.GetArgb32Color(colorIndex);
      }
    }
  }
