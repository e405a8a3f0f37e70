/*
 * Holds one raster image in memory, built from a file path, a stream, a blank size and format, a
 * caller's int array, or a redrawn copy of another canvas. Loading goes through ImageService.Load
 * into a BlockContext, and LoadFrom picks a concrete pixel buffer: indexed, 24-bit RGB, CMYK or
 * 32-bit. That buffer is wrapped in a CachedColorTransform, which every pixel read, write, rotate
 * and lock goes through. LockBits and UnlockBits must be called in pairs, one lock at a time, with
 * row copies or format conversions between the buffer and unmanaged memory. Saving can start a
 * multi-frame session in WriteCore that later ApplyCore calls append to, and static handlers hear
 * each change and release of the image's byte count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

internal sealed partial class RasterImage3 : Canvas2
{
  /// <summary>
  /// Pixel format value this class treats as CMYK in every format switch, in the lock paths and in
  /// the encoder mask.
  /// </summary>
  private const PixelFormat3 Format32bppCmyk = (PixelFormat3) 8207;

  /// <summary>
  /// Color MakeTransparent falls back to when the image has no pixels to sample.
  /// </summary>
  private static readonly Color2 DefaultTransparentColor = Color2.GetEmpty();

  /// <summary>
  /// Frame counts shared by every image made in memory rather than loaded: each of the three
  /// dimension keys maps to a single frame. Constructors assign this one instance by reference, so
  /// it must never be changed through frameCounts.
  /// </summary>
  private static readonly Dictionary<GuidKey, int> DefaultFrameCounts = new Dictionary<GuidKey, int>()
  {
    {
      GuidKey.GetTertiary(),
      1
    },
    {
      GuidKey.GetPrimary(),
      1
    },
    {
      GuidKey.GetSecondary(),
      1
    }
  };

  /// <summary>
  /// Container format reported by GetUnit: MemoryBmp for images built in memory, otherwise taken
  /// from the loader's settings.
  /// </summary>
  private ImageFormatId rawFormat;
  /// <summary>
  /// Format reported by GetHandle; GetWorkingFormat treats all three 32-bit kinds as premultiplied
  /// for locking and pixel access.
  /// </summary>
  private PixelFormat3 pixelFormat;
  private Guid[] frameDimensions;
  /// <summary>
  /// Frames per dimension key, read by FindNodeIndexCore.
  /// </summary>
  private Dictionary<GuidKey, int> frameCounts;
  /// <summary>
  /// Wrapper around the concrete pixel buffer; rotate and flip replace it with the transformed
  /// result.
  /// </summary>
  private CachedColorTransform pixels;
  /// <summary>
  /// Unmanaged buffer of the current lock; IntPtr.Zero means no lock is open, and LockBits refuses
  /// a second lock while it is set.
  /// </summary>
  private IntPtr lockedData;
  /// <summary>
  /// Rectangle and mode saved by LockBits so UnlockBits knows where, and whether, to write pixels
  /// back.
  /// </summary>
  private IntRectangle lockedRect;
  private LockMode lockedMode;
  /// <summary>
  /// Open multi-frame save: set by WriteCore when the parameters ask to keep the target, used and
  /// cleared by ApplyCore.
  /// </summary>
  private Link pendingSave;
  /// <summary>
  /// Where the image was loaded from; set only by LoadFrom, so images built in memory skip frame
  /// reloading and the GIF byte copy.
  /// </summary>
  private SourceHolder source;
  /// <summary>
  /// Static handlers shared by all instances, told of each byte count the images take on and give
  /// up.
  /// </summary>
  private static RasterImage3.ByteCountChangedHandler byteCountChanged;
  private static RasterImage3.ByteCountReleasedHandler byteCountReleased;

  /// <summary>
  /// Loads from a file path; ImageService must be initialized first. Asking for metadata throws
  /// when FeatureFlags4 is enabled and otherwise only warns and loads without it.
  /// </summary>
  public RasterImage3(string path, bool useMetadata)
  {
    if (!ImageService.IsInitialized())
      throw new ApplicationException(ResourceStrings2.GetString(-923580439));
    if (useMetadata)
    {
      if (FeatureFlags4.IsEnabled())
        throw new NotImplementedException(ErrorReporter.FormatUnsupported(ResourceStrings2.GetString(-923580455)));
      ErrorReporter.WarnUnsupported(ResourceStrings2.GetString(-923580455), ResourceStrings2.GetString(-923580530));
    }
    this.LoadFrom(ImageService.Load(path, (IndexHolder4) null), new InputSource(path));
  }

  /// <summary>
  /// Loads from a stream with the same checks as the path constructor, and keeps the stream in the
  /// InputSource for later frame reloads and GIF copies.
  /// </summary>
  public RasterImage3(Stream stream, bool useMetadata)
  {
    if (stream == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923580520), ResourceStrings2.GetString(-923580563));
    if (!ImageService.IsInitialized())
      throw new ApplicationException(ResourceStrings2.GetString(-923580439));
    if (useMetadata)
    {
      if (FeatureFlags4.IsEnabled())
        throw new NotImplementedException(ErrorReporter.FormatUnsupported(ResourceStrings2.GetString(-923580596)));
      ErrorReporter.WarnUnsupported(ResourceStrings2.GetString(-923580596), ResourceStrings2.GetString(-923580530));
    }
    // Streams that cannot seek are copied into memory first, so later reads can start over from
    // the beginning.
    if (!stream.CanSeek)
      stream = RasterCodec2.CopyToMemory(stream);
    this.LoadFrom(ImageService.Load(stream, (IndexHolder4) null), new InputSource(stream));
  }

  /// <summary>
  /// Creates a blank image of the given size. When FeatureFlags4 is off, a format outside the
  /// listed eight is swapped for Format32bppPArgb after a warning. When the flag is on, the format
  /// is only reported and kept, and it reaches the indexed branch below with 8 bits per pixel.
  /// </summary>
  public RasterImage3(int width, int height, PixelFormat3 format)
  {
    switch (format)
    {
      case RasterImage3.Format32bppCmyk:
      case PixelFormat3.Format24bppRgb:
      case PixelFormat3.Format32bppRgb:
      case PixelFormat3.Format1bppIndexed:
      case PixelFormat3.Format4bppIndexed:
      case PixelFormat3.Format8bppIndexed:
      case PixelFormat3.Format32bppPArgb:
      case PixelFormat3.Format32bppArgb:
        break;
      default:
        if (FeatureFlags4.IsEnabled())
        {
          ErrorReporter.ReportUnsupported(ResourceStrings2.GetString(-923580621));
        }
        else
        {
          string message = string.Format(ResourceStrings2.GetString(-923576085), (object) format);
          ErrorReporter.WarnUnsupported(ResourceStrings2.GetString(-923580621), message);
          format = PixelFormat3.Format32bppPArgb;
        }
        break;
    }
    // Byte count sent to the byteCountChanged handlers. Worked number: a 100 by 50 image in any
    // 32-bit format gives 100 * 50 * 4 = 20000.
    int byteCount;
    if (format == PixelFormat3.Format32bppPArgb || format == PixelFormat3.Format32bppArgb || format == PixelFormat3.Format32bppRgb)
    {
      this.pixelFormat = format;
      // Only these three 32-bit formats have a PixelRaster mapping, so ToRasterFormat does not
      // throw here.
      this.pixels = CachedColorTransform.Wrap((RasterCodec2) new PixelRaster(width, height, RasterImage3.ToRasterFormat(format)));
      this.SetResolutionIndex(2);
      byteCount = width * height * 4;
    }
    else if (format == PixelFormat3.Format24bppRgb)
    {
      this.pixelFormat = format;
      this.pixels = CachedColorTransform.Wrap((RasterCodec2) new Rgb24PixelBuffer(width, height));
      // 24-bit rows use the padded stride from MathUtil.GetStride rather than width * 3.
      byteCount = MathUtil.GetStride(24, width) * height;
    }
    else if (format == RasterImage3.Format32bppCmyk)
    {
      this.pixelFormat = format;
      this.pixels = CachedColorTransform.Wrap((RasterCodec2) new RasterImage4(width, height));
      byteCount = width * height * 4;
    }
    else
    {
      // Any format that reaches this point other than 1 or 4 bits is built as 8 bits per pixel.
      int bitsPerPixel;
      switch (format)
      {
        case PixelFormat3.Format1bppIndexed:
          bitsPerPixel = 1;
          break;
        case PixelFormat3.Format4bppIndexed:
          bitsPerPixel = 4;
          break;
        default:
          bitsPerPixel = 8;
          break;
      }
      CachedColorTransform indexed = CachedColorTransform.Wrap((RasterCodec2) new PixelBuffer3(width, height, bitsPerPixel));
      this.pixelFormat = format;
      this.pixels = indexed;
      this.SetResolutionIndex(2);
      // For indexed buffers the count comes from the buffer's own row stride times its height.
      byteCount = ((PixelBuffer3) indexed.GetInnerTransform()).GetRowStride() * indexed.GetHeight();
    }
    // Every in-memory image reports MemoryBmp, one frame dimension and the shared default counts.
    this.rawFormat = ImageFormatId.GetMemoryBmp();
    this.frameDimensions = new Guid[1]{ GuidKey.GetTertiary().GetGuid() };
    this.frameCounts = RasterImage3.DefaultFrameCounts;
    this.OnByteCountChanged((long) byteCount);
  }

  /// <summary>
  /// Wraps caller-supplied 32-bit words. The stride is in bytes and must be a multiple of 4,
  /// because stride / 4 gives the words per row: a stride of 400 means 100 ints a row.
  /// </summary>
  public RasterImage3(int width, int height, int stride, PixelFormat3 format, int[] pixelData)
  {
    if (pixelData == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923576155));
    if (stride % 4 != 0)
      throw new ArgumentException(ResourceStrings2.GetString(-923576150));
    // With FeatureFlags4 off, an unsupported format only draws a warning and is kept, so it goes
    // on to the PixelRaster branch, where ToRasterFormat throws ArgumentOutOfRangeException for
    // anything that is not one of the three 32-bit formats.
    if (format != PixelFormat3.Format32bppPArgb && format != PixelFormat3.Format32bppArgb && format != PixelFormat3.Format32bppRgb && format != PixelFormat3.Format24bppRgb && format != RasterImage3.Format32bppCmyk)
    {
      if (FeatureFlags4.IsEnabled())
      {
        ErrorReporter.ReportUnsupported(ResourceStrings2.GetString(-923576175));
      }
      else
      {
        string message = string.Format(ResourceStrings2.GetString(-923576085), (object) format);
        ErrorReporter.WarnUnsupported(ResourceStrings2.GetString(-923576175), message);
      }
    }
    if (format == PixelFormat3.Format24bppRgb)
    {
      this.pixels = CachedColorTransform.Wrap((RasterCodec2) new Rgb24PixelBuffer(width, height, stride / 4, pixelData));
      this.pixelFormat = PixelFormat3.Format24bppRgb;
    }
    else if (format == RasterImage3.Format32bppCmyk)
    {
      this.pixels = CachedColorTransform.Wrap((RasterCodec2) new RasterImage4(width, height, stride / 4, pixelData));
      this.pixelFormat = RasterImage3.Format32bppCmyk;
    }
    else
    {
      this.pixels = CachedColorTransform.Wrap((RasterCodec2) new PixelRaster(width, height, stride / 4, pixelData, RasterImage3.ToRasterFormat(format)));
      this.pixelFormat = format;
      this.SetResolutionIndex(2);
    }
    this.rawFormat = ImageFormatId.GetMemoryBmp();
    this.frameDimensions = new Guid[1]{ GuidKey.GetTertiary().GetGuid() };
    this.frameCounts = RasterImage3.DefaultFrameCounts;
    // Byte count is taken from the array length, four bytes per int, not from width, height or
    // stride.
    this.OnByteCountChanged((long) (pixelData.Length * 4));
  }

  /// <summary>
  /// Chains to the size-only constructor, then draws the original canvas into the new pixels and
  /// copies its resolution index, container format and frame dimension ids.
  /// </summary>
  public RasterImage3(Canvas2 original, int width, int height)
    : this(width, height)
  {
    // Declared outside the try so the finally block can dispose it even if FromHandle or a drawing
    // call throws.
    RenderBridge graphics = (RenderBridge) null;
    try
    {
      graphics = RenderBridge.FromHandle((Canvas2) this);
      graphics.Attach(Color2.GetClearColor());
      graphics.Blit(original, 0, 0, width, height);
      this.SetResolutionIndex(original.GetResolutionIndex());
      this.rawFormat = original.GetUnit();
      this.frameDimensions = original.GetSupportedIds();
      // The count assumes four bytes per pixel, so an image 30 wide and 20 high reports 2400.
      this.OnByteCountChanged((long) (width * height * 4));
    }
    finally
    {
      if (graphics != null)
        graphics.Dispose();
    }
  }

  /// <summary>
  /// Adds a handler without a lock: Combine builds a new delegate, and CompareExchange stores it
  /// only if the field still holds the value read. If another thread changed the field in between,
  /// the loop retries with the newer value, so neither update is lost.
  /// </summary>
  internal static void AddByteCountChanged(RasterImage3.ByteCountChangedHandler handler)
  {
    RasterImage3.ByteCountChangedHandler observed = RasterImage3.byteCountChanged;
    RasterImage3.ByteCountChangedHandler expected;
    do
    {
      expected = observed;
      RasterImage3.ByteCountChangedHandler updated = (RasterImage3.ByteCountChangedHandler) Delegate.Combine((Delegate) expected, (Delegate) handler);
      observed = Interlocked.CompareExchange<RasterImage3.ByteCountChangedHandler>(ref RasterImage3.byteCountChanged, updated, expected);
    }
    while (!object.ReferenceEquals((object) observed, (object) expected));
  }

  /// <summary>
  /// Lock-free removal using the same compare-and-retry loop as AddByteCountChanged.
  /// </summary>
  internal static void RemoveByteCountChanged(RasterImage3.ByteCountChangedHandler handler)
  {
    RasterImage3.ByteCountChangedHandler observed = RasterImage3.byteCountChanged;
    RasterImage3.ByteCountChangedHandler expected;
    do
    {
      expected = observed;
      RasterImage3.ByteCountChangedHandler updated = (RasterImage3.ByteCountChangedHandler) Delegate.Remove((Delegate) expected, (Delegate) handler);
      observed = Interlocked.CompareExchange<RasterImage3.ByteCountChangedHandler>(ref RasterImage3.byteCountChanged, updated, expected);
    }
    while (!object.ReferenceEquals((object) observed, (object) expected));
  }

  /// <summary>
  /// Lock-free add for the release handlers, retried until no other thread has changed the field in
  /// between.
  /// </summary>
  internal static void AddByteCountReleased(RasterImage3.ByteCountReleasedHandler handler)
  {
    RasterImage3.ByteCountReleasedHandler observed = RasterImage3.byteCountReleased;
    RasterImage3.ByteCountReleasedHandler expected;
    do
    {
      expected = observed;
      RasterImage3.ByteCountReleasedHandler updated = (RasterImage3.ByteCountReleasedHandler) Delegate.Combine((Delegate) expected, (Delegate) handler);
      observed = Interlocked.CompareExchange<RasterImage3.ByteCountReleasedHandler>(ref RasterImage3.byteCountReleased, updated, expected);
    }
    while (!object.ReferenceEquals((object) observed, (object) expected));
  }

  /// <summary>
  /// Lock-free removal for the release handlers, using the same retry loop.
  /// </summary>
  internal static void RemoveByteCountReleased(RasterImage3.ByteCountReleasedHandler handler)
  {
    RasterImage3.ByteCountReleasedHandler observed = RasterImage3.byteCountReleased;
    RasterImage3.ByteCountReleasedHandler expected;
    do
    {
      expected = observed;
      RasterImage3.ByteCountReleasedHandler updated = (RasterImage3.ByteCountReleasedHandler) Delegate.Remove((Delegate) expected, (Delegate) handler);
      observed = Interlocked.CompareExchange<RasterImage3.ByteCountReleasedHandler>(ref RasterImage3.byteCountReleased, updated, expected);
    }
    while (!object.ReferenceEquals((object) observed, (object) expected));
  }

  [SpecialName]
  public override int GetWidth() => this.pixels.GetWidth();

  [SpecialName]
  public override int GetHeight() => this.pixels.GetHeight();

  [SpecialName]
  public override ImageFormatId GetUnit() => this.rawFormat;

  [SpecialName]
  public override PixelFormat3 GetHandle() => this.pixelFormat;

  /// <summary>
  /// Returns the palette only when the inner buffer is indexed. Any other buffer, or a palette the
  /// converter maps to null, gives an empty BufferedItems.
  /// </summary>
  [SpecialName]
  public override BufferedItems GetTransform()
  {
    PixelBuffer3 indexed = this.pixels.GetInnerTransform() as PixelBuffer3;
    if (indexed == null)
      return new BufferedItems(0);
    return HatchDataConverter.FromNative(indexed.GetPalette()) ?? new BufferedItems(0);
  }

  /// <summary>
  /// Sets the palette of an indexed buffer and throws ArgumentException for any other kind. A
  /// palette that converts to null is stored as an empty color array rather than left unchanged.
  /// </summary>
  [SpecialName]
  public override void SetTransform(BufferedItems palette)
  {
    if (!(this.pixels.GetInnerTransform() is PixelBuffer3 indexed))
      throw new ArgumentException(ResourceStrings2.GetString(-923456423));
    ByteDataHolder nativePalette = HatchDataConverter.ToNative(palette);
    if (nativePalette == null)
    {
      nativePalette = new ByteDataHolder();
      nativePalette.SetDataBytes(new Color3[0]);
    }
    indexed.SetPalette(nativePalette);
  }

  [SpecialName]
  public override Guid[] GetSupportedIds() => this.frameDimensions;

  /// <summary>
  /// Ids of the attached entries, in list order; an empty list gives an empty array.
  /// </summary>
  [SpecialName]
  public override int[] GetIndices()
  {
    List<ItemData> items = this.pixels.GetEntries();
    if (items.Count == 0)
      return new int[0];
    int[] numArray = new int[items.Count];
    for (int index = 0; index < items.Count; ++index)
      numArray[index] = items[index].GetFirstIndex();
    return numArray;
  }

  /// <summary>
  /// Converts every attached entry to a DataChunk2, keeping the order of GetIndices.
  /// </summary>
  [SpecialName]
  public override DataChunk2[] GetFrames()
  {
    List<ItemData> items = this.pixels.GetEntries();
    if (items.Count == 0)
      return new DataChunk2[0];
    DataChunk2[] chunkArray = new DataChunk2[items.Count];
    for (int index = 0; index < items.Count; ++index)
      chunkArray[index] = SnapshotMapper.FromSnapshot(items[index]);
    return chunkArray;
  }

  internal RasterCodec2 GetPixelSource() => this.pixels.GetInnerTransform();

  /// <summary>
  /// The three 32-bit formats are all handled as premultiplied in memory, so locks and pixel access
  /// treat them as one format. Every other format is handled as itself.
  /// </summary>
  private PixelFormat3 GetWorkingFormat()
  {
    return this.pixelFormat == PixelFormat3.Format32bppPArgb || this.pixelFormat == PixelFormat3.Format32bppArgb || this.pixelFormat == PixelFormat3.Format32bppRgb ? PixelFormat3.Format32bppPArgb : this.GetHandle();
  }

  /// <summary>
  /// Copies a rectangle into a new image of the requested format. A zero width or height throws
  /// ArgumentException, and a rectangle outside the image throws OutOfMemoryException.
  /// </summary>
  public RasterImage3 CloneRegion(IntRectangle rect, PixelFormat3 format)
  {
    if (rect.GetWidth() == 0 || rect.GetHeight() == 0)
      throw new ArgumentException(ResourceStrings2.GetString(-923576287));
    IntRectangle boundsRectangle = new IntRectangle(0, 0, this.GetWidth(), this.GetHeight());
    if (!boundsRectangle.Contains(rect))
      throw new OutOfMemoryException();
    // The constructor may substitute Format32bppPArgb for an unsupported format, so the clone can
    // end up with a different format from the one asked for.
    RasterImage3 clone = new RasterImage3(rect.GetWidth(), rect.GetHeight(), format);
    // The palette is carried over only when source and clone share the same indexed format;
    // otherwise the clone keeps the palette its buffer was built with.
    if (format == this.GetHandle() && (format & PixelFormat3.Indexed) != 0)
      clone.SetTransform(this.GetTransform());
    clone.SetResolutionIndex(this.GetResolutionIndex());
    clone.SetResolution(this.GetDpiX(), this.GetDpiY());
    // Source is locked read-only and the clone write-only, both in the requested format, so the
    // two buffers have the same width, format and therefore stride.
    IndexRecord2 sourceData = this.LockBits(rect, LockMode.ReadOnly, format);
    try
    {
      IndexRecord2 targetData = clone.LockBits(new IntRectangle(0, 0, clone.GetWidth(), clone.GetHeight()), LockMode.WriteOnly, format);
      try
      {
        // Copies through a managed array of stride times height bytes. For a 10-pixel-wide 8bpp
        // rectangle with a 12-byte stride and 5 rows, that is 60 bytes.
        byte[] buffer = new byte[targetData.ThirdIndex() * targetData.SecondIndex()];
        Marshal.Copy(sourceData.Handle(), buffer, 0, buffer.Length);
        Marshal.Copy(buffer, 0, targetData.Handle(), buffer.Length);
      }
      finally
      {
        // Unlocking the clone is what writes the copied bytes into its pixels. It happens before
        // the source is unlocked, and each lock is released in its own finally block.
        clone.UnlockBits(targetData);
      }
    }
    finally
    {
      this.UnlockBits(sourceData);
    }
    return clone;
  }

  /// <summary>
  /// Fractional bounds are truncated to whole pixels before cloning.
  /// </summary>
  public RasterImage3 CloneRegionFromBounds(FloatRect rect, PixelFormat3 format)
  {
    return this.CloneRegion(IntRectangle.CreateTruncated(rect), format);
  }

  public void SetResolution(float dpiX, float dpiY) => this.SetDpi(dpiX, dpiY);

  /// <summary>
  /// Returns an unmanaged copy of a rectangle in the requested format, which the caller must hand
  /// back to UnlockBits. The rectangle must lie inside the image, UserInputBuffer is rejected, and
  /// only one lock may be open at a time.
  /// </summary>
  public IndexRecord2 LockBits(IntRectangle rect, LockMode mode, PixelFormat3 format)
  {
    if (rect.GetX() < 0 || rect.GetRight() > this.GetWidth() || rect.GetY() < 0 || rect.GetBottom() > this.GetHeight())
      throw new ArgumentException(ResourceStrings2.GetString(-923512369));
    if (mode == LockMode.UserInputBuffer)
      throw new ArgumentException(ResourceStrings2.GetString(-923576289));
    if (this.lockedData != IntPtr.Zero)
      throw new InvalidOperationException(ResourceStrings2.GetString(-923575822));
    // Conversion is checked for each flag separately: reading needs a converter from the working
    // format, and writing needs one back to it.
    if (this.GetWorkingFormat() != format)
    {
      if ((mode & LockMode.ReadOnly) == LockMode.ReadOnly && !PixelFormatConverter2.HasConverter(this.GetWorkingFormat(), format))
        throw new NotImplementedException(ErrorReporter.FormatUnsupported(string.Format(ResourceStrings2.GetString(-923575884), (object) this.GetWorkingFormat(), (object) format)));
      if ((mode & LockMode.WriteOnly) == LockMode.WriteOnly && !PixelFormatConverter2.HasConverter(format, this.GetWorkingFormat()))
        throw new NotImplementedException(ErrorReporter.FormatUnsupported(string.Format(ResourceStrings2.GetString(-923575884), (object) this.GetWorkingFormat(), (object) format)));
    }
    IndexRecord2 data = RasterImage3.CreateLockData(rect, format);
    // A lock without the read flag starts zero-filled. A readable lock is copied row by row when
    // formats match, and converted otherwise.
    if ((mode & LockMode.ReadOnly) != LockMode.ReadOnly)
      RasterImage3.ClearLockData(data);
    else if (this.GetWorkingFormat() == format)
      this.CopyToLock(data, rect);
    else
      this.ConvertToLock(data, rect, format);
    // Saved for UnlockBits, which checks the handle and writes back using the rectangle and mode.
    this.lockedData = data.Handle();
    this.lockedMode = mode;
    this.lockedRect = rect;
    return data;
  }

  /// <summary>
  /// Ends the open lock and frees its buffer. It throws InvalidOperationException when no lock is
  /// open and ArgumentException when the data is not the buffer LockBits returned.
  /// </summary>
  public void UnlockBits(IndexRecord2 data)
  {
    if (this.lockedData == IntPtr.Zero)
      throw new InvalidOperationException(ResourceStrings2.GetString(-923575908));
    if (this.lockedData != (IntPtr) data.Handle())
      throw new ArgumentException(ResourceStrings2.GetString(-923575941));
    if ((this.lockedMode & LockMode.WriteOnly) == LockMode.WriteOnly)
    {
      // Only locks opened with the write flag are written back, so only they need a converter.
      if (!PixelFormatConverter2.HasConverter(data.Tag(), this.GetWorkingFormat()))
        throw new NotImplementedException(ErrorReporter.FormatUnsupported(string.Format(ResourceStrings2.GetString(-923575983), (object) data.Tag())));
      if (this.GetWorkingFormat() == data.Tag())
        this.CopyFromLock(data);
      else
        this.ConvertFromLock(data);
    }
    // Clearing the handle is what lets LockBits open a new lock.
    Marshal.FreeHGlobal(this.lockedData);
    this.lockedData = IntPtr.Zero;
  }

  /// <summary>
  /// Reads one pixel after range checks on both axes. For premultiplied working formats the packed
  /// value goes through Color3.ToHostOrder before the Color2 is built; other formats use it as
  /// read.
  /// </summary>
  public Color2 GetPixel(int x, int y)
  {
    if (x < 0 || x >= this.GetWidth())
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923576002), ResourceStrings2.GetString(-923576061));
    if (y < 0 || y >= this.GetHeight())
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923575562), ResourceStrings2.GetString(-923575557));
    Color3 color = new Color3();
    this.pixels.ReadPixel(x, y, color);
    return Color2.FromArgb(this.GetWorkingFormat() == PixelFormat3.Format32bppPArgb ? Color3.ToHostOrder(color.ToArgb()) : color.ToArgb());
  }

  /// <summary>
  /// Writes one pixel. Indexed images throw InvalidOperationException because a color cannot be
  /// stored directly in them; coordinates are range-checked like GetPixel.
  /// </summary>
  public void SetPixel(int x, int y, Color2 color)
  {
    if ((this.GetHandle() & PixelFormat3.Indexed) != 0)
      throw new InvalidOperationException(ResourceStrings2.GetString(-923575635));
    if (x < 0 || x >= this.GetWidth())
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923575650), ResourceStrings2.GetString(-923576061));
    if (y < 0 || y >= this.GetHeight())
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923575709), ResourceStrings2.GetString(-923575557));
    Color3 pixel = new Color3(color.GetA(), color.GetR(), color.GetG(), color.GetB());
    // Premultiplied working formats get their components from Color3.ToNetworkOrder of the packed
    // value, the reverse of the ToHostOrder step in GetPixel.
    if (this.GetWorkingFormat() == PixelFormat3.Format32bppPArgb)
    {
      pixel.SetComponents(Color3.ToNetworkOrder(color.ToArgb()));
      pixel.SetIsEmpty(true);
    }
    this.pixels.WriteRun(x, y, pixel);
  }

  public void SetPaletteEntries(int[] entries) => this.pixels.ReadColumn(entries);

  /// <summary>
  /// Samples the pixel at x 0 and at the row one less than GetSize().GetY() as the key color, or
  /// uses the default color for an image with no pixels.
  /// </summary>
  public void MakeTransparent()
  {
    Color2 color = RasterImage3.DefaultTransparentColor;
    if (this.GetHeight() > 0 && this.GetWidth() > 0)
      color = this.GetPixel(0, this.GetSize().GetY() - 1);
    // A key color with alpha below 255 leaves the image unchanged.
    if (color.GetA() < (byte) 255)
      return;
    this.MakeTransparentColor(color);
  }

  /// <summary>
  /// Not carried out: it throws NotImplementedException when FeatureFlags4 is enabled and otherwise
  /// only warns.
  /// </summary>
  public void MakeTransparentColor(Color2 color)
  {
    if (FeatureFlags4.IsEnabled())
      throw new NotImplementedException(ErrorReporter.FormatUnsupported(ResourceStrings2.GetString(-923575704)));
    ErrorReporter.WarnUnsupported(ResourceStrings2.GetString(-923575704));
  }

  /// <summary>
  /// Rotates and/or flips the pixels. The pixel wrapper is replaced by the result of the transform,
  /// and the X flip is applied after the rotation in the combined cases.
  /// </summary>
  public override void AddObserver(CompressionKind3 rotateFlip)
  {
    if (rotateFlip == CompressionKind3.RotateNoneFlipNone)
      return;
    // Frames are read before the transform so UpdateRotatedItems can re-add them with their paired
    // offsets.
    DataChunk2[] items = this.GetFrames();
    switch (rotateFlip)
    {
      case CompressionKind3.Rotate90FlipNone:
        this.pixels = (CachedColorTransform) this.pixels.ApplyTransform(RotationAngle.Rotate90Degrees);
        break;
      case CompressionKind3.Rotate180FlipNone:
        this.pixels = (CachedColorTransform) this.pixels.ApplyTransform(RotationAngle.Rotate180Degrees);
        break;
      case CompressionKind3.Rotate270FlipNone:
        this.pixels = (CachedColorTransform) this.pixels.ApplyTransform(RotationAngle.Rotate270Degrees);
        break;
      case CompressionKind3.RotateNoneFlipX:
        this.pixels = (CachedColorTransform) this.pixels.ApplyClip(FlipMode.FlipX);
        break;
      case CompressionKind3.Rotate90FlipX:
        this.pixels = (CachedColorTransform) this.pixels.ApplyTransform(RotationAngle.Rotate90Degrees).ApplyClip(FlipMode.FlipX);
        break;
      case CompressionKind3.Rotate180FlipX:
        this.pixels = (CachedColorTransform) this.pixels.ApplyTransform(RotationAngle.Rotate180Degrees).ApplyClip(FlipMode.FlipX);
        break;
      case CompressionKind3.Rotate270FlipX:
        this.pixels = (CachedColorTransform) this.pixels.ApplyTransform(RotationAngle.Rotate270Degrees).ApplyClip(FlipMode.FlipX);
        break;
    }
    // Values outside the listed cases leave the pixels as they are, but still reach these two
    // calls.
    this.SwapResolutionIfRotated(rotateFlip);
    this.UpdateRotatedItems(rotateFlip, items);
  }

  /// <summary>
  /// Returns the first entry whose id matches, or throws ArgumentException when none does.
  /// </summary>
  public override DataChunk2 GetFrame(int id)
  {
    foreach (ItemData item in this.pixels.GetEntries())
    {
      if (item.GetFirstIndex() == id)
        return SnapshotMapper.FromSnapshot(item);
    }
    throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923575773), (object) id));
  }

  /// <summary>
  /// Removes the first entry whose id matches, or throws ArgumentException when none does.
  /// </summary>
  public override void SelectFrame(int id)
  {
    List<ItemData> items = this.pixels.GetEntries();
    int found = -1;
    for (int index = 0; index < items.Count; ++index)
    {
      if (items[index].GetFirstIndex() == id)
      {
        found = index;
        break;
      }
    }
    if (found == -1)
      throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923575773), (object) id));
    items.RemoveAt(found);
  }

  /// <summary>
  /// Replaces the first entry with the same id, or appends the item when none matches. Entries
  /// added only through here therefore stay unique by id.
  /// </summary>
  public override void AddFrame(DataChunk2 item)
  {
    List<ItemData> items = this.pixels.GetEntries();
    int found = -1;
    for (int index = 0; index < items.Count; ++index)
    {
      if (items[index].GetFirstIndex() == item.GetOffset())
      {
        found = index;
        break;
      }
    }
    if (found != -1)
      items[found] = SnapshotMapper.ToSnapshot(item);
    else
      items.Add(SnapshotMapper.ToSnapshot(item));
  }

  /// <summary>
  /// Drawing surface over this image with a context on the inner pixel buffer, so drawing calls
  /// work on the live pixels.
  /// </summary>
  internal RenderBridge GetGraphics()
  {
    DrawingContext2 context = new DrawingContext2(this.GetPixelSource());
    return new RenderBridge((Canvas2) new DrawingSurface2(this, context));
  }

  /// <summary>
  /// Saves the image to a path and/or stream. A GIF loaded from a source and saved as GIF with no
  /// parameters is copied byte for byte instead of encoded.
  /// </summary>
  internal override void WriteCore(InputSource target, ImageFormatId format, ParamCollection parameters)
  {
    if (!this.TryCopyGifSource(target, format, parameters))
    {
      // The encoder value checks compare against fixed values in the FormatId.KnownId10 group;
      // this one sets the last-frame flag passed to the encoder.
      bool lastFrame = RasterImage3.HasEncoderValue(parameters, FormatId.KnownId10, 19L);
      ImageFormat3 targetFormat = format.ToImageFormat();
      ImageMask mask = RasterImage3.GetColorMask(this.pixelFormat);
      RenderParams options = new RenderParams(targetFormat, parameters != null ? parameters.GetChunkCollection() : (ChunkCollection2) null, this.GetDpiX(), this.GetDpiY(), lastFrame, RasterImage3.GetEncoderData(this), ResampleFilter.NewFile, mask, (List<ItemData>) null);
      // Path and stream are checked separately, so a target holding both is written to both.
      if (target.GetPath() != null)
        ImageService.Save(this.GetPixelSource(), target.GetPath(), options);
      if (target.GetStream() != null)
        ImageService.Save(this.GetPixelSource(), target.GetStream(), options);
      // When this value is present, the target, format and the encoder's returned tag are kept so
      // later ApplyCore calls can append frames to the same output.
      if (RasterImage3.HasEncoderValue(parameters, FormatId.KnownId10, 18L))
      {
        this.pendingSave = new Link(target, format);
        this.pendingSave.SetTag(options.GetTag());
      }
      else
        this.pendingSave = (Link) null;
    }
    // The release handlers are told of width * height * 4 bytes on every save, including the GIF
    // copy path, whatever the pixel format is.
    this.OnByteCountReleased((long) (this.pixels.GetWidth() * this.pixels.GetHeight() * 4));
  }

  /// <summary>
  /// Appends a frame to the save opened by WriteCore. It throws ExternalException when no save is
  /// open and ArgumentException when the image is not a RasterImage3.
  /// </summary>
  internal override void ApplyCore(Canvas2 image, ParamCollection parameters)
  {
    if (this.pendingSave == null)
      throw new ExternalException(ResourceStrings2.GetString(-923575804));
    if (!(image is RasterImage3))
      throw new ArgumentException();
    // This value ends the session at once, with nothing written.
    if (RasterImage3.HasEncoderValue(parameters, FormatId.KnownId10, 20L))
    {
      this.pendingSave = (Link) null;
      return;
    }
    // One of these two values must be present; with neither, the call throws ArgumentException
    // before encoding.
    bool pageDimension = RasterImage3.HasEncoderValue(parameters, FormatId.KnownId10, 23L);
    bool timeDimension = RasterImage3.HasEncoderValue(parameters, FormatId.KnownId10, 21L);
    if (!pageDimension && !timeDimension)
      throw new ArgumentException();
    bool lastFrame = RasterImage3.HasEncoderValue(parameters, FormatId.KnownId10, 19L);
    RasterImage3 frame = (RasterImage3) image;
    ImageFormat3 targetFormat = this.pendingSave.GetTarget().ToImageFormat();
    ImageMask mask = RasterImage3.GetColorMask(this.pixelFormat);
    // The frame's resolution and encoder data are used, but this image's color mask and entries,
    // in Append mode.
    RenderParams options = new RenderParams(targetFormat, parameters?.GetChunkCollection(), frame.GetDpiX(), frame.GetDpiY(), lastFrame, RasterImage3.GetEncoderData(frame), ResampleFilter.Append, mask, this.pixels.GetEntries());
    options.SetTag(this.pendingSave.GetTag());
    // A stream target is preferred over a path. The tag from each save is carried into the next
    // one, and the session ends after the frame flagged as last.
    if (this.pendingSave.GetSource().GetStream() != null)
      ImageService.Save(frame.GetPixelSource(), this.pendingSave.GetSource().GetStream(), options);
    else if (this.pendingSave.GetSource().GetPath() != null)
      ImageService.Save(frame.GetPixelSource(), this.pendingSave.GetSource().GetPath(), options);
    else
      throw new ExternalException(ResourceStrings2.GetString(-923575327));
    this.pendingSave.SetTag(options.GetTag());
    if (lastFrame)
      this.pendingSave = (Link) null;
  }

  /// <summary>
  /// Frame count for a dimension key; a key not in frameCounts throws ArgumentException.
  /// </summary>
  internal override int FindNodeIndexCore(GuidKey dimension)
  {
    int count;
    if (!this.frameCounts.TryGetValue(dimension, out count))
      throw new ArgumentException(string.Format(ResourceStrings2.GetString(-923575339), (object) dimension));
    return count;
  }

  /// <summary>
  /// For an image with a source, reloads the requested frame through LoadFrom with the frame index
  /// set in the load options, replacing pixels, format and counts. ArgumentException, such as from
  /// an unknown dimension, is swallowed, and the result is always 0.
  /// </summary>
  internal override int GetNodeOffsetCore(GuidKey dimension, int frameIndex)
  {
    if (this.source != null)
    {
      try
      {
        // LoadFrom appends the loaded entries to the new pixel wrapper and raises byteCountChanged
        // again for the reloaded frame.
        if (this.FindNodeIndex(dimension) > 0)
        {
          IndexHolder4 loadOptions = new IndexHolder4();
          loadOptions.SetIndex(new int?(frameIndex));
          if (this.source.GetSource().GetPath() != null)
            this.LoadFrom(ImageService.Load(this.source.GetSource().GetPath(), loadOptions), this.source.GetSource());
          else if (this.source.GetSource().GetStream() != null)
            this.LoadFrom(ImageService.Load(this.source.GetSource().GetStream(), loadOptions), this.source.GetSource());
        }
      }
      catch (ArgumentException)
      {
      }
    }
    return 0;
  }

  /// <summary>
  /// Builds a premultiplied 32-bit thumbnail and draws this image into it. The callback and its
  /// data are not used.
  /// </summary>
  internal override Canvas2 CreateChildCore(int width, int height, Canvas2.ConditionCallback callback, IntPtr callbackData)
  {
    // Only a size of zero by zero becomes 120 by 120; a single zero dimension is passed on
    // unchanged.
    if (width == 0 && height == 0)
    {
      width = 120;
      height = 120;
    }
    RasterImage3 thumbnail = new RasterImage3(width, height, PixelFormat3.Format32bppPArgb);
    RenderBridge graphics = RenderBridge.FromHandle((Canvas2) thumbnail);
    try
    {
      graphics.Blit((Canvas2) this, 0, 0, width, height);
    }
    finally
    {
      graphics.Dispose();
    }
    return (Canvas2) thumbnail;
  }

  /// <summary>
  /// Full-size copy in the same format as this image, made through CloneRegion and its locks.
  /// </summary>
  internal override object CloneCore()
  {
    return (object) this.CloneRegion(new IntRectangle(0, 0, this.GetWidth(), this.GetHeight()), this.GetHandle());
  }

  /// <summary>
  /// Gets encoder data for the image from a member that EmbeddedResourceHelper invokes by name,
  /// passing the image as the only argument and casting the result to an int array.
  /// </summary>
  private static int[] GetEncoderData(RasterImage3 image)
  {
    return (int[]) EmbeddedResourceHelper.GetInstance().Invoke(EmbeddedResourceHelper.GetResourceStream(), "Cb77m-n-Ve", new object[1]
    {
      (object) image
    });
  }

  /// <summary>
  /// Maps a bit depth to an indexed format: 1 and 4 map to their own formats, and every other
  /// value, such as 2, maps to 8bpp indexed.
  /// </summary>
  private static PixelFormat3 ToIndexedFormat(int bitsPerPixel)
  {
    return bitsPerPixel == 1 ? PixelFormat3.Format1bppIndexed : (bitsPerPixel == 4 ? PixelFormat3.Format4bppIndexed : PixelFormat3.Format8bppIndexed);
  }

  /// <summary>
  /// Inverse of ToRasterFormat for the three 32-bit layouts; any other layout throws
  /// ArgumentOutOfRangeException.
  /// </summary>
  private static PixelFormat3 FromRasterFormat(PixelFormat4 format)
  {
    switch (format)
    {
      case PixelFormat4.Rgb32:
        return PixelFormat3.Format32bppRgb;
      case PixelFormat4.PremultipliedArgb32:
        return PixelFormat3.Format32bppPArgb;
      case PixelFormat4.Argb32:
        return PixelFormat3.Format32bppArgb;
      default:
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923575412));
    }
  }

  private static PixelFormat4 ToRasterFormat(PixelFormat3 format)
  {
    switch (format)
    {
      case PixelFormat3.Format32bppRgb:
        return PixelFormat4.Rgb32;
      case PixelFormat3.Format32bppPArgb:
        return PixelFormat4.PremultipliedArgb32;
      case PixelFormat3.Format32bppArgb:
        return PixelFormat4.Argb32;
      default:
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923575407));
    }
  }

  /// <summary>
  /// Derives the reported format from the concrete type of a raster that arrived already built; an
  /// unknown type throws ArgumentException.
  /// </summary>
  private static PixelFormat3 GetPixelFormat(RasterCodec2 raster)
  {
    if (raster is Rgb24PixelBuffer)
      return PixelFormat3.Format24bppRgb;
    if (raster is PixelRaster)
      return RasterImage3.FromRasterFormat(((PixelRaster) raster).GetFormat());
    if (raster is PixelBuffer3)
      return RasterImage3.ToIndexedFormat(((PixelBuffer3) raster).GetBitDepth());
    if (raster is RasterImage4)
      return RasterImage3.Format32bppCmyk;
    throw new ArgumentException(ResourceStrings2.GetString(-923575450));
  }

  /// <summary>
  /// Allocates the unmanaged lock buffer, using the stride for the format's bits per pixel and the
  /// rectangle's width. UnlockBits frees it.
  /// </summary>
  private static IndexRecord2 CreateLockData(IntRectangle rect, PixelFormat3 format)
  {
    IndexRecord2 data = new IndexRecord2();
    data.SetFirstIndex(rect.GetWidth());
    data.SetSecondIndex(rect.GetHeight());
    data.SetThirdIndex(MathUtil.GetStride(ColorFlags.GetIndex(format), rect.GetWidth()));
    data.SetTag(format);
    data.SetHandle(Marshal.AllocHGlobal(data.ThirdIndex() * data.SecondIndex()));
    return data;
  }

  /// <summary>
  /// Zeroes the lock buffer in chunks of at most 1024 bytes. Worked number: 1200 bytes are cleared
  /// as 1024 then 176. A zero-byte buffer makes an empty array and skips the loop.
  /// </summary>
  private static void ClearLockData(IndexRecord2 data)
  {
    int remaining = data.ThirdIndex() * data.SecondIndex();
    byte[] zeros = new byte[Math.Min(remaining, 1024)];
    int offset = 0;
    while (remaining > 0)
    {
      IntPtr destination = new IntPtr(((IntPtr) data.Handle()).ToInt64() + (long) offset);
      int length = Math.Min(remaining, zeros.Length);
      Marshal.Copy(zeros, 0, destination, length);
      remaining -= length;
      offset += length;
    }
  }

  /// <summary>
  /// Byte size of a buffer in the given format. Indexed and 24-bit formats use MathUtil.GetStride,
  /// while the 32-bit kinds use width * 4. An unlisted format throws ArgumentException.
  /// </summary>
  private static int GetByteCount(PixelFormat3 format, int width, int height)
  {
    int stride;
    switch (format)
    {
      case PixelFormat3.Format1bppIndexed:
        stride = MathUtil.GetStride(1, width);
        break;
      case PixelFormat3.Format4bppIndexed:
        stride = MathUtil.GetStride(4, width);
        break;
      case PixelFormat3.Format8bppIndexed:
        stride = MathUtil.GetStride(8, width);
        break;
      case PixelFormat3.Format24bppRgb:
        stride = MathUtil.GetStride(24, width);
        break;
      case RasterImage3.Format32bppCmyk:
      case PixelFormat3.Format32bppRgb:
      case PixelFormat3.Format32bppPArgb:
      case PixelFormat3.Format32bppArgb:
        stride = width * 4;
        break;
      default:
        throw new ArgumentException(ResourceStrings2.GetString(-923575450));
    }
    return stride * height;
  }

  /// <summary>
  /// Container format from the loader settings. Missing settings, a missing entry, or an unlisted
  /// format all give MemoryBmp.
  /// </summary>
  private static ImageFormatId GetRawFormat(EntryList settings)
  {
    ImageFormatId format = ImageFormatId.GetMemoryBmp();
    KeyedPayload entry = settings?.GetEntries().Find((Predicate<KeyedPayload>) (k => k.GetKey() == InterfaceIds.First));
    if (entry == null)
      return format;
    switch ((ImageFormat3) entry.GetPayload())
    {
      case ImageFormat3.Bmp:
        return ImageFormatId.GetBmp();
      case ImageFormat3.Gif:
        return ImageFormatId.GetGif();
      case ImageFormat3.Jpeg:
        return ImageFormatId.GetJpeg();
      case ImageFormat3.Png:
        return ImageFormatId.GetPng();
      case ImageFormat3.Tiff:
        return ImageFormatId.GetTiff();
      default:
        return format;
    }
  }

  /// <summary>
  /// GIF sources get the primary frame dimension and every other source the tertiary one; this
  /// choice sets the key LoadFrom puts in frameCounts.
  /// </summary>
  private static Guid[] GetFrameDimensions(EntryList settings)
  {
    KeyedPayload entry = settings?.GetEntries().Find((Predicate<KeyedPayload>) (k => k.GetKey() == InterfaceIds.First));
    if (entry != null && (ImageFormat3) entry.GetPayload() == ImageFormat3.Gif)
      return new Guid[1]{ GuidKey.GetPrimary().GetGuid() };
    return new Guid[1]{ GuidKey.GetTertiary().GetGuid() };
  }

  /// <summary>
  /// Frame count from the settings, defaulting to 1 when the settings or the entry are missing.
  /// </summary>
  private static int GetFrameCount(EntryList settings)
  {
    KeyedPayload entry = settings?.GetEntries().Find((Predicate<KeyedPayload>) (k => k.GetKey() == InterfaceIds.Second));
    return entry == null ? 1 : (int) entry.GetPayload();
  }

  /// <summary>
  /// True when any non-null parameter has the given group id, entry kind 1 and exactly this value.
  /// Null parameters or a null parameter list give false.
  /// </summary>
  private static bool HasEncoderValue(ParamCollection parameters, FormatId id, long value)
  {
    if (parameters != null && parameters.GetParameters() != null)
    {
      foreach (BinaryValue parameter in parameters.GetParameters())
      {
        if (parameter != null && parameter.ToHandle().GetGuid() == id.GetGuid() && parameter.GetEntryKind() == (byte) 1 && parameter.GetEntryValue() == value)
          return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Builds the concrete pixel buffer from decoded data. A palette with at most 8 bits gives an
  /// indexed buffer, 24 bits gives RGB, scan-state settings go through CreateRasterFromScan, and
  /// 32-bit JPEG data without scan state becomes CMYK.
  /// </summary>
  private static RasterCodec2 CreateRaster(BlockContext loaded)
  {
    RasterCodec2 raster;
    if (loaded.GetTheme() != null && loaded.GetCapacity() <= 8)
    {
      int bitsPerPixel = loaded.GetCapacity();
      PixelBuffer3 indexed = new PixelBuffer3(loaded.GetWidth(), loaded.GetHeight(), bitsPerPixel);
      indexed.SetPalette(loaded.GetTheme());
      KeyedPayload entry = loaded.GetSettings()?.GetEntries().Find((Predicate<KeyedPayload>) (k => k.GetKey() == InterfaceIds.Fifth));
      if (entry != null)
      {
        Color3 transparent = new Color3();
        transparent.SetComponents((int) entry.GetPayload());
        indexed.SetTransparentColor(transparent);
      }
      PixelFormat3 targetFormat = RasterImage3.ToIndexedFormat(bitsPerPixel);
      // Pinned so the managed pixel array has a fixed address while the converter reads each row
      // through raw pointers.
      GCHandle gcHandle = GCHandle.Alloc((object) loaded.GetData(), GCHandleType.Pinned);
      IntPtr sourceData = gcHandle.AddrOfPinnedObject();
      // Decoded palette data is laid out as 32-bit premultiplied pixels, four bytes each. Each row
      // is converted to indexed form against the palette just set, then copied into the buffer.
      // Worked number: with width 10, row 3 starts at byte 3 * 10 * 4 = 120.
      PixelFormatConverter2 converter = new PixelFormatConverter2(PixelFormat3.Format32bppPArgb, targetFormat, indexed.GetPalette(), indexed.GetWidth());
      IntPtr row = Marshal.AllocHGlobal(MathUtil.GetStride(bitsPerPixel, indexed.GetWidth()));
      for (int y = 0; y < indexed.GetHeight(); ++y)
      {
        converter.Convert(new IntPtr(sourceData.ToInt64() + (long) (y * indexed.GetWidth() * 4)), row);
        indexed.CopyFromNative(0, y, indexed.GetWidth(), row, 0);
      }
      Marshal.FreeHGlobal(row);
      gcHandle.Free();
      raster = (RasterCodec2) indexed;
    }
    else if (loaded.GetCapacity() == 24)
      raster = (RasterCodec2) new Rgb24PixelBuffer(loaded.GetWidth(), loaded.GetHeight(), loaded.GetData());
    else
    {
      // Scan state from the settings decides the layout when present; the next lines handle data
      // without it.
      ScanState scan = RasterImage3.GetScanState(loaded);
      if (scan == null)
      {
        if (loaded.GetCapacity() == 32 && RasterImage3.GetRawFormat(loaded.GetSettings()) == ImageFormatId.GetJpeg())
        {
          raster = (RasterCodec2) new RasterImage4(loaded.GetWidth(), loaded.GetHeight());
          raster.ReadColumn(loaded.GetData());
        }
        else
          raster = RasterImage3.CreateDirectRaster(loaded);
      }
      else
        raster = RasterImage3.CreateRasterFromScan(loaded, scan);
    }
    return raster;
  }

  /// <summary>
  /// Wraps the decoded array as a 32-bit raster in the loader's layout. Premultiplied data is first
  /// passed to ArrayHelpers2.FillRange with the width and height.
  /// </summary>
  private static RasterCodec2 CreateDirectRaster(BlockContext loaded)
  {
    if (loaded.GetLayout() == PixelFormat4.PremultipliedArgb32)
      ArrayHelpers2.FillRange(loaded.GetData(), loaded.GetWidth(), loaded.GetHeight());
    return (RasterCodec2) new PixelRaster(loaded.GetWidth(), loaded.GetHeight(), loaded.GetData(), loaded.GetLayout());
  }

  /// <summary>
  /// Chooses a buffer from the scan state's index and widths. Any case left unfilled, such as index
  /// 0 with a width of 2 or an unlisted index, falls back to CreateDirectRaster.
  /// </summary>
  private static RasterCodec2 CreateRasterFromScan(BlockContext loaded, ScanState scan)
  {
    RasterCodec2 raster = (RasterCodec2) null;
    switch (scan.GetIndex())
    {
      case 0:
      case 1:
      case 3:
        if (scan.GetWidth() == 1 || scan.GetWidth() == 4 || scan.GetWidth() == 8)
        {
          raster = (RasterCodec2) new PixelBuffer3(loaded.GetWidth(), loaded.GetHeight(), scan.GetWidth());
          raster.ReadColumn(loaded.GetData());
        }
        break;
      case 2:
        // Index 2 with width 8 and a limit above 3 becomes a 32-bit raster, premultiplied when
        // GetVisible is true; every other index-2 case becomes 24-bit RGB.
        raster = scan.GetWidth() == 8 ? (scan.GetLimit() <= 3 ? (RasterCodec2) new Rgb24PixelBuffer(loaded.GetWidth(), loaded.GetHeight(), loaded.GetData()) : (RasterCodec2) new PixelRaster(loaded.GetWidth(), loaded.GetHeight(), loaded.GetData(), scan.GetVisible() ? PixelFormat4.PremultipliedArgb32 : PixelFormat4.Argb32)) : (RasterCodec2) new Rgb24PixelBuffer(loaded.GetWidth(), loaded.GetHeight(), loaded.GetData());
        break;
      case 5:
        // Index 5 becomes CMYK when GetEnabled is true and non-premultiplied ARGB otherwise.
        if (scan.GetEnabled())
        {
          raster = (RasterCodec2) new RasterImage4(loaded.GetWidth(), loaded.GetHeight());
          raster.ReadColumn(loaded.GetData());
          break;
        }
        raster = (RasterCodec2) new PixelRaster(loaded.GetWidth(), loaded.GetHeight(), loaded.GetData(), PixelFormat4.Argb32);
        break;
    }
    return raster ?? RasterImage3.CreateDirectRaster(loaded);
  }

  /// <summary>
  /// Mask passed to the encoder. Formats not listed, including 4bpp indexed and the 32-bit RGB
  /// kinds, get ImageMask.None.
  /// </summary>
  private static ImageMask GetColorMask(PixelFormat3 format)
  {
    switch (format)
    {
      case PixelFormat3.Format1bppIndexed:
        return ImageMask.BlackWhite;
      case PixelFormat3.Format8bppIndexed:
        return ImageMask.Indexed;
      case PixelFormat3.Format24bppRgb:
        return ImageMask.Rgb;
      case RasterImage3.Format32bppCmyk:
        return ImageMask.Cmyk;
      default:
        return ImageMask.None;
    }
  }

  /// <summary>
  /// Returns the scan state stored in the settings, or null when there are no settings, no such
  /// entry, or a payload of another type.
  /// </summary>
  private static ScanState GetScanState(BlockContext loaded)
  {
    EntryList settings = loaded.GetSettings();
    KeyedPayload entry = settings?.GetEntries().Find((Predicate<KeyedPayload>) (k => k.GetKey() == InterfaceIds.Fourth));
    return entry?.GetPayload() as ScanState;
  }

  /// <summary>
  /// Repeats the tests of CreateRaster and CreateRasterFromScan to report the format that loading
  /// produces without building a buffer. A case added to one should be matched here.
  /// </summary>
  private PixelFormat3 GetSourcePixelFormat(BlockContext loaded)
  {
    if (loaded.GetTheme() != null && loaded.GetCapacity() <= 8)
      return RasterImage3.ToIndexedFormat(loaded.GetCapacity());
    if (loaded.GetCapacity() == 24)
      return PixelFormat3.Format24bppRgb;
    ScanState scan = RasterImage3.GetScanState(loaded);
    if (scan != null)
    {
      switch (scan.GetIndex())
      {
        case 0:
        case 1:
        case 3:
          if (scan.GetWidth() == 1 || scan.GetWidth() == 4 || scan.GetWidth() == 8)
            return RasterImage3.ToIndexedFormat(scan.GetWidth());
          break;
        case 2:
          return scan.GetWidth() == 8 ? (scan.GetLimit() > 3 ? RasterImage3.FromRasterFormat(scan.GetVisible() ? PixelFormat4.PremultipliedArgb32 : PixelFormat4.Argb32) : PixelFormat3.Format24bppRgb) : PixelFormat3.Format24bppRgb;
        case 5:
          return scan.GetEnabled() ? RasterImage3.Format32bppCmyk : RasterImage3.FromRasterFormat(PixelFormat4.Argb32);
      }
    }
    // Fallback when no scan case returned: 32-bit JPEG data is reported as CMYK, and anything else
    // by its layout through FromRasterFormat, which throws for non-32-bit layouts.
    return loaded.GetCapacity() == 32 && RasterImage3.GetRawFormat(loaded.GetSettings()) == ImageFormatId.GetJpeg() ? RasterImage3.Format32bppCmyk : RasterImage3.FromRasterFormat(loaded.GetLayout());
  }

  /// <summary>
  /// Installs freshly loaded data. With no prebuilt context, the wrapper is made from the loaded
  /// block with CreateRaster as its factory and the format taken from the settings; otherwise the
  /// context is wrapped and the format read from its type.
  /// </summary>
  private void LoadFrom(BlockContext loaded, InputSource origin)
  {
    if (loaded.GetContext() == null)
    {
      this.pixels = CachedColorTransform.CreateFromSource(loaded, new CachedColorTransform.InnerFactory(RasterImage3.CreateRaster));
      this.pixelFormat = this.GetSourcePixelFormat(loaded);
    }
    else
    {
      this.pixels = CachedColorTransform.Wrap(loaded.GetContext());
      this.pixelFormat = RasterImage3.GetPixelFormat(this.pixels.GetInnerTransform());
    }
    // Entries are appended, not replaced, to the wrapper just created.
    this.pixels.GetEntries().AddRange((IEnumerable<ItemData>) loaded.GetItems());
    this.rawFormat = RasterImage3.GetRawFormat(loaded.GetSettings());
    this.frameDimensions = RasterImage3.GetFrameDimensions(loaded.GetSettings());
    // PNG and BMP sources that decode as premultiplied are reported as plain ARGB.
    // GetWorkingFormat still handles them as premultiplied.
    if (this.rawFormat == ImageFormatId.GetPng() && this.pixelFormat == PixelFormat3.Format32bppPArgb)
      this.pixelFormat = PixelFormat3.Format32bppArgb;
    if (this.rawFormat == ImageFormatId.GetBmp() && this.pixelFormat == PixelFormat3.Format32bppPArgb)
      this.pixelFormat = PixelFormat3.Format32bppArgb;
    // Resolution is applied only when both loaded values are positive; otherwise only the base
    // resolution index is set.
    bool hasResolution = loaded.GetScale() > 0.0 && loaded.GetOffset() > 0.0;
    this.SetResolutionIndex(73744);
    if (hasResolution)
    {
      this.SetResolutionIndex(this.GetResolutionIndex() | 4096);
      this.SetResolution((float) loaded.GetScale(), (float) loaded.GetOffset());
    }
    // A fresh dictionary with one key, the first frame dimension, so loaded images never touch the
    // shared defaults.
    this.frameCounts = new Dictionary<GuidKey, int>()
    {
      {
        new GuidKey(this.frameDimensions[0]),
        RasterImage3.GetFrameCount(loaded.GetSettings())
      }
    };
    // Remembering the origin is what allows later frame reloads and the GIF byte copy.
    this.source = new SourceHolder(origin);
    // Reported size depends on the loaded format. Worked number: an 8bpp image 100 wide and 10
    // high reports its 8-bit stride from MathUtil.GetStride times 10.
    this.OnByteCountChanged((long) RasterImage3.GetByteCount(this.pixelFormat, this.pixels.GetWidth(), this.pixels.GetHeight()));
  }

  /// <summary>
  /// Copies each row into the lock buffer at stride * row offset. With a 40-byte stride, row 2
  /// lands at byte 80.
  /// </summary>
  private void CopyToLock(IndexRecord2 data, IntRectangle rect)
  {
    for (int index = 0; index < rect.GetHeight(); ++index)
    {
      int offset = data.ThirdIndex() * index;
      this.pixels.CopyRegion(rect.GetX(), rect.GetY() + index, rect.GetWidth(), data.Handle(), offset);
    }
  }

  /// <summary>
  /// Reads each row into a temporary row sized for the working format, then converts it into the
  /// lock buffer using the palette from GetTransform. The temporary row is freed once at the end.
  /// </summary>
  private void ConvertToLock(IndexRecord2 data, IntRectangle rect, PixelFormat3 format)
  {
    PixelFormatConverter2 converter = new PixelFormatConverter2(this.GetWorkingFormat(), format, this.GetTransform(), rect.GetWidth());
    IntPtr row = Marshal.AllocHGlobal(MathUtil.GetStride(ColorFlags.GetIndex(this.GetWorkingFormat()), rect.GetWidth()));
    for (int index = 0; index < rect.GetHeight(); ++index)
    {
      this.pixels.CopyRegion(rect.GetX(), rect.GetY() + index, rect.GetWidth(), row, 0);
      int offset = index * data.ThirdIndex();
      converter.Convert(row, new IntPtr(((IntPtr) data.Handle()).ToInt64() + (long) offset));
    }
    Marshal.FreeHGlobal(row);
  }

  /// <summary>
  /// Writes each locked row back into the pixels at the rectangle saved by LockBits, one stride per
  /// row.
  /// </summary>
  private void CopyFromLock(IndexRecord2 data)
  {
    for (int index = 0; index < this.lockedRect.GetHeight(); ++index)
    {
      int offset = data.ThirdIndex() * index;
      this.pixels.CopyRegionTo(this.lockedRect.GetX(), this.lockedRect.GetY() + index, this.lockedRect.GetWidth(), data.Handle(), offset);
    }
  }

  /// <summary>
  /// Converts each locked row from the lock's format into a temporary working-format row, then
  /// writes it into the pixels at the saved rectangle.
  /// </summary>
  private void ConvertFromLock(IndexRecord2 data)
  {
    PixelFormatConverter2 converter = new PixelFormatConverter2(data.Tag(), this.GetWorkingFormat(), this.GetTransform(), this.lockedRect.GetWidth());
    IntPtr row = Marshal.AllocHGlobal(MathUtil.GetStride(ColorFlags.GetIndex(this.GetWorkingFormat()), this.lockedRect.GetWidth()));
    for (int index = 0; index < this.lockedRect.GetHeight(); ++index)
    {
      int offset = data.ThirdIndex() * index;
      converter.Convert(new IntPtr(((IntPtr) data.Handle()).ToInt64() + (long) offset), row);
      this.pixels.CopyRegionTo(this.lockedRect.GetX(), this.lockedRect.GetY() + index, this.lockedRect.GetWidth(), row, 0);
    }
    Marshal.FreeHGlobal(row);
  }

  /// <summary>
  /// Copies the source bytes unchanged when a loaded GIF is saved as GIF with no parameters, and
  /// returns false for every other case so WriteCore encodes normally.
  /// </summary>
  private bool TryCopyGifSource(InputSource target, ImageFormatId format, ParamCollection parameters)
  {
    InputSource origin = this.source?.GetSource();
    if (this.rawFormat != ImageFormatId.GetGif() || format != ImageFormatId.GetGif() || origin == null || parameters != null)
      return false;
    byte[] buffer;
    if (origin.GetStream() != null)
    {
      // The stream is rewound because earlier reads may have left its position past the start.
      origin.GetStream().Seek(0L, SeekOrigin.Begin);
      buffer = new byte[origin.GetStream().Length];
      origin.GetStream().Read(buffer, 0, buffer.Length);
    }
    else
      buffer = File.ReadAllBytes(origin.GetPath());
    // A target stream is preferred; otherwise the bytes go to the target path.
    if (target.GetStream() != null)
      target.GetStream().Write(buffer, 0, buffer.Length);
    else
      File.WriteAllBytes(target.GetPath(), buffer);
    return true;
  }

  /// <summary>
  /// Quarter-turn rotations swap the horizontal and vertical resolution to match the swapped axes;
  /// half turns and plain flips keep them.
  /// </summary>
  private void SwapResolutionIfRotated(CompressionKind3 rotateFlip)
  {
    if (rotateFlip == CompressionKind3.Rotate90FlipNone || rotateFlip == CompressionKind3.Rotate270FlipNone || rotateFlip == CompressionKind3.Rotate90FlipX || rotateFlip == CompressionKind3.Rotate270FlipX)
      this.SetResolution(this.GetDpiY(), this.GetDpiX());
  }

  /// <summary>
  /// For quarter turns, swaps each paired offset, such as 256 with 257, then re-adds every item
  /// through AddFrame. Worked example: items at 256 and 257 become 257 and 256, and each replaces
  /// the stored entry with its new id, so the pair trades places.
  /// </summary>
  private void UpdateRotatedItems(CompressionKind3 rotateFlip, DataChunk2[] items)
  {
    if (rotateFlip == CompressionKind3.Rotate90FlipNone || rotateFlip == CompressionKind3.Rotate270FlipNone || rotateFlip == CompressionKind3.Rotate90FlipX || rotateFlip == CompressionKind3.Rotate270FlipX)
    {
      foreach (DataChunk2 item in items)
      {
        switch (item.GetOffset())
        {
          case 256:
            item.SetOffset(257);
            break;
          case 257:
            item.SetOffset(256);
            break;
          case 282:
            item.SetOffset(283);
            break;
          case 283:
            item.SetOffset(282);
            break;
          case 20481:
            item.SetOffset(20482);
            break;
          case 20482:
            item.SetOffset(20481);
            break;
          case 20483:
            item.SetOffset(20484);
            break;
          case 20484:
            item.SetOffset(20483);
            break;
          case 40962:
            item.SetOffset(40963);
            break;
          case 40963:
            item.SetOffset(40962);
            break;
        }
      }
    }
    foreach (DataChunk2 item in items)
      this.AddFrame(item);
  }

  /// <summary>
  /// Static handlers are shared, so each event reaches every listener for all images; the
  /// null-conditional call skips the case with no handlers.
  /// </summary>
  private void OnByteCountChanged(long byteCount) => RasterImage3.byteCountChanged?.Invoke(byteCount);

  private void OnByteCountReleased(long byteCount) => RasterImage3.byteCountReleased?.Invoke(byteCount);

  /// <summary>
  /// Handler signatures carry only the byte count, not the image it belongs to.
  /// </summary>
  internal delegate void ByteCountChangedHandler(long byteCount);

  internal delegate void ByteCountReleasedHandler(long byteCount);
}
