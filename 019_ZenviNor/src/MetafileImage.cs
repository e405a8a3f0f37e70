/*
 * Wraps a Windows metafile document as a Canvas2 image. The path and stream constructors open the
 * document and remember where it came from; the stream constructor falls back to a blank
 * EmfDocument sized from the given bounds when parsing fails and a native handle is present.
 * ToRasterSource swaps in a blank EmfDocument and marks the image as being edited; on dispose,
 * FlushChanges resizes that document to fit its EMF+ drawing records and writes it back to the
 * remembered path or stream before the document is disposed. Play hands each record to a visitor,
 * choosing WMF or EMF playback from the document's color mode, while most frame and pixel
 * operations throw.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

internal sealed partial class MetafileImage : Canvas2
{
  /// <summary>
  /// Where the image was loaded from; set only by the path and stream constructors and used by
  /// FlushChanges as the write-back target.
  /// </summary>
  private readonly Link sourceLink;
  /// <summary>
  /// Set only by the path and stream constructors; ToRasterSource throws while it has no value.
  /// </summary>
  private readonly IntPtr? handle;
  private DocumentFile document;
  /// <summary>
  /// Set by ToRasterSource, which refuses a second call while it is true; FlushChanges clears it.
  /// </summary>
  private bool isEditing;
  /// <summary>
  /// Makes DisposeCore a no-op after its first disposing call.
  /// </summary>
  private bool disposed;
  /// <summary>
  /// When set, replaces the document's width and height in GetWidth, GetHeight and rasterization.
  /// </summary>
  private PixelPoint? sizeOverride;

  /// <summary>
  /// Loads nothing: with the feature flag on it goes through RaiseError, otherwise it only warns,
  /// and either way document stays null, so CreateSource and ToRasterSource throw
  /// ArgumentException.
  /// </summary>
  public MetafileImage(IntPtr nativeHandle, bool ownsHandle)
  {
    if (FeatureFlags4.IsEnabled())
    {
      ErrorReporter.RaiseError(ResourceStrings2.GetString(-923565503));
      return;
    }
    ErrorReporter.ReportWarning(ResourceStrings2.GetString(-923565503));
  }

  /// <summary>
  /// Same behaviour as the handle-ownership constructor, with a different message string.
  /// </summary>
  public MetafileImage(IntPtr nativeHandle, LoadSettings settings)
  {
    if (FeatureFlags4.IsEnabled())
    {
      ErrorReporter.RaiseError(ResourceStrings2.GetString(-923565507));
      return;
    }
    ErrorReporter.ReportWarning(ResourceStrings2.GetString(-923565507));
  }

  public MetafileImage(string path, IntPtr nativeHandle)
  {
    this.document = DocumentFile.Open(path);
    this.handle = new IntPtr?(nativeHandle);
    // Remembering the path lets FlushChanges write edits back to the same file on dispose.
    if (path != null)
      this.sourceLink = new Link(new InputSource(path), ImageFormatId.GetEmf());
    this.SetDpi(this.document.GetAngle(), this.document.GetOpacity());
  }

  public MetafileImage(Stream stream, IntPtr nativeHandle, FloatRect bounds, RenderSettings options, LoadSettings settings)
  {
    // A non-seekable stream is copied to memory first; the link then refers to that copy, so later
    // write-backs go to the copy rather than the caller's stream.
    if (!stream.CanSeek)
      stream = RasterCodec2.CopyToMemory(stream);
    try
    {
      this.document = DocumentFile.Open(stream);
    }
    catch (Exception)
    {
      // Any parse failure is rethrown when no native handle was given; otherwise a blank document
      // is made with the bounds rounded up, e.g. 10.2 x 5.0 becomes 11 x 5.
      if (nativeHandle == IntPtr.Zero)
        throw;
      this.document = new EmfDocument((int) Math.Ceiling((double) bounds.GetWidth()), (int) Math.Ceiling((double) bounds.GetHeight()));
    }
    this.handle = new IntPtr?(nativeHandle);
    if (stream != null)
      this.sourceLink = new Link(new InputSource(stream), ImageFormatId.GetEmf());
    this.SetDpi(this.document.GetAngle(), this.document.GetOpacity());
  }

  /// <summary>
  /// Uses the override's X when a size override is set, else the document's own width; GetHeight
  /// mirrors this with Y.
  /// </summary>
  public override int GetWidth()
  {
    PixelPoint? valueOrDefault = this.GetState2();
    return !valueOrDefault.HasValue ? this.document.GetWidth() : valueOrDefault.GetValueOrDefault().GetX();
  }

  public override int GetHeight()
  {
    PixelPoint? valueOrDefault = this.GetState2();
    return !valueOrDefault.HasValue ? this.document.GetHeight() : valueOrDefault.GetValueOrDefault().GetY();
  }

  /// <summary>
  /// The three PHOTO color modes count as EMF and every other mode as WMF; this decides Play's
  /// dispatch and whether ToRasterSource accepts the document.
  /// </summary>
  public override ImageFormatId GetUnit()
  {
    switch (this.document.CreateMetadata())
    {
      case ColorMode8.PHOTO_RGB_Color:
      case ColorMode8.PHOTO_YCC_Color:
      case ColorMode8.PHOTO_YCBCR_Color:
        return ImageFormatId.GetEmf();
      default:
        return ImageFormatId.GetWmf();
    }
  }

  /// <summary>
  /// Reported pixel format is fixed and does not depend on the document.
  /// </summary>
  public override PixelFormat3 GetHandle() => PixelFormat3.Format32bppRgb;

  /// <summary>
  /// Reading the transform throws ExternalException, and setting it throws NotImplementedException.
  /// </summary>
  public override BufferedItems GetTransform() => throw new ExternalException();

  public override void SetTransform(BufferedItems items)
  {
    throw new NotImplementedException();
  }

  public override Guid[] GetSupportedIds() => new Guid[1]
  {
    GuidKey.GetTertiary().GetGuid()
  };

  /// <summary>
  /// Reports no indices.
  /// </summary>
  public override int[] GetIndices() => new int[0];

  public override DataChunk2[] GetFrames() => throw new NotImplementedException();

  /// <summary>
  /// The temporary image exists only to build the source and is disposed when the using block
  /// exits.
  /// </summary>
  public static SourceForwarder Load(Stream stream)
  {
    using (MetafileImage image = new MetafileImage(stream))
      return image.CreateSource();
  }

  public static SourceForwarder Load(string path)
  {
    using (MetafileImage image = new MetafileImage(path))
      return image.CreateSource();
  }

  public override void AddObserver(CompressionKind3 kind) => throw new NotImplementedException();

  /// <summary>
  /// With the feature flag on this throws; otherwise it warns and returns IntPtr.Zero.
  /// </summary>
  public IntPtr GetHandle3()
  {
    if (FeatureFlags4.IsEnabled())
      throw new NotImplementedException(ErrorReporter.FormatError(ResourceStrings2.GetString(-923565080)));
    ErrorReporter.ReportWarning(ResourceStrings2.GetString(-923565080));
    return IntPtr.Zero;
  }

  /// <summary>
  /// Always throws, whatever the arguments.
  /// </summary>
  public void ReadPixels(Surface2D surface, int offset, int length, byte[] buffer)
  {
    throw new NotImplementedException(ErrorReporter.FormatError(ResourceStrings2.GetString(-923565111)));
  }

  /// <summary>
  /// An EmfDocument is wrapped in RenderInfo and a GlbNode in RasterContext; a null document or any
  /// other type throws ArgumentException.
  /// </summary>
  public SourceForwarder CreateSource()
  {
    if (this.document == null)
      throw new ArgumentException();
    return this.document is EmfDocument ? new SourceForwarder(new RenderInfo((EmfDocument) this.document)) : (this.document is GlbNode ? new SourceForwarder(new RasterContext((GlbNode) this.document)) : throw new ArgumentException());
  }

  public override DataChunk2 GetFrame(int index) => throw new NotImplementedException();

  public override void SelectFrame(int index)
  {
    throw new NotImplementedException();
  }

  public override void AddFrame(DataChunk2 frame)
  {
    throw new NotImplementedException();
  }

  /// <summary>
  /// Returns null when no override is set, and passing null to SetState restores the document's own
  /// size.
  /// </summary>
  internal PixelPoint? GetState2() => this.sizeOverride;

  internal void SetState(PixelPoint? size) => this.sizeOverride = size;

  /// <summary>
  /// For a path target, WMF hands the path to the document's LoadFile and then still reaches the
  /// stream check; any other format, EMF included, is rasterized and saved as PNG before returning.
  /// For a stream target, WMF and EMF go to LoadStream and everything else becomes PNG.
  /// </summary>
  internal override void WriteCore(InputSource target, ImageFormatId format, ParamCollection parameters)
  {
    if (target.GetPath() != null)
    {
      if (format == ImageFormatId.GetWmf())
      {
        this.document.LoadFile(target.GetPath());
      }
      else
      {
        this.GetBounds().Write3(target.GetPath(), ImageFormatId.GetPng());
        return;
      }
    }
    if (target.GetStream() == null)
      return;
    if (format == ImageFormatId.GetWmf() || format == ImageFormatId.GetEmf())
      this.document.LoadStream(target.GetStream());
    else
      this.GetBounds().Write6(target.GetStream(), ImageFormatId.GetPng());
  }

  /// <summary>
  /// Rasterizes at the current width and height, so a size override scales the output.
  /// </summary>
  internal RasterImage3 GetBounds()
  {
    return this.document.ToBitmap(this.GetWidth(), this.GetHeight());
  }

  /// <summary>
  /// Requires a document, a native handle and no edit already in progress; each failing check
  /// throws.
  /// </summary>
  internal RenderBridge ToRasterSource()
  {
    if (this.document == null)
      throw new ArgumentException();
    if (!this.handle.HasValue)
      throw new OutOfMemoryException();
    if (this.isEditing)
      throw new OutOfMemoryException();
    switch (this.document.CreateMetadata())
    {
      case ColorMode8.PHOTO_RGB_Color:
      case ColorMode8.PHOTO_YCC_Color:
      case ColorMode8.PHOTO_YCBCR_Color:
        // The current content is replaced by a blank document of the same size, and isEditing
        // makes dispose flush the result.
        this.document = new EmfDocument(this.document.GetWidth(), this.document.GetHeight());
        this.isEditing = true;
        return new RenderBridge(new ForwardingWrapper(this.document));
      default:
        throw new OutOfMemoryException();
    }
  }

  /// <summary>
  /// Only the visitor is used for playback; the rectangles serve solely for the early-return check.
  /// </summary>
  internal void Play(FloatRect destination, FloatRect source, UnitKind unit, RenderBridge.RenderVisitor visitor, IntPtr context, GraphicsState2 state)
  {
    if (destination.HasPositiveArea() || source.HasPositiveArea())
      return;
    // GetUnit is computed from the color mode, so the EMF branch is taken exactly when the WMF
    // test fails.
    if (this.GetUnit() == ImageFormatId.GetWmf())
    {
      this.PlayWmfRecords(visitor);
    }
    else
    {
      if (this.GetUnit() != ImageFormatId.GetEmf())
        return;
      this.PlayEmfRecords(visitor);
    }
  }

  /// <summary>
  /// Flushes pending edits before disposing the document, because the flush needs a live document;
  /// base disposal runs only on the first disposing call.
  /// </summary>
  internal override void DisposeCore(bool disposing)
  {
    if (!disposing || this.disposed)
      return;
    this.disposed = true;
    if (this.document != null)
    {
      this.FlushChanges();
      this.document.Dispose();
    }
    base.DisposeCore(disposing);
  }

  /// <summary>
  /// Pins the array so the visitor receives a stable pointer to the full data, then releases the
  /// pin; the visitor's boolean result is returned, and false stops both playback loops.
  /// </summary>
  private static bool InvokeCallback(RenderBridge.RenderVisitor visitor, Surface2D recordType, byte[] data)
  {
    GCHandle gcHandle = GCHandle.Alloc((object) data, GCHandleType.Pinned);
    IntPtr pinnedObject = gcHandle.AddrOfPinnedObject();
    bool flag = visitor(recordType, 0, data.Length, pinnedObject, null);
    gcHandle.Free();
    return flag;
  }

  /// <summary>
  /// Does nothing unless an edit is in progress and a source link exists; RecalculateBounds may
  /// replace the document before it is written.
  /// </summary>
  private void FlushChanges()
  {
    if (this.isEditing && this.sourceLink != null)
    {
      this.RecalculateBounds();
      // A stream source takes precedence over a path and is rewound so the rewrite starts at
      // offset 0; both targets are written in WMF format.
      if (this.sourceLink.GetSource().GetStream() != null)
      {
        this.sourceLink.GetSource().GetStream().Seek(0L, SeekOrigin.Begin);
        this.WriteCore(this.sourceLink.GetSource(), ImageFormatId.GetWmf(), null);
      }
      else if (this.sourceLink.GetSource().GetPath() != null)
        this.WriteCore(this.sourceLink.GetSource(), ImageFormatId.GetWmf(), null);
    }
    // Cleared even when nothing was written, so a later call does nothing.
    this.isEditing = false;
  }

  /// <summary>
  /// Only an EmfDocument that has records is resized; the new size is the largest rounded right and
  /// bottom edge among its EMF+ drawing records, starting from a 2 x 2 minimum.
  /// </summary>
  private void RecalculateBounds()
  {
    if (this.document == null || !(this.document is EmfDocument) || this.document.GetState() == null)
      return;
    IntPoint extent = new IntPoint(2, 2);
    foreach (ShallowCloneable record in this.document.GetState())
    {
      if (record is EntityListRecord listRecord)
      {
        if (listRecord.GetItems() != null)
        {
          for (int index = 0; index < listRecord.GetItems().Length; ++index)
          {
            PacketHeader3 item = listRecord.GetItems()[index];
            FloatRect bounds = FloatRect.Empty;
            // Every record type except DrawImagePoints gets a 16-unit margin added to width and
            // height before its edges are measured.
            bool addMargin = true;
            switch (item.Tag())
            {
              case EmfPlusRecordType.EmfPlusDrawImagePoints:
                bounds = BoundsCalculator5.GetBoundsFromQuad((ImagePointsRecord) item);
                addMargin = false;
                break;
              case EmfPlusRecordType.EmfPlusDrawArc:
                bounds = BoundsCalculator5.GetBoundsFromShape((DrawArcRecord) item);
                break;
              case EmfPlusRecordType.EmfPlusDrawBeziers:
                bounds = BoundsCalculator5.GetBoundsFromCurve((BezierRecord) item);
                break;
              case EmfPlusRecordType.EmfPlusDrawClosedCurve:
                bounds = BoundsCalculator5.GetBoundsFromPath((DrawClosedCurveRecord) item);
                break;
              case EmfPlusRecordType.EmfPlusDrawCurve:
                bounds = BoundsCalculator5.GetBoundsFromGroup((FloatRecord) item);
                break;
              case EmfPlusRecordType.EmfPlusDrawEllipse:
                bounds = BoundsCalculator5.GetBoundsFromItem((DrawEllipseRecord) item);
                break;
              case EmfPlusRecordType.EmfPlusDrawLines:
                bounds = BoundsCalculator5.GetBoundsFromPoints((DrawingRecordState) item);
                break;
              case EmfPlusRecordType.EmfPlusDrawPath:
                // A DrawPath record refers to a path by id, so the loop searches backwards for the
                // nearest preceding EmfPlusObject record that defines a path with that id; if none
                // is found the bounds stay empty.
                int pathId = ((PathRecord) item).ReadByteValue();
                for (int previous = index - 1; previous >= 0; --previous)
                {
                  PacketHeader3 candidate = listRecord.GetItems()[previous];
                  if (candidate.Tag() == EmfPlusRecordType.EmfPlusObject && candidate is EmfPlusRecord objectRecord && objectRecord.GetStyle() == EmfObjectType.ObjectTypePath && objectRecord.GetTypeByte() == pathId && objectRecord.GetData() is EntityRecord3 pathData)
                  {
                    bounds = BoundsCalculator5.UnionBounds(pathData.GetPrimaryEntries());
                    break;
                  }
                }
                break;
              case EmfPlusRecordType.EmfPlusDrawPie:
                bounds = BoundsCalculator5.GetBoundsFromRegion((PieRecord) item);
                break;
              case EmfPlusRecordType.EmfPlusDrawRects:
                bounds = BoundsCalculator5.GetBoundsFromSegments((DrawRectsRecord) item);
                break;
              case EmfPlusRecordType.EmfPlusFillPolygon:
              case EmfPlusRecordType.EmfPlusFillEllipse:
              case EmfPlusRecordType.EmfPlusFillPie:
              case EmfPlusRecordType.EmfPlusFillRegion:
              case EmfPlusRecordType.EmfPlusFillPath:
              case EmfPlusRecordType.EmfPlusFillClosedCurve:
              case EmfPlusRecordType.EmfPlusDrawImage:
                break;
            }
            if (!bounds.HasPositiveArea())
            {
              if (addMargin)
              {
                bounds.SetWidth(bounds.GetWidth() + 16f);
                bounds.SetHeight(bounds.GetHeight() + 16f);
              }
              // Edges are rounded away from zero, e.g. a right edge of 75.5 becomes 76, and the
              // extent only grows.
              extent.SetX(Math.Max(extent.GetX(), (int) Math.Round((double) bounds.GetRight(), MidpointRounding.AwayFromZero)));
              extent.SetY(Math.Max(extent.GetY(), (int) Math.Round((double) bounds.GetBottom(), MidpointRounding.AwayFromZero)));
            }
          }
        }
      }
    }
    // If the computed extent already matches the document size, the document is kept unchanged.
    if (extent.GetX() == this.document.GetWidth() && extent.GetY() == this.document.GetHeight())
      return;
    // Copies every record except the first two and last two, inserting each just before the new
    // document's own last two records, so the new document keeps its own leading and trailing
    // records while the original order is preserved.
    EmfDocument resized = new EmfDocument(extent.GetX(), extent.GetY());
    for (int index = 2; index < this.document.GetState().Count - 2; ++index)
    {
      resized.GetState().Insert(resized.GetState().Count - 2, this.document.GetState()[index]);
      resized.UpdateHeader();
    }
    this.document = resized;
  }

  /// <summary>
  /// Only ShapeRecord5 records with a nonzero link and a registered writer are played; those whose
  /// writer reports failure are skipped.
  /// </summary>
  private void PlayWmfRecords(RenderBridge.RenderVisitor visitor)
  {
    ShapeRecord5 shape = null;
    foreach (ShallowCloneable record in this.document.GetState())
    {
      shape = record as ShapeRecord5;
      if (shape != null && (ushort) shape.GetLink() > 0)
      {
        EntityWriter4 writer = HandlerRegistry8.GetHandler(shape.GetLink());
        if (writer != null)
        {
          using (MemoryStream memoryStream = new MemoryStream())
          {
            // The record type sent to the visitor is the 16-bit link with bit 16 set, e.g. link
            // 0x0026 becomes 0x10026; a false result from the visitor ends playback.
            if (writer.WriteContent(shape, memoryStream) && !MetafileImage.InvokeCallback(visitor, (Surface2D) ((ushort) shape.GetLink() | 65536), memoryStream.ToArray()))
              break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Each FileCacheKey is serialized by the handler registered for its GetBounds value, and that
  /// value is also used as the record type sent to the visitor.
  /// </summary>
  private void PlayEmfRecords(RenderBridge.RenderVisitor visitor)
  {
    FileCacheKey key = null;
    foreach (ShallowCloneable record in this.document.GetState())
    {
      key = record as FileCacheKey;
      if (key != null)
      {
        BinaryPayloadWriter writer = RecordHandlerRegistry.GetHandler(key.GetBounds());
        if (writer != null)
        {
          using (MemoryStream output = new MemoryStream())
          {
            using (BinaryWriter binaryWriter = new BinaryWriter(output))
            {
              if (writer.WriteBody(key, binaryWriter))
              {
                Surface2D recordType = (Surface2D) key.GetBounds();
                byte[] payload;
                // The first 8 bytes of the written body are dropped, e.g. 20 bytes written leave a
                // 12-byte payload; 8 bytes or fewer give an empty payload.
                if (output.Length > 8L)
                {
                  payload = new byte[output.Length - 8L];
                  Array.Copy((Array) output.ToArray(), 8, (Array) payload, 0, payload.Length);
                }
                else
                  payload = new byte[0];
                if (!MetafileImage.InvokeCallback(visitor, recordType, payload))
                  break;
              }
            }
          }
        }
      }
    }
  }
}
