internal sealed class PixelRowConverter
{
  private static readonly byte[] bitMasks;

  private readonly int bitsPerPixel;

  private readonly byte[][] lookupTable;

  private readonly byte[] rawData;

  private readonly int width;

  private readonly ZenviNor.RawDataSettings settings;

  private readonly int lineSize;

  public PixelRowConverter(byte backgroundColorIndex, byte[] raw, ZenviNor.Rectangle bounds, ZenviNor.RawDataSettings settings, object syncRoot)
  {
    if (raw == null || raw.Length == 0)
    {
      throw new System.ArgumentNullException(ResourceStrings2.GetString(-923418250));
    }
    this.lineSize = settings.LineSize;

    this.bitsPerPixel = settings.PixelDataFormat.BitsPerPixel;

    int[] palette = PixelRowConverter.ComputeChannelMasks(backgroundColorIndex, settings, syncRoot);

    this.lookupTable = PixelRowConverter.BuildLookupTable(palette, this.bitsPerPixel);

    this.rawData = raw;

    this.width = bounds.Width;

    this.settings = settings;
  }

  public static int[] ComputeChannelMasks(byte bgColorIndex, ZenviNor.RawDataSettings rawDataSettings, object syncRoot)
  {
    int r = ArgbColors.GetWhiteArgb();

    int w = ArgbColors.GetBlackArgb();

    int bitsPerPixel = rawDataSettings.PixelDataFormat.BitsPerPixel;

    if (bitsPerPixel > 32)
    {
      throw new System.NotImplementedException(ResourceStrings2.GetString(-923418245));
    }
    byte[] bgraColors = new byte[]
    {
      (byte) (r >> 16),
      (byte) (r >> 8),
      (byte) r,
      bgColorIndex,
      (byte) (w >> 16),
      (byte) (w >> 8),
      (byte) w,
      bgColorIndex
    };

    var bitsPerPixelToUse = ZenviNor.PixelDataFormat.Rgb32Bpp;

    ZenviNor.Rectangle r1bg = new ZenviNor.Rectangle(0, 0, 1, 1);

    PixelFormatConverter converter = PixelConverterRegistry.CreateConverter(1, 1, 4, null, bitsPerPixelToUse, r1bg, rawDataSettings.ColorPalette, rawDataSettings.PixelDataFormat, 4, rawDataSettings.DitheringMethod, rawDataSettings.IndexedColorConverter, rawDataSettings.CustomColorConverter, rawDataSettings.FallbackIndex, syncRoot);

    int bytesPerPad = (bitsPerPixel + 7) / 8;

    byte[] reversedPadData = new byte[bytesPerPad * 2];

    if (converter.ConvertRegion(r1bg, bgraColors, 0, reversedPadData, 0) != bytesPerPad)
    {
      throw new System.Exception(ResourceStrings2.GetString(-923418362));
    }
    if (converter.ConvertRegion(r1bg, bgraColors, 4, reversedPadData, bytesPerPad) != bytesPerPad)
    {
      throw new System.Exception(ResourceStrings2.GetString(-923418362));
    }
    int[] inPad = new int[2];

    int shift = 8 - bitsPerPixel % 8;

    if (shift == 8)
    {
      shift = 0;
    }
    for (int j = 0; j < 2; j++)
    {
      int p = 0;

      for (int i = 0; i < bytesPerPad; i++)
      {
        p <<= 8;

        p |= reversedPadData[j * bytesPerPad + i];
      }
      inPad[j] = p >> shift;
    }
    return inPad;
  }

  public void WritePixels(ZenviNor.Rectangle bounds, byte[] dest, ZenviNor.Rectangle destBounds)
  {
    int w = bounds.Width;

    int xBias = (bounds.Left - destBounds.Left) * bitsPerPixel / 8;

    int offset = (bounds.Top - destBounds.Top) * lineSize + xBias;

    for (int y = bounds.Top; y < bounds.Bottom; y++)
    {
      int pos = bounds.Left + y * width;

      int startBit = pos % 8;

      int i1 = pos / 8;

      int idx = i1;

      int runlen = w;

      int bits = System.Math.Min(8 - startBit, runlen);

      int i = offset;

      int o = (int) 0;

      int oBits = (int) 0;

      int bitPos = startBit * bitsPerPixel;

      int c = bitPos / 8;

      int bitOffset = bitPos % 8;

      int resid = ((bounds.Left - destBounds.Left) * bitsPerPixel) % 8;

      if (resid != 0)
      {
        oBits = (byte) (dest[i] & ~((256 >> resid) - 1)) << 24;

        o = resid;
      }
      while (bits > 0)
      {
        byte[] p = lookupTable[rawData[idx]];

        int oShift = 24 - o;

        int f = bits * bitsPerPixel;

        do
        {
          byte mask = (byte) (p[c++] << bitOffset);

          oBits |= mask << oShift;

          o += 8 - bitOffset;

          oShift = 24 - o;

          f -= 8 - bitOffset;

          bitOffset = 0;

          if (f < 0)
          {
            o += f;
          }
          else if (o <= 24)
          {
            if (f > 0)
            {
              continue;
            }
          }
          while (o >= 8)
          {
            dest[i] = (byte) (oBits >> 24);

            i++;

            oBits <<= 8;

            o -= 8;

            oShift = 24 - o;
          }
        }
        while (f > 0);
        runlen -= bits;

        c = 0;

        idx += 1;

        bits = System.Math.Min(8, runlen);
      }
      if (o > 0)
      {
        // OR back the original output value
        byte cur = dest[i];

        // Create bit mask, then account for the two-step process that we have to use
        int outMask = (1 << (8 - o)) - 1;

        cur = (byte) (cur & outMask);

        outMask = ~outMask;

        oBits = (oBits >> 24) & outMask;

        cur = (byte) (cur | oBits);

        dest[i] = cur;
      }
      offset += lineSize;
    }
  }

  private static byte[][] BuildLookupTable(int[] ap, int bitsPerPixel)
  {
    byte[][] table = new byte[256][];

    int padLen = (8 * bitsPerPixel + 7) / 8;

    for (int i = 0; i < 256; i++)
    {
      table[i] = new byte[padLen];

      int o = (int) 0;

      int ow = (int) 0;

      int oi = (int) 0;

      for (int j = 0; j < 8; j++)
      {
        int tw = (i & bitMasks[j]) >> j;

        int w = ap[tw];

        int shift = 32 - bitsPerPixel - o;

        ow |= w << shift;

        o += bitsPerPixel;

        while (o >= 8)
        {
          table[i][oi] = (byte) (ow >> 24);

          oi++;

          o -= 8;

          ow <<= 8;
        }
      }
      if (o > 0)
      {
        table[i][oi] = (byte) (ow >> 24);
      }
    }
    return table;
  }
}
