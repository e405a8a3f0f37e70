/*
 * Declares the shared data shapes for a multi-format document and 3D/CAD reader: plain structs,
 * enums, delegates and interfaces for images, meshes, CAD entities, fonts and streams. There is no
 * behaviour here, only contracts that other classes implement or fill in. The structs are mutable
 * value types with public fields, the enums fix numeric codes that must line up with file formats
 * or native APIs, and the interfaces split work into loaders, converters, visitors and stores.
 * Several interfaces take or return one another, such as a loader factory handing back an image
 * loader, so changing a signature here ripples through every implementer.
 */
#pragma warning disable CS0169, CS0414
using System;
using System.Runtime.InteropServices;

#pragma warning disable CS1591
/// <summary>
/// Mutable value type, so assigning it copies every field, but the array and object fields are
/// references: two copies share the same Images, Children, Entries and ExtraEntries arrays. Count
/// and ExtraCount are separate fields, so nothing in this struct keeps them equal to the lengths of
/// Entries or ExtraEntries.
/// </summary>
internal struct LayerState
{
    public string FilePath;
    public int Index;
    public int Version;
    public int Length;
    public int Offset;
    public ulong Size;
    public double Scale;
    public int Mode;
    public ImageRecord[] Images;
    public BinaryPackage Owner;
    public TreeLayout[] Children;
    public int Count;
    public ChunkInfo2[] Entries;
    public int ExtraCount;
    public ChunkInfo2[] ExtraEntries;
}

internal interface IOptionsConverter
{
    ImageBase Convert(ZenviNor.ImageOptions.ImageOptionsBase p0);
}

/// <summary>
/// FlipX has value 0, so a default or uninitialised FlipMode means a horizontal flip rather than no
/// flip.
/// </summary>
internal enum FlipMode
{
    FlipX,
    FlipY,
    FlipXY
}

internal interface IDocumentNode
{
    long GetSize();
    void SetSize(long p0);
    int GetRank();
    string GetLabel();
    ParentNode2 GetParent();
    NodeKind4 GetKind();
    void SetKind(NodeKind4 p0);
    string GetSource();
    void SetSource(string p0);
    long GetOffset();
    void Reset();
    void ForEachChild(System.Action<IDocumentNode> p0);
    void ForEachDescendant(System.Action<IDocumentNode> p0);
}

/// <summary>
/// Sequential layout with Pack = 4 keeps Row before Column, giving an 8-byte struct with Row at
/// offset 0 and Column at offset 4 whenever it is marshalled or read as raw memory; reordering the
/// fields changes that layout.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct Coordinate3
{
    public int Row;
    public int Column;
}

internal interface IImageLoader
{
    ZenviNor.Image Load(System.IO.Stream p0, ZenviNor.LoadOptions p1);
}

/// <summary>
/// Enumerating yields T1 items, while GetContainer returns the separate T0 object that holds them.
/// </summary>
internal interface IItemSequence<T0, T1> : System.Collections.Generic.IEnumerable<T1>, System.Collections.IEnumerable
{
    T0 GetContainer();
}

/// <summary>
/// All three skinning methods take the weights as an in parameter, so SparseWeight8 is passed by
/// read-only reference and is not copied per call. The tangent keeps its fourth component through
/// the Vector4 in and out types, while the list argument stays Vector3 in every method.
/// </summary>
internal interface IMeshSkinner
{
    bool IsEnabled();
    bool IsValid();
    System.Numerics.Vector3 SkinPosition(
      System.Numerics.Vector3 p0,
      System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3> p1,
      in ZenviNor.FileFormats.GLB.Transforms.SparseWeight8 p2);
    System.Numerics.Vector3 SkinNormal(
      System.Numerics.Vector3 p0,
      System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3> p1,
      in ZenviNor.FileFormats.GLB.Transforms.SparseWeight8 p2);
    System.Numerics.Vector4 SkinTangent(
      System.Numerics.Vector4 p0,
      System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3> p1,
      in ZenviNor.FileFormats.GLB.Transforms.SparseWeight8 p2);
}

/// <summary>
/// Listing ICollection and IEnumerable again is redundant, since IList&lt;EntryItem&gt; already
/// brings them in; IsFixedSize is a method here, not the property of the non-generic IList.
/// </summary>
internal interface IEntryList : System.Collections.Generic.IList<EntryItem>, System.Collections.Generic.ICollection<EntryItem>, System.Collections.Generic.IEnumerable<EntryItem>, System.Collections.IEnumerable
{
    bool IsFixedSize();
    void Add9(IVisitable p0);
    EntryItem Peek();
}

internal interface IResourceLookup
{
    INameResolver GetStyle(string p0);
    LayerInfo GetLayer(string p0);
}

internal interface IDrawingTemplate : IStyleInfo
{
    IStringList GetDefaults();
}

/// <summary>
/// GetItems returns a ReadOnlyCollection, which blocks changes through that wrapper but is a view
/// over a list, so it can still reflect later Add and Remove calls. The two Add overloads take
/// different types, ITypeMatcher and IEntityStreamVisitor, while Remove and First work with
/// IConstrainable.
/// </summary>
internal interface IItemStore
{
    bool IsReadOnly();
    System.IO.Stream GetStream();
    void SetStream(System.IO.Stream p0);
    System.Collections.ObjectModel.ReadOnlyCollection<IConstrainable> GetItems();
    void Add(ITypeMatcher p0);
    void Remove(IConstrainable p0);
    void Add(IEntityStreamVisitor p0);
    IConstrainable First();
}

internal interface IColorAdjustment
{
    IColorAdjustment WithFactor(float p0);
    int GetIndex();
    string GetName();
    float GetAlpha();
    void SetAlpha(float p0);
    float GetRed();
    void SetRed(float p0);
    float GetGreen();
    void SetGreen(float p0);
    float GetBlue();
    void SetBlue(float p0);
    float GetHue();
    void SetHue(float p0);
    float GetSaturation();
    void SetSaturation(float p0);
    float GetBrightness();
    void SetBrightness(float p0);
    float GetContrast();
    void SetContrast(float p0);
    bool IsVisible();
    void SetVisible(bool p0);
}

internal interface IPathVisitor
{
    void Visit(BufferSegment p0);
}

internal enum CompressionMode4
{
    Compress,
    Decompress
}

internal interface IFbxReader
{
    bool TryReadVersion(out ZenviNor.FileFormats.Fbx.FbxVersion p0);
    void ReadContents(
      out System.Collections.Generic.Dictionary<string, TreeNode7> p0,
      out ZenviNor.FileFormats.Fbx.FbxVersion p1);
}

/// <summary>
/// Subclasses must override all three abstract members; the base supplies no stream, size or seek
/// default.
/// </summary>
internal abstract class StreamSourceBase2
{
    public abstract System.IO.Stream OpenStream();

    public abstract int GetBufferSize();

    public abstract bool IsSeekable();
}

/// <summary>
/// Extends IDisposable, so whoever obtains an implementation is expected to dispose it once done
/// with its reader and stream.
/// </summary>
internal interface IDocumentMetadata : System.IDisposable
{
    System.IO.TextReader GetTextReader();
    System.IO.Stream GetStream();
    void SetStream(System.IO.Stream p0);
    string GetTitle();
    void SetTitle(string p0);
    string GetAuthor();
    void SetAuthor(string p0);
    string GetSubject();
    void SetSubject(string p0);
    string GetKeywords();
    void SetKeywords(string p0);
    string GetCreator();
    void SetCreator(string p0);
    bool IsCompressed();
    void SetCompressed(bool p0);
}

internal interface INamedElement
{
    string GetName();
    void SetName(string p0);
}

/// <summary>
/// EulerPELVILIA has value 0 and is therefore the default when a RotationOrder field is left unset.
/// </summary>
internal enum RotationOrder
{
    EulerPELVILIA,
    EulerXZY,
    EulerYZX,
    EulerYXZ,
    EulerZXY,
    EulerZYX,
    /// <summary>
    /// SphericPELVILIA is not a Euler order, and code handling the six Euler orders must treat it
    /// separately.
    /// </summary>
    SphericPELVILIA
}

internal interface IEntityExtractor
{
    System.Collections.Generic.IEnumerable<NodeBase5> Enumerate(
      ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase p0,
      CadRenderer p1,
      TransformEntry p2);
}

internal interface IVersionedRecord
{
    bool HasVersion();
    int GetMajorVersion();
    int GetMinorVersion();
}

internal interface IXmlParser
{
    NameKey Parse(System.Xml.XmlDocument p0, bool p1);
}

internal interface IDrawingSurface2 : INamed2, IStringProperty, ICaptioned3
{
    bool IsReadOnly();
    IDocumentReader GetTransform();
    LayoutInfo5 GetLayout();
    ISourceSink GetSink();
    IPackageReader GetPackageReader();
    string GetIdentifier();
    void Add(IVisitor5 p0);
    void Add(IEntityVisitor2 p0);
    void SetTransform(IDocumentReader p0);
    void SetLayout(LayoutInfo5 p0);
}

internal interface IStreamStore
{
    System.Collections.Generic.Dictionary<string, System.IO.Stream> GetAllStreams();
    System.IO.Stream GetStream(string p0);
    void AddStream(string p0, System.IO.Stream p1);
    void RemoveStream(System.IO.Stream p0);
}

internal interface IRangeSet
{
    Vector3D2 GetMinimum();
    Vector3D2 GetMaximum();
    bool IsEmpty();
    bool Contains(double p0);
    void Resize(int p0);
    void Clear();
}

internal interface IPropertyBag
{
    void SetValue(string p0, object p1);
    object GetValue(string p0);
    bool TrySetValue(string p0, object p1);
    PropertyOwner GetOwner();
}

internal interface ITransformNode
{
    string GetName();
    ITransformNode WithScale(float p0);
    float GetOffset();
    float GetCell(int p0, int p1);
    float GetCellDelta(int p0, int p1);
}

internal interface IKeyHolder
{
    string GetKey();
    void SetKey(string p0);
}

/// <summary>
/// Follows the Try pattern: the bool return reports whether a loader was produced for the given
/// container.
/// </summary>
internal interface IImageLoaderFactory
{
    bool TryLoad(ZenviNor.StreamContainer p0, out IImageLoader p1);
}

internal interface IEntityList : System.Collections.Generic.IList<EntityItem>, System.Collections.Generic.ICollection<EntityItem>, System.Collections.Generic.IEnumerable<EntityItem>, System.Collections.IEnumerable
{
    bool IsReadOnly3();
    void Add7(IVisitor2 p0);
    EntityItem First();
    void Add6(IEntityVisitor3 p0);
}

internal interface ICaptioned2
{
    string GetCaption();
    void SetCaption(string p0);
}

/// <summary>
/// Bit flags, so values combine: FillPath | LinePath is 3, meaning both paths are present, and 0
/// means neither.
/// </summary>
[Flags]
internal enum CustomLineCapDataFlags : uint
{
    CustomLineCapDataFillPath = 1,
    CustomLineCapDataLinePath = 2
}

internal interface IRasterSurface : ICounterState
{
    int GetWidth();
    void SetWidth(int p0);
    int GetHeight();
    void SetHeight(int p0);
    int GetPixelIndex(int p0);
    string GetPixelValue(int p0, int p1);
}

/// <summary>
/// Each value is the byte that follows the 0xFF prefix of a JPEG marker, as defined by the JPEG
/// standard; members are not in numeric order, which does not affect switches on the value.
/// </summary>
internal enum JpegMarker : byte
{
    Eoi = 217, // 0xD9
    /// <summary>
    /// RST0 to RST7 cover 0xD0 to 0xD7 consecutively, so a restart marker's number is the value
    /// minus RST0, e.g. 0xD3 - 0xD0 = 3.
    /// </summary>
    RST0 = 208, // 0xD0
    RST1 = 209, // 0xD1
    RST2 = 210, // 0xD2
    RST3 = 211, // 0xD3
    RST4 = 212, // 0xD4
    RST5 = 213, // 0xD5
    RST6 = 214, // 0xD6
    RST7 = 215, // 0xD7
    Soi = 216, // 0xD8
    SOS = 218, // 0xDA
    SOF0 = 192, // 0xC0
    SOF1 = 193, // 0xC1
    SOF2 = 194, // 0xC2
    SOF3 = 195, // 0xC3
    SOF5 = 197, // 0xC5
    SOF6 = 198, // 0xC6
    SOF7 = 199, // 0xC7
    JPG = 200, // 0xC8
    SOF9 = 201, // 0xC9
    SOF10 = 202, // 0xCA
    SOF11 = 203, // 0xCB
    SOF13 = 205, // 0xCD
    SOF14 = 206, // 0xCE
    SOF15 = 207, // 0xCF
    DNL = 220, // 0xDC
    DRI = 221, // 0xDD
    DAC = 204, // 0xCC
    Com = 254, // 0xFE
    DHT = 196, // 0xC4
    DQT = 219, // 0xDB
    App0 = 224, // 0xE0
    /// <summary>
    /// Unknown equals 0xFF, the marker prefix byte itself, not a marker code.
    /// </summary>
    Unknown = 255, // 0xFF
    App1 = 225, // 0xE1
    /// <summary>
    /// NotAMarker and Tem both equal 1; C# allows this, but converting the value 1 to a name may
    /// give either member, so compare by value rather than by name.
    /// </summary>
    NotAMarker = 1,
    App2 = 226, // 0xE2
    App3 = 227, // 0xE3
    App4 = 228, // 0xE4
    App5 = 229, // 0xE5
    App6 = 230, // 0xE6
    App7 = 231, // 0xE7
    App8 = 232, // 0xE8
    App9 = 233, // 0xE9
    App10 = 234, // 0xEA
    App11 = 235, // 0xEB
    App12 = 236, // 0xEC
    App13 = 237, // 0xED
    App14 = 238, // 0xEE
    App15 = 239, // 0xEF
    Jpg0 = 240, // 0xF0
    Jpg13 = 253, // 0xFD
    Tem = 1,
    /// <summary>
    /// Lse and Sof55 are the JPEG-LS marker codes 0xF8 and 0xF7.
    /// </summary>
    Lse = 248, // 0xF8
    Sof55 = 247, // 0xF7
}

/// <summary>
/// No member stands for zero rotation; Rotate90Degrees is 0, so default(RotationAngle) means a
/// 90-degree turn.
/// </summary>
internal enum RotationAngle
{
    Rotate90Degrees,
    Rotate180Degrees,
    Rotate270Degrees,
}

internal interface IBufferCursor
{
    bool IsValidIndex(int p0);
    void SetAccessor(IDocumentAccessor p0);
    void SetDepth(int p0);
    void SetStride(int p0);
    bool TryGetRange(out ByteReader p0);
    void Reset();
    BufferState GetState();
    void MoveTo(int p0, int p1);
    void Resize(int p0);
    bool IsComplete();
}

internal interface IIgesDrawableSource : DrawableBase
{
    ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] CreateDrawables(
      ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties p0);
}

/// <summary>
/// Handler signature taking an int and a CadRasterImage2; it returns nothing, so results must go
/// through the arguments or elsewhere.
/// </summary>
internal delegate void EntityHandler2(int p0, CadRasterImage2 p1);

internal interface IValueHolder2
{
    string GetValue36();
    void SetValue12(string p0);
}

internal interface IBoundedElement : IIfcCoordinate, IProfileDefinition, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
    double GetLength();
    double GetWidth();
    double GetHeight();
    double GetThickness();
    double GetElevation();
    double GetOffset();
    double GetRadius();
    double GetAngle();
}

internal interface IBinaryBlock
{
    long GetPosition();
    void SetPosition(long p0);
    byte[] ReadBytes(int p0);
    long GetCapacity();
    string GetChecksum();
}

/// <summary>
/// The only public type here; Miter is 0 and so is the default join.
/// </summary>
public enum LineJoinStyle
{
    Miter,
    Bevel,
    Round,
    MiterClipped,
}

internal interface IPathEntity : ITitled4
{
    bool IsReadOnly();
    void Add(IEntityVisitor2 p0);
    void Add(IVisitor5 p0);
}

internal enum SelectionMode
{
    Primary,
    Secondary,
    Tertiary
}

internal interface IEntityWriter
{
    void Write(IVisitable p0, System.IO.Stream p1);
}

internal enum ClampMode
{
    RectClamp,
    BitmapClamp
}

internal interface IShapeDocument
{
    FontFileType GetStyle();
    string GetName();
    FontStyle2 GetTemplate();
    string GetDescription();
    string GetTitle();
    SpellingDictionary GetStartPoint();
    SpellingDictionary GetEndPoint();
    int GetCount();
    IGeometryMath GetBounds();
    IEntryTable GetPalette();
    DrawingModel Render(EquatableKey p0, TransformSettings p1);
    EquatableKey[] GetItems();
    LayerSet GetLayers();
    FontProgram GetSettings();
    double Measure(string p0, double p1, TransformSettings p2);
    void Load(System.IO.Stream p0);
    void Load(string p0);
    ISurfaceSource GetResources();
    CadDocument ConvertStyle(FontFileType p0);
    EquatableKey[] FindItems(string p0);
}

internal interface IShapeRenderer
{
    void Draw(IShapeDocument p0, int p1, TransformSettings p2);
    void Draw(IShapeDocument p0, int p1, TransformSettings p2, AffineMatrix p3);
    void Draw(IShapeDocument p0, EquatableKey p1, TransformSettings p2);
    void Draw(IShapeDocument p0, EquatableKey p1, TransformSettings p2, AffineMatrix p3);
}

/// <summary>
/// Takes two strings and returns a bool; any instance with this signature can be plugged in
/// wherever a StringMatcher is expected.
/// </summary>
internal delegate bool StringMatcher(string p0, string p1);

internal interface IStreamTransform
{
    EntryNode GetEntry();
    bool IsEnabled();
    System.Collections.Generic.Dictionary<string, System.IO.Stream> Transform(
      System.Collections.Generic.Dictionary<string, System.IO.Stream> p0);
}

internal interface IPixelBuffer : System.IDisposable
{
    int GetWidth();
    int GetHeight();
    long GetCapacity();
    void Fill(int p0, int p1, double p2, double p3);
    void Flush();
    Complex[] GetRow(int p0);
    Complex[] GetColumn(int p0);
    Complex GetPixel(int p0, int p1);
    void Resize(int p0, int p1);
    void SetRow(int p0, Complex[] p1);
    void SetColumn(int p0, Complex[] p1);
    void FillRange(int p0, int p1, double p2, double p3);
}

internal interface IEdgeSet
{
    EdgeValue GetTopEdge();
    void SetTopEdge(EdgeValue p0);
    EdgeValue GetBottomEdge();
    void SetBottomEdge(EdgeValue p0);
    EdgeValue GetLeftEdge();
    void SetLeftEdge(EdgeValue p0);
    EdgeValue GetRightEdge();
    void SetRightEdge(EdgeValue p0);
    EdgeValue GetFrontEdge();
    void SetFrontEdge(EdgeValue p0);
    EdgeValue GetBackEdge();
    void SetBackEdge(EdgeValue p0);
    EdgeValue GetNorthEdge();
    void SetNorthEdge(EdgeValue p0);
    EdgeValue GetSouthEdge();
    void SetSouthEdge(EdgeValue p0);
    EdgeValue GetEastEdge();
    void SetEastEdge(EdgeValue p0);
    EdgeValue GetWestEdge();
    void SetWestEdge(EdgeValue p0);
    EdgeValue GetUpperEdge();
    void SetUpperEdge(EdgeValue p0);
    EdgeValue GetLowerEdge();
    void SetLowerEdge(EdgeValue p0);
}

/// <summary>
/// Fields are internal and have no explicit layout attribute; Tag1 to Tag3 are .NET char values,
/// 16-bit UTF-16 units, not single bytes.
/// </summary>
internal struct FrameHeader2
{
    internal byte Format;
    internal char Tag1;
    internal char Tag2;
    internal char Tag3;
    internal int Width;
    internal int Height;
    internal int Offset;
    internal int Stride;
    internal int Count;
}

/// <summary>
/// Overloads are chosen at compile time from the argument's static type, so an object implementing
/// several of these interfaces is routed by how it is typed at the call site; a call can be
/// ambiguous if the static type matches more than one overload equally.
/// </summary>
internal interface IVisitor2
{
    bool Visit(INamed2 p0);
    bool Visit(INameHolder2 p0);
    bool Visit(ITitledItem p0);
    bool Visit(ITextSetting p0);
    bool Visit(ICaptioned3 p0);
    bool Visit(ITitleHolder p0);
    bool Visit(ISummary p0);
    bool Visit(IHeightNode p0);
    bool Visit(IStringProperty p0);
    bool Visit(ILabeled3 p0);
    bool Visit(IEntityList p0);
    bool Visit(IItemList p0);
    bool Visit(IHintHolder p0);
    bool Visit(EntityItem p0);
    bool Visit(IEntityList2 p0);
    bool Visit(IKeyedNode p0);
    bool Visit(IDateNode p0);
    bool Visit(IFontFaceList p0);
    bool Visit(IDocumentContainer p0);
    bool Visit(INamedString p0);
    bool Visit(ICaptioned2 p0);
    bool Visit(INamedElement p0);
    bool Visit(ILabelled p0);
    bool Visit(IMessage p0);
    bool Visit(ILineVisitor p0);
    bool Visit(ITagHolder p0);
    bool Visit(ITitled3 p0);
    bool Visit(ITextValue2 p0);
    bool Visit(ICaptioned p0);
    bool Visit(IConfigValue p0);
    bool Visit(INamedItem2 p0);
    bool Visit(IPaddingNode p0);
    bool Visit(IIdentifiable p0);
    bool Visit(IPathHolder p0);
    bool Visit(INamedValue3 p0);
    bool Visit(INameHolder p0);
    bool Visit(INoteHolder p0);
    bool Visit(IKeyHolder2 p0);
    bool Visit(ILabeled p0);
    bool Visit(ITitled p0);
    bool Visit(ITextHolder2 p0);
    bool Visit(ILabeled5 p0);
    bool Visit(ISubtitled p0);
}

internal interface IColladaTransform
{
    ZenviNor.FileFormats.Collada.FileParser.Elements.Orient[] GetOrients();
    void SetOrients(ZenviNor.FileFormats.Collada.FileParser.Elements.Orient[] p0);
    ZenviNor.FileFormats.Collada.FileParser.Elements.Origin GetOrigin();
    void SetOrigin(ZenviNor.FileFormats.Collada.FileParser.Elements.Origin p0);
}

internal enum DigestSize
{
    Sha1 = 128, // 0x00000080
    Sha256 = 256, // 0x00000100
}

/// <summary>
/// Numbering is shifted by one from the names: (int)Variant3 is 2 and Variant1 is the default 0.
/// </summary>
internal enum Variant
{
    Variant1 = 0,
    Variant2 = 1,
    Variant3 = 2,
    Variant4 = 3,
}

/// <summary>
/// Values follow the GDI+ point-type codes, where 2 is unused; casting 2 to this enum gives an
/// unnamed value.
/// </summary>
internal enum PathPointType
{
    PathPointTypeStart = 0,
    PathPointTypeLine = 1,
    PathPointTypeBezier = 3,
}

internal interface IDescribed
{
    string GetDisplayName();
    string GetName();
    string GetCode();
    string GetLabel();
}

/// <summary>
/// T1 must implement IPositioned of itself, so each entity type supplies positioning typed to its
/// own class; Create builds a T1 from a T0 and Serialize turns a T1 back into a ColorRgba.
/// </summary>
internal interface IEntityFactory<T0, T1> where T1 : IPositioned<T1>
{
    T1 Create(T0 p0);
    ColorRgba Serialize(T1 p0);
}

/// <summary>
/// Flags with no zero member: Bold | Italic is 3, Bold | Underline | Strikeout is 13, and 0 prints
/// as the number because no name matches it.
/// </summary>
[Flags]
internal enum FontStyles2
{
    FontStyleBold = 1,
    FontStyleItalic = 2,
    FontStyleUnderline = 4,
    FontStyleStrikeout = 8,
}

/// <summary>
/// InterfaceIsIUnknown makes the runtime call these methods by slot position after the three
/// IUnknown slots, so the declaration order must stay exactly as written and no members may be
/// inserted or reordered.
/// </summary>
[ComImport]
[Guid("0000000C-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IComByteStream
{
    /// <summary>
    /// SizeParamIndex = 1 tells the marshaller to use p1 as the element count of p0; the uint count
    /// comes back through p2.
    /// </summary>
    void ReadChunk(
      [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] p0,
      [In] uint p1,
      out uint p2);

    void WriteChunk(
      [In][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] byte[] p0,
      [In] uint p1,
      out uint p2);

    /// <summary>
    /// The out position is received through a one-element-style ulong array marshalled as a native
    /// pointer, so callers pass an array rather than an out variable.
    /// </summary>
    void Seek(
      [In] long p0,
      [In] uint p1,
      [MarshalAs(UnmanagedType.LPArray)][Out] ulong[] p2);

    void SetLength([In] ulong p0);

    /// <summary>
    /// Copies between two COM streams of this same interface; both counts come back through the
    /// ulong arrays p2 and p3.
    /// </summary>
    void CopyChunks(
      [In][MarshalAs(UnmanagedType.Interface)] IComByteStream p0,
      [In] ulong p1,
      [MarshalAs(UnmanagedType.LPArray)][Out] ulong[] p2,
      [MarshalAs(UnmanagedType.LPArray)][Out] ulong[] p3);

    void Commit([In] uint p0);

    void Discard();

    void LockRange([In] ulong p0, [In] ulong p1, [In] uint p2);

    void UnlockRange([In] ulong p0, [In] ulong p1, [In] uint p2);

    /// <summary>
    /// The statistics are written into a caller-supplied NativeInfo array, with p1 passed alongside
    /// as a flag value.
    /// </summary>
    void GetStatistics([MarshalAs(UnmanagedType.LPArray)][Out] NativeInfo[] p0, [In] uint p1);

    /// <summary>
    /// Returns a second COM interface pointer through the out parameter; it is a separate reference
    /// from this one.
    /// </summary>
    void Duplicate([MarshalAs(UnmanagedType.Interface)] out IComByteStream p0);
}

internal interface IChildProvider
{
    IMeshElement[] GetChildren();
}
