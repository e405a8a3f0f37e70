/*
 * Detects the metafile kind of a stream and reads its headers once, in the constructor. It then
 * answers size, resolution and bounds queries by switching on that kind. EMF kinds use the EMF
 * header. WMF kinds use the common file header, which a placeable WMF precedes with a bounds
 * header. Plain WMF has no stored frame, so its bounds come from running a bounds calculator over
 * the records, and the result is cached. The recorded data offset marks where the records start
 * after the headers.
 */
using System;
using System.IO;

internal sealed class ImageInfoReader
{
  private readonly Stream _underlyingStream;
  private readonly FormatKind _metadataType;
  private FileHeader3 _commonFileHeader;
  private BoundsHeader _specificFileHeader;
  private EmfHeaderReader _windowsMetadataHeader;
  private int _dataOffset;
  /// <summary>
  /// Empty means not yet calculated; if the calculated frame is itself empty, CalculateBounds runs
  /// again on every call.
  /// </summary>
  private System.Drawing.RectangleF _wmfMetafileFrame = System.Drawing.RectangleF.Empty;
  public static readonly System.Drawing.RectangleF WmfDefaultMetafileFrame = new System.Drawing.RectangleF(0.0f, 0.0f, 1280f, 1024f);
  /// <summary>
  /// Shared by all instances and replaced by SetDefaultSize; GetBounds falls back to
  /// WmfDefaultMetafileFrame, not to this value.
  /// </summary>
  private static System.Drawing.SizeF _wmfDefaultMetafileImageSize = new System.Drawing.SizeF(1280f, 1024f);

  public ImageInfoReader(Stream underlyingStream)
  {
    this._underlyingStream = underlyingStream;
    this._metadataType = ImageDataReader.DetectFormatKind(underlyingStream);
    this.ReadHeaders();
  }

  private void ReadHeaders()
  {
    // Headers are read from offset 0 wherever format detection left the stream.
    this._underlyingStream.Position = 0L;
    // The BinaryReader is not disposed, so the underlying stream stays open for later record
    // processing.
    BinaryReader reader = new BinaryReader(this._underlyingStream);
    if (this.HasMetrics())
    {
      this._windowsMetadataHeader = new EmfHeaderReader();
      this._windowsMetadataHeader.ReadHeader(reader);
    }
    else
    {
      if (this.HasPreview())
      {
        this._specificFileHeader = new BoundsHeader();
        this._specificFileHeader.Read(reader);
      }
      this._commonFileHeader = new FileHeader3();
      this._commonFileHeader.ReadHeader(reader);
    }
    // Everything after the headers is record data; the position is narrowed to int.
    this._dataOffset = (int) this._underlyingStream.Position;
  }

  internal Stream GetStream()
  {
    return this._underlyingStream;
  }

  internal int GetDataOffset()
  {
    return this._dataOffset;
  }

  internal FormatKind GetFormatKind()
  {
    return this._metadataType;
  }

  internal bool HasPreview()
  {
    return this._metadataType == FormatKind.PlaceableWmf;
  }

  internal bool IsKindThree()
  {
    return this._metadataType == FormatKind.Emf;
  }

  internal bool IsKindFive()
  {
    return this._metadataType == FormatKind.EmfPlusOnly;
  }

  internal bool IsKindFour()
  {
    return this._metadataType == FormatKind.EmfPlusDual;
  }

  internal bool IsKindFourOrFive()
  {
    return this.IsKindFive() || this.IsKindFour();
  }

  internal bool HasMetrics()
  {
    return this.IsKindThree() || this.IsKindFourOrFive();
  }

  internal float GetHorizontalResolution()
  {
    switch (this._metadataType)
    {
      case FormatKind.Wmf:
      case FormatKind.PlaceableWmf:
        return this.GetDefaultResolution();
      case FormatKind.Emf:
      case FormatKind.EmfPlusDual:
      case FormatKind.EmfPlusOnly:
        // EMF kinds take the horizontal value from the EMF header's GetWidthMm and the vertical
        // value from GetHeightMm.
        return this._windowsMetadataHeader.GetWidthMm();
      default:
        throw new InvalidOperationException(StringDecoder.DecodeString(312832546));
    }
  }

  internal float GetVerticalResolution()
  {
    switch (this._metadataType)
    {
      case FormatKind.Wmf:
      case FormatKind.PlaceableWmf:
        return this.GetDefaultResolution();
      case FormatKind.Emf:
      case FormatKind.EmfPlusDual:
      case FormatKind.EmfPlusOnly:
        return this._windowsMetadataHeader.GetHeightMm();
      default:
        throw new InvalidOperationException(StringDecoder.DecodeString(312832546));
    }
  }

  public System.Drawing.RectangleF GetBounds()
  {
    switch (this._metadataType)
    {
      case FormatKind.Wmf:
        return this.CalculateBounds();
      case FormatKind.PlaceableWmf:
        // A placeable header without an area falls back to the fixed 1280 by 1024 frame.
        if (this._specificFileHeader.HasArea())
          return this._specificFileHeader.GetBounds();
        return ImageInfoReader.WmfDefaultMetafileFrame;
      case FormatKind.Emf:
      case FormatKind.EmfPlusDual:
      case FormatKind.EmfPlusOnly:
        return this._windowsMetadataHeader.GetScaledFrame();
      default:
        throw new InvalidOperationException(StringDecoder.DecodeString(312832546));
    }
  }

  public System.Drawing.SizeF GetSize()
  {
    return this.GetBounds().Size;
  }

  public System.Drawing.SizeF GetScaledSize()
  {
    System.Drawing.SizeF size = this.GetSize();
    // Each dimension is converted with its own axis value, so a non-square resolution scales width
    // and height differently.
    float num = (float) MathHelper.PixelsToPoints((double) size.Width, (double) this.GetHorizontalResolution());
    return new System.Drawing.SizeF(num, (float) MathHelper.PixelsToPoints((double) size.Height, (double) this.GetVerticalResolution()));
  }

  internal int GetPaletteCount()
  {
    // EMF kinds report 0; WMF kinds return the common header's GetRecordSize value.
    if (this.HasMetrics())
      return 0;
    return this._commonFileHeader.GetRecordSize();
  }

  public static System.Drawing.SizeF GetDefaultSize()
  {
    return ImageInfoReader._wmfDefaultMetafileImageSize;
  }

  public static void SetDefaultSize(System.Drawing.SizeF framingSize) => ImageInfoReader._wmfDefaultMetafileImageSize = framingSize;

  private float GetDefaultResolution()
  {
    if (this.HasPreview())
      return this._specificFileHeader.GetBitDepth();
    // Plain WMF uses 96; placeable WMF takes the value from its bounds header.
    return 96f;
  }

  private System.Drawing.RectangleF CalculateBounds()
  {
    if (this._wmfMetafileFrame.IsEmpty)
    {
      BoundsCalculator2 calculator = new BoundsCalculator2();
      BoundsRenderer renderer = new BoundsRenderer(calculator);
      calculator.Process(this, renderer, new ProcessingFlag());
      this._wmfMetafileFrame = renderer.GetBounds();
    }
    return this._wmfMetafileFrame;
  }

  /// <summary>
  /// Returns null for EMF kinds. For WMF it runs the extra-data reader over the records with no
  /// renderer and returns the payload collected.
  /// </summary>
  public byte[] ToBytes()
  {
    if (this.HasMetrics())
      return null;
    ExtraDataRecordReader reader = new ExtraDataRecordReader();
    reader.Process(this, (MetafileRendererBase) null, new ProcessingFlag());
    return reader.GetPayload();
  }
}
