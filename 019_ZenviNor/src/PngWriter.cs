/*
 * Encodes a region of a raster canvas as a PNG stream. Save builds the settings from the options,
 * image and rectangle, then writes to a big-endian wrapper of the output in a fixed order.
 * WriteChunks emits the embedded leading bytes, the header and any optional records, WritePixels
 * streams the rows through a chunking stream, and a SignatureWriter writes the closing data.
 * WriteChunks may clear the adaptive-filter flag in the shared settings, and WritePixels reads
 * that flag afterwards, so the two must run in this order.
 */
using System;
using System.Globalization;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Png;

#nullable disable
internal static class PngWriter
{
  public static void Save(System.IO.Stream output, RasterCanvas destImage, PngOptions options, Rectangle rectangle, bool applyMask, string dateCreated)
  {
    PngSaveSettings header = PngWriter.CreateHeader(options, destImage, rectangle);
    using (OutputStreamWrapper wrapper = new OutputStreamWrapper(output))
    {
      BigEndianStream outputData = new BigEndianStream((System.IO.Stream) wrapper);
      PngWriter.WriteChunks(outputData, header, dateCreated);
      PngWriter.WritePixels(new ChunkedWriteStream(outputData), destImage, header, rectangle, applyMask);
      new SignatureWriter().WriteTo(outputData);
    }
  }

  public static PngSaveSettings CreateHeader(PngOptions options, RasterCanvas destImage, Rectangle rectangle)
  {
    // Validation runs before anything is written, so a bad color depth fails with the output
    // untouched.
    options.ValidateColorDepth();
    PngSaveSettings settings = new PngSaveSettings(options);
    // The adaptive-filter flag follows whether the image has a background color, and only then is
    // that color copied.
    settings.SetUseAdaptiveFilter(destImage.HasBackgroundColor());
    if (settings.GetUseAdaptiveFilter())
      settings.SetBackgroundColor(destImage.GetBackgroundColor2());
    // The interlaced flag follows IsMultiPage; when set, it carries the background color as the
    // transparent color that WriteChunks writes.
    settings.SetInterlaced(destImage.IsMultiPage());
    if (settings.GetInterlaced())
      settings.SetTransparentColor(destImage.GetBackgroundColor());
    // Dimensions come from the requested rectangle, not the image bounds; WritePixels clips
    // against the bounds separately.
    settings.SetGamma((uint) rectangle.Width);
    settings.SetPixelWidth((uint) rectangle.Height);
    return settings;
  }

  public static void WriteChunks(BigEndianStream outputData, PngSaveSettings ihdr, string dateCreated)
  {
    byte[] buffer = EmbeddedData.GetData();
    outputData.Write(buffer, 0, buffer.Length);
    new PngHeader(ihdr).WriteTo(outputData);
    if (ihdr.GetDeflateOptions() != null)
    {
      VersionedTextRecord textRecord = new VersionedTextRecord();
      textRecord.SetText(ihdr.GetDeflateOptions().GetText());
      textRecord.WriteTo(outputData);
    }
    if (!string.IsNullOrEmpty(dateCreated))
    {
      TimestampRecord timestamp = new TimestampRecord();
      timestamp.SetTimestamp(PngWriter.ParseTimestamp(dateCreated));
      timestamp.WriteTo(outputData);
    }
    // The palette comes before the background and transparency records written below.
    if (ihdr.GetColorType() == PngColorType.IndexedColor)
      PngWriter.WritePalette(outputData, ihdr);
    if (ihdr.GetHasPhysicalDimensions())
    {
      MetadataRecord4 physical = new MetadataRecord4();
      // Dots per inch times 39.3701 inches per meter gives a truncated per-meter value; 96 dpi
      // gives 3779.
      physical.SetFirstValue((int) (ihdr.GetHorizontalResolution() * 39.3701));
      physical.SetSecondValue((int) (ihdr.GetVerticalResolution() * 39.3701));
      physical.SetThirdValue(1);
      physical.WriteTo(outputData);
    }
    if (ihdr.GetUseAdaptiveFilter())
    {
      // Other color types write no background record and clear the flag, so WritePixels then skips
      // background remapping.
      if (ihdr.GetColorType() == PngColorType.Truecolor || ihdr.GetColorType() == PngColorType.Grayscale)
      {
        SignedBlob background = new SignedBlob();
        byte[] data = null;
        Color color = ihdr.GetBackgroundColor();
        // ToArgb packs alpha, red, green and blue from the high byte down, so these shifts pick
        // red, green and blue.
        int num = color.ToArgb();
        byte r1 = (byte) (num >> 16 /*0x10*/);
        byte g1 = (byte) (num >> 8);
        byte b = (byte) num;
        // Grayscale stores the integer mean of the three channels as a 16-bit big-endian value
        // with a zero high byte; red 30, green 60 and blue 90 give 60.
        if (ihdr.GetColorType() == PngColorType.Grayscale)
          data = new byte[2]
          {
            (byte) 0,
            (byte) (((int) r1 + (int) g1 + (int) b) / 3)
          };
        if (ihdr.GetColorType() == PngColorType.Truecolor)
          data = new byte[6]
          {
            (byte) 0,
            r1,
            (byte) 0,
            g1,
            (byte) 0,
            b
          };
        background.SetData(data);
        background.WriteTo(outputData);
      }
      else
        ihdr.SetUseAdaptiveFilter(false);
    }
    // Transparency is written only when the interlaced flag set in CreateHeader is on.
    if (!ihdr.GetInterlaced())
      return;
    switch (ihdr.GetColorType())
    {
      case PngColorType.Grayscale:
      case PngColorType.GrayscaleWithAlpha:
        Color transparentGray = ihdr.GetTransparentColor();
        int num1 = transparentGray.ToArgb();
        ColorIndexRecord grayRecord = new ColorIndexRecord();
        // Uses the same integer mean of red, green and blue as the grayscale background, ignoring
        // alpha.
        grayRecord.SetCode((ushort) (((num1 >> 16 /*0x10*/ & (int) byte.MaxValue) + (num1 >> 8 & (int) byte.MaxValue) + (num1 & (int) byte.MaxValue)) / 3));
        grayRecord.WriteTo(outputData);
        break;
      case PngColorType.IndexedColor:
        IColorPalette palette = ihdr.GetPalette();
        if (palette == null)
          throw new FrameworkException(string.Empty, (Exception) new PngImageException(ResourceStrings2.GetString(-923675765)));
        IntValueHolder4 indexRecord = new IntValueHolder4();
        // The transparent color maps to the palette entry nearest its ARGB value.
        indexRecord.SetValue(palette.GetNearestColorIndex(ihdr.GetTransparentColor().ToArgb()));
        indexRecord.WriteTo(outputData);
        break;
      case PngColorType.Truecolor:
      case PngColorType.TruecolorWithAlpha:
        Color transparentColor = ihdr.GetTransparentColor();
        TrailerEncoder colorRecord = new TrailerEncoder();
        colorRecord.SetValue(transparentColor.ToArgb());
        colorRecord.WriteTo(outputData);
        break;
      default:
        throw new ArgumentOutOfRangeException(string.Format(ResourceStrings2.GetString(-923675790), (object) ihdr.GetColorType()));
    }
  }

  public static void WritePixels(System.IO.Stream outputStream, RasterCanvas source, PngSaveSettings ihdr, Rectangle rectangle, bool applyMask)
  {
    using (TiledImageReader reader = new TiledImageReader(outputStream, ihdr, applyMask, source.GetMemoryStrategy()))
    {
      // Clipping to the image bounds may leave an empty intersection; then nothing is drawn, but
      // pending rows are still flushed.
      Rectangle intersection = Rectangle.Intersect(source.GetBounds(), rectangle);
      // Empty, auto-saved sources are rendered through export settings chosen per color type; all
      // other sources are drawn through a row writer chosen per color type.
      if (source.GetIsEmpty() && source.IsAutoSaved())
      {
        RenderOptions6 options = new RenderOptions6();
        switch (ihdr.GetColorType())
        {
          case PngColorType.Grayscale:
            options.SetExportSettings(ColorValue.GetGray1());
            break;
          case PngColorType.Truecolor:
            options.SetExportSettings(ColorValue.GetRgbDefault());
            break;
          case PngColorType.IndexedColor:
            options.SetExportSettings(ColorValue.GetPixel0());
            options.SetColorPalette(ihdr.GetPalette());
            break;
          case PngColorType.GrayscaleWithAlpha:
            options.SetExportSettings(ColorValue.GetGray2());
            break;
          case PngColorType.TruecolorWithAlpha:
            options.SetExportSettings(ColorValue.GetRgbaDefault());
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
        options.SetFilter(source.GetRegion().GetFilter());
        options.SetQuantizer(source.GetRegion().GetQuantizer());
        options.SetPixelDepth(source.GetRegion().GetPixelDepth());
        // The channel count is the intersection width times the export component sum over 8,
        // truncated; width 100 with sum 24 gives 300.
        options.SetChannelCount(intersection.Width * options.GetExportSettings().GetComponentSum() / 8);
        ScanlineWriter writer = new ScanlineWriter(source, options, rectangle, (IRenderOptions2) reader, true);
        try
        {
          if (intersection.Width > 0 && intersection.Height > 0)
            source.WriteRegion(intersection, intersection, options, (IRenderOptions2) writer);
          writer.FlushPendingRows();
        }
        finally
        {
          ((IDisposable) writer).Dispose();
        }
      }
      else
      {
        RasterizerWrapper filler;
        switch (ihdr.GetColorType())
        {
          case PngColorType.Grayscale:
            filler = new GrayscaleRowWriter(reader);
            break;
          case PngColorType.Truecolor:
            filler = new TruecolorRowWriter(reader);
            break;
          case PngColorType.IndexedColor:
            filler = new PaletteAdapter(reader, ihdr.GetPalette());
            break;
          case PngColorType.GrayscaleWithAlpha:
            filler = new GrayscaleAlphaRowWriter(reader);
            break;
          case PngColorType.TruecolorWithAlpha:
            filler = new TruecolorAlphaRowWriter(reader);
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
        ClippedImageLayer layer = new ClippedImageLayer(source, rectangle, (IRegionFiller) filler, source.GetPalette(), true);
        try
        {
          if (intersection.Width > 0 && intersection.Height > 0)
          {
            // The remapper is used only when the image has a background color and WriteChunks kept
            // the flag; it gets the same background ARGB value for both colors.
            if (source.HasBackgroundColor() && ihdr.GetUseAdaptiveFilter())
            {
              IRegionFiller remapper = new ColorIndexRemapper(source.GetBackgroundColor2().ToArgb(), source.GetBackgroundColor2().ToArgb(), layer);
              source.Draw(intersection, remapper);
            }
            else
              source.Draw(intersection, (IRegionFiller) layer);
          }
          layer.FlushPending();
        }
        finally
        {
          ((IDisposable) layer).Dispose();
        }
      }
      // The reader is flushed last, after the layer or writer has flushed its own pending rows and
      // been disposed.
      reader.FlushStream();
    }
  }

  private static void WritePalette(BigEndianStream outputData, PngSaveSettings ihdr)
  {
    IColorPalette palette = ihdr.GetPalette();
    if (palette == null)
      throw new FrameworkException(string.Empty, (Exception) new PngImageException(ResourceStrings2.GetString(-923675765)));
    new PaletteChunk(palette).WriteTo(outputData);
    // Holds one byte per palette entry, taken from the top byte of its ARGB value, which is the
    // alpha.
    byte[] buffer = new byte[palette.EntriesCount];
    for (int index = 0; index < palette.EntriesCount; ++index)
    {
      byte num = (byte) (palette.Argb32Entries[index] >> 24);
      buffer[index] = num;
    }
    new SignedBlob(buffer).WriteTo(outputData);
  }

  /// <summary>
  /// Reads a stored timestamp: first in the format PngImage.EnsureCacheEntry writes, then in any
  /// form DateTime.Parse accepts, which throws for a value that is not a date.
  /// </summary>
  internal static DateTime ParseTimestamp(string value)
  {
    DateTime storedTime;
    // In a custom pattern ':' is the culture's time separator, so this exact parse depends on the
    // current culture.
    if (!DateTime.TryParseExact(value, "yyyy:MM:dd HH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.None, out storedTime))
      storedTime = DateTime.Parse(value);
    return storedTime;
  }
}
