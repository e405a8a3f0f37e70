/*
 * Collects small, unrelated helpers used by a larger imaging and document library. A
 * vertex-to-face map sits over a U3D author mesh and is sized once from the mesh's position count.
 * A group of factories each build a fresh IFC entity or type. A raster decorator snaps pixels to a
 * palette before passing them to a wrapped filler, and a static guard stops an image from loading
 * again while its own load is still running. A JPEG segment stream walks a state machine that
 * emits markers, tables and scan bytes taken from an encoder, and a bit-packed sampler decodes
 * delta-coded, multi-channel samples in place. The rest are converters, text nodes, a lazily built
 * byte buffer, TIFF reader and writer selection by byte order, and plain data holders.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;
using ZenviNor.FileFormats.U3d.Elements;

/// <summary>
/// Keeps, for each mesh position, the set of face indices that touch it. The array is sized once
/// from GetTotalPositions in the constructor, so every vertexIndex passed in must be below that
/// count or the access throws IndexOutOfRangeException. Positions added to the mesh later are not
/// covered. A slot stays null until a face is added to that vertex or the vertex is queried.
/// </summary>
internal sealed class U3dVertexFaceMap {
    private U3dAuthorMesh mesh;
    private uint positionCount;
    private IndexSet[] vertexFaces;

    // Constructor
    public U3dVertexFaceMap(U3dAuthorMesh mesh) {
        this.mesh = mesh;
        this.positionCount = this.mesh.GetTotalPositions();
        this.vertexFaces = new IndexSet[this.positionCount];
    }

    
    // Methods
    public void AddFaceToVertex(uint vertexIndex, uint faceIndex) {
      // Allocates the set when the first face arrives for this vertex; later faces reuse it.
      if (this.vertexFaces[vertexIndex] == null) {
        this.vertexFaces[vertexIndex] = new IndexSet();
      }
      this.vertexFaces[vertexIndex].deph(faceIndex);
    }

    public void RemoveFaceFromVertex(uint vertexIndex, uint faceIndex) {
      // A vertex that never received a face has no set, so removal does nothing and allocates
      // nothing.
      if (this.vertexFaces[vertexIndex] != null) {
        this.vertexFaces[vertexIndex].depj(faceIndex);
      }
    }

    public void GetVertexFaces(uint vertexIndex, out IndexSet faces) {
      // Reading creates an empty set for an untouched vertex, so the out value is never null. The
      // caller gets the stored set itself, not a copy, so changes made through it change the map.
      if (this.vertexFaces[vertexIndex] == null) {
        this.vertexFaces[vertexIndex] = new IndexSet();
      }
      faces = this.vertexFaces[vertexIndex];
    }

    /// <summary>
    /// Builds a new set from the three corner indices of each face in faces, read from the mesh by
    /// index. A corner shared by two faces is passed to deph once per face, and an empty faces set
    /// yields an empty result.
    /// </summary>
    public void GetFaceVertices(IndexSet faces, out IndexSet vertices) {
      vertices = new IndexSet();
      foreach (uint faceIndex in faces) {
        U3dAuthorFace face;
        this.mesh.GetFace(faceIndex, out face);
        vertices.deph(face.FirstIndex);
        vertices.deph(face.SecondIndex);
        vertices.deph(face.ThirdIndex);
      }
    }
}
/// <summary>
/// Each factory here builds a new instance on every call, so no two callers share an entity or type
/// object.
/// </summary>
internal sealed class CurtainWallEntityFactory3 : IEntityProvider2 {
  public IIfcEntity GetEntity() {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCurtainWallType4X3();
  }
}
internal sealed class GridPlacementEntityFactory2 : IEntityProvider2 {
  public IIfcEntity GetEntity() {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcGridPlacement4X3();
  }
}
internal sealed class DayInMonthNumberTypeFactory : IIfcTypeProvider {
  public IIfcType GetIfcType() {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDayInMonthNumber4X3();
  }
}
internal sealed class StructuralLoadTemperatureEntityFactory : IEntityProvider2 {
  public IIfcEntity GetEntity() {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStructuralLoadTemperature4X3();
  }
}
internal sealed class ProjectOrderEntityFactory : IEntityProvider2 {
  public IIfcEntity GetEntity() {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcProjectOrder4X3();
  }
}
internal sealed class SurfaceReinforcementAreaEntityFactory : IEntityProvider2 {
  public IIfcEntity GetEntity() {
    return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSurfaceReinforcementArea4();
  }
}
internal sealed class AreaMeasureTypeFactory : IIfcTypeProvider {
  public IIfcType GetIfcType() {
    return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAreaMeasure2X3();
  }
}
internal sealed class LShapeProfileDefEntityFactory : IEntityProvider2 {
  public IIfcEntity GetEntity() {
    return new IfcLShapeProfileDef2X3();
  }
}
internal sealed class RelAssociatesConstraintEntityFactory : IEntityProvider2 {
  public IIfcEntity GetEntity() {
    return new IfcRelAssociatesConstraint2X3();
  }
}
internal sealed class PaletteQuantizingDecorator : RasterImageBase {
  // Fields
  private readonly IRegionFiller filler;
  private readonly int[] paletteEntries;
  private readonly Dictionary<int, int> colorCache;

  // Constructor
  public PaletteQuantizingDecorator(int width, int height, Rectangle area, int bitDepth, IRegionFiller filler, bool useSubstitution, int sourceMatch, int option)
    : base(width, height, bitDepth, area, filler, useSubstitution, sourceMatch, option, (IColorPalette)null) {
    // colorCache maps an input pixel value to its remapped palette value and lives as long as the
    // decorator, so a color seen in an earlier call skips the nearest-color search.
    this.colorCache = new Dictionary<int, int>();
    this.filler = filler;
    this.paletteEntries = Palette.Argb32Entries;
  }

  // Methods
  public override void FillRegion(Rectangle rectangle, int[] pixels, Point start, Point end) {
    int length = rectangle.Width * rectangle.Height;
    // A MaxPixelCount of zero or less turns the limit off. Otherwise a region larger than the
    // limit is refused with OutOfMemoryException before any pixel is touched.
    if (PixelBufferAllocator.MaxPixelCount > 0) {
      if (length > PixelBufferAllocator.MaxPixelCount) {
        throw new OutOfMemoryException();
      }
    }
    bool useCache = !this.GetData().cxcx();
    for (int index = 0; index < length; ++index) {
      int color = pixels[index];
      // With substitution on, pixels equal to SourceMatch are left exactly as they are. Every
      // other pixel is overwritten in place with its nearest palette entry after RemapValue.
      if (!this.UseSubstitution || color != this.SourceMatch) {
        if (useCache) {
          if (this.colorCache.ContainsKey(color)) {
            pixels[index] = this.colorCache[color];
          }
          else {
            int nearest = this.paletteEntries[PaletteWrapper.GetNearestColorIndex(color)];
            int remapped = this.RemapValue(nearest);
            pixels[index] = remapped;
            this.colorCache[color] = remapped;
          }
        }
        else {
          // With the cache off, each pixel repeats the search and nothing is stored.
          int nearest = this.paletteEntries[Palette.GetNearestColorIndex(color)];
          int remapped = this.RemapValue(nearest);
          pixels[index] = remapped;
        }
      }
    }
    // The wrapped filler receives the rewritten array, so it sees only remapped palette colors
    // plus any untouched substitution pixels.
    this.filler.FillRegion(rectangle, pixels, start, end);
  }
}
internal sealed class CaptionSideDescriptor : NamedValueReader2 {
  // Fields
  private static Registry2<CodedValue> lookupTable;



  // Constructor
  static CaptionSideDescriptor() {
    // The static constructor runs once, before the class is first used, so the table and its two
    // keyword-to-value entries are built once and shared by every instance.
    CaptionSideDescriptor.lookupTable = new Registry2<CodedValue>();
    CaptionSideDescriptor.lookupTable.droj(ResourceStrings2.GetString(-923524699), StyleCatalog.Primitives2.fjtm);
    CaptionSideDescriptor.lookupTable.droj(ResourceStrings2.GetString(-923347557), StyleCatalog.Primitives2.fjtn);
  }

  // Methods
  [SpecialName]
  public override string Keyword() {
    return ResourceStrings2.GetString(-923513905);
  }

  [SpecialName]
  public override CssProperty GetValueType() {
    return CssProperty.CaptionSide;
  }

  [SpecialName]
  public override bool IsConstant() {
    return true;
  }

  public override CodedValue CreateDefault() {
    // The default is the same value registered under the table's first key.
    return StyleCatalog.Primitives2.fjtm;
  }

  public override Registry2<CodedValue> GetLookupTable() {
    // Returns the shared static table itself, so anything registered through it is seen by every
    // instance.
    return CaptionSideDescriptor.lookupTable;
  }
}
internal static class RasterImageLoadGuard {
  // Fields
  private static readonly List<RasterImage> loadingImages;
  private static readonly object syncRoot;



  // Constructor
  static RasterImageLoadGuard() {
    RasterImageLoadGuard.loadingImages = new List<RasterImage>();
    RasterImageLoadGuard.syncRoot = new object();
  }

  // Methods
  public static void LoadPixelsGuarded(RasterImage image, Rectangle rectangle, IPartialArgb32PixelLoader loader) {
    // The lock covers only the check-and-add and the later removal, not the load itself, so
    // different images can load at the same time on different threads.
    RasterImageLoadGuard.GuardedPixelLoader guardedLoader = new RasterImageLoadGuard.GuardedPixelLoader(image, loader);
    object lockObject = RasterImageLoadGuard.syncRoot;
    bool lockTaken = false;
    bool alreadyLoading;
    try {
      Monitor.Enter(lockObject, ref lockTaken);
      // Contains uses the image's Equals. If the image is already listed, whether by this thread
      // further up the stack or by another thread, the call returns at once and the loader gets
      // nothing from it.
      alreadyLoading = RasterImageLoadGuard.loadingImages.Contains(image);
      if (!alreadyLoading) {
        RasterImageLoadGuard.loadingImages.Add(image);
      }
    }
    finally {
      if (lockTaken) {
        Monitor.Exit(lockObject);
      }
    }
    if (alreadyLoading)
      return;
    try {
      image.LoadPartialArgb32Pixels(rectangle, guardedLoader);
    }
    finally {
      // Removal happens in finally, so an exception during the load still clears the mark and
      // later calls for this image can load again.
      lockObject = RasterImageLoadGuard.syncRoot;
      lockTaken = false;
      try {
        Monitor.Enter(lockObject, ref lockTaken);
        RasterImageLoadGuard.loadingImages.Remove(image);
      }
      finally {
        if (lockTaken) {
          Monitor.Exit(lockObject);
        }
      }
    }
  }

  // Nested Types
  private sealed class GuardedPixelLoader : IPartialArgb32PixelLoader {
    // Fields
    private readonly IPartialArgb32PixelLoader innerLoader;
    private readonly RasterImage image;

    

    // Constructor
    public GuardedPixelLoader(RasterImage image, IPartialArgb32PixelLoader innerLoader) {
      this.innerLoader = innerLoader;
      this.image = image;
    }

    // Methods
    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end) {
      ImageRootResolver.GetRootImageOf((Image)this.image);
      // GetCallingAssembly names the assembly of the method that called Process. Pixels are copied
      // to a tracker only when that is this assembly, the size calculator does not report the
      // image as default, and WrapperRegistry holds a tracker for it.
      if (Assembly.GetCallingAssembly().Equals(Assembly.GetExecutingAssembly()) && !SizeCalculator2.GetInstance().IsDefault(this.image))
      {
          DirtyRegionTracker tracker = WrapperRegistry.GetWrapper(this.image);
          if (tracker != null)
              tracker.Write(pixelsRectangle, pixels);
      }
      // The tracker write comes first, so it records the pixels before the inner loader sees the
      // array. The inner loader always receives the same rectangle and array.
      this.innerLoader.Process(pixelsRectangle, pixels, start, end);
    }
  }
}
internal sealed class EnumNameConverter4 : EnumConverterBase<ColorMode5> {
  // Methods
  public override string Encode(ColorMode5 value) {
    switch (value) {
      case (ColorMode5)0:
        return ResourceStrings2.GetString(-923519405);
      case (ColorMode5)2:
        return ResourceStrings2.GetString(-923519454);
      case (ColorMode5)3:
        return ResourceStrings2.GetString(-923272654);
      case (ColorMode5)1:
        return ResourceStrings2.GetString(-923519438);
      case (ColorMode5)4:
        return ResourceStrings2.GetString(-923518319);
      default:
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
  }

  public override bool TryParse(string text, out ColorMode5 value) {
    // ToLower uses the current culture, and a null text throws NullReferenceException. Text that
    // matches none of the five strings throws ArgumentException, so the method never returns
    // false.
    string lower = text.ToLower();
    if (lower == ResourceStrings2.GetString(-923519486)) {
      value = (ColorMode5)0;
      return true;
    }
    if (lower == ResourceStrings2.GetString(-923519471)) {
      value = (ColorMode5)2;
      return true;
    }
    if (lower == ResourceStrings2.GetString(-923326288)) {
      value = (ColorMode5)3;
      return true;
    }
    if (lower == ResourceStrings2.GetString(-923519007)) {
      value = (ColorMode5)1;
      return true;
    }
    if (lower == ResourceStrings2.GetString(-923518319)) {
      value = (ColorMode5)4;
      return true;
    }
    throw new ArgumentException(ResourceStrings2.GetString(-923334613));
  }
}
internal sealed class NoOpTextNode : NumericFormatBase {
  // Methods
  [SpecialName]
  public override string GetName() {
    return ResourceStrings2.GetString(-922797608);
  }

  /// <summary>
  /// Returns 0 whatever text is passed, and Accept below leaves the state untouched, so visiting
  /// this node changes nothing.
  /// </summary>
  public override int IndexOf(string text) {
    return 0;
  }

  public override void Accept(IDocumentState state) {
  }

  public override string ToString() {
    // The text after the separator comes from a different resource id than GetName.
    return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922797650);
  }
}
internal sealed class ActionTextNode : NumericFormatBase {
  // Methods
  [SpecialName]
  public override string GetName() {
    return ResourceStrings2.GetString(-923320014);
  }

  public override int IndexOf(string text) {
    return 0;
  }

  public override void Accept(IDocumentState state) {
    // The indent is set before Open, and the context call is made last; this order is the same on
    // every visit.
    state.SetIndent(1);
    state.Open();
    state.GetContext().__n86890645cde1b5b6789cf99c();
  }

  public override string ToString() {
    // Uses the same resource id as GetName, so the text is the separator followed by the node's
    // name.
    return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-923320014);
  }
}
internal sealed class ConstantDoubleSetting : ItemKindBase {
  // Methods
  [SpecialName]
  internal override double __n0eedc3885a238fdf3f77b451() {
    // Returns the same constant on every call and reads no state.
    return 334d;
  }
}
/// <summary>
/// Base for types that build a byte array once and then hand out the cached array. The page size
/// starts at 10 by 10 and is unrelated to DefaultSize.
/// </summary>
internal abstract class CachedBufferBase {
    private byte[] bytes;
    private PixelPoint pageSize;


    // Methods
    protected abstract byte[] BuildBytes();

    // Constructor
    protected CachedBufferBase() {
      this.SetPageSize(new PixelPoint(10, 10));
    }

    internal byte[] GetBytes() {
      // BuildBytes runs only on the first call; later calls return the same array, so a caller's
      // changes to it show up in every later call. If BuildBytes returns null, it is called again
      // the next time.
      if (this.bytes == null)
        this.bytes = this.BuildBytes();
      return this.bytes;
    }

    protected PixelPoint DefaultSize() {
      // Returns a new point on each call and neither reads nor changes the stored page size.
      return new PixelPoint(3000, 3000);
    }

    protected PixelPoint PageSize() {
      return this.pageSize;
    }

    protected void SetPageSize(PixelPoint size) {
      this.pageSize = size;
    }

    protected Pen4 CreateFormat(PenSettings settings) {
      // Only a SolidFill path supplies a color; any other fill, or a null path, falls back to
      // Color2.fghq().
      SolidFill fill = (object)settings.GetPath() as SolidFill;
      Color2 color = fill != null ? fill.GetShape().bwqq() : Color2.fghq();
      Pen4 pen = new Pen4(color);
      pen.SetWidth(settings.GetWidth());
      pen.SetStartCap(settings.GetStartCap());
      pen.SetEndCap(settings.GetEndCap());
      pen.SetLineJoin(settings.GetCustomEndCap());
      pen.SetMiterLimit(settings.GetMiterLimit());
      pen.SetDashStyle(settings.GetDashStyle());
      // Dash cap and dash pattern are copied only when the style just set is Custom; for other
      // styles they are not set here.
      if (pen.GetDashStyle() == LineDashStyle.Custom) {
        pen.SetDashCap(settings.GetPen());
        pen.SetDashPattern(settings.GetDashPattern());
      }
      return pen;
    }
}
internal struct BytePair3 {
    public byte First;
    public byte Second;

    // Constructor
    public BytePair3(byte first, byte second) {
      this.First = first;
      this.Second = second;
    }
}
internal sealed partial class JpegSegmentStream : JpegSegmentReader {
    /// <summary>
    /// The encoder supplies the tables, component arrays, marker scratch array and scan bytes.
    /// state is the position in the segment sequence and starts at 0, so the first segment out is
    /// SOI.
    /// </summary>
    private JpegEncoder encoder;
    private JpegSegmentState state;


    // Constructor
    public JpegSegmentStream(StreamContainer stream, TiffImageOptions options, int width, int height, int left, int top, long[][] tables)
      : base(stream) {
      this.encoder = new JpegEncoder(stream, options, width, height, left, top, tables);
      // bjco runs once, right after the encoder is built and before any segment is read.
      this.encoder.bjco();
    }

    // Methods
    public override bool FillBuffer() {
      byte[] data;
      long length;
      this.NextSegment(out data, out length);
      // A zero length means NextSegment found nothing more. remaining is cleared so no stale bytes
      // are read.
      if (length <= 0L) {
        this.remaining = 0;
        return false;
      }
      // The segment array is used directly, and offset resets to 0 because every segment handed
      // out starts at index 0; WriteScanData copies when needed to keep this true.
      this.buffer = data;
      this.remaining = (int)length;
      this.offset = 0;
      return true;
    }

    /// <summary>
    /// Produces the next non-empty JPEG segment by advancing the state machine; states that have
    /// nothing to emit set length to 0 and the loop moves on. It returns with length 0 only when
    /// the scan-data state reports no more data or the end marker has gone out, which FillBuffer
    /// treats as end of stream.
    /// </summary>
    private void NextSegment(out byte[] data, out long length) {
      data = (byte[])null;
      length = 0L;
      do {
        switch (this.state) {
          // States run in output order: SOI, up to four quantization tables, two groups of up to
          // four Huffman tables, an optional restart interval, SOF, SOS, then scan data
          // alternating with RST markers, and finally EOI. A missing table or a zero restart
          // interval emits nothing, and the loop moves to the next state.
          case (JpegSegmentState)0:
            this.WriteStartOfImage(out data, out length);
            break;
          case (JpegSegmentState)1:
            this.WriteQuantizationTable((byte)0, out data, out length);
            break;
          case (JpegSegmentState)2:
            this.WriteQuantizationTable((byte)1, out data, out length);
            break;
          case (JpegSegmentState)3:
            this.WriteQuantizationTable((byte)2, out data, out length);
            break;
          case (JpegSegmentState)4:
            this.WriteQuantizationTable((byte)3, out data, out length);
            break;
          case (JpegSegmentState)5:
            this.WriteFirstHuffmanTable((byte)0, out data, out length);
            break;
          case (JpegSegmentState)6:
            this.WriteFirstHuffmanTable((byte)1, out data, out length);
            break;
          case (JpegSegmentState)7:
            this.WriteFirstHuffmanTable((byte)2, out data, out length);
            break;
          case (JpegSegmentState)8:
            this.WriteFirstHuffmanTable((byte)3, out data, out length);
            break;
          case (JpegSegmentState)9:
            this.WriteSecondHuffmanTable((byte)0, out data, out length);
            break;
          case (JpegSegmentState)10:
            this.WriteSecondHuffmanTable((byte)1, out data, out length);
            break;
          case (JpegSegmentState)11:
            this.WriteSecondHuffmanTable((byte)2, out data, out length);
            break;
          case (JpegSegmentState)12:
            this.WriteSecondHuffmanTable((byte)3, out data, out length);
            break;
          case (JpegSegmentState)13:
            this.WriteRestartInterval(out data, out length);
            break;
          case (JpegSegmentState)14:
            this.WriteStartOfFrame(out data, out length);
            break;
          case (JpegSegmentState)15:
            this.WriteStartOfScan(out data, out length);
            break;
          case (JpegSegmentState)16:
            if (!this.WriteScanData(out data, out length))
              return;
            break;
          case (JpegSegmentState)17:
            this.WriteRestartMarker(out data, out length);
            break;
          case (JpegSegmentState)18:
            this.WriteEndOfImage(out data, out length);
            break;
          default:
            return;
        }
      }
      while (length == 0L);
    }

    private void WriteSecondHuffmanTable(byte tableIndex, out byte[] data, out long length) {
      data = (byte[])null;
      length = 0L;
      // A null slot means this table is not used; the state still advances so the next table is
      // tried.
      if (this.encoder.bjad()[(int)tableIndex] != null) {
        data = this.encoder.bjad()[(int)tableIndex];
        length = (long)this.encoder.bjad()[(int)tableIndex].Length;
      }
      ++this.state;
    }

    private bool WriteScanData(out byte[] data, out long length) {
      data = (byte[])null;
      length = 0L;
      // No bytes pending and bjcp false means there is no more scan data for this stream.
      if (this.encoder.bjcl() == 0L && !this.encoder.bjcp())
        return false;
      length = (long)this.encoder.bjcl();
      // When the pending bytes start at index 0, the encoder's array is handed out as is.
      // Otherwise, length bytes starting at bjap are copied into a new array so the data starts at
      // 0, as FillBuffer expects.
      if (this.encoder.bjap() == 0) {
        data = this.encoder.bjar();
      }
      else {
        data = new byte[length];
        Buffer.BlockCopy((Array)this.encoder.bjar(), this.encoder.bjap(), (Array)data, 0, (int)length);
      }
      this.encoder.bjcm(0);
      // The state moves on only when bjcj reports 0. Mode 2 goes to an RST marker while bjcf is
      // below bjch, and to EOI otherwise; mode 3 goes straight to EOI. Any other mode, or a
      // nonzero bjcj, stays on scan data for the next call.
      if (this.encoder.bjcj() == 0L) {
        switch (this.encoder.bjcd()) {
          case (JpegEncoder.JpegBlockMode)2:
            if (this.encoder.bjcf() < this.encoder.bjch()) {
              this.state = (JpegSegmentState)17;
              break;
            }
            this.state = (JpegSegmentState)18;
            break;
          case (JpegEncoder.JpegBlockMode)3:
            this.state = (JpegSegmentState)18;
            break;
        }
      }
      return true;
    }

    private void WriteFirstHuffmanTable(byte tableIndex, out byte[] data, out long length) {
      data = (byte[])null;
      length = 0L;
      if (this.encoder.bjab()[(int)tableIndex] != null) {
        data = this.encoder.bjab()[(int)tableIndex];
        length = (long)this.encoder.bjab()[(int)tableIndex].Length;
      }
      ++this.state;
    }

    private void WriteRestartInterval(out byte[] data, out long length) {
      data = (byte[])null;
      length = 0L;
      // DRI segment: FF DD, then a length field of 00 04 that counts itself and the two interval
      // bytes, then the interval big-endian. Example: an interval of 300 (0x012C) gives FF DD 00
      // 04 01 2C, six bytes. Nothing is written when the interval is 0.
      if (this.encoder.bjbp() != (ushort)0) {
        this.encoder.bjat()[0] = byte.MaxValue;
        this.encoder.bjat()[1] = (byte)221;
        this.encoder.bjat()[2] = (byte)0;
        this.encoder.bjat()[3] = (byte)4;
        this.encoder.bjat()[4] = (byte)((uint)this.encoder.bjbp() >> 8);
        this.encoder.bjat()[5] = (byte)this.encoder.bjbp();
        length = 6L;
        data = this.encoder.bjat();
      }
      ++this.state;
    }

    private void WriteEndOfImage(out byte[] data, out long length) {
      // EOI marker FF D9. The state moves past the last step, so the next call ends the stream.
      this.encoder.bjat()[0] = byte.MaxValue;
      this.encoder.bjat()[1] = (byte)217;
      length = 2L;
      data = this.encoder.bjat();
      ++this.state;
    }

    private void WriteQuantizationTable(byte tableIndex, out byte[] data, out long length) {
      data = (byte[])null;
      length = 0L;
      if (this.encoder.bizz()[(int)tableIndex] != null) {
        data = this.encoder.bizz()[(int)tableIndex];
        length = (long)this.encoder.bizz()[(int)tableIndex].Length;
      }
      ++this.state;
    }

    private void WriteRestartMarker(out byte[] data, out long length) {
      this.encoder.bjat()[0] = byte.MaxValue;
      // RSTn marker FF D0+n, with n cycling from 0 to 7. After FF D7 is written, the counter
      // becomes 8 and is reset to 0, so the next marker is FF D0.
      this.encoder.bjat()[1] = (byte)(208U + (uint)this.encoder.bjbv());
      JpegEncoder currentEncoder = this.encoder;
      byte restartIndex = currentEncoder.bjbv();
      currentEncoder.bjbw((byte)(restartIndex + 1));
      if (this.encoder.bjbv() == (byte)8)
        this.encoder.bjbw((byte)0);
      length = 2L;
      data = this.encoder.bjat();
      // After a marker, the stream always returns to scan data.
      this.state = (JpegSegmentState)16;
    }

    private void WriteStartOfFrame(out byte[] data, out long length) {
      // SOF segment: the marker byte comes from bjbx, followed by a length field of 8 plus 3 per
      // component and a precision of 8. Next come bjcb and bjbz as two big-endian 16-bit fields,
      // which the standard reads as line count then samples per line, and then the component
      // count. Each component adds three bytes from bjaf, bjah and bjaj, indexed from bjbr.
      this.encoder.bjat()[0] = byte.MaxValue;
      this.encoder.bjat()[1] = this.encoder.bjbx();
      this.encoder.bjat()[2] = (byte)0;
      this.encoder.bjat()[3] = (byte)(8 + (int)this.encoder.bjbt() * 3);
      this.encoder.bjat()[4] = (byte)8;
      this.encoder.bjat()[5] = (byte)((uint)this.encoder.bjcb() >> 8);
      this.encoder.bjat()[6] = (byte)this.encoder.bjcb();
      this.encoder.bjat()[7] = (byte)((uint)this.encoder.bjbz() >> 8);
      this.encoder.bjat()[8] = (byte)this.encoder.bjbz();
      this.encoder.bjat()[9] = this.encoder.bjbt();
      for (byte index = 0; (int)index < (int)this.encoder.bjbt(); ++index) {
        this.encoder.bjat()[10 + (int)index * 3] = this.encoder.bjaf()[this.encoder.bjbr() + (int)index];
        this.encoder.bjat()[10 + (int)index * 3 + 1] = this.encoder.bjah()[this.encoder.bjbr() + (int)index];
        this.encoder.bjat()[10 + (int)index * 3 + 2] = this.encoder.bjaj()[this.encoder.bjbr() + (int)index];
      }
      // Bytes sent are the two marker bytes plus the length field value: with 3 components the
      // field is 17 and 19 bytes go out.
      length = (long)(10U + (uint)this.encoder.bjbt() * 3U);
      data = this.encoder.bjat();
      ++this.state;
    }

    private void WriteStartOfImage(out byte[] data, out long length) {
      this.encoder.bjat()[0] = byte.MaxValue;
      this.encoder.bjat()[1] = (byte)216;
      length = 2L;
      data = this.encoder.bjat();
      ++this.state;
    }

    private void WriteStartOfScan(out byte[] data, out long length) {
      // SOS segment: FF DA, a length field of 6 plus 2 per component, and the component count.
      // Each component then adds one byte from bjal and one from bjan, indexed from bjbr.
      this.encoder.bjat()[0] = byte.MaxValue;
      this.encoder.bjat()[1] = (byte)218;
      this.encoder.bjat()[2] = (byte)0;
      this.encoder.bjat()[3] = (byte)((int)this.encoder.bjbt() * 2 + 6);
      this.encoder.bjat()[4] = this.encoder.bjbt();
      for (byte index = 0; (int)index < (int)this.encoder.bjbt(); ++index) {
        this.encoder.bjat()[5 + (int)index * 2] = this.encoder.bjal()[this.encoder.bjbr() + (int)index];
        this.encoder.bjat()[5 + (int)index * 2 + 1] = this.encoder.bjan()[this.encoder.bjbr() + (int)index];
      }
      // The closing three bytes set spectral selection 0 to 63 and successive approximation 0, as
      // in a sequential scan. Example: one component gives a length field of 8 and 10 bytes in
      // all.
      this.encoder.bjat()[5 + (int)this.encoder.bjbt() * 2] = (byte)0;
      this.encoder.bjat()[5 + (int)this.encoder.bjbt() * 2 + 1] = (byte)63;
      this.encoder.bjat()[5 + (int)this.encoder.bjbt() * 2 + 2] = (byte)0;
      length = (long)(8U + (uint)this.encoder.bjbt() * 2U);
      data = this.encoder.bjat();
      ++this.state;
    }
}
internal sealed class Pair5<TFirst, TSecond> {
    /// <summary>
    /// Both values are fixed at construction because the setters are private, so the pair cannot be
    /// changed from outside.
    /// </summary>
    private TFirst first;
    private TSecond second;

    // Constructor
    public Pair5(TFirst first, TSecond second) {
      this.SetFirst(first);
      this.SetSecond(second);
    }

    // Methods
    public TFirst GetFirst() {
      return this.first;
    }

    private void SetFirst(TFirst value) {
      this.first = value;
    }

    public TSecond GetSecond() {
      return this.second;
    }

    private void SetSecond(TSecond value) {
      this.second = value;
    }
}
internal sealed class BitPackedSampler : RasterRowWriter {
  // Fields
  private readonly ushort[] bitCounts;
  private readonly double[] scales;
  private readonly byte[] previous;
  private int pendingBits;
  private int bitBuffer;
  private int bitOffset;



  // Constructor
  public BitPackedSampler(ushort[] bitCounts, double[] scales, int columns, int rows, Rectangle bounds)
    : base(BitPackedSampler.SumBitCounts(bitCounts), columns, rows, bounds) {
    // scales holds one factor per channel, so the two arrays must be the same length. The bits per
    // pixel handed to the base is the sum of bitCounts; for example, {5, 6, 5} gives 16.
    if (bitCounts.Length != scales.Length)
      throw new ArgumentException(ResourceStrings2.GetString(-923764209));
    this.bitCounts = bitCounts;
    this.scales = scales;
    // Holds one running value per channel. OnRowStart clears it, so each row's first pixel is
    // added to 0.
    this.previous = new byte[bitCounts.Length];
  }

  // Methods
  protected override void WritePixels(
    ref int position,
    IList<byte> data,
    int byteIndex,
    int rowIndex,
    int count) {
    for (int index = 0; index < count; ++index)
      this.ReadSamples(data, ref byteIndex, this.bitOffset, 1, true);
    position += count;
  }

  protected override void OnRowStart() {
    Array.Clear((Array)this.previous, 0, this.previous.Length);
    // Bit state carried between calls within a row is dropped too, so a row never starts with bits
    // left over from the previous one.
    this.pendingBits = 0;
    this.bitBuffer = 0;
    this.bitOffset = 0;
  }

  protected override void OnFill(IList<byte> data, int byteIndex, int bitOffset, int count) {
    // Decodes with write false: the running values and bit state advance as they would for written
    // pixels, but data is not changed.
    this.ReadSamples(data, ref byteIndex, bitOffset, count, false);
  }

  private static int SumBitCounts(ushort[] bitCounts) {
    int sum = 0;
    for (int index = 0; index < bitCounts.Length; ++index)
      sum += (int)bitCounts[index];
    return sum;
  }

  private void ReadSamples(IList<byte> data, ref int byteIndex, int bitOffset, int count, bool write) {
    // mask keeps the unread low bits of the current byte: with bitOffset 3 it is 0x1F, five bits.
    int mask = (1 << 8 - bitOffset) - 1;
    int bitsLeft = (int)((long)count * (long)this.GetBitsPerPixel());
    while (bitsLeft > 0) {
      int channel = 0;
      while (channel < this.bitCounts.Length) {
        int bitCount = (int)this.bitCounts[channel];
        // firstBit is where the current sample began, found as the current read position minus the
        // bits already buffered for it. sampleByte and sampleBit mark where the decoded value is
        // written back.
        long firstBit = (long)byteIndex * 8 + bitOffset - this.pendingBits;
        int sampleByte = (int)(firstBit / 8);
        int sampleBit = (int)(firstBit % 8);
        while (this.pendingBits < bitCount) {
          // Each step shifts the unread bits of the current byte into bitBuffer; if the request
          // ends inside the byte, the surplus low bits are shifted back out. Example: bitCounts
          // {5, 3} at bitOffset 0 take all 8 bits of one byte in a single step.
          this.bitBuffer <<= 8 - bitOffset;
          this.bitBuffer |= (int)data[byteIndex] & mask;
          int taken = Math.Min(8 - bitOffset, bitsLeft);
          if (bitOffset + taken < 8)
            this.bitBuffer >>= 8 - bitOffset - taken;
          this.pendingBits += taken;
          bitsLeft -= taken;
          bitOffset += taken;
          // At the end of a byte, reading moves to the next byte with a full mask.
          if (bitOffset == 8) {
            bitOffset = 0;
            mask = (int)byte.MaxValue;
            byteIndex = byteIndex + 1;
          }
          else {
            mask = (1 << 8 - bitOffset) - 1;
          }
        }
        while (this.pendingBits >= bitCount) {
          // raw is the top bitCount of the buffered bits. Continuing the example with byte 0xB5
          // (1011 0101), the 5-bit channel gets 10110 = 22 and the 3-bit channel gets 101 = 5.
          int raw = this.bitBuffer >> this.pendingBits - bitCount & (1 << bitCount) - 1;
          // Rounds to nearest by adding 0.5 before truncating: a scale of 255/31 with raw 31
          // yields 255.
          int scaled = (int)((double)this.scales[channel] * (double)raw + 0.5);
          // The sum wraps within byte range: scaled 100 on a previous value of 200 gives 300,
          // stored as 44. Each result becomes the channel's new previous value.
          byte value = (byte)(scaled + (int)this.previous[channel]);
          this.previous[channel] = value;
          if (write)
            this.WriteSample(data, sampleByte, sampleBit, bitCount, (int)value);
          ++channel;
          this.pendingBits -= bitCount;
          sampleBit += bitCount;
          // The write position advances by the sample width, and bit positions past 7 carry into
          // whole bytes.
          if (sampleBit > 7) {
            sampleByte += sampleBit / 8;
            sampleBit %= 8;
          }
          // After the last channel the pixel is complete; the outer loop starts the next pixel
          // while bitsLeft remains.
          if (channel == this.bitCounts.Length)
            break;
          bitCount = (int)this.bitCounts[channel];
        }
      }
    }
    // Saved so the next WritePixels call resumes at the right bit inside the current byte.
    this.bitOffset = bitOffset;
  }

  /// <summary>
  /// Writes the top bits of value first, filling each byte from bitOffset counted from the most
  /// significant bit and clearing only the masked bits so that neighbouring samples in the same
  /// byte are kept. Every byte after the first starts at bit 0.
  /// </summary>
  private void WriteSample(IList<byte> data, int byteIndex, int bitOffset, int bitCount, int value) {
    int bitsLeft = bitCount;
    while (bitsLeft > 0) {
      // Example: with bitOffset 5, bitCount 5 and value 10110, the first chunk of 3 bits uses mask
      // 0x07 and writes 101 into the low bits. The second chunk of 2 bits uses mask 0xC0 and
      // writes 10 into the top of the next byte.
      int chunk = Math.Min(bitsLeft, 8 - bitOffset);
      int mask = (1 << chunk) - 1 << 8 - bitOffset - chunk;
      byte bits = (byte)(value >> bitsLeft - chunk & (1 << chunk) - 1);
      byte shifted = (byte)((uint)bits << 8 - bitOffset - chunk);
      data[byteIndex] &= (byte)((uint)mask ^ (uint)byte.MaxValue);
      data[byteIndex] |= (byte)((uint)shifted & (uint)mask);
      bitsLeft -= chunk;
      bitOffset = 0;
      ++byteIndex;
    }
  }
}
/// <summary>
/// Only TiffByteOrder.BigEndian selects the Data-named subclasses; every other value gets the base
/// reader or writer.
/// </summary>
internal static class TiffStreamFactory {
  public static TiffStreamWriter CreateWriter(StreamContainer stream, TiffByteOrder byteOrder) {
    TiffStreamWriter tiffStreamWriter;
    if (byteOrder == TiffByteOrder.BigEndian)
      tiffStreamWriter = new TiffDataWriter(stream);
    else
      tiffStreamWriter = new TiffStreamWriter(stream);
    return tiffStreamWriter;
  }

  public static TiffStreamReader CreateReader(StreamContainer stream, TiffByteOrder byteOrder) {
    TiffStreamReader tiffStreamReader;
    if (byteOrder == TiffByteOrder.BigEndian)
      tiffStreamReader = new TiffDataStreamReader(stream);
    else
      tiffStreamReader = new TiffStreamReader(stream);
    return tiffStreamReader;
  }

  public static TiffStreamReader CreateReader(
    byte[] data,
    int offset,
    int length,
    TiffByteOrder byteOrder) {
    TiffStreamReader tiffStreamReader;
    if (byteOrder == TiffByteOrder.BigEndian)
      tiffStreamReader = new TiffDataStreamReader(data, offset, length);
    else
      tiffStreamReader = new TiffStreamReader(data, offset, length);
    return tiffStreamReader;
  }
}
/// <summary>
/// Plain holder for the color type, size, frame count and per-channel byte arrays. The setters
/// store the array references as given, without copying them or checking their lengths against
/// width and height.
/// </summary>
internal sealed class ColorChannelData {
    private byte colorType;
    private uint width;
    private uint height;
    private uint frameCount;
    private byte[] red;
    private byte[] green;
    private byte[] blue;


    // Methods
    public byte GetColorType() {
      return this.colorType;
    }

    public void SetColorType(byte value) {
      this.colorType = value;
    }

    public uint GetWidth() {
      return this.width;
    }

    public void SetWidth(uint value) {
      this.width = value;
    }

    public uint GetHeight() {
      return this.height;
    }

    public void SetHeight(uint value) {
      this.height = value;
    }

    public uint GetFrameCount() {
      return this.frameCount;
    }

    public void SetFrameCount(uint value) {
      this.frameCount = value;
    }

    public byte[] GetRed() {
      return this.red;
    }

    public void SetRed(byte[] value) {
      this.red = value;
    }

    public byte[] GetGreen() {
      return this.green;
    }

    public void SetGreen(byte[] value) {
      this.green = value;
    }

    public byte[] GetBlue() {
      return this.blue;
    }

    public void SetBlue(byte[] value) {
      this.blue = value;
    }
}
