/*
 * Represents a single TIFF frame whose size, resolution, tags and colour settings live in a
 * TiffDirectory, and encodes such frames to an output. Instances come from a stream, path or image
 * source through Initialize, or from a directory and size; CopyFrom duplicates one. SaveImage
 * drives encoding: it prepares a copy of the directory and streams pixels through a filter into
 * StripEncoder. Its StripWriter writes each strip or tile after the space kept for the IFD and
 * records offsets and byte counts, then the IFD is written back with those tables. Most accessors
 * call RecordAccess after reading or changing state.
 */
using System;
using System.Collections.Generic;
using System.IO;

[Category(CategoryKind.Image)]
internal sealed partial class TiffImage : PixelEditor
{
  [ArrayProperty]
  private int height;

  [ArrayProperty]
  private int width;

  [ArrayProperty]
  private readonly ResourceBlocks resourceBlocks;

  [ArrayProperty]
  private bool transparentColorFlag;

  /// <summary>
  /// Without options, a directory built from the default image kind is used; the path and source
  /// overloads do the same.
  /// </summary>
  public TiffImage(Stream stream)
    : this(stream, new TiffDirectory(default(ImageKind)))
  {
  }

  public TiffImage(Stream stream, TiffDirectory options)
    : this(options)
  {
    if (options == null)
    {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405845854));
    }

    // Initialize takes width and height from the wrapped image and copies container state from it.
    Initialize(new StreamSource4(stream), options);
  }

  public TiffImage(string path)
    : this(path, new TiffDirectory(default(ImageKind)))
  {
  }

  public TiffImage(string path, TiffDirectory options)
    : this(options)
  {
    if (options == null)
    {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405845847));
    }

    Initialize(new StreamSource4(path), options);
  }

  public TiffImage(ImageSource2 source)
    : this(source, new TiffDirectory(default(ImageKind)))
  {
  }

  public TiffImage(ImageSource2 source, TiffDirectory options)
    : this(options)
  {
    if (options == null)
    {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405845828));
    }

    Initialize(new StreamSource4(source), options);
  }

  public TiffImage(TiffDirectory directory, int width, int height)
    : this(directory)
  {
    if (directory == null)
    {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405845821));
    }

    this.directory = directory;
    this.width = width;
    this.height = height;
  }

  internal TiffImage(TiffDirectory directory, int width, int height, Context2 context)
    : this(directory)
  {
    if (directory == null)
    {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405845802));
    }

    this.directory = directory;
    this.width = width;
    this.height = height;
    if (context != null)
    {
      dataSource = context;
    }
  }

  /// <summary>
  /// Every public and internal constructor chains here, so each gets the option flag cleared, a
  /// parent scope set and a resource-block set built from the given directory.
  /// </summary>
  private TiffImage(TiffDirectory directory)
  {
    SetOptionFlag(false);
    SetPalette(new TiffParentScope(this));
    resourceBlocks = new ResourceBlocks(directory);
  }

  [ConstructorMarker]
  private TiffImage()
  {
  }

  public override Color2 GetBackgroundColor()
  {
    RecordAccess(ErrorHelper.CreateContext(null));
    return GetPalette().GetBackgroundColor();
  }

  public override void SetBackgroundColor(Color2 color)
  {
    GetPalette().SetBackgroundColor(color);
    RecordAccess(ErrorHelper.CreateContext(null));
  }

  /// <summary>
  /// Used on a source by SaveImage: when this is true and the target directory's alpha kind is the
  /// default, the row mapper is wrapped with an effect that uses the target's background colour.
  /// </summary>
  public override bool ApplySketchEffect()
  {
    RecordAccess(ErrorHelper.CreateContext(null));
    return GetPalette().HasAlpha() && GetPalette().GetAlphaKind() != default(FillMode2);
  }

  /// <summary>
  /// True only for hatched alpha. SaveImage then wraps its mapper with a converter built from the
  /// transparent and background colours.
  /// </summary>
  public override bool PrepareTransformCommand()
  {
    RecordAccess(ErrorHelper.CreateContext(null));
    return GetPalette().HasAlpha() && GetPalette().GetAlphaKind() == FillMode2.Hatched;
  }

  public override void SetHasTransparentColor(bool value)
  {
    transparentColorFlag = value;
    RecordAccess(ErrorHelper.CreateContext(null));
  }

  public override int Depth()
  {
    ThrowIfDisposed();
    RecordAccess(ErrorHelper.CreateContext(null));
    return GetPalette().GetBitsTotal();
  }

  /// <summary>
  /// Returns the frame's TiffDirectory, not a colour palette, after checking that the image is not
  /// disposed; many members reach the directory through it.
  /// </summary>
  public TiffDirectory GetPalette()
  {
    ThrowIfDisposed();
    RecordAccess(ErrorHelper.CreateContext(null));
    return directory;
  }

  public override int Height()
  {
    return height;
  }

  public override int Width()
  {
    return width;
  }

  /// <summary>
  /// The directory's XResolution rational takes priority; the base value is used only when there is
  /// no directory or no such tag.
  /// </summary>
  public override double GetHorizontalResolution()
  {
    Rational resolution = null;
    if (directory != null)
    {
      resolution = directory.GetXResolution();
    }

    if (resolution != null)
    {
      return resolution.ToDouble();
    }

    RecordAccess(ErrorHelper.CreateContext(null));
    return base.GetHorizontalResolution();
  }

  /// <summary>
  /// Stores the value as a rational in the directory when there is one, so the tag carries it.
  /// </summary>
  public override void SetHorizontalResolution(double value)
  {
    if (directory != null)
    {
      directory.SetXResolution(Rational.FromDouble(value));
    }
    else
    {
      base.SetHorizontalResolution(value);
    }

    RecordAccess(ErrorHelper.CreateContext(null));
  }

  /// <summary>
  /// Same lookup as the horizontal case, using YResolution.
  /// </summary>
  public override double GetVerticalResolution()
  {
    Rational resolution = null;
    if (directory != null)
    {
      resolution = directory.GetYResolution();
    }

    if (resolution != null)
    {
      return resolution.ToDouble();
    }

    RecordAccess(ErrorHelper.CreateContext(null));
    return base.GetVerticalResolution();
  }

  public override void SetVerticalResolution(double value)
  {
    if (directory != null)
    {
      directory.SetYResolution(Rational.FromDouble(value));
    }
    else
    {
      base.SetVerticalResolution(value);
    }

    RecordAccess(ErrorHelper.CreateContext(null));
  }

  public List<ContentItem> GetTagValues()
  {
    RecordAccess(ErrorHelper.CreateContext(null));
    return resourceBlocks.GetResources();
  }

  public void SetTagValues(List<ContentItem> values)
  {
    resourceBlocks.SetResources(values);
    RecordAccess(ErrorHelper.CreateContext(null));
  }

  internal override IHeaderHolder GetHeaderHolder()
  {
    return GetPalette();
  }

  public override void RemoveMetadata()
  {
    SetTarget(null);
    base.RemoveMetadata();
  }

  public override DirectoryBase GetDirectoryCopy()
  {
    return GetPalette().CreateCopy();
  }

  public void ResizeToMatchResolution()
  {
    // Makes pixels square by stretching the axis with the lower resolution. With X 300/1 and Y
    // 150/1 the ratio is 2, a height of 100 becomes 200 through Lanczos resampling, and Y is set
    // to 300/1. Nothing changes unless both entries exist and their numerators or denominators
    // differ.
    IfdEntry xEntry = GetPalette().FindEntry(FieldKind2.Xresolution);
    IfdEntry yEntry = GetPalette().FindEntry(FieldKind2.Yresolution);
    if (xEntry != null && yEntry != null)
    {
      Rational xResolution = ((Rational[])xEntry.GetValue())[0];
      Rational yResolution = ((Rational[])yEntry.GetValue())[0];
      if (xResolution.Numerator() != yResolution.Numerator() || xResolution.Denominator() != yResolution.Denominator())
      {
        if (xResolution.ToSingle() > yResolution.ToSingle())
        {
          double ratio = xResolution.ToDouble() / yResolution.ToDouble();
          // The cast truncates: a ratio of 4/3 on 100 rows gives 133.
          int newHeight = (int)(Height() * ratio);
          SetSizeWithNI(Width(), newHeight, ResampleFilter.LanczosResample);
          ((Rational[])yEntry.GetValue())[0] = new Rational(xResolution.Numerator(), xResolution.Denominator());
        }
        else
        {
          double ratio = yResolution.ToDouble() / xResolution.ToDouble();
          int newWidth = (int)(Width() * ratio);
          SetSizeWithNI(newWidth, Height(), ResampleFilter.LanczosResample);
          ((Rational[])xEntry.GetValue())[0] = new Rational(yResolution.Numerator(), yResolution.Denominator());
        }

        MarkModified(true);
      }
    }

    RecordAccess(ErrorHelper.CreateContext(null));
  }

  public static TiffImage CopyFrom(TiffImage source)
  {
    if (source == null)
    {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405845795));
    }

    // The copy gets the directory that CreateCopy returns, along with the source's width and
    // height.
    TiffImage copy = new TiffImage(source.GetPalette().CreateCopy() as TiffDirectory, source.width, source.height);
    copy.ApplyMessage(source.Synchronizer);
    // When the source holds a TiffSurfaceContext, a clone owned by the copy becomes its data
    // source; any other source has its pixels copied over its full bounds.
    TiffSurfaceContext sourceContext = source.dataSource as TiffSurfaceContext;
    if (sourceContext != null)
    {
      TiffSurfaceContext contextCopy = sourceContext.Clone();
      contextCopy.Owner = copy;
      copy.dataSource = contextCopy;
    }
    else
    {
      source.CopyRegionTo(source.GetBounds(), new ImageCopyTarget(copy));
    }

    // A missing header stays null through the conditional call.
    copy.SetHeader(source.GetHeader()?.Clone());
    source.RecordAccess(ErrorHelper.CreateContext(null));
    copy.SyncState(source);
    return copy;
  }

  public static TiffImage CopyFrom(TiffImage source, TiffDirectory options)
  {
    if (source == null)
    {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405845792));
    }

    if (options == null)
    {
      throw new ArgumentNullException(ResourceStrings.GetString(-1405845769));
    }

    // The given options become the copy's directory as they are, and pixels are always copied, so
    // the copy takes its tags from options rather than from the source.
    TiffImage created = new TiffImage(options, source.width, source.height);
    created.SetContainer(options.Container);
    TiffImage copy = created;
    copy.ApplyMessage(source.Synchronizer);
    source.CopyRegionTo(source.GetBounds(), new ImageCopyTarget(copy));
    source.RecordAccess(ErrorHelper.CreateContext(null));
    copy.SyncState(source);
    return copy;
  }

  internal void ApplyGradientMap()
  {
    TiffSurfaceContext surfaceContext = dataSource as TiffSurfaceContext;
    if (surfaceContext != null)
    {
      // Gives the surface context its own copy of the current directory.
      surfaceContext.SetDirectory(GetPalette().CreateCopy() as TiffDirectory);
    }
  }

  /// <summary>
  /// Encodes source, limited to bounds, at writer's current position. Pixel data is written first,
  /// after room left for the IFD, and then the IFD is written back at the start. Every tag change
  /// goes to a copy of options, which is disposed at the end.
  /// </summary>
  internal static void SaveImage(ImageSource2 source, BaseReader2 writer, bool complete, TiffDirectory options, ImageRegion bounds)
  {
    TiffDirectory tiffDirectory = options.CreateCopy() as TiffDirectory;
    try
    {
      tiffDirectory.InvalidateDecoder();
      // An empty region means the source's whole bounds.
      if (bounds.IsEmpty)
      {
        bounds = source.GetBounds();
      }

      int imageWidth = bounds.GetWidth();
      int imageHeight = bounds.GetHeight();
      tiffDirectory.SetImageWidth((uint)imageWidth);
      tiffDirectory.SetImageLength((uint)imageHeight);
      uint rows = (uint)imageHeight;
      bool tiled = tiffDirectory.HasTiles();
      if (tiled)
      {
        uint tileWidth = tiffDirectory.GetTileWidth();
        // A zero tile size falls back to the whole image, giving a single tile.
        tiffDirectory.SetTileWidth((tileWidth > 0) ? tileWidth : ((uint)imageWidth));
        uint tileLength = tiffDirectory.GetTileLength();
        tiffDirectory.SetTileLength((tileLength > 0) ? tileLength : rows);
        // One-element placeholders hold the offset and byte-count entries until encoding yields
        // the real tables, which are set and passed to ReplaceEntries after the pixels are
        // written.
        tiffDirectory.SetTileOffsets(new ulong[1]);
        tiffDirectory.SetTileByteCounts(new ulong[1]);
      }
      else
      {
        uint rowsPerStrip = tiffDirectory.GetRowsPerStrip();
        // A rows-per-strip value outside 1..rows becomes rows, which means one strip: with 100
        // rows, 0 or 200 give 100, while 16 stays 16.
        tiffDirectory.SetRowsPerStrip((rowsPerStrip > 0 && rowsPerStrip <= rows) ? rowsPerStrip : rows);
        tiffDirectory.SetStripByteCounts(new ulong[1]);
        tiffDirectory.SetStripOffsets(new ulong[1]);
      }

      PhotometricInterpretation photometric = tiffDirectory.GetPhotometric();
      TiffCompression compression = tiffDirectory.GetCompression();
      if (compression == TiffCompression.Jpeg || compression == TiffCompression.Ojpeg)
      {
        // When Reject returns true, JPEG output is forced into one tile or strip covering the
        // whole image.
        if (NoOpPredicates.Reject(source))
        {
          if (tiled)
          {
            tiffDirectory.SetTileWidth((uint)imageWidth);
            tiffDirectory.SetTileLength(rows);
          }
          else
          {
            tiffDirectory.SetRowsPerStrip(rows);
          }
        }

        // Unless subsampling is already tagged, JPEG uses 2×2 for YCbCr and 1×1 otherwise.
        if (!tiffDirectory.GetTag(FieldKind2.YcbcrSubSampling))
        {
          tiffDirectory.SetYcbcrSubSampling((photometric == PhotometricInterpretation.Ycbcr) ? new ushort[2]
          {
            2, 2
          } : new ushort[2]
          {
            1, 1
          });
        }
      }

      // YCbCr without JPEG gets the same 2×2 default when the tag is absent.
      if (photometric == PhotometricInterpretation.Ycbcr && !tiffDirectory.GetTag(FieldKind2.YcbcrSubSampling))
      {
        tiffDirectory.SetYcbcrSubSampling(new ushort[2]
        {
          2, 2
        });
      }

      IItemProvider encoderProvider = EncoderFactory.Create(tiffDirectory);
      IImageDecoder decoder = DecoderFactory.Create(tiffDirectory, source, bounds);
      CodecSetup setup = new CodecSetup(decoder, encoderProvider, true);
      setup.Configure(tiffDirectory);
      // The directory takes the decoder's photometric, but the local photometric keeps the
      // requested value, and the CMYK and predictor checks below test that.
      tiffDirectory.SetPhotometric(decoder.GetPhotometric(false));
      MetadataProvider metadata = MetadataProvider.Create(source, tiffDirectory);
      IfdWriter2 ifdWriter = new IfdWriter2(tiffDirectory.GetEntries(), metadata, tiffDirectory.IsValid, true);
      // Pixel data starts at start + headerSize, and the IFD goes back at start once the tables
      // are known. That is why its size is computed before any data is written.
      long start = writer.GetPosition();
      long headerSize = ifdWriter.ComputeSize(writer);
      StripEncoder encoder = new StripEncoder(tiffDirectory, (uint)(start + headerSize), writer, bounds.GetWidth(), bounds.GetHeight(), source.GetMemoryBudget(), source.Synchronizer);
      try
      {
        ImageRegion area = ImageRegion.Intersect(bounds, source.GetBounds());
        // Both the source depth and the target bits must reach 48 to use the long-pixel path;
        // otherwise int ARGB rows are used.
        bool wide = source.Depth() >= 48 && tiffDirectory.GetBitsTotal() >= 48;
        TileProcessor processor = !wide ? new PixelFilter(source, bounds, encoder, tiffDirectory, true, 0) : new LongScanlineFilter(source, bounds, encoder, tiffDirectory, true);
        IRegionMapper mapper = processor as IRegionMapper;
        try
        {
          if (area.GetWidth() > 0 && area.GetHeight() > 0)
          {
            // Raw CMYK40 or CMYK32 data for a separated target bypasses the mappers. It is loaded
            // as CMYK32 with a stride of component count times area width and handed to the
            // encoder through TileWriterAdapter.
            if (source.HasRawData() && source.CanLoadRawData() && photometric == PhotometricInterpretation.Separated && source.GetRawPixelFormat() != null && (source.GetRawPixelFormat() == PixelFormat2.GetCmyk40() || source.GetRawPixelFormat() == PixelFormat2.GetCmyk32()))
            {
              CallContext rawContext = new CallContext();
              rawContext.SetPixelFormat(PixelFormat2.GetCmyk32());
              rawContext.SetStride(rawContext.GetPixelFormat().GetComponentCount() * area.GetWidth());
              TileWriterAdapter adapter = new TileWriterAdapter(encoder, rawContext);
              source.LoadRawData(area, rawContext, adapter);
            }
            else
            {
              if (source.PrepareTransformCommand())
              {
                // Each optional stage wraps the mapper built so far, with the processor's own
                // mapper innermost.
                mapper = !wide ? new RowConverter(source.GetTransparentColor().ToArgb(), source.GetBackgroundColor().ToArgb(), mapper) : new LongRowConverter(source.GetTransparentColor().ToArgb(), source.GetBackgroundColor().ToArgb(), mapper);
              }

              if (source.ApplySketchEffect() && tiffDirectory.GetAlphaKind() == default(FillMode2))
              {
                mapper = !wide ? new EffectBase(tiffDirectory.GetBackgroundColor().ToArgb(), mapper) : new TintEffect(tiffDirectory.GetBackgroundColor().ToArgb(), mapper);
              }

              if (wide)
              {
                source.ProcessLongPixels(area, mapper as BitCursor);
              }
              else
              {
                source.ProcessPixels(area, mapper, true);
              }
            }
          }

          // Runs whether or not any pixels were processed.
          processor.ProcessRemainder();
        }
        finally
        {
          (processor as IDisposable)?.Dispose();
        }

        // Only the entries whose values come from encoding are replaced in the IFD writer.
        List<IfdEntry> entries = new List<IfdEntry>();
        if (tiled)
        {
          tiffDirectory.SetTileByteCounts(encoder.GetByteCounts());
          tiffDirectory.SetTileOffsets(encoder.GetOffsets());
          entries.Add(tiffDirectory.FindEntry(FieldKind2.TileWidth));
          entries.Add(tiffDirectory.FindEntry(FieldKind2.TileLength));
          entries.Add(tiffDirectory.FindEntry(FieldKind2.TileByteCounts));
          entries.Add(tiffDirectory.FindEntry(FieldKind2.TileOffsets));
        }
        else
        {
          tiffDirectory.SetStripByteCounts(encoder.GetByteCounts());
          tiffDirectory.SetStripOffsets(encoder.GetOffsets());
          // The writer's rows per strip is written back, since the writer takes the transform's
          // row count when the directory holds zero.
          tiffDirectory.SetRowsPerStrip(encoder.GetWriter().RowsPerStrip());
          entries.Add(tiffDirectory.FindEntry(FieldKind2.RowsPerStrip));
          entries.Add(tiffDirectory.FindEntry(FieldKind2.StripByteCounts));
          entries.Add(tiffDirectory.FindEntry(FieldKind2.StripOffsets));
        }

        if (photometric == PhotometricInterpretation.Separated && tiffDirectory.GetTag(FieldKind2.Predictor))
        {
          // Separated data is stored with no prediction, so an existing Predictor tag is set to 1.
          ShortEntry predictor = tiffDirectory.FindEntry(FieldKind2.Predictor) as ShortEntry;
          predictor.Values[0] = 1;
          entries.Add(predictor);
        }

        // Old-style JPEG is written with the ordinary JPEG compression code.
        if (compression == TiffCompression.Ojpeg)
        {
          tiffDirectory.SetCompression(TiffCompression.Jpeg);
        }

        ifdWriter.ReplaceEntries(entries);
        // The end of pixel data goes to the IFD writer. The seek and write run under the writer's
        // lock because the strip writes share the same output.
        long end = (long)encoder.GetWriter().CurrentOffset();
        lock (writer.GetSyncRoot())
        {
          writer.Seek(start);
          ifdWriter.Write(writer, end, complete);
          return;
        }
      }
      finally
      {
        ((IDisposable)encoder).Dispose();
      }
    }
    finally
    {
      // Disposal runs processor first, then encoder, then the directory copy.
      tiffDirectory?.Dispose();
    }
  }

  /// <summary>
  /// The directory's palette is used only when the base has none.
  /// </summary>
  internal override ColorPalette3 ApplyAutoOrientation()
  {
    TiffDirectory current = GetPalette();
    if (base.ApplyAutoOrientation() == null && current != null)
    {
      return current.GetPalette();
    }

    return base.ApplyAutoOrientation();
  }

  internal override bool TrySetPalette(ColorPalette3 palette)
  {
    // If the base refuses the palette, the directory takes it only when it already has one.
    bool result = base.TrySetPalette(palette);
    if (!result)
    {
      result = GetPalette().GetPalette() != null;
      if (result)
      {
        GetPalette().SetPalette(palette);
      }
    }

    return result;
  }

  protected override void ResetDirectory()
  {
    base.ResetDirectory();
    directory = null;
  }

  protected override void ReadDirectory(Stream stream)
  {
    ThrowIfDisposed();
    // Encodes this frame into stream with its own directory and full bounds. Byte order comes from
    // the multi-frame container, or is little-endian without one, and the reader flag is true only
    // when the container's type is a subtype of MultiFrameImage.
    MultiFrameImage container = GetContainer() as MultiFrameImage;
    ByteOrder byteOrder = ((container != null) ? container.GetPalette() : ByteOrder.LittleEndian);
    Type type = ((container != null) ? container.GetType() : typeof(MultiFrameImage));
    ByteSource byteSource = new ByteSource(stream);
    try
    {
      BaseReader2 reader = Codecs.CreateReader(byteSource, byteOrder, type != typeof(MultiFrameImage));
      SaveImage(this, reader, true, directory, GetBounds());
    }
    finally
    {
      ((IDisposable)byteSource)?.Dispose();
    }
  }

  public override void SetSizeWithNI(int newWidth, int newHeight, ResampleFilter filter)
  {
    try
    {
      // Resizing runs under StateLock and marks the image modified even if the resize throws;
      // ExitLock runs last in every case.
      lock (StateLock)
      {
        try
        {
          // base.GetPalette() is the base class's member, not this class's directory accessor.
          // When it returns an object the resize is delegated to it, as in rotation and cropping
          // below.
          if (base.GetPalette() != null)
          {
            base.GetPalette().Resize(newWidth, newHeight, filter);
          }
          else
          {
            ApplyWithNI(newWidth, newHeight, filter, false);
            RecordAccess(ErrorHelper.CreateContext(null));
          }

          MarkModified(true);
        }
        finally
        {
          MarkModified(true);
        }
      }
    }
    finally
    {
      ExitLock(true);
    }
  }

  public override void ApplyOrientation(RotateFlip rotateFlip)
  {
    base.ApplyOrientation(rotateFlip);
    EntryGroups groups = GetTarget();
    object obj;
    if (groups == null)
    {
      obj = null;
    }
    else
    {
      // obj only records whether a target exists; when one does, its orientation is copied into
      // the directory.
      groups.GetOrientation();
      obj = 1;
    }

    if (obj != null)
    {
      GetPalette().SetOrientation((Orientation)GetTarget().GetOrientation());
    }
  }

  public override void RotateWithOptions(float angle, bool resize, Color2 background)
  {
    if (base.GetPalette() != null)
    {
      base.GetPalette().Rotate(angle, resize, background);
    }
    else
    {
      ApplyRotation(angle, resize, background, false);
    }
  }

  public override void ReplaceRegion(ImageRegion region)
  {
    if (base.GetPalette() != null)
    {
      base.GetPalette().Crop(region);
    }
    else
    {
      ApplyRegionCrop(region, false);
    }
  }

  protected override void OnSizeChanged(int newWidth, int newHeight)
  {
    // Keeps the fields that Width and Height return in step with the new size.
    width = newWidth;
    height = newHeight;
    MarkModified(true);
  }

  private void Initialize(StreamSource4 source, TiffDirectory options)
  {
    dataSource = source;
    directory = options;
    width = source.GetImage().Width();
    height = source.GetImage().Height();
    SetContainer(source.GetImage().GetParentContainer());
    // A multi-frame source also passes its target, header and synchronizer to this frame.
    MultiFrameImage container = source.GetImage() as MultiFrameImage;
    if (container != null)
    {
      SetTarget(container.GetTarget());
      SetHeader(container.GetHeader());
      ApplyMessage(container.Synchronizer);
    }
  }

  private void SyncState(TiffImage other)
  {
    // Takes the other image's synchronizer only when AreEqual reports a difference.
    if (!StateSynchronizer.AreEqual(Synchronizer, other.Synchronizer))
    {
      Synchronizer = other.Synchronizer;
    }
  }

  /// <summary>
  /// Writes encoded strip or tile bytes to output at an advancing offset and fills the offset and
  /// byte-count tables. A strip closes after every rowsPerStrip rows or at rowLimit, recording its
  /// byte count and the next strip's start.
  /// </summary>
  private sealed class StripWriter : IStreamSink, IFlushable, IByteWriter
  {
    private readonly BaseReader2 output;

    private readonly uint rowLimit;

    private readonly bool reverseBits;

    private uint rowsWritten;

    private uint stripIndex;

    private uint stripBytes;

    private readonly ulong[] offsets;

    private readonly ulong[] byteCounts;

    private readonly uint rowsPerStrip;

    private ulong currentOffset;

    public StripWriter(TiffDirectory directory, BaseReader2 output, uint startOffset, uint rowCount, uint rowsPerStrip, bool reverseBits)
    {
      this.reverseBits = reverseBits;
      this.output = output;
      SetCurrentOffset(startOffset);
      int tilesDown;
      uint count;
      // Tiles use the tile length as the row span: 1000×500 pixels in 256×256 tiles give 4 × 2 = 8
      // entries.
      if (directory.HasTiles())
      {
        this.rowsPerStrip = directory.GetTileLength();
        int tilesAcross = CeilingMath.CeilDivide(directory.GetImageWidth(), directory.GetTileWidth());
        tilesDown = CeilingMath.CeilDivide(directory.GetImageLength(), directory.GetTileLength());
        count = (uint)(tilesAcross * tilesDown);
      }
      else
      {
        // Zero rows per strip means one strip; otherwise the count is rounded up, so 100 rows at
        // 16 per strip give 7 strips.
        rowsPerStrip = (rowsPerStrip == 0) ? rowCount : rowsPerStrip;
        this.rowsPerStrip = rowsPerStrip;
        count = rowCount / rowsPerStrip;
        if (rowCount % rowsPerStrip != 0)
        {
          count++;
        }
      }

      // Unless the planar mode is First, each sample plane gets its own entries: 7 strips with 3
      // samples become 21.
      count = (directory.GetPlanarConfig() == PlanarMode.First) ? count : (count * directory.GetSamplesPerPixel());
      offsets = new ulong[count];
      byteCounts = new ulong[count];
      // The first strip starts at the given offset, and Flush fills in each later start.
      OffsetTable()[0] = startOffset;
      // For tiles the limit is the row count aligned to the tile length; strips use the row count
      // itself.
      rowLimit = directory.HasTiles() ? (uint)CeilingMath.RoundUpAligned(rowCount, directory.GetTileLength()) : rowCount;
    }

    public ulong[] OffsetTable()
    {
      return offsets;
    }

    public ulong[] ByteCountTable()
    {
      return byteCounts;
    }

    public uint RowsPerStrip()
    {
      return rowsPerStrip;
    }

    public ulong CurrentOffset()
    {
      return currentOffset;
    }

    private void SetCurrentOffset(ulong offset)
    {
      currentOffset = offset;
    }

    public void WriteBytes(byte[] data, int count)
    {
      if (reverseBits)
      {
        // The reversal result is taken from data itself, so the caller's buffer is changed.
        BufferWiper.ReverseBits(data, 0, count);
      }

      // Each write seeks first under the output's lock because other writers share the same stream
      // position.
      lock (output.GetSyncRoot())
      {
        output.Seek((long)CurrentOffset());
        output.Write(data, 0, count);
      }

      SetCurrentOffset(CurrentOffset() + (uint)count);
      stripBytes += (uint)count;
    }

    public void WriteStream(MemoryStream stream)
    {
      int length = (int)stream.Length;
      if (reverseBits)
      {
        // The stream's bytes are copied into a new array so they can be reversed before writing.
        byte[] buffer = new byte[length];
        stream.Read(buffer, 0, length);
        BufferWiper.ReverseBits(buffer, 0, length);
        lock (output.GetSyncRoot())
        {
          output.Seek((long)CurrentOffset());
          output.Write(buffer, 0, length);
        }
      }
      else
      {
        lock (output.GetSyncRoot())
        {
          output.Seek((long)CurrentOffset());
          output.Write(stream);
        }
      }

      SetCurrentOffset(CurrentOffset() + (uint)length);
      stripBytes += (uint)length;
    }

    public void Flush()
    {
      Flush(1);
    }

    public void Flush(int rows)
    {
      // With 16 rows per strip and a limit of 100, strips close at 16, 32, 48, 64, 80, 96 and 100;
      // the last one closes through the limit.
      rowsWritten += (uint)rows;
      if (rowsWritten % RowsPerStrip() == 0 || rowsWritten % rowLimit == 0)
      {
        ByteCountTable()[stripIndex++] = stripBytes;
        // No start is recorded after the last strip, which keeps the index inside the table.
        if (stripIndex < OffsetTable().Length)
        {
          OffsetTable()[stripIndex] = CurrentOffset();
        }

        stripBytes = 0;
      }
    }
  }

  /// <summary>
  /// Passes pixel blocks from the processing pipeline to the transform that DecompressorFactory
  /// chooses, which encodes them into the StripWriter. The writer's row count and bit order come
  /// from that transform.
  /// </summary>
  private sealed class StripEncoder : StreamBase, BitCursor, IRegionMapper
  {
    private readonly StripWriter writer;

    private TransformBase transform;

    private CallContext tileSink;

    public StripEncoder(TiffDirectory directory, uint startOffset, BaseReader2 output, int width, int height, MemoryBudget budget, StateSynchronizer synchronizer)
    {
      transform = DecompressorFactory.Create(directory, width, height, budget, synchronizer);
      uint rowsPerStrip = directory.GetRowsPerStrip();
      // Fill order End turns on bit reversal for every byte written.
      writer = new StripWriter(directory, output, startOffset, (uint)((BufferWiper)transform).RowCount, rowsPerStrip, ((BufferWiper)transform).Directory.GetFillOrder() == Alignment.End);
    }

    public ulong[] GetOffsets()
    {
      return writer.OffsetTable();
    }

    public ulong[] GetByteCounts()
    {
      return writer.ByteCountTable();
    }

    public StripWriter GetWriter()
    {
      return writer;
    }

    public CallContext GetTileSink()
    {
      return tileSink;
    }

    public void SetTileSink(CallContext context)
    {
      tileSink = context;
    }

    public void MapRegion(ImageRegion region, int[] pixels, Extent start, Extent end)
    {
      try
      {
        transform.ProcessBlock(pixels, region, writer);
      }
      catch (OutOfMemoryException exception)
      {
        // Running out of memory while encoding is reported as DataException3, with the original
        // kept as the inner exception.
        throw new DataException3(ResourceStrings.GetString(-1405846189), exception);
      }
    }

    public void ProcessBytes(ImageRegion region, byte[] data, CallContext context, Extent start, Extent end)
    {
      try
      {
        transform.ProcessBytes(data, region, writer, context);
      }
      catch (OutOfMemoryException exception)
      {
        throw new DataException3(ResourceStrings.GetString(-1405846189), exception);
      }
    }

    public void WriteLongs(ImageRegion region, long[] pixels, Extent start, Extent end)
    {
      try
      {
        transform.ProcessBlocks(pixels, region, writer);
      }
      catch (OutOfMemoryException exception)
      {
        throw new DataException3(ResourceStrings.GetString(-1405846189), exception);
      }
    }

    protected override void DisposeManaged()
    {
      // The transform is disposed and cleared before the base disposal.
      transform.Dispose();
      transform = null;
      base.DisposeManaged();
    }
  }

  /// <summary>
  /// Passes raw byte blocks from LoadRawData to the encoder, accepting only CMYK32 or CMYK40
  /// contexts.
  /// </summary>
  private sealed class TileWriterAdapter : IProcessor
  {
    private readonly StripEncoder encoder;

    private readonly CallContext context;

    public TileWriterAdapter(StripEncoder encoder, CallContext context)
    {
      this.encoder = encoder;
      this.context = context;
    }

    public void Process(ImageRegion region, byte[] data, Extent start, Extent end)
    {
      Process(region, data, start, end, null);
    }

    public void Process(ImageRegion region, byte[] data, Extent start, Extent end, DecodeOptions options)
    {
      if (context.GetPixelFormat() == PixelFormat2.GetCmyk32() || context.GetPixelFormat() == PixelFormat2.GetCmyk40())
      {
        encoder.ProcessBytes(region, data, context, start, end);
        return;
      }

      // Any other pixel format throws NotSupportedException naming the format.
      throw new NotSupportedException(string.Format(ResourceStrings.GetString(-1405846175), context.GetPixelFormat()));
    }
  }
}
