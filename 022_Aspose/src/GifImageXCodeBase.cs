/*
 * Writes a GIF file in stages that share state through instance fields. PrepareExport picks the
 * global color table and bit depth, wraps the output stream, and writes the header and global
 * palette. ExportImage (for a GifImage2 with all its blocks) or SaveRaster (for a single raster)
 * then writes frames and extension blocks into that wrapped stream. FinishExport adds the optional
 * trailer and closes the wrapper. The fields options, stream and globalColorTable are set only in
 * PrepareExport, so it must run before the other stages; separately, ImageSaverBase pairs a format
 * key with a compression loader and builds raster loaders through it, letting a subclass convert
 * the palette first.
 */
using System;
using System.Text;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.Sources;
using Aspose.PSD.CoreExceptions.ImageFormats;
using System.IO;
using Aspose.PSD.FileFormats.Psd;

 internal abstract class ImageSaverBase : ILoaderFactory, IHeaderSource
 {
  private readonly ImageFormatKey formatKey;
  private readonly IPsdCompressionLoader dataStreamLoader;
  protected abstract IRasterBlockWriter ConvertPalette(IColorPalette palette);
  protected ImageSaverBase(ColorModes colorMode, int bitsPerComponent, IPsdCompressionLoader dataStreamLoader)
  {
   // The compression method is taken from the loader itself, so the key always matches the loader
   // stored on the next line.
   formatKey = new ImageFormatKey(colorMode, dataStreamLoader.GetCompressionMethod(), bitsPerComponent);
   this.dataStreamLoader = dataStreamLoader;
  }

  public ImageFormatKey GetHeader()
  {
   return formatKey;
  }

  public IPsdRasterLoader CreateLoader(StreamContainer streamContainer, long dataPosition, PsdHeader2 header, IColorPalette palette, StreamSource redirectSource, StreamSource compiledSource, LoadOptions loadOptions)
  {
   // The palette goes through the subclass's ConvertPalette before it reaches the inner loader;
   // the returned loader must implement ILoadable or the cast throws, and it is handed back
   // deactivated.
   IPsdRasterLoader img = dataStreamLoader.CreateLoader(streamContainer, dataPosition, header, ConvertPalette(palette), redirectSource, compiledSource, loadOptions);
   ((ILoadable)img).Deactivate();
   return img;
  }

 }
internal sealed class GifExporter : ImageSaverBase2
 {
  /// <summary>
  /// Zero means no global bit depth was chosen, and the frame writers then fall back to each
  /// frame's or image's own depth.
  /// </summary>
  private byte bitsPerPixel = 0;
  private GifHeader preamble;
  private GifOptions options;
  /// <summary>
  /// Null when the export has no global color table, as for a GifImage2 that has no palette and
  /// gets none from the options.
  /// </summary>
  private IColorPalette globalColorTable;
  private StreamContainer stream;
  public GifExporter()
  {
  }

  protected override string SupportsMultiPage()
  {
   return StringTable.DecodeString(2109630254);
  }

  protected override bool CanExport(Image imageBase, ImageOptionsBase exportOptions)
  {
   // Accepts only GifImage2 sources, and only when no multipage options are given or they ask for
   // all pages.
   return imageBase is GifImage2 && (exportOptions.MultiPageOptions == null || (exportOptions.MultiPageOptions != null && exportOptions.MultiPageOptions.Mode == MultiPageMode.AllPages));
  }

  protected override bool IsCancelled()
  {
   return false;
  }

  protected override void ExportImage(Image image, Stream outputStream, ImageOptionsBase exportOptions, Rectangle exportArea)
  {
   GifImage2 gifImg = image as GifImage2;
   byte[] buff;
   GifImage frame;
   // Blocks are written in source order: each frame gets a fresh descriptor and pixel data, a
   // matching application extension gets the XMP, and any other block is saved unchanged.
   foreach (IStreamSaver bl in gifImg.GetBlocks())
   {
    if (bl is GifImage)
    {
     frame = bl as GifImage;
     int bottom;
     int right;
     string xmp;
     byte[] buf;
     Rectangle frameBounds = new Rectangle((int)frame.GetLeftOffset(), (int)frame.GetTopOffset(), frame.Width, frame.Height);
     // Frames with zero width or height produce no output at all.
     if (frameBounds.Width > 0 && frameBounds.Height > 0)
     {
      IColorPalette framePalette = null;
      byte bitsPerPxl = this.bitsPerPixel;
      byte framePackFields;
      // A frame keeps its own local color table only when the options supply no palette; an
      // options palette forces every frame onto the global table.
      if (options.Palette == null && frame.Palette != null)
      {
       framePackFields = GifImage.BuildPackedFlags(frame.Palette, frame.HasSortedColors(), options.Interlaced);
       framePalette = frame.Palette;
       bitsPerPxl = frame.GetColorDepth();
      }
      else
      {
       framePackFields = GifImage.BuildPackedFlags(null, false, options.Interlaced);
       // Zero here means PrepareExport chose no global depth, so the frame's own depth is used.
       if (bitsPerPxl == 0)
       {
        bitsPerPxl = frame.GetColorDepth();
       }
      }

      // The frame is cropped to the export area size but keeps its offset; e.g. a 100x80 frame at
      // (10,5) with a 64x64 area gets a 64x64 descriptor at (10,5), while the pixel rectangle
      // starts at 0,0 in the frame's own coordinates.
      right = Math.Min(frameBounds.Width, exportArea.Width);
      bottom = Math.Min(frameBounds.Height, exportArea.Height);
      Rectangle subFrameBounds = new Rectangle(0, 0, right, bottom);
      GifImage.WriteImageDescriptor(stream, new Rectangle(frameBounds.X, frameBounds.Y, right, bottom), framePackFields);
      // With a local table, the palette must follow the descriptor directly and come before the
      // pixel data, which is the order GIF stores them in.
      if (framePalette != null)
      {
       GifBlockIO.WritePalette(stream, framePalette);
       GifImage.WriteImageData((RasterImage)frame, stream, framePalette, bitsPerPxl, options.Interlaced, subFrameBounds, options.MaxDiff);
      }
      else
      {
       GifImage.WriteImageData((RasterImage)frame, stream, globalColorTable, bitsPerPxl, options.Interlaced, subFrameBounds, options.MaxDiff);
      }

     }

    }
    else if (bl is ApplicationExtensionBlock)
    {
     ApplicationExtensionBlock extension = bl as ApplicationExtensionBlock;
     buff = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109630292));
     // The extension is rewritten only if its application id and its three-byte authentication
     // code both match fixed values and XMP data is set; the XML then replaces its data blocks as
     // UTF-8 bytes.
     if (extension.GetAppId() == StringTable.DecodeString(2109630274) && extension.GetAuthCode().Length == 3 && extension.GetAuthCode()[0] == buff[0] && extension.GetAuthCode()[1] == buff[1] && extension.GetAuthCode()[2] == buff[2] && options.XmpData != null)
     {
      string xmp = options.XmpData.GetXml();
      byte[] buf = Encoding.UTF8.GetBytes(xmp);
      extension.SetDataBlocks(buf);
     }

     extension.Save(stream.Stream);
    }
    else
    {
     bl.Save(stream.Stream);
    }

   }

  }

  /// <summary>
  /// Writes one raster without a local color table, indexing its pixels against the global table.
  /// </summary>
  protected override void SaveRaster(ImageExporterBase.ExportState state, RasterImage image, Stream outputStream, ImageOptionsBase exportOptions, Rectangle lineArea)
  {
   GifGraphicControlBlock frame;
   int fLeft;
   int fTop;
   byte bitsPerPxl = this.bitsPerPixel;
   byte framePackFields = GifImage.BuildPackedFlags(null, false, options.Interlaced);
   if (bitsPerPxl == 0)
   {
    bitsPerPxl = (byte)image.BitsPerPixel;
   }

   fLeft = lineArea.Left;
   fTop = lineArea.Top;
   // Only IRange images get a graphic control block ahead of the descriptor, and their position
   // then comes from GetMax (left) and GetMin (top) instead of the line area.
   if (image is IRange)
   {
    IRange resImage = (IRange)image;
    frame = new GifGraphicControlBlock();
    fLeft = resImage.GetMax();
    fTop = resImage.GetMin();
    // The delay is divided by ten and truncated, e.g. 250 becomes 25, and the cast to ushort keeps
    // only the low 16 bits.
    int resImageFrameDelay = resImage.GetFrameDelay() / 10;
    frame.SetDelayTime((ushort)resImageFrameDelay);
    frame.SetHasTransparentColor(image.HasTransparentColor);
    // Background is the default disposal, so any mode not listed in the switch keeps it.
    frame.SetDisposalMethod(GifDisposalMethod.Background);
    switch (resImage.GetDisposalMode())
    {
    case GifDisposalMode.Previous:
     frame.SetDisposalMethod(GifDisposalMethod.Previous);
     break;
    case GifDisposalMode.Background:
     frame.SetDisposalMethod(GifDisposalMethod.Background);
     break;
    case GifDisposalMode.Combine:
     frame.SetDisposalMethod(GifDisposalMethod.Combine);
     break;
    }

    if (frame.HasTransparentColor())
    {
     // The transparent color is stored as the index of its nearest entry in the global table.
     frame.SetTransparentColorIndex((byte)globalColorTable.GetNearestColorIndex(image.TransparentColor));
    }

    frame.Save(stream.Stream);
   }

   Rectangle newFrameBounds = new Rectangle(fLeft, fTop, lineArea.Width, lineArea.Height);
   GifImage.WriteImageDescriptor(stream, newFrameBounds, framePackFields);
   // The pixel data uses the same offset rectangle as the descriptor, not a rectangle at 0,0 as
   // ExportImage uses.
   GifImage.WriteImageData(image, stream, globalColorTable, bitsPerPxl, options.Interlaced, newFrameBounds, options.MaxDiff);
  }

  protected override void PrepareExport(Image image, Stream outputStream, ImageOptionsBase lineExportOptions, ImageExporterBase.ExportState state, Rectangle lineArea, bool pSaveState)
  {
   options = lineExportOptions as GifOptions;
   if (options == null)
   {
    throw new ArgumentException(StringTable.DecodeString(2109630285), StringTable.DecodeString(2109630316));
   }

   // Fields are reset so that nothing from a previous export carries over.
   bitsPerPixel = 0;
   globalColorTable = null;
   int tableEntriesCount;
   int exponent;
   bool isSorted = false;
   IColorPalette palette = options.Palette;
   // With palette correction, an image that lacks a palette or whose palette has transparent
   // colors gets one from GetCloseImagePalette with a size of 256, replacing the options palette;
   // non-raster images keep the options palette.
   if (options.DoPaletteCorrection)
   {
    if (image.Palette == null || ColorPaletteHelper.HasTransparentColors(image.Palette))
    {
     if (image is RasterImage)
     {
      palette = ColorPaletteHelper.GetCloseImagePalette((RasterImage)image, image.Bounds, 256, false);
     }

    }

   }

   if (palette != null)
   {
    tableEntriesCount = palette.EntriesCount;
    exponent = 0;
    // The count is halved until it is at most 2, so exponent+1 is the bit depth; e.g. 16 entries
    // give 8, 4, 2, so exponent is 3 and 2<<3 = 16 matches. The palette must therefore be a power
    // of two from 2 to 256: 12 entries give exponent 3 and 16, which mismatches; 512 gives
    // exponent 8; both throw, as does a single entry.
    while (tableEntriesCount > 2)
    {
     tableEntriesCount >>= 1;
     exponent++;
    }

    int requiredSize = (2 << exponent);
    if (palette.EntriesCount == 1 || exponent > 7 || requiredSize != palette.EntriesCount)
    {
     throw new GifImageException(StringTable.DecodeString(2109630107));
    }

    bitsPerPixel = (byte)(exponent + 1);
    globalColorTable = palette;
    isSorted = options.IsPaletteSorted;
    // A 2-entry palette yields depth 1, which is raised to 2, since GIF's LZW minimum code size is
    // at least 2.
    if (bitsPerPixel < 2)
    {
     bitsPerPixel = 2;
    }

   }
   else if (image.Palette != null)
   {
    // Without an options palette, the image palette is rounded up to a power of two; e.g. 5
    // entries make count go 4 then 8, giving depth 3.
    bitsPerPixel = 1;
    int count = 2;
    while (count < image.Palette.EntriesCount)
    {
     count <<= 1;
     bitsPerPixel++;
    }

    // Depth is capped at 8 and the table at 256 entries, so larger palettes are cut to their first
    // 256 colors.
    if (bitsPerPixel > 8)
    {
     bitsPerPixel = 8;
     count = 256;
    }

    // A padded copy leaves the extra entries as zero.
    if (count != image.Palette.EntriesCount)
    {
     int[] entries = image.Palette.Argb32Entries;
     int[] destination = new int[count];
     int entriesToCopy = Math.Min(destination.Length, entries.Length);
     Array.Copy(entries, destination, entriesToCopy);
     globalColorTable = new ColorPalette(destination);
    }
    else
    {
     globalColorTable = image.Palette;
    }

    if (bitsPerPixel < 2)
    {
     bitsPerPixel = 2;
    }

    if (image is GifImage2)
    {
     isSorted = ((GifImage2)image).ContainsSortedColorTables();
    }

   }
   else if (!(image is GifImage2))
   {
    globalColorTable = ColorPaletteHelper.Create8Bit();
    bitsPerPixel = 8;
   }

   byte colorTableInfo;
   if (globalColorTable == null)
   {
    colorTableInfo = GifHeader.BuildPackedFields(0, false, false, options.ColorResolution);
   }
   else
   {
    colorTableInfo = GifHeader.BuildPackedFields(globalColorTable.EntriesCount, true, isSorted, options.ColorResolution);
   }

   // The background index is the table entry nearest the image's background color; otherwise the
   // option's index is used as given.
   if (image.HasBackgroundColor && globalColorTable != null)
   {
    // Width and height are cast to ushort, which is the width of the GIF header's size fields.
    preamble = new GifHeader((ushort)lineArea.Width, (ushort)lineArea.Height, colorTableInfo, (byte)globalColorTable.GetNearestColorIndex(image.BackgroundColor.ToArgb()), options.PixelAspectRatio);
   }
   else
   {
    preamble = new GifHeader((ushort)lineArea.Width, (ushort)lineArea.Height, colorTableInfo, options.BackgroundColorIndex, options.PixelAspectRatio);
   }

   // This wrapper is the target of every later write in ExportImage, SaveRaster and FinishExport.
   this.stream = new StreamContainer(outputStream);
   preamble.Write(stream);
   if (globalColorTable != null)
   {
    GifBlockIO.WritePalette(stream, globalColorTable);
   }
  }

  protected override void FinishExport(bool jointSave, ImageExporterBase.ExportState state)
  {
   if (options.HasTrailer)
   {
    // 0x3B is the GIF trailer byte that ends the data stream.
    stream.WriteByte(0x3B);
   }

   // Setting the length to the position ends the output at the last byte written before the
   // wrapper is disposed.
   stream.Length = stream.Position;
   stream.Dispose();
  }

 }
