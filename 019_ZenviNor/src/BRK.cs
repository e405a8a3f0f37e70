/*
 * Declares internal interfaces, ten enums, two structs, a delegate and one abstract class that
 * other code implements; nothing here runs logic of its own. The interfaces split document access,
 * rendering, image data, palettes and decompression into small contracts, some of which inherit
 * one another. Enums with explicit numbers must keep those numbers, since any value stored or
 * compared as an integer depends on them. Enums without explicit numbers take their position as
 * their value, so reordering or inserting members changes every later value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal interface IEntityFinder
{
    IStringList FindEntity(IDrawingDocument document, string name);
}

/// <summary>
/// Being an IList&lt;CadEntity&gt; itself, the collection also offers the standard list members
/// such as Count, the indexer and Add next to the run methods. AddRun is overloaded for two visitor
/// types, and callers pick one by the argument type.
/// </summary>
internal interface ITextRunCollection : IList<CadEntity>
{
    bool HasRuns();
    IStreamStore GetFirstRun();
    IDrawingSurface2[] ToRunArray();
    void AddRun(IEntityVisitor2 visitor);
    CadEntity GetLastRun();
    void AddRun(IVisitor5 visitor);
}

/// <summary>
/// IIfcCoordinate already extends IProfileDefinition, IIfcEntity and IDrawingEntity. Naming them
/// again here changes nothing, because C# merges an interface that is inherited along several paths
/// into one.
/// </summary>
internal interface IBoundingVolume : IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
{
    /// <summary>
    /// Per-axis extents and the width, height and depth getters are separate members. Nothing in
    /// this contract derives one from the other, so each implementation must keep them consistent
    /// itself.
    /// </summary>
    double GetMinX();
    double GetMaxX();
    double GetMinY();
    double GetMaxY();
    double GetMinZ();
    double GetMaxZ();
    double GetWidth();
    double GetHeight();
    double GetDepth();
}

internal interface IStateStack
{
    /// <summary>
    /// GetStack hands back a Stack&lt;Transform2&gt;, so a caller can push and pop transforms
    /// directly as well as through PushState and RestoreState. Those two take an IHistoryEntry,
    /// which carries a Transform2 through GetCurrent and SetCurrent.
    /// </summary>
    Stack<Transform2> GetStack();
    void PushState(IHistoryEntry entry);
    void RestoreState(IHistoryEntry entry);
}

/// <summary>
/// Implicit values run from 0 to 3, so None is 0 and is also the value of an uninitialised field.
/// </summary>
internal enum FontSimulations
{
    None,
    ItalicSimulation,
    BoldSimulation,
    BoldItalicSimulation
}

internal interface IRenderSettings
{
    IVectorTransform GetViewTransform();
    IVertexBuffer GetCamera();
    ISkinWeights GetLighting();
    void SetViewTransform(IVectorTransform transform);
    void SetCamera(IVertexBuffer camera);
    void SetLighting(ISkinWeights lighting);
}

/// <summary>
/// The uint base and explicit values 0, 1 and 2 follow the Windows GDI DIB color-usage constants of
/// the same names. They must stay unchanged to match raw values.
/// </summary>
internal enum DibColorUsage : uint
{
    DIB_RGB_COLORS = 0,
    DIB_PAL_COLORS = 1,
    DIB_PAL_INDICES = 2
}

internal interface IIfcTypeProvider
{
    IIfcType GetIfcType();
}

internal interface ITextValue
{
    string GetText2();
    void SetText2(string value);
}

/// <summary>
/// The members are named after the CIE standard illuminants and take 0 and 1 by order, so swapping
/// them would change any stored value.
/// </summary>
[StringValue]
internal enum WhitePointIlluminant
{
    D50,
    D65
}

internal interface IVisibilitySource
{
    bool IsVisible();
}

/// <summary>
/// The values are not all single bits. Quinary is 24, the bits of Tertiary and Quaternary together,
/// and there is no Flags attribute. Members are therefore compared as whole values, not combined or
/// tested bit by bit.
/// </summary>
internal enum SlotKind : ushort
{
    Default = 0,
    Primary = 1,
    Secondary = 4,
    Tertiary = 8,
    Quaternary = 16,
    Quinary = 24,
    Senary = 32
}

internal interface IPaletteHolder
{
    IColorPalette GetPalette();
    void SetPalette(IColorPalette palette);
}

/// <summary>
/// The new modifier hides the same-named members of IDataSession. A call made through an
/// IEntityStream reference binds to these typed versions, while a call through IDataSession binds
/// to the base ones.
/// </summary>
internal interface IEntityStream : IDataSession, IDisposable
{
    new IDocumentNode2 GetConnection();
    new long GetPosition();
    new IOrdering GetPayload();
    IDocumentNode2 GetHeader();
    IDocumentNode2 GetBody();
    IDocumentNode2 GetFooter();
    IDocumentNode2 GetTrailer();
    IDocumentNode2 GetNext();
    IDocumentNode2 GetPrevious();
    IDocumentNode2 GetFirst();
    IDocumentNode2 GetLast();
}

internal interface IDrawingSurface : IIgesDrawableSource, DrawableBase
{
    PenSource GetPen();
    FontSource2 GetFont();
    BrushSource GetBrush();
}

internal interface IEffectApplier
{
    void Apply(IMetadataReader reader);
}

internal interface IPartRenderer
{
    void Render(IIfcEntityCollection entities, ICadDocument[] documents);
}

internal interface IOrientationSource
{
    OrientationTypes GetOrientation();
    void SetOrientation(OrientationTypes orientation);
}

/// <summary>
/// A mutable struct with public fields, so assigning or passing it by value copies every field. The
/// string fields and the Segments array are references, so a copy still shares the same Segments
/// array. A default instance has zero numbers, null strings and a null Segments.
/// </summary>
internal struct ImageRecord
{
    public int Width;
    public int Height;
    public string Name;
    public string Title;
    public string Description;
    public int Index;
    public StyleKind Format;
    public double X;
    public double Y;
    public double Z;
    public double Angle;
    public TextStyleInfo Origin;
    public TextStyleInfo Start;
    public TextStyleInfo End;
    public string Label;
    public string Tag;
    public Point3D4 Min;
    public Point3D4 Max;
    public double Scale;
    public uint Flags;
    public double Weight;
    public Point2D6 Bounds;
    public double Left;
    public double Top;
    public double Right;
    public double Bottom;
    public double Near;
    public double Far;
    public double Elevation;
    public ulong Size;
    public Point3D4 Extent;
    public Matrix3x3 Transform;
    public TableHeader Mode;
    public double Ratio;
    public double Thickness;
    public ByteTriplet Rgb;
    public double Spacing;
    public int Count;
    public ColorValue4 Color;
    public CompactFlags PackedFlags;
    public PackedFlags7 Options;
    public BitFlags Mask;
    public long Stamp;
    public long Version;
    public long Handle;
    public double Factor;
    public int Rows;
    public int Columns;
    public int Layer;
    public TextElementRecord Palette;
    public BinaryRecordHeader Path;
    public string Comment;
    public int Priority;
    public MeasureUnit2 Unit;
    public ColorTable2[] Segments;
}

internal interface IMetadataSource
{
    IStreamLoader GetMetadata();
}

internal interface IConfigSource
{
    ReportDocument GetConfiguration();
}

/// <summary>
/// Only X and Y positions are declared here; IBoundingVolume builds on this contract and adds the Z
/// extents and sizes.
/// </summary>
internal interface IIfcCoordinate : IProfileDefinition, IIfcEntity, IDrawingEntity
{
    double GetPositionX();
    double GetPositionY();
}

internal interface IActivatable
{
    bool IsActive();
}

internal interface IConnectable : IConnector
{
    void Connect2(TypedValue first, TypedValue second);
}

internal interface ISourceProvider
{
    ICadNode GetSource();
}

/// <summary>
/// The interface declares its own GetEnumerator but does not extend IEnumerable&lt;T&gt;, so LINQ
/// extension methods do not apply to it directly.
/// </summary>
internal interface ITypedEnumerable<T> : IFactoryProvider2
{
    ITypedEnumerator<T> GetEnumerator();
}

/// <summary>
/// Mirrors ITextRunCollection but holds ISourcedNode items. It is also an IList, so list members
/// are available alongside HasItems and the two AddItem overloads.
/// </summary>
internal interface IItemCollection : IList<ISourcedNode>
{
    bool HasItems();
    void AddItem(IEntityVisitor2 visitor);
    ISourcedNode GetLastItem();
    void AddItem(IVisitor5 visitor);
}

/// <summary>
/// Each member has a fixed explicit uint value, and these are not bit flags. Code that matches a
/// 32-bit field read from data against this enum depends on the exact numbers, so none may be
/// altered. NamedData and UnknownData are ordinary members with their own values.
/// </summary>
internal enum ColorSpaceKind : uint
{
    PelviliaData = 1482250784u,
    LabData = 1281450528u,
    LuvData = 1282766368u,
    YCbCrData = 1497588338u,
    YxyData = 1501067552u,
    RgbData = 1380401696u,
    GrayData = 1196573017u,
    HsvData = 1213421088u,
    HlsData = 1212961568u,
    CmykData = 1129142603u,
    CmyData = 1129142560u,
    N2ColorData = 843271250u,
    N3ColorData = 860048466u,
    N4ColorData = 876825682u,
    N5ColorData = 893602898u,
    N6ColorData = 910380114u,
    N7ColorData = 927157330u,
    N8ColorData = 943934546u,
    N9ColorData = 960711762u,
    N10CcolorData = 1094929490u,
    N11ColorData = 1111706706u,
    N12ColorData = 1128483922u,
    N13ColorData = 1145261138u,
    N14ColorData = 1162038354u,
    N15ColorData = 1178815570u,
    NamedData = 1852662636u,
    UnknownData = 1061109567u
}

/// <summary>
/// Every concrete subclass must override ReadPayload. Because the method is internal abstract, only
/// types in the same assembly can derive from this class and supply it. The subclass decides how
/// much of the BinaryReader it consumes before returning a KindedBase.
/// </summary>
internal abstract class RecordParserBase
{
    internal abstract KindedBase ReadPayload(BinaryReader reader);
}

/// <summary>
/// ICloneable.Clone returns object, while Duplicate returns IGeometry, so callers avoid a cast.
/// Translate takes only two offsets, whereas ApplyTransform takes a full AffineMatrix.
/// </summary>
internal interface IGeometry : ICloneable
{
    IGeometry Duplicate();
    void Translate(double dx, double dy);
    void ApplyTransform(AffineMatrix matrix);
}

/// <summary>
/// The two overloads differ only by the trailing Rectangle, so an implementation must handle both
/// the whole-image and the area-limited call.
/// </summary>
internal interface IExporter
{
    void Export(CadRasterImage2 image, Stream stream, ImageBase options);
    void Export(CadRasterImage2 image, Stream stream, ImageBase options, Rectangle area);
}

[StringValue]
internal interface IPageOptions : IDataProvider2
{
    bool IsEnabled();
    void SetEnabled(bool value);
    double GetOpacity();
    void SetOpacity(double value);
    string GetTitle();
    void SetTitle(string value);
    string GetAuthor();
    void SetAuthor(string value);
    string GetDescription();
    void SetDescription(string value);
    int GetWidth();
    void SetWidth(int value);
    int GetHeight();
    void SetHeight(int value);
    int[] GetBreakpoints();
    void SetBreakpoints(int[] value);
    int GetRows();
    void SetRows(int value);
    int GetColumns();
    void SetColumns(int value);
}

/// <summary>
/// A parameterless factory that yields a TempFileManager each time it is invoked.
/// </summary>
internal delegate TempFileManager ValueFactory2();

internal interface ISpatialItem : IChildProvider
{
    double GetLength();
    Point3D GetPosition();
    IPointProvider GetStartPoint();
    IPointProvider GetEndPoint();
}

/// <summary>
/// Most lookups take a name, and the block-scoped variants take the block name first and the item
/// name second. GetDimensionStyle also needs an owner string, and SearchBlocks takes four strings.
/// Dirty and modified state are held by separate getter and setter pairs.
/// </summary>
internal interface IDocumentModel : IDocumentNode2, ILayerMapper, IEntityContainer, IAliasResolver
{
    ITextFormat GetBlocks();
    INameResolver GetStyles();
    IDrawingDocument GetRootEntity();
    IDrawingDocument GetEntityByName(string name);
    DocumentSettings GetSettings();
    LayerEntry GetLayer(string name);
    LinetypeEntry GetLinetype(string name);
    TextStyleEntry GetTextStyle(string name);
    ITextElement GetDimensionStyle(string name, string owner);
    IFormattedElement GetViewport(string name);
    UcsEntry GetUcs(string name);
    ITextFormat SearchBlocks(string first, string second, string third, string fourth);
    INodeList GetAppId(string name);
    IDocumentNode2 CopyEntity(IDocumentNode2 entity, bool deep);
    IDrawingDocument GetEntityInBlock(string blockName, string name);
    IFormattedElement GetViewportInBlock(string blockName, string name);
    INodeList GetAppIdIn(string blockName, string name);
    IDrawingDocument GetEntityByHandle(string handle);
    string GetFilePath();
    string GetFolderPath();
    bool IsDirty();
    void SetDirty(bool value);
    string GetCreator();
    void SetCreator(string value);
    bool IsModified();
    void SetModified(bool value);
    string GetComment();
    void SetComment(string value);
    IDocumentNode2 ImportEntity(IDocumentNode2 entity);
    IPropertyBag GetUndoHistory();
    void RebuildIndex();
    IDocumentNode2 CloneEntityAs(IDocumentNode2 entity, string name, string blockName);
    LoadOptions4 GetLoadOptions();
    string GetSourcePath();
    void SetSourcePath(string value);
    string GetVersionLabel();
    void SetVersionLabel(string value);
    void Validate();
    void Refresh();
    void AddReferences(string[] references);
    void RemoveReferences(string[] references);
}

internal interface ISettingsMerger
{
    IShapeDocument Merge(string name, IShapeDocument document, FontFlags2 flags);
}

/// <summary>
/// A default TagRecord has Code 0, Level 0 and IsValid false, so an unset record reads as not
/// valid.
/// </summary>
internal struct TagRecord
{
    public short Code;
    public sbyte Level;
    public bool IsValid;
}

internal interface IShortRange
{
    short GetMinimum();
    void SetMinimum(short value);
    short GetMaximum();
    void SetMaximum(short value);
    short GetStep();
    void SetStep(short value);
}

internal interface IExtrudable : IIgesDrawableSource, DrawableBase, IChildProvider
{
    Point3D GetOrigin();
    Point3D GetDirection();
    double GetThickness();
}

internal enum MeasurementUnit
{
    UnitTypeWorld,
    UnitTypeDisplay,
    UnitTypePixel,
    UnitTypePoint,
    UnitTypeInch,
    UnitTypeDocument,
    UnitTypeMillimeter
}

/// <summary>
/// Explicit int values tie each member to a fixed number, and these are not flags. Values read from
/// data only match a member when they equal one of these numbers exactly.
/// </summary>
internal enum ImageChunkKind
{
    Lossy = 1448097824,
    Lossless = 1448097868,
    Extended = 1448097880,
    Anim = 1095649613,
    Anmf = 1095650630,
    Alph = 1095520328,
    Xmp = 1481461792,
    Exif = 1163413830,
    Iccp = 1229144912
}

internal interface IFormatCatalog
{
    FileFormat[] GetSupportedFormats();
    ImageOptionsBase GetRasterOptions(VectorRasterizationOptions options);
}

internal interface IDrawingSession
{
    IResourceTable GetHeader();
    IResourceHolder GetStyleSheet();
    void SetBackground(IPrimitiveSink sink);
    void SetForeground(IPrimitiveSink sink);
    IObserverHost GetDefaults();
    void SetDefaults(IObserverHost defaults);
    IDocumentWriter GetLimits();
    void SetLimits(IDocumentWriter limits);
    IStreamLoader LoadFromFile(string path);
    IStreamLoader LoadFromSource(IDocumentNode2 source);
    IStreamLoader LoadFromStream(Stream stream);
    IStreamLoader LoadEntry(string name, IDocumentNode2 source);
    IStringList ResolveEntry(string name, IDocumentNode2 source);
    IStringList ListResources(IResourceStore store);
    void Attach(IResourceTable table);
    void Attach(IResourceStore store);
    IScope CreateView(IResourceStore store);
    INamedItemLookup GetLayout();
    void ApplyPreset(string name);
    void ApplyTemplate(string name);
    Dictionary<PseudoClassKind, ObjectFlagTable> GetPseudoClassTable();
    int CountMatches(CssProperty property);
    bool HasPseudoClass(PseudoClassKind kind);
}

internal interface ITextRenderer
{
    void SetAntialias(bool value);
    void DrawText(string text, bool first, bool second, float size, bool third, bool fourth);
    void DrawLabel(string text, bool value);
    void SetLineStyle(bool first, bool second, float width, bool third);
    void SetFontFlags(bool first, bool second, bool third);
    void SetFontFlags(bool first, bool second);
    void SetEmphasis(bool value, bool inherit);
    void SetSpacing(float value, bool inherit);
    void SetFill(FontGlyph glyph, bool inherit);
    void SetBorder(bool value, bool inherit);
    void SetClipping(bool value, bool inherit);
    void SetWidth(float value, bool inherit);
    void SetCount(int value, bool inherit);
    void SetHeight(float value, bool inherit);
    TextFont2 CreateStyle(string fontName, float size, FontStyle3 style);
}

/// <summary>
/// The indexer returns a sequence rather than a single value, so one key can map to several values.
/// ContainsKey lets a caller test a key before indexing it.
/// </summary>
internal interface ILookupTable<TKey, TValue> : IEnumerable<IItemSequence<TKey, TValue>>
{
    int GetCount();
    IEnumerable<TValue> this[TKey key] { get; }
    bool ContainsKey(TKey key);
}

internal interface IHistoryEntry
{
    Transform2 GetCurrent();
    void SetCurrent(Transform2 value);
    ShapeGroup GetGroup();
}

/// <summary>
/// Each member is a distinct bit, so they combine; for example, PaletteStyleHasAlpha |
/// PaletteStyleHalftone is 1 + 4 = 5. A test such as (flags &amp; PaletteStyleGrayScale) != 0 then
/// isolates one of them.
/// </summary>
[Flags]
internal enum PaletteFlags : uint
{
    PaletteStyleHasAlpha = 1,
    PaletteStyleGrayScale = 2,
    PaletteStyleHalftone = 4
}

/// <summary>
/// Every value is a power of two (2, 4, 16, 128 up to 65536), so the options combine with bitwise
/// OR without overlap. The names follow the Windows GDI ExtTextOut option constants.
/// </summary>
[Flags]
internal enum TextOutOptions : uint
{
    ETO_OPAQUE = 2,
    ETO_CLIPPED = 4,
    ETO_GLYPH_INDEX = 16,
    ETO_RTLREADING = 128,
    ETO_NO_RECT = 256,
    ETO_SMALL_CHARS = 512,
    ETO_NUMERICSLOCAL = 1024,
    ETO_NUMERICSLATIN = 2048,
    ETO_IGNORELANGUAGE = 4096,
    ETO_PDY = 8192,
    ETO_REVERSE_INDEX_MAP = 65536
}

internal interface IIndexedPalette : IColorPalette
{
    short GetFlags();
    bool HasAlpha();
    Color GetBaseColor();
    byte[] GetRawData();
    int GetSize();
}

internal interface IImageData
{
    IRenderOptions GetRenderOptions();
    int GetWidth();
    void SetWidth(int value);
    int GetHeight();
    void SetHeight(int value);
    int GetDepth();
    int GetStride();
    void SetStride(int value);
    float GetDpiX();
    void SetDpiX(float value);
    float GetDpiY();
    void SetDpiY(float value);
    int GetBitsPerPixel();
    void SetBitsPerPixel(int value);
    int GetCompression();
    void SetCompression(int value);
    int GetPlanes();
    int GetSamples();
    void SetSamples(int value);
    int GetDataLength();
    byte[] GetData();
    void SetData(byte[] value);
    Offset2D GetPalette();
    void SetPalette(Offset2D value);
    BitmapHeader3 GetExtraInfo();
    float GetScale();
    void SetScale(float value);
    void ApplyOptions(TimingCode options);
    BlockMode GetBlockMode();
    int ConvertIndex(int index);
    void WriteBytes(byte[] buffer, int offset, bool flag);
    int WriteBytes(byte[] buffer, int offset, int count, CompressionMode2 mode, bool flag);
    int GetRowSize();
    int GetPadding();
    int GetChannelCount();
    void SetChannelCount(int value);
    void SetRowPadding(int value);
    byte[] GetPaletteData();
    byte[] GetEncodedData(bool flag);
    byte[] GetEncodedData(bool first, bool second);
    int GetFlags();
    void SetTag(object value);
    int GetRowOffset(int row);
}

/// <summary>
/// Implicit values run from BLOCK_TABLE at 0 to VPORT_ENTITY_TABLE at 9, so any stored number
/// depends on this order.
/// </summary>
internal enum SymbolTableKind
{
    BLOCK_TABLE,
    LAYER_TABLE,
    STYLE_TABLE,
    LINETYPE_TABLE,
    VIEW_TABLE,
    UCS_TABLE,
    VPORT_TABLE,
    APPID_TABLE,
    DIMSTYLE_TABLE,
    VPORT_ENTITY_TABLE
}

internal interface IIfcReference : IPlacementHolder, IIfcEntity, IDrawingEntity
{
    IPlacementHolder GetReference();
    IIfcSelect GetSelectValue();
}

/// <summary>
/// Decode takes the position by ref, so the implementation can move the caller's cursor through the
/// byte list. A caller reading several units in a row keeps passing the same variable.
/// </summary>
internal interface IDecompressor
{
    ushort[] GetCodeTable();
    byte[] Decode(IList<byte> data, ref int position);
    void CopyBlock(IList<byte> data, int offset, int length, int distance);
    void Reset();
}

internal interface IContextFactory
{
    /// <summary>
    /// The kind is a plain int, so the implementation, not the type system, decides which values
    /// are accepted.
    /// </summary>
    IMeshElement Create(int kind, ContextScope outer, ContextScope inner, IStringLookup strings, ILayerStore layers, IMetadataReader metadata);
}
