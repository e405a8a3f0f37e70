/*
 * Converts segments of packed pixels into TIFF sample bytes, with one private writer per layout.
 * The layouts are plain, reordered and differenced (delta) RGB or RGBA; YCbCr, with or without
 * alpha blending over a background; premultiplied RGB; and palette indices at 1, 4, 8 or 16 bits.
 * Each input int holds alpha in bits 24–31, followed by red, green and blue. Every writer copies
 * its buffer and bufferIndex, plus any running state such as a bit position or previous samples,
 * into locals. It fills the buffer and then stores them back, so the next segment of a row
 * continues where the last one stopped.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

#nullable disable

[JsonObject(MemberSerialization.OptIn)]
internal abstract partial class TiffPixelRowEncoder : RowEncoderBase
{
  /// <summary>
  /// Writes four differenced bytes per pixel in R, G, B, A order. Each byte is the wrapped
  /// difference from the same channel of the previous pixel. The step is samplesPerPixel, so only
  /// the first four bytes of each pixel slot are written.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class RgbaDeltaRowWriter : DeltaRowEncoderBase
  {
    public RgbaDeltaRowWriter(
      TiffOptions options,
      int offsetX,
      int width,
      int height,
      int samplesPerPixel,
      EncodingContext outputStream)
      : base(options, offsetX, width, height, outputStream)
    {
      this.samplesPerPixel = samplesPerPixel;
    }

    /// <summary>
    /// The previous-pixel values live in fields, so differencing carries across segments.
    /// Subtraction wraps modulo 256: a previous red of 250 and a new red of 5 give (5 - 250) &amp;
    /// 0xFF = 11, and adding 11 to 250 modulo 256 restores 5.
    /// </summary>
    protected override void WriteRgbaDeltaRow(int[] data, int startedOffset, int segmentWidth)
    {
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      byte oldR = this.oldR;
      byte oldG = this.oldG;
      byte oldB = this.oldB;
      byte oldA = this.oldA;
      for (int index = 0; index < segmentWidth; ++index)
      {
        int num1 = data[startedOffset++];
        byte num2 = (byte) (num1 >> 24);
        byte num3 = (byte) (num1 >> 16 /*0x10*/);
        byte num4 = (byte) (num1 >> 8);
        byte num5 = (byte) num1;
        buffer[bufferIndex] = (byte) ((uint) num3 - (uint) oldR);
        buffer[bufferIndex + 1] = (byte) ((uint) num4 - (uint) oldG);
        buffer[bufferIndex + 2] = (byte) ((uint) num5 - (uint) oldB);
        buffer[bufferIndex + 3] = (byte) ((uint) num2 - (uint) oldA);
        bufferIndex += this.samplesPerPixel;
        oldA = num2;
        oldR = num3;
        oldG = num4;
        oldB = num5;
      }
      this.bufferIndex = bufferIndex;
      this.oldR = oldR;
      this.oldG = oldG;
      this.oldB = oldB;
      this.oldA = oldA;
      this.ambw(segmentWidth);
    }
  }

  /// <summary>
  /// Blends each pixel over the background colour from the options using its alpha, then converts
  /// the result through the YCbCr table. It writes six bytes per pixel: each of the three
  /// components followed by a zero byte.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class YCbCrBlendedRowWriter : YCbCrRowEncoderBase
  {
    protected override void WriteYCbCrBlendedRow(int[] data, int startedOffset, int segmentWidth)
    {
      int[] ycbCrTable = this.YCbCrTable;
      int bufferIndex = this.bufferIndex;
      byte[] buffer = this.buffer;
      // The background is fetched once per segment, not once per pixel, with one cugz() call for
      // each of its red, green and blue parts.
      Color backgroundColor = this.options.cugz();
      int red = backgroundColor.R;
      backgroundColor = this.options.cugz();
      int green = backgroundColor.G;
      backgroundColor = this.options.cugz();
      int blue = backgroundColor.B;
      for (int index1 = 0; index1 < segmentWidth; ++index1)
      {
        int index2 = data[startedOffset++];
        int num1 = index2 >> 24 & (int) byte.MaxValue;
        int index3 = index2 >> 16 & (int) byte.MaxValue;
        int index4 = index2 >> 8 & (int) byte.MaxValue;
        int num2 = index2 & (int) byte.MaxValue;
        // Integer alpha blend: (c*a + bg*(255 - a)) / 255. Red 200 at alpha 128 over a background
        // red of 0 gives 25600 / 255 = 100. Alpha 255 keeps the pixel and alpha 0 gives the
        // background.
        int num3 = (index3 * num1 + red * ((int) byte.MaxValue - num1)) / (int) byte.MaxValue;
        int num4 = (index4 * num1 + green * ((int) byte.MaxValue - num1)) / (int) byte.MaxValue;
        int num5 = (num2 * num1 + blue * ((int) byte.MaxValue - num1)) / (int) byte.MaxValue;
        // YCbCrTable holds 256-entry sections, each indexed by the red, green or blue value. Each
        // output sums three sections and drops 16 fraction bits. The sections at 0, 256 and 512
        // form the first output, 1536 to 2048 the second, and 768 to 1280 the third.
        int num6 = ycbCrTable[num3] + ycbCrTable[num4 + 256 /*0x0100*/] + ycbCrTable[num5 + 512] >> 16 /*0x10*/;
        int num7 = ycbCrTable[num3 + 1536] + ycbCrTable[num4 + 1792] + ycbCrTable[num5 + 2048 /*0x0800*/] >> 16 /*0x10*/;
        int num8 = ycbCrTable[num3 + 768 /*0x0300*/] + ycbCrTable[num4 + 1024] + ycbCrTable[num5 + 1280] >> 16 /*0x10*/;
        // Each sum is clamped to 0..255 because a plain byte cast would wrap an out-of-range
        // value, for example turning 256 into 0.
        if (num6 < 0)
          num6 = 0;
        else if (num6 > (int) byte.MaxValue)
          num6 = (int) byte.MaxValue;
        if (num7 < 0)
          num7 = 0;
        else if (num7 > (int) byte.MaxValue)
          num7 = (int) byte.MaxValue;
        if (num8 < 0)
          num8 = 0;
        else if (num8 > (int) byte.MaxValue)
          num8 = (int) byte.MaxValue;
        // A zero byte follows each component, which is why the index advances by 6 rather than 3.
        buffer[bufferIndex] = (byte) num6;
        buffer[bufferIndex + 1] = (byte) 0;
        buffer[bufferIndex + 2] = (byte) num7;
        buffer[bufferIndex + 3] = (byte) 0;
        buffer[bufferIndex + 4] = (byte) num8;
        buffer[bufferIndex + 5] = (byte) 0;
        bufferIndex += 6;
      }
      this.bufferIndex = bufferIndex;
    }
  }

  /// <summary>
  /// Writes one byte per pixel, holding the index of the nearest palette colour; the base is given
  /// 8 bits per sample.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class PaletteRowWriter : PaletteRowEncoderBase
  {
    public PaletteRowWriter(
      TiffOptions options,
      int offsetX,
      int width,
      int height,
      IColorPalette palette,
      EncodingContext outputStream)
      : base(options, offsetX, width, height, (byte) 8, outputStream)
    {
      // The palette is checked for null before a PaletteColorMap is built over it, and both are
      // kept in fields for the later writes.
      if (palette == null)
        throw new ArgumentNullException(ErrorMessages.adnj(369538824));
      this.palette = palette;
      this.paletteHash = new PaletteColorMap(palette);
    }

    protected override void WritePaletteRow(int[] data, int startedOffset, int segmentWidth)
    {
      PaletteColorMap paletteHash = this.paletteHash;
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      for (int index = 0; index < segmentWidth; ++index)
      {
        byte num = (byte) paletteHash.GetNearestColorIndex(data[startedOffset++]);
        buffer[bufferIndex++] = num;
      }
      this.bufferIndex = bufferIndex;
    }
  }

  /// <summary>
  /// Works like the 8-bit palette writer, but each byte is the wrapped difference from the previous
  /// pixel's index. The base is always given a height of 1.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class PaletteDeltaRowWriter : PaletteRowEncoderBase
  {
    public PaletteDeltaRowWriter(TiffOptions options, int offsetX, int width, IColorPalette palette, EncodingContext outputStream)
      : base(options, offsetX, width, 1, (byte) 8, outputStream)
    {
      if (palette == null)
        throw new ArgumentNullException(ErrorMessages.adnj(369537267));
      this.palette = palette;
      this.paletteHash = new PaletteColorMap(palette);
    }

    protected override void WritePaletteDeltaRow(int[] data, int startedOffset, int segmentWidth)
    {
      PaletteColorMap paletteHash = this.paletteHash;
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      byte previousByte = this.previousByte;
      for (int index = 0; index < segmentWidth; ++index)
      {
        byte num = (byte) paletteHash.GetNearestColorIndex(data[startedOffset++]);
        buffer[bufferIndex++] = (byte) ((uint) num - (uint) previousByte);
        previousByte = num;
      }
      this.bufferIndex = bufferIndex;
      // If this segment uses up all the pixels counted in rowLeft, the previous index resets to 0
      // so the next row is differenced from zero. Otherwise the last index carries into the next
      // segment. Example: rowLeft 10 with segmentWidth 10 resets, while segmentWidth 4 keeps the
      // index.
      if (this.rowLeft - (long) segmentWidth == 0L)
        this.previousByte = (byte) 0;
      else
        this.previousByte = previousByte;
    }
  }

  /// <summary>
  /// Packs one bit per pixel, most significant bit first, with bitIndex counting from 7 down to 0
  /// within the current byte. A bit is set only when the nearest palette index is 1.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class BilevelPaletteRowWriter : PaletteRowEncoderBase
  {
    public BilevelPaletteRowWriter(
      TiffOptions options,
      int offsetX,
      int width,
      int height,
      IColorPalette palette,
      EncodingContext outputStream)
      : base(options, offsetX, width, height, (byte) 1, outputStream)
    {
      if (palette == null)
        throw new ArgumentNullException(ErrorMessages.adnj(369538834));
      this.palette = palette;
      this.paletteHash = new PaletteColorMap(palette);
    }

    /// <summary>
    /// The packing runs inside the callback given to RowProcessor.brhd and reads the callback's
    /// scanline from startedOffset onward. The callback updates the captured bufferIndex and
    /// bitIndex, which are stored back after brhd returns.
    /// </summary>
    protected override unsafe void WriteBilevelPaletteRow(int[] data, int startedOffset, int segmentWidth)
    {
      int count = segmentWidth;
      int dataOffset = startedOffset;
      PaletteColorMap paletteHash = this.paletteHash;
      var getNearestColorIndex = paletteHash.cpta;
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      int bitIndex = this.bitIndex;
      // Caches colour-to-index results for this call only, so repeated colours within a segment
      // skip the nearest-colour search. A new dictionary is created on every call.
      Dictionary<int, int> colorIndexCache = new Dictionary<int, int>();
      RowProcessor.brhd(data, (int[]) null, (RowProcessor.RowProcessorCallback) ((scanline, mask) =>
      {
        while (count > 0)
        {
          // Takes as many pixels as there are bits left in the current byte. With bitIndex 2 and
          // 10 pixels left, it takes 3, filling bits 2, 1 and 0. Then bitIndex drops below 0 and
          // the next byte starts at bit 7.
          int num1 = Math.Min(bitIndex + 1, count);
          // The byte is read back first, so bits that an earlier segment wrote and this loop does
          // not touch are kept; each touched bit is explicitly set or cleared.
          byte num2 = buffer[bufferIndex];
          for (int index = 0; index < num1; ++index)
          {
            int num3 = scanline[dataOffset++];
            int num4;
            if (!colorIndexCache.TryGetValue(num3, out num4))
            {
              num4 = getNearestColorIndex.Invoke(num3);
              colorIndexCache.Add(num3, num4);
            }
            byte num5 = (byte) (1 << bitIndex);
            if (num4 == 1)
              num2 |= num5;
            else
              num2 &= (byte) ~num5;
            --bitIndex;
          }
          buffer[bufferIndex] = num2;
          count -= num1;
          if (bitIndex < 0)
          {
            bitIndex = 7;
            ++bufferIndex;
          }
        }
      }));
      this.bufferIndex = bufferIndex;
      this.bitIndex = bitIndex;
    }
  }

  /// <summary>
  /// Writes three differenced bytes per pixel in R, G, B order and ignores alpha. Differences wrap
  /// modulo 256, and the previous values persist in fields between segments.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class RgbDeltaRowWriter : DeltaRowEncoderBase
  {
    protected override void WriteRgbDeltaRow(int[] data, int startedOffset, int segmentWidth)
    {
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      byte oldR = this.oldR;
      byte oldG = this.oldG;
      byte oldB = this.oldB;
      for (int index = 0; index < segmentWidth; ++index)
      {
        int num1 = data[startedOffset++];
        byte num2 = (byte) (num1 >> 16 /*0x10*/);
        byte num3 = (byte) (num1 >> 8);
        byte num4 = (byte) num1;
        buffer[bufferIndex] = (byte) ((uint) num2 - (uint) oldR);
        buffer[bufferIndex + 1] = (byte) ((uint) num3 - (uint) oldG);
        buffer[bufferIndex + 2] = (byte) ((uint) num4 - (uint) oldB);
        bufferIndex += 3;
        oldR = num2;
        oldG = num3;
        oldB = num4;
      }
      this.bufferIndex = bufferIndex;
      this.oldR = oldR;
      this.oldG = oldG;
      this.oldB = oldB;
      this.ambw(segmentWidth);
    }
  }

  /// <summary>
  /// Packs two 4-bit palette indices per byte, high nibble first; bitIndex is 7 at the start of a
  /// byte and 3 for its low half.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class Palette4BitRowWriter : PaletteRowEncoderBase
  {
    public Palette4BitRowWriter(
      TiffOptions options,
      int offsetX,
      int width,
      int height,
      IColorPalette palette,
      EncodingContext outputStream)
      : base(options, offsetX, width, height, (byte) 4, outputStream)
    {
      if (palette == null)
        throw new ArgumentNullException(ErrorMessages.adnj(369538845));
      this.palette = palette;
      this.paletteHash = new PaletteColorMap(palette);
    }

    protected override void WritePalette4BitRow(int[] data, int startedOffset, int segmentWidth)
    {
      PaletteColorMap paletteHash = this.paletteHash;
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      int bitIndex = this.bitIndex;
      int rowWidth = segmentWidth;
      while (rowWidth > 0)
      {
        // Counts the pixels that fit in the current byte as (bitIndex + 1) >> 2: bitIndex 7 gives
        // 2 and bitIndex 3 gives 1, capped by the pixels left.
        int num1 = Math.Min(bitIndex + 1 >> 2, rowWidth);
        byte num2 = buffer[bufferIndex];
        for (int index = 0; index < num1; ++index)
        {
          int nearestColorIndex = paletteHash.GetNearestColorIndex(data[startedOffset++]);
          // Sets the shift for this nibble: bitIndex 7 places the index in bits 4–7, and bitIndex
          // 3 places it in bits 0–3. The nibble is cleared before the index is ORed in, so earlier
          // contents of the buffer byte do not mix in.
          int num3 = bitIndex - 3;
          num2 &= (byte) ~(15 /*0x0F*/ << num3);
          num2 |= (byte) (nearestColorIndex << num3);
          bitIndex -= 4;
        }
        buffer[bufferIndex] = num2;
        rowWidth -= num1;
        if (bitIndex < 0)
        {
          bitIndex = 7;
          ++bufferIndex;
        }
      }
      this.bufferIndex = bufferIndex;
      this.bitIndex = bitIndex;
    }
  }

  /// <summary>
  /// Moves alpha from the top of each pixel to the end, writing R, G, B, A bytes with no other
  /// change. The step is samplesPerPixel, so wider slots keep their remaining bytes.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class ArgbReorderedRowWriter : PaletteRowEncoderBase
  {
    public ArgbReorderedRowWriter(
      TiffOptions options,
      int offsetX,
      int width,
      int height,
      int samplesPerPixel,
      int bitsPerSample,
      EncodingContext outputStream)
      : base(options, offsetX, width, height, bitsPerSample, outputStream)
    {
      this.samplesPerPixel = samplesPerPixel;
    }

    protected override void WriteArgbReorderedRow(int[] data, int startedOffset, int segmentWidth)
    {
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      for (int index = 0; index < segmentWidth; ++index)
      {
        int num1 = data[startedOffset++];
        byte num2 = (byte) (num1 >> 24);
        byte num3 = (byte) (num1 >> 16 /*0x10*/);
        byte num4 = (byte) (num1 >> 8);
        byte num5 = (byte) num1;
        buffer[bufferIndex] = num3;
        buffer[bufferIndex + 1] = num4;
        buffer[bufferIndex + 2] = num5;
        buffer[bufferIndex + 3] = num2;
        bufferIndex += this.samplesPerPixel;
      }
      this.bufferIndex = bufferIndex;
    }
  }

  [JsonObject(MemberSerialization.OptIn)]
  private sealed class YCbCrDeltaRowWriter : YCbCrRowEncoderBase
  {
    /// <summary>
    /// rowLeft starts at rowWidth; the write method compares it with each segment's width to detect
    /// the end of a row.
    /// </summary>
    public YCbCrDeltaRowWriter(int rowWidth, int rowCount, int backgroundColor, TiffOptions tiffOptions, EncodingContext outputStream)
      : base(rowWidth, rowCount, 1, backgroundColor, tiffOptions, outputStream)
    {
      this.rowLeft = (long) rowWidth;
    }

    /// <summary>
    /// Converts each pixel to three clamped bytes through the YCbCr table, as YCbCrRowWriter does,
    /// then writes each byte as the wrapped difference from the previous pixel's value.
    /// </summary>
    protected override void WriteYCbCrDeltaRow(int[] data, int startedOffset, int segmentWidth)
    {
      int[] ycbCrTable = this.YCbCrTable;
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      byte oldY = this.oldY;
      byte oldCb = this.oldCb;
      byte oldCr = this.oldCr;
      for (int index = 0; index < segmentWidth; ++index)
      {
        int num1 = data[startedOffset++];
        byte num2 = (byte) (num1 >> 16 /*0x10*/);
        byte num3 = (byte) (num1 >> 8);
        byte num4 = (byte) num1;
        int num5 = ycbCrTable[(int) num2] + ycbCrTable[num3 + 256 /*0x0100*/] + ycbCrTable[num4 + 512] >> 16 /*0x10*/;
        int num6 = ycbCrTable[num2 + 1536] + ycbCrTable[num3 + 1792] + ycbCrTable[num4 + 2048 /*0x0800*/] >> 16 /*0x10*/;
        int num7 = ycbCrTable[num2 + 768 /*0x0300*/] + ycbCrTable[num3 + 1024] + ycbCrTable[num4 + 1280] >> 16 /*0x10*/;
        if (num5 < 0)
          num5 = 0;
        else if (num5 > (int) byte.MaxValue)
          num5 = (int) byte.MaxValue;
        if (num6 < 0)
          num6 = 0;
        else if (num6 > (int) byte.MaxValue)
          num6 = (int) byte.MaxValue;
        if (num7 < 0)
          num7 = 0;
        else if (num7 > (int) byte.MaxValue)
          num7 = (int) byte.MaxValue;
        // The clamped value is both differenced and kept as the new previous value, so summing the
        // differences reproduces the clamped samples exactly.
        buffer[bufferIndex++] = (byte) ((uint) (byte) num5 - (uint) oldY);
        buffer[bufferIndex++] = (byte) ((uint) (byte) num6 - (uint) oldCb);
        buffer[bufferIndex++] = (byte) ((uint) (byte) num7 - (uint) oldCr);
        oldY = (byte) num5;
        oldCb = (byte) num6;
        oldCr = (byte) num7;
      }
      this.bufferIndex = bufferIndex;
      // At the end of a row all three previous values reset to 0; otherwise they carry into the
      // next segment.
      if (this.rowLeft - (long) segmentWidth == 0L)
      {
        this.oldY = (byte) 0;
        this.oldCb = (byte) 0;
        this.oldCr = (byte) 0;
      }
      else
      {
        this.oldY = oldY;
        this.oldCb = oldCb;
        this.oldCr = oldCr;
      }
    }
  }

  /// <summary>
  /// Multiplies red, green and blue by alpha / 255 and writes those three bytes, dropping alpha.
  /// The result is truncated: alpha 128 and red 200 give 200 * 0.50196 = 100.39, written as 100.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class PremultipliedRowWriter : PaletteRowEncoderBase
  {
    protected override void WritePremultipliedRow(int[] data, int startedOffset, int segmentWidth)
    {
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      for (int index = 0; index < segmentWidth; ++index)
      {
        int num1 = data[startedOffset++];
        float num2 = (float) ((double) (num1 >> 24 & (int) byte.MaxValue) / (double) byte.MaxValue);
        byte num3 = (byte) (float) ((double) (num1 >> 16 /*0x10*/ & (int) byte.MaxValue) * (double) num2);
        byte num4 = (byte) (float) ((double) (num1 >> 8 & (int) byte.MaxValue) * (double) num2);
        byte num5 = (byte) (float) ((double) (num1 & (int) byte.MaxValue) * (double) num2);
        buffer[bufferIndex++] = num3;
        buffer[bufferIndex++] = num4;
        buffer[bufferIndex++] = num5;
      }
      this.bufferIndex = bufferIndex;
    }
  }

  /// <summary>
  /// Writes four bytes per pixel: the shifted palette index as two big-endian bytes, then the
  /// pixel's alpha, then 255.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class Palette32BitRowWriter : PaletteRowEncoderBase
  {
    public Palette32BitRowWriter(
      TiffOptions options,
      int offsetX,
      int width,
      int height,
      IColorPalette palette,
      EncodingContext outputStream)
      : base(options, offsetX, width, height, (byte) 32 /*0x20*/, outputStream)
    {
      this.paletteHash = new PaletteColorMap(palette);
    }

    protected override void WritePalette32BitRow(int[] data, int startedOffset, int segmentWidth)
    {
      PaletteColorMap paletteHash = this.paletteHash;
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      // The index is shifted left by 16 minus the value PaletteBitCalculator.ambm returns for the
      // entry count, then masked to 16 bits. If that value is 8, index 5 becomes 0x0500 and is
      // written as 0x05 then 0x00.
      int num1 = PaletteBitCalculator.ambm(paletteHash.EntriesCount);
      int num2 = 16 /*0x10*/ - num1;
      for (int index = 0; index < segmentWidth; ++index)
      {
        int num3 = data[startedOffset++];
        // ORing with -16777216 (0xFF000000) sets alpha to 255, so the colour match ignores the
        // pixel's own alpha, which is written separately.
        int nearestColorIndex = paletteHash.GetNearestColorIndex(-16777216 | num3);
        int num4 = nearestColorIndex << num2 & 65535;
        // The arithmetic shift sign-extends, but the byte cast below keeps only the alpha bits.
        int num5 = num3 >> 24;
        buffer[bufferIndex++] = (byte) (num4 >> 8);
        buffer[bufferIndex++] = (byte) num4;
        buffer[bufferIndex++] = (byte) num5;
        buffer[bufferIndex++] = byte.MaxValue;
      }
      this.bufferIndex = bufferIndex;
    }
  }

  /// <summary>
  /// Writes each nearest palette index as a 16-bit big-endian difference from the previous index,
  /// shifted left the same way PaletteShiftedRowWriter shifts its values.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class Palette16BitDeltaRowWriter : PaletteRowEncoderBase
  {
    public Palette16BitDeltaRowWriter(
      TiffOptions options,
      int offsetX,
      int width,
      int height,
      IColorPalette palette,
      EncodingContext outputStream)
      : base(options, offsetX, width, height, (byte) 16 /*0x10*/, outputStream)
    {
      if (palette == null)
        throw new ArgumentNullException(ErrorMessages.adnj(369538855));
      this.palette = palette;
      this.paletteHash = new PaletteColorMap(palette);
    }

    protected override void WritePalette16BitDeltaRow(int[] data, int startedOffset, int segmentWidth)
    {
      PaletteColorMap paletteHash = this.paletteHash;
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      int prevValue = this.prevValue;
      int num1 = PaletteBitCalculator.ambm(paletteHash.EntriesCount);
      int num2 = 16 /*0x10*/ - num1;
      long num3 = this.rowLeft;
      for (int index = 0; index < segmentWidth; ++index)
      {
        int colorByIndex = data[startedOffset++];
        int nearestColorIndex = paletteHash.GetNearestColorIndex(colorByIndex);
        // Shift binds more loosely than subtraction, so this is (index - previous) << shift,
        // truncated to 16 bits. A negative difference wraps: -1 with a shift of 8 becomes 0xFF00.
        ushort num4 = (ushort) (nearestColorIndex - prevValue << num2);
        buffer[bufferIndex++] = (byte) ((uint) num4 >> 8);
        buffer[bufferIndex++] = (byte) num4;
        // num3 counts down from rowLeft within this call only. Whenever it reaches a multiple of
        // width, the next pixel starts a row and is differenced from 0. With width 4 and rowLeft
        // 4, the fourth pixel leaves num3 at 0 and resets prevValue.
        --num3;
        if (num3 % (long) this.width == 0L)
          prevValue = 0;
        else
          prevValue = nearestColorIndex;
      }
      this.bufferIndex = bufferIndex;
      this.prevValue = prevValue;
    }
  }

  /// <summary>
  /// Writes each nearest palette index as two big-endian bytes, without the left alignment that
  /// PaletteShiftedRowWriter applies.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class Palette16BitRowWriter : PaletteRowEncoderBase
  {
    public Palette16BitRowWriter(
      TiffOptions options,
      int offsetX,
      int width,
      int height,
      IColorPalette palette,
      EncodingContext outputStream)
      : base(options, offsetX, width, height, (byte) 16 /*0x10*/, outputStream)
    {
      if (palette == null)
        throw new ArgumentNullException(ErrorMessages.adnj(369538876));
      this.palette = palette;
      this.paletteHash = new PaletteColorMap(palette);
    }

    protected override void WritePalette16BitRow(int[] data, int startedOffset, int segmentWidth)
    {
      PaletteColorMap paletteHash = this.paletteHash;
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      for (int index = 0; index < segmentWidth; ++index)
      {
        int nearestColorIndex = paletteHash.GetNearestColorIndex(data[startedOffset++]);
        buffer[bufferIndex++] = (byte) (nearestColorIndex >> 8);
        buffer[bufferIndex++] = (byte) nearestColorIndex;
      }
      this.bufferIndex = bufferIndex;
    }
  }

  /// <summary>
  /// Converts each pixel's red, green and blue through the YCbCr table into three clamped bytes,
  /// ignoring alpha and without blending over a background.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class YCbCrRowWriter : YCbCrRowEncoderBase
  {
    protected override void WriteYCbCrRow(int[] data, int startedOffset, int segmentWidth)
    {
      int[] ycbCrTable = this.YCbCrTable;
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      for (int index = 0; index < segmentWidth; ++index)
      {
        int num1 = data[startedOffset++];
        int num2 = (byte) (num1 >> 16 /*0x10*/);
        int num3 = (byte) (num1 >> 8);
        int num4 = (byte) num1;
        int num5 = ycbCrTable[num2] + ycbCrTable[num3 + 256 /*0x0100*/] + ycbCrTable[num4 + 512] >> 16 /*0x10*/;
        int num6 = ycbCrTable[num2 + 1536] + ycbCrTable[num3 + 1792] + ycbCrTable[num4 + 2048 /*0x0800*/] >> 16 /*0x10*/;
        int num7 = ycbCrTable[num2 + 768 /*0x0300*/] + ycbCrTable[num3 + 1024] + ycbCrTable[num4 + 1280] >> 16 /*0x10*/;
        if (num5 < 0)
          num5 = 0;
        else if (num5 > (int) byte.MaxValue)
          num5 = (int) byte.MaxValue;
        if (num6 < 0)
          num6 = 0;
        else if (num6 > (int) byte.MaxValue)
          num6 = (int) byte.MaxValue;
        if (num7 < 0)
          num7 = 0;
        else if (num7 > (int) byte.MaxValue)
          num7 = (int) byte.MaxValue;
        buffer[bufferIndex++] = (byte) num5;
        buffer[bufferIndex++] = (byte) num6;
        buffer[bufferIndex++] = (byte) num7;
      }
      this.bufferIndex = bufferIndex;
    }
  }

  /// <summary>
  /// Writes each nearest palette index as two big-endian bytes, shifted into the top bits of the
  /// 16-bit sample.
  /// </summary>
  [JsonObject(MemberSerialization.OptIn)]
  private sealed class PaletteShiftedRowWriter : PaletteRowEncoderBase
  {
    public PaletteShiftedRowWriter(
      TiffOptions options,
      int offsetX,
      int width,
      int height,
      IColorPalette palette,
      EncodingContext outputStream)
      : base(options, offsetX, width, height, (byte) 16 /*0x10*/, outputStream)
    {
      if (palette == null)
        throw new ArgumentNullException(ErrorMessages.adnj(369538865));
      this.palette = palette;
      this.paletteHash = new PaletteColorMap(palette);
    }

    protected override void WritePaletteShiftedRow(int[] data, int startedOffset, int segmentWidth)
    {
      PaletteColorMap paletteHash = this.paletteHash;
      byte[] buffer = this.buffer;
      int bufferIndex = this.bufferIndex;
      // Example: if ambm returns 4 for the entry count, the shift is 12 and index 3 becomes
      // 0x3000.
      int num1 = PaletteBitCalculator.ambm(paletteHash.EntriesCount);
      int num2 = 16 /*0x10*/ - num1;
      for (int index = 0; index < segmentWidth; ++index)
      {
        int colorByIndex = data[startedOffset++];
        int nearestColorIndex = paletteHash.GetNearestColorIndex(colorByIndex);
        int num3 = nearestColorIndex << num2 & 65535;
        buffer[bufferIndex++] = (byte) (num3 >> 8);
        buffer[bufferIndex++] = (byte) num3;
      }
      this.bufferIndex = bufferIndex;
    }
  }
}
