/*
 * Holds separate rendering and parsing helpers that share no state with each other. Pixel loaders
 * forward or rescale pixel rectangles to another loader. A character map converts between codes
 * and glyph names using a lookup built on first use. Record readers pull fields from bit and
 * big-endian streams, and a visitor gathers shapes into path figures. The TIFF writer built on
 * System.Drawing needs this call order: SaveTiff, then any AppendFrame calls, then CommitFrames,
 * then Dispose.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.Shapes;
using Newtonsoft.Json;

#nullable enable
#pragma warning disable CS0105
#pragma warning disable CS1591
#pragma warning disable CS8600
#pragma warning disable CS8601
#pragma warning disable CS8602
#pragma warning disable CS8603
#pragma warning disable CS8604
#pragma warning disable CS8618
#pragma warning disable CS8625

/// <summary>
/// Writes 64-bit pixel rectangles by passing them to the host held in the base class's cacheKey,
/// and hands cache setup to a routine run through a resource invoker.
/// </summary>
internal class PartialPixelLoader4 : PartialArgbLoader4, IPixelLoaderCore, PixelProcessor3, IDisposable, IPartialArgb32PixelLoader, IPixelWriter, IPartialArgb64PixelLoader, IRasterFiller
{
  /// <summary>
  /// cacheKey must implement IRasterHost; otherwise the `as` cast yields null and this call throws.
  /// </summary>
  public void Fill(Rectangle rectangle, long[] pixels) => (base.cacheKey as IRasterHost).Fill(rectangle, pixels);

  /// <summary>
  /// The start and end points are ignored, so the whole rectangle is always written.
  /// </summary>
  public void Process64(Rectangle rectangle, long[] data, Point p1, Point p2) => this.Fill(rectangle, data);

  protected override void InitializeCache(
    RasterCachedImage image,
    int width,
    int height,
    IColorPalette palette)
  {
    // The invoked routine does all of the cache setup and receives this loader, the image, its
    // width and height, and the palette, in that order; nothing is stored here.
    BridgeInvoker invoker = Resources.CreateInvoker();
    invoker.Invoke(Resources.OpenResource(), "F>Ga21,CV.", new object[5]
    {
      (object) this,
      (object) image,
      (object) width,
      (object) height,
      (object) palette
    });
  }
}

/// <summary>
/// Rescales each incoming block of pixels with the adaptive resampler before passing it to the
/// inner loader.
/// </summary>
internal sealed class AdaptivePaletteProcessor : ResizeLoaderBase
{
  public sealed override void Process(Rectangle area, int[] pixels, Point start, Point end)
  {
    // Resample takes its source width from the unscaled area and its target width and height from
    // the scaled one.
    Rectangle rectangle = this.ScaleRectangle(area);
    int width = area.Width;
    int scaledWidth = rectangle.Width;
    int height = rectangle.Height;
    // An area that scales to zero width or height is dropped, and no progress is reported for it.
    if (scaledWidth <= 0 || height <= 0)
      return;
    // The end point is the exclusive bottom-right corner. For example, a scaled rectangle at
    // (10,20) of size 5×4 passes start (10,20) and end (15,24).
    this.GetInnerLoader().Process(rectangle, new ResamplerFactory().CreateReader(ResamplingMode.Adaptive).Resample(pixels, width, scaledWidth, height), rectangle.Location, new Point(rectangle.Right, rectangle.Bottom));
    this.GetContext().ReportProgress();
  }
}

/// <summary>
/// Maps character codes to glyph names through a code-to-name string table. In reverse, it maps
/// names to codes using a map built from codes 0–255 and a symbol provider created on first use.
/// </summary>
internal sealed class CmapGlyphMapper : CharMap, IGlyphEncoding
{
  /// <summary>
  /// Built once, from the table's contents at the first GetNameToCodeMap call; entries added to the
  /// table later never reach it.
  /// </summary>
  private Aspose.Font.NameToCodeMap nameToCode;
  private ImageChunk chunk;
  private StringLookup table;
  private ISymbolLookup glyphProvider;
  /// <summary>
  /// Provider creation and map creation use separate locks, so building one never waits on the
  /// other.
  /// </summary>
  private object providerLock = new object();
  private object mapLock = new object();

  internal CmapGlyphMapper(ImageChunk chunk)
  {
    this.table = new StringLookup();
    this.chunk = chunk;
  }

  internal StringLookup GetCmapTable() => this.table;

  internal ISymbolLookup GetGlyphProvider()
  {
    // Double-checked locking: the outer test skips the lock once a provider exists, and the inner
    // test stops two threads that both saw null from each creating one.
    if (this.glyphProvider == null)
    {
      object providerLock = this.providerLock;
      bool lockTaken = false;
      try
      {
        Monitor.Enter(providerLock, ref lockTaken);
        if (this.glyphProvider == null)
          this.glyphProvider = SymbolLookupFactory.CreateDefault();
      }
      finally
      {
        if (lockTaken)
          Monitor.Exit(providerLock);
      }
    }
    return this.glyphProvider;
  }

  /// <summary>
  /// Takes no lock. A provider set before the first GetGlyphProvider call replaces the default one.
  /// </summary>
  internal void SetGlyphProvider(ISymbolLookup provider) => this.glyphProvider = provider;

  public GlyphBase GetGlyph(uint code)
  {
    // A code missing from the table still returns a StringKey, wrapping null, instead of failing.
    string obj = this.GetCmapTable().ContainsKey((int) code) ? this.GetCmapTable()[(int) code] : (string) null;
    return (GlyphBase) new StringKey(obj);
  }

  public GlyphBase ReplaceGlyph(GlyphSource source, uint code) => throw new NotSupportedException();

  public void SetMapping(uint code, uint glyphIndex) => throw new NotSupportedException();

  public uint GetCharCode(GlyphBase glyph)
  {
    StringKey key = glyph as StringKey;
    // Glyphs other than StringKey give 0. The provider's code is cut to 16 bits, so 0x12345
    // becomes 0x2345.
    return (object) key != null ? (uint) (ushort) this.GetGlyphProvider().GetCode(key.GetValue()) : 0U;
  }

  public GlyphBase GetNamedGlyph(uint code)
  {
    // Tries each name the provider lists for the code, in order, and returns the first one the map
    // holds with a nonzero code. A name mapped to code 0 counts as absent, and when no name
    // qualifies the default key is returned.
    int count = this.GetGlyphProvider().GetNameCount(code);
    for (int index = 0; index < count; ++index)
    {
      string key = this.GetGlyphProvider().GetName(code, index);
      if (this.GetNameToCodeMap().ContainsKey(key) && this.GetNameToCodeMap()[key] != (ushort) 0)
        return (GlyphBase) new StringKey(key);
    }
    return StringKey.GetDefault();
  }

  public Aspose.Font.NameToCodeMap GetNameToCodeMap()
  {
    if (this.nameToCode == null)
    {
      object mapLock = this.mapLock;
      bool lockTaken = false;
      try
      {
        Monitor.Enter(mapLock, ref lockTaken);
        if (this.nameToCode == null)
        {
          Aspose.Font.NameToCodeMap map = new Aspose.Font.NameToCodeMap();
          // Only codes 0–255 are scanned, and null names are skipped. When several codes share a
          // name, the lowest wins because later duplicates are rejected: codes 65 and 200 both
          // named "A" give "A"→65.
          for (int key = 0; key < 256; ++key)
          {
            if (this.GetCmapTable().ContainsKey(key) && this.GetCmapTable()[key] != null && !map.ContainsKey(this.GetCmapTable()[key]))
              map.Add(this.GetCmapTable()[key], (ushort) key);
          }
          this.nameToCode = map;
        }
      }
      finally
      {
        if (lockTaken)
          Monitor.Exit(mapLock);
      }
    }
    return this.nameToCode;
  }
}

/// <summary>
/// Wraps a CSS value. The catalog's Default value marks pass-through, and any other value is parsed
/// into a CssLength.
/// </summary>
internal sealed class DefaultEncodingHandler : ValueNodeBase
{
  private bool isPassThrough;
  private CssLength fontSubset;

  private DefaultEncodingHandler(ValueBase value)
    : base(value)
  {
    // This is a reference comparison, so only that exact Default instance sets pass-through;
    // fontSubset stays null in that case.
    if ((object) value == (object) ValueCatalog.StandardProperties.Default)
      this.isPassThrough = true;
    else
      this.fontSubset = CssLength.FromCssValueOrKeyword(value);
  }

  internal static DefaultEncodingHandler Create(ValueBase value) => new DefaultEncodingHandler(value);

  public bool IsPassThrough() => this.isPassThrough;

  public CssLength GetFontSubset() => this.fontSubset;
}

internal sealed class TagRecord : FlaggedRecord
{
  public uint Version;
  public string Label;

  /// <summary>
  /// Reads the record body as: one skipped 32-bit word, Version, three skipped words, a
  /// null-terminated label, then padding up to the box's end.
  /// </summary>
  public TagRecord(BitStreamReader reader)
    : base(reader, BoxType.hdlr)
  {
    ulong start = reader.BitPosition();
    reader.ReadBits(32);
    this.Version = (uint) reader.ReadBits(32);
    for (int index = 0; index < 3; ++index)
      reader.ReadBits(32);
    this.Label = reader.ReadNullTerminatedString();
    // Consumes single bytes until the bytes read since start reach BoxSize minus 12. With BoxSize
    // 45 and label "abc", the fields take 20 + 4 = 24 bytes, so 9 more are skipped to reach 33.
    while (this.BoxSize - 12UL > (reader.BitPosition() - start) / 8UL)
      reader.ReadBits(8);
  }

  /// <summary>
  /// Joins the box type, a decoded separator string, and Version rendered as a four-character code.
  /// </summary>
  public string Describe6() => $"{this.BoxType}{StringDecoder.DecodeString(312671460)}{Box.FourCcToString(this.Version)}";
}

/// <summary>
/// Reads a record type, requires it to be Pelvilia, then reads an offset and three 16.16
/// fixed-point components.
/// </summary>
internal sealed class MatrixRecord : PixelProcessor2
{
  private Vector3Value matrix;

  public sealed override void ProcessRecord(BigEndianReader3 reader)
  {
    this.source = (BoxType3) reader.ReadUInt32();
    // The type is checked before anything else is read, so a non-Pelvilia record throws without
    // consuming the offset or matrix words.
    this.ResetState();
    this.offset = reader.ReadUInt32();
    // Each word is reinterpreted as a signed int before dividing, so 0x00018000 gives 1.5 and
    // 0xFFFF0000 gives -1.
    this.matrix.X = (float) (int) reader.ReadUInt32() / 65536f;
    this.matrix.Y = (float) (int) reader.ReadUInt32() / 65536f;
    this.matrix.Z = (float) (int) reader.ReadUInt32() / 65536f;
  }

  /// <summary>
  /// Serves as the type guard for ProcessRecord: any source other than Pelvilia throws
  /// InvalidBoxException.
  /// </summary>
  protected override void ResetState()
  {
    if (this.source != BoxType3.Pelvilia)
      throw new InvalidBoxException();
  }

  public Vector3Value GetMatrix() => this.matrix;
}

/// <summary>
/// Matches only when the current node is an element and none of the later siblings is an element;
/// non-element siblings such as text are ignored.
/// </summary>
internal sealed class SingleRootNodeRule : LabeledValue
{
  public override bool IsMatch(IDocumentStore document, string name)
  {
    if (document.GetCurrentNode() == null || document.GetCurrentNode().GetKind() != NodeKind.Element)
      return false;
    // The walk starts at the document's next sibling and follows GetNextSibling until null.
    for (BaseNode node = document.GetNextSibling(); node != null; node = node.GetNextSibling())
    {
      if (node.GetKind() == NodeKind.Element)
        return false;
    }
    return true;
  }
}

/// <summary>
/// AddClip starts a path using the shape's fill mode, and AddBrush starts a figure. ApplyOperation
/// and ApplyFilter append segments, and RemoveBrush moves the figure into the path. AddClip must
/// run before a RemoveBrush that has segments, because the path is null until then.
/// </summary>
internal class PathBuilder2 : ElementVisitor
{
  private GraphicsPath path;
  /// <summary>
  /// Initialised here so that segments can be appended even before any AddBrush call.
  /// </summary>
  private Figure figure = new Figure();

  public GraphicsPath GetGraphicsPath() => this.path;

  protected void SetGraphicsPath(GraphicsPath graphicsPath) => this.path = graphicsPath;

  public override void AddClip(CompositeShape shape) => this.path = new GraphicsPath(shape.GetFillMode());

  public override void AddBrush(ClosedShape shape) => this.figure = new Figure();

  public override void RemoveBrush(ClosedShape shape)
  {
    // A figure with no segments is never added to the path.
    if (this.figure.Segments.Length == 0)
      return;
    if (this.figure != null)
      this.figure.IsClosed = shape.GetIsClosed();
    // The figure object itself is added; the next AddBrush replaces it, so later segments do not
    // land in a figure the path already holds.
    this.path.AddFigure(this.figure);
  }

  public override void ApplyOperation(PolylineShape polyline)
  {
    PointF[] points = ImagingConverter.ToImagingPointFArray(polyline.Points.ToArray());
    // When every point coincides, the last one is moved 0.5 to the right so the segment has
    // length: (3,4),(3,4) becomes (3,4),(3.5,4). Null arrays and single-point arrays pass through
    // unchanged.
    if (points != null && points.Length > 1)
    {
      bool allSame = true;
      PointF first = points[0];
      for (int index = 1; index < points.Length; ++index)
      {
        if (first != points[index])
        {
          allSame = false;
          break;
        }
      }
      if (allSame)
        points[points.Length - 1] = new PointF(first.X + 0.5f, first.Y);
    }
    this.figure.AddShape((Shape) new PolygonShape(points));
  }

  public override void ApplyFilter(BezierCurve2 bezier)
  {
    PointF[] points = (PointF[]) null;
    // The chained tests ask whether start, both controls and end all coincide after rounding to
    // two decimals. If so, the curve is emitted as a two-point polygon; for example, X values
    // 1.001 and 1.004 both round to 1.00.
    double startX = System.Math.Round((double) bezier.Curve.StartPoint.X, 2);
    double control1X = (double) bezier.Curve.ControlPoint1.X;
    if (startX == System.Math.Round(control1X, 2))
    {
      double startY = System.Math.Round((double) bezier.Curve.StartPoint.Y, 2);
      System.Drawing.PointF controlPoint1 = bezier.Curve.ControlPoint1;
      double control1Y = (double) controlPoint1.Y;
      if (startY == System.Math.Round(control1Y, 2))
      {
        double control1XRounded = System.Math.Round((double) bezier.Curve.ControlPoint1.X, 2);
        System.Drawing.PointF controlPoint2 = bezier.Curve.ControlPoint2;
        double x = (double) controlPoint2.X;
        if (control1XRounded == System.Math.Round(x, 2) && System.Math.Round((double) bezier.Curve.ControlPoint1.Y, 2) == System.Math.Round((double) bezier.Curve.ControlPoint2.Y, 2) && System.Math.Round((double) bezier.Curve.ControlPoint2.X, 2) == System.Math.Round((double) bezier.Curve.EndPoint.X, 2) && System.Math.Round((double) bezier.Curve.ControlPoint2.Y, 2) == System.Math.Round((double) bezier.Curve.EndPoint.Y, 2))
        {
          points = ImagingConverter.ToImagingPointFArray(new System.Drawing.PointF[2]
          {
            bezier.Curve.StartPoint,
            bezier.Curve.EndPoint
          });
          this.figure.AddShape((Shape) new PolygonShape(points));
          return;
        }
      }
    }
    // Any other curve keeps all four points as a Bezier segment.
    points = ImagingConverter.ToImagingPointFArray(new System.Drawing.PointF[4]
    {
      bezier.Curve.StartPoint,
      bezier.Curve.ControlPoint1,
      bezier.Curve.ControlPoint2,
      bezier.Curve.EndPoint
    });
    this.figure.AddShape((Shape) new BezierShape(points));
  }
}

/// <summary>
/// Opt-in JSON serialisation that covers every private field, because each one carries
/// JsonProperty.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class TextDecorationStyle2
{
  [JsonProperty] private string overlinePaint;
  [JsonProperty] private string overlineStrokePaint;
  [JsonProperty] private string overlineStroke;
  [JsonProperty] private bool visible;
  [JsonProperty] private string fillPaint;
  [JsonProperty] private string strokePaint;
  [JsonProperty] private string strokeStroke;
  [JsonProperty] private string composite;
  [JsonProperty] private string underlinePaint;
  [JsonProperty] private string underlineStrokePaint;
  [JsonProperty] private string underlineStroke;
  [JsonProperty] private string strikethroughPaint;
  [JsonProperty] private string strikethroughStrokePaint;
  [JsonProperty] private string strikethroughStroke;
  [JsonProperty] private int beginChar;
  [JsonProperty] private int endChar;

  public string GetFillPaint() => this.fillPaint;

  public void SetFillPaint(string value) => this.fillPaint = value;

  public string GetStrokePaint() => this.strokePaint;

  public void SetStrokePaint(string value) => this.strokePaint = value;

  public bool GetVisible() => this.visible;

  public void SetVisible(bool value) => this.visible = value;

  public string GetStrokeStroke() => this.strokeStroke;

  public void SetStrokeStroke(string value) => this.strokeStroke = value;

  public int GetBeginChar() => this.beginChar;

  public void SetBeginChar(int value) => this.beginChar = value;

  public string GetComposite() => this.composite;

  public void SetComposite(string value) => this.composite = value;

  public int GetEndChar() => this.endChar;

  public void SetEndChar(int value) => this.endChar = value;

  public string GetStrikethroughStroke() => this.strikethroughStroke;

  public void SetStrikethroughStroke(string value) => this.strikethroughStroke = value;

  public string GetStrikethroughStrokePaint() => this.strikethroughStrokePaint;

  public void SetStrikethroughStrokePaint(string value) => this.strikethroughStrokePaint = value;

  public string GetStrikethroughPaint() => this.strikethroughPaint;

  public void SetStrikethroughPaint(string value) => this.strikethroughPaint = value;

  public string GetUnderlineStroke() => this.underlineStroke;

  public void SetUnderlineStroke(string value) => this.underlineStroke = value;

  public string GetUnderlineStrokePaint() => this.underlineStrokePaint;

  public void SetUnderlineStrokePaint(string value) => this.underlineStrokePaint = value;

  public string GetUnderlinePaint() => this.underlinePaint;

  public void SetUnderlinePaint(string value) => this.underlinePaint = value;

  public string GetOverlineStroke() => this.overlineStroke;

  public void SetOverlineStroke(string value) => this.overlineStroke = value;

  public string GetOverlinePaint() => this.overlinePaint;

  public void SetOverlinePaint(string value) => this.overlinePaint = value;

  /// <summary>
  /// Copies every paint, stroke, composite and visibility field. A null source resets them to null
  /// and false. beginChar and endChar are left unchanged in both cases.
  /// </summary>
  public void CopyFrom(TextDecorationStyle2 other)
  {
    if (other == null)
    {
      this.SetStrikethroughPaint((string) null);
      this.SetStrikethroughStrokePaint((string) null);
      this.SetStrikethroughStroke((string) null);
      this.SetFillPaint((string) null);
      this.SetStrokePaint((string) null);
      this.SetStrokeStroke((string) null);
      this.SetComposite((string) null);
      this.SetUnderlinePaint((string) null);
      this.SetVisible(false);
      this.SetUnderlineStrokePaint((string) null);
      this.SetUnderlineStroke((string) null);
      this.SetOverlinePaint((string) null);
      // overlineStrokePaint has no accessor, so it is read and written directly.
      this.overlineStrokePaint = (string) null;
      this.SetOverlineStroke((string) null);
    }
    else
    {
      this.SetOverlinePaint(other.GetOverlinePaint());
      this.overlineStrokePaint = other.overlineStrokePaint;
      this.SetOverlineStroke(other.GetOverlineStroke());
      this.SetFillPaint(other.GetFillPaint());
      this.SetStrokePaint(other.GetStrokePaint());
      this.SetStrokeStroke(other.GetStrokeStroke());
      this.SetComposite(other.GetComposite());
      this.SetUnderlinePaint(other.GetUnderlinePaint());
      this.SetUnderlineStrokePaint(other.GetUnderlineStrokePaint());
      this.SetUnderlineStroke(other.GetUnderlineStroke());
      this.SetVisible(other.GetVisible());
      this.SetStrikethroughPaint(other.GetStrikethroughPaint());
      this.SetStrikethroughStrokePaint(other.GetStrikethroughStrokePaint());
      this.SetStrikethroughStroke(other.GetStrikethroughStroke());
    }
  }

  /// <summary>
  /// Compares only whether fill paint is present, visibility, and whether both stroke paint and
  /// stroke are set; the string values themselves are not compared. Fills "red" and "blue" on two
  /// visible styles count as equivalent.
  /// </summary>
  public static bool AreEquivalent(TextDecorationStyle2 first, TextDecorationStyle2 second)
  {
    if (first == null)
      return second == null;
    if (second == null || first.GetFillPaint() == null != (second.GetFillPaint() == null) || first.GetVisible() != second.GetVisible())
      return false;
    bool firstStroked = first.GetStrokePaint() != null && first.GetStrokeStroke() != null;
    bool secondStroked = second.GetStrokePaint() != null && second.GetStrokeStroke() != null;
    return firstStroked == secondStroked;
  }
}

internal sealed class PaddedGrid<T>
{
  private readonly int offsetX;
  private readonly int offsetY;
  private readonly T[,] cells;

  /// <summary>
  /// Adds 6 spare columns and rows so that coordinates can go past the nominal edges. With width 10
  /// and scale 3 there are 36 columns: offset 3 accepts x from -3 to 32, and the centered offset 18
  /// accepts -18 to 17.
  /// </summary>
  public PaddedGrid(int width, int height, int scale = 3, bool centered = false)
  {
    // checked throws OverflowException if the size multiplication overflows.
    int columns = checked (width * scale + 6);
    int rows = checked (height * scale + 6);
    if (centered)
    {
      this.offsetX = columns / 2;
      this.offsetY = rows / 2;
    }
    else
      this.offsetX = this.offsetY = 3;
    this.cells = new T[columns, rows];
  }

  [IndexerName("Cell")]
  public T this[int x, int y]
  {
    // Coordinates outside the padded range throw IndexOutOfRangeException.
    get => checked (this.cells[x + this.offsetX, y + this.offsetY]);
    set
    {
      checked
      {
        this.cells[x + this.offsetX, y + this.offsetY] = value;
      }
    }
  }
}

internal sealed class AsyncTaskWrapper : AsyncTaskBase
{
  private readonly AsyncTaskFunc taskFunction;
  private object result;

  public AsyncTaskWrapper(AsyncTaskFunc taskFunction)
  {
    if (taskFunction == null)
      throw new ArgumentNullException(StringDecoder.DecodeString(312525067), StringDecoder.DecodeString(312525086));
    this.taskFunction = taskFunction;
  }

  /// <summary>
  /// Returns null until ExecuteTask has stored the function's result.
  /// </summary>
  protected sealed override object ComputeResult() => this.result;

  protected sealed override void ExecuteTask(IAsyncTaskState state)
  {
    this.result = this.taskFunction(state);
  }
}

internal sealed class TiffMultiFrameWriter : IDisposable
{
  private bool disposed;
  /// <summary>
  /// Maps each TiffCompression to its GDI+ encoder value. A compression missing from the table
  /// gives null, and unboxing that in GetEncoderValue throws.
  /// </summary>
  private static readonly Hashtable compressionMap;
  private TiffCompression compression;
  private System.Drawing.Image image;
  private System.Drawing.Imaging.EncoderParameters encoderParameters;
  private bool ownsImage;

  static TiffMultiFrameWriter()
  {
    Hashtable hashtable = new Hashtable();
    hashtable.Add((object) TiffCompression.None, (object) System.Drawing.Imaging.EncoderValue.CompressionNone);
    hashtable.Add((object) TiffCompression.Rle, (object) System.Drawing.Imaging.EncoderValue.CompressionRle);
    hashtable.Add((object) TiffCompression.Lzw, (object) System.Drawing.Imaging.EncoderValue.CompressionLZW);
    hashtable.Add((object) TiffCompression.Ccitt3, (object) System.Drawing.Imaging.EncoderValue.CompressionCCITT3);
    hashtable.Add((object) TiffCompression.Ccitt4, (object) System.Drawing.Imaging.EncoderValue.CompressionCCITT4);
    TiffMultiFrameWriter.compressionMap = hashtable;
  }

  public void Dispose()
  {
    this.Dispose3(true);
    GC.SuppressFinalize((object) this);
  }

  /// <summary>
  /// Disposes the image only when PrepareBitmap created it, never the caller's bitmap; the disposed
  /// flag makes repeated calls no-ops.
  /// </summary>
  protected void Dispose3(bool disposing)
  {
    if (this.disposed)
      return;
    if (this.ownsImage && this.image != (System.Drawing.Image) null)
    {
      this.image.Dispose();
      this.image = (System.Drawing.Image) null;
    }
    if (this.encoderParameters != null)
    {
      this.encoderParameters.Dispose();
      this.encoderParameters = (System.Drawing.Imaging.EncoderParameters) null;
    }
    this.disposed = true;
  }

  public void SaveTiff(System.Drawing.Bitmap bitmap, Stream stream, TiffCompression compression, bool multiFrame)
  {
    this.compression = compression;
    this.image = (System.Drawing.Image) TiffMultiFrameWriter.PrepareBitmap(bitmap, compression);
    // ownsImage is true only when PrepareBitmap returned a new binarized bitmap.
    this.ownsImage = this.image != bitmap;
    System.Drawing.Imaging.ImageCodecInfo imageCodecInfo = (System.Drawing.Imaging.ImageCodecInfo) ImageCodecRegistry.FindCodec(System.Drawing.Imaging.ImageFormat.Tiff);
    this.encoderParameters = TiffMultiFrameWriter.CreateEncoderParameters(compression, multiFrame);
    this.image.Save(stream, imageCodecInfo, this.encoderParameters);
  }

  public void AppendFrame(BitmapWrapper frame)
  {
    System.Drawing.Bitmap source = frame.GetBitmap();
    System.Drawing.Bitmap bitmap = TiffMultiFrameWriter.PrepareBitmap(source, this.compression);
    // Slot 0 holds the save-flag parameter only when SaveTiff ran with multiFrame true. Its value
    // goes from 18 at the first save to 23 for each appended frame, and the replaced parameter is
    // disposed.
    System.Drawing.Imaging.EncoderParameter previous = this.encoderParameters.Param[0];
    this.encoderParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(previous.Encoder, 23L);
    previous.Dispose();
    this.image.SaveAdd((System.Drawing.Image) bitmap, this.encoderParameters);
    // Only the converted copy is disposed; the frame's own bitmap stays with the caller.
    if (bitmap != source)
      bitmap.Dispose();
  }

  public void CommitFrames()
  {
    // Sets slot 0 to 20 and calls SaveAdd with no image to finish the file. It must follow the
    // last AppendFrame and precede Dispose, since Dispose releases the parameters.
    System.Drawing.Imaging.EncoderParameter previous = this.encoderParameters.Param[0];
    this.encoderParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(previous.Encoder, 20L);
    previous.Dispose();
    this.image.SaveAdd(this.encoderParameters);
  }

  private static System.Drawing.Bitmap PrepareBitmap(System.Drawing.Bitmap bitmap, TiffCompression compression)
  {
    // Compressions from Lzw to Ccitt4 in enum order need 1-bit images, so any other pixel format
    // is binarized first; None and Rle keep the bitmap as given.
    if (compression >= TiffCompression.Lzw && compression <= TiffCompression.Ccitt4 && bitmap.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
      bitmap = new BitmapBinarizer().ToBinaryBitmap(bitmap);
    return bitmap;
  }

  private static System.Drawing.Imaging.EncoderParameters CreateEncoderParameters(TiffCompression compression, bool multiFrame)
  {
    System.Drawing.Imaging.EncoderParameter encoderParameter = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Compression, (long) (int) TiffMultiFrameWriter.GetEncoderValue(compression));
    if (multiFrame)
    {
      System.Drawing.Imaging.EncoderParameters encoderParameters = new System.Drawing.Imaging.EncoderParameters(2);
      encoderParameters.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, 18L);
      encoderParameters.Param[1] = encoderParameter;
      return encoderParameters;
    }
    // The parameterless constructor provides exactly one slot, which holds the compression
    // parameter.
    System.Drawing.Imaging.EncoderParameters encoderParameters1 = new System.Drawing.Imaging.EncoderParameters();
    encoderParameters1.Param[0] = encoderParameter;
    return encoderParameters1;
  }

  private static System.Drawing.Imaging.EncoderValue GetEncoderValue(TiffCompression compression) => (System.Drawing.Imaging.EncoderValue) TiffMultiFrameWriter.compressionMap[(object) compression];
}
