/// <summary>
/// Declares contracts and data shapes only: interfaces, generic delegates, enums, structs and small
/// classes made of fields or signatures, with no method bodies, so all behaviour comes from the
/// types that implement or fill them. Several interfaces build on others, such as two object
/// contracts that both extend IDwgObject and DatabaseObject, and a filler and a handle writer that
/// extend simpler pixel-writer and toggle contracts. The static table classes hold arrays that
/// every caller in the process shares. Enum members carry fixed numeric codes, and those values
/// matter wherever they are compared, cast or switched on, including a few members that share a
/// value.
/// </summary>
[Tag]
internal interface IDwgObjectData : ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    System.Collections.Generic.List<BoundaryLoop> GetTiles();

    void SetTiles(System.Collections.Generic.List<BoundaryLoop> tiles);

    System.Collections.Generic.List<OptionalAttributeReader> GetSections();

    void SetSections(System.Collections.Generic.List<OptionalAttributeReader> sections);

    short GetWeight();

    void SetWeight(short weight);

    Vector3D GetDirection();

    void SetDirection(Vector3D direction);

    /// <summary>
    /// GetScale and SetScale have the same signatures as those on IOwnedObject, so a class
    /// implementing both interfaces can satisfy each pair with one public method.
    /// </summary>
    double GetScale();

    void SetScale(double scale);

    int GetSpacing();

    void SetSpacing(int spacing);

    double GetTilt();

    void SetTilt(double tilt);

    double GetSkew();

    void SetSkew(double skew);

    int GetPadding();

    void SetPadding(int padding);

    double GetGain();

    void SetGain(double gain);

    short GetDepth();

    void SetDepth(short depth);

    short GetRank();

    void SetRank(short rank);

    double GetBias();

    void SetBias(double bias);

    short GetHeight();

    void SetHeight(short height);

    int GetRows();

    void SetRows(int rows);

    short GetOrdinal();

    void SetOrdinal(short ordinal);

    int GetTotal();

    void SetTotal(int total);

    string GetSummary();

    void SetSummary(string summary);

    System.Collections.Generic.List<BindablePoint> GetPoints();

    void SetPoints(System.Collections.Generic.List<BindablePoint> points);

    short GetWidth();

    void SetWidth(short width);

    int GetStart();

    void SetStart(int start);

    double GetFactor();

    void SetFactor(double factor);

    System.Collections.Generic.List<IKernelConfig> GetLabels();

    void SetLabels(System.Collections.Generic.List<IKernelConfig> labels);

    string GetDescription();

    void SetDescription(string description);
}

/// <summary>
/// A parameterless delegate that returns a T0; invoking a null instance throws
/// NullReferenceException, so callers must check it before invoking.
/// </summary>
internal delegate T0 ResultProvider<T0>();

/// <summary>
/// Each member is an int code, and the Blue, Green and Red colorant tags share values with the
/// matching matrix-column tags, so Enum.GetName or ToString on such a value may return either name,
/// and a switch cannot list both names as separate cases.
/// </summary>
internal enum TagSignature
{
    /// <summary>
    /// AtoB0Tag through AtoB2Tag are consecutive, so AtoB0Tag + 2 equals AtoB2Tag; the BtoA, DtoB,
    /// BtoD, Preview and Ps2Crd groups follow the same step of one.
    /// </summary>
    AtoB0Tag = 1093812784,

    AtoB1Tag = 1093812785,

    AtoB2Tag = 1093812786,

    BlueColorantTag = 1649957210,

    /// <summary>
    /// Holds the same value as BlueColorantTag, 1649957210, so the two compare equal.
    /// </summary>
    BlueMatrixColumnTag = 1649957210,

    BlueTrcTag = 1649693251,

    BtoA0Tag = 1110589744,

    BtoA1Tag = 1110589745,

    BtoA2Tag = 1110589746,

    CalibrationDateTimeTag = 1667329140,

    CharTargetTag = 1952543335,

    ChromaticAdaptationTag = 1667785060,

    ChromaticityTag = 1667789421,

    ColorantOrderTag = 1668051567,

    ColorantTableTag = 1668051572,

    ColorantTableOutTag = 1668050804,

    ColorimetricIntentImageStateTag = 1667852659,

    CopyrightTag = 1668313716,

    CrdInfoTag = 1668441193,

    DataTag = 1684108385,

    DateTimeTag = 1685350765,

    DeviceMfgDescTag = 1684893284,

    DeviceModelDescTag = 1684890724,

    DeviceSettingsTag = 1684371059,

    DtoB0Tag = 1144144432,

    DtoB1Tag = 1144144433,

    DtoB2Tag = 1144144434,

    DtoB3Tag = 1144144435,

    BtoD0Tag = 1110590512,

    BtoD1Tag = 1110590513,

    BtoD2Tag = 1110590514,

    BtoD3Tag = 1110590515,

    GamutTag = 1734438260,

    GrayTrcTag = 1800688195,

    GreenColorantTag = 1733843290,

    /// <summary>
    /// Holds the same value as GreenColorantTag, 1733843290.
    /// </summary>
    GreenMatrixColumnTag = 1733843290,

    GreenTrcTag = 1733579331,

    LuminanceTag = 1819635049,

    MeasurementTag = 1835360627,

    MediaBlackPointTag = 1651208308,

    MediaWhitePointTag = 2004119668,

    NamedColor2Tag = 1852009522,

    OutputResponseTag = 1919251312,

    PerceptualRenderingIntentGamutTag = 1919510320,

    Preview0Tag = 1886545200,

    Preview1Tag = 1886545201,

    Preview2Tag = 1886545202,

    PrintConditionTag = 1886675822,

    ProfileDescriptionTag = 1684370275,

    ProfileSequenceDescTag = 1886610801,

    ProfileSequceIdTag = 1886611812,

    Ps2Crd0Tag = 1886610480,

    Ps2Crd1Tag = 1886610481,

    Ps2Crd2Tag = 1886610482,

    Ps2Crd3Tag = 1886610483,

    Ps2ZenratorTag = 1886597747,

    Ps2RenderingIntentTag = 1886597737,

    RedColorantTag = 1918392666,

    /// <summary>
    /// Holds the same value as RedColorantTag, 1918392666.
    /// </summary>
    RedMatrixColumnTag = 1918392666,

    RedTrcTag = 1918128707,

    SaturationRenderingIntentGamutTag = 1919510322,

    ScreeningDescTag = 1935897188,

    ScreeningTag = 1935897198,

    TechnologyTag = 1952801640,

    UcrBgTag = 1650877472,

    ViewingCondDescTag = 1987405156,

    ViewingConditionsTag = 1986618743
}

/// <summary>
/// Sixteen int fields named M{row}{column} for a four-by-four grid; as a struct it is copied whole
/// on assignment, so changing M23 on a copy leaves the source unchanged.
/// </summary>
internal struct Matrix4Slots
{
    public int M11;

    public int M12;

    public int M13;

    public int M14;

    public int M21;

    public int M22;

    public int M23;

    public int M24;

    public int M31;

    public int M32;

    public int M33;

    public int M34;

    public int M41;

    public int M42;

    public int M43;

    public int M44;
}

internal interface ITransformable
{
    ImageFilter GetMatrix();

    TileInfo Transform(TileInfo tile);
}

[Tag]
internal interface IImageExportable : IImageFormat
{
    bool Export(ImageBase2 image, SelneNo.ImageOptionsBase options);

    SelneNo.IImageExporter GetExporter();
}

/// <summary>
/// A new instance starts with IsEnabled false and Mode 0; as a class it is shared by reference, so
/// every holder sees a change.
/// </summary>
internal sealed class FlagHolder2
{
    public bool IsEnabled;

    public byte Mode;
}

internal interface ICacheProvider<T0>
{
    PixelBuffer3<T0> GetLookup();
}

internal interface ILabeledContent : ICssRule
{
    string GetLabel();

    IStringList GetOptions();
}

internal interface IRegionDrawer
{
    void DrawRegion(SceneNode node, SelneNo.RectangleF bounds, TransformMatrix transform);
}

internal interface IDocumentItem
{
    string GetTitle();

    System.Collections.Generic.IList<FontSourceDescriptor> GetItems();

    ModeKind4 GetSettings();

    FormatHeader2 GetStyle();
}

/// <summary>
/// readonly only stops Table from being reassigned after type initialization; its elements can
/// still be written through the array, and every user shares that one static array.
/// </summary>
internal sealed class CrcTables
{
    public static readonly uint[] Table;
}

/// <summary>
/// Five doubles that are copied as a unit on assignment; a default instance has all five at 0.
/// </summary>
[Tag]
internal struct Coordinate5
{
    public double Part1;

    public double Part2;

    public double Part3;

    public double Part4;

    public double Part5;
}

internal interface IResettable2
{
    bool IsReady();

    object GetState();

    void Reset();
}

/// <summary>
/// The eight DrawText overloads differ only in which of location, size and color are supplied, and
/// an int size argument reaches the float overloads through C#'s implicit int-to-float conversion.
/// </summary>
[Tag]
internal interface ITextElement
{
    string Text { get; }

    SelneNo.Font Font { get; }

    SelneNo.Color TextColor { get; }

    string InnerText { get; }

    void DrawText(string text, SelneNo.Point location, float size, SelneNo.Color color);

    void DrawText(string text);

    void DrawText(string text, float size);

    void DrawText(string text, SelneNo.Color color);

    void DrawText(string text, float size, SelneNo.Color color);

    void DrawText(string text, SelneNo.Point location, float size);

    void DrawText(string text, SelneNo.Point location, SelneNo.Color color);

    void DrawText(string text, SelneNo.Point location);
}

internal interface IBookmarkContainer
{
    DjvuBookmark[] Bookmarks { get; }
}

internal interface IBufferFactory
{
    RecoveryInfo Create();

    RecoveryInfo CreateFromBytes(byte[] buffer, int offset, int count);
}

/// <summary>
/// ExactSize is 0, so a field of this type that was never assigned reads as ExactSize.
/// </summary>
internal enum CoordinateMode
{
    ExactSize = 0,

    ExactOrGreaterSize = 1
}

internal interface IClipState
{
    TransformMatrix RenderTransform { get; }

    CompositeShape Clip { get; }
}

/// <summary>
/// Has the same shape as ResultProvider but is a separate type: a lambda or method group converts
/// to either one, while an existing ResultProvider instance has to be wrapped, as in new
/// ValueFactory2&lt;T&gt;(p.Invoke), to become this type.
/// </summary>
internal delegate T0 ValueFactory2<T0>();

internal interface IPositionable
{
    BitmapRenderer GetPlacement();

    void SetPlacement(BitmapRenderer placement);

    bool IsLocked();

    void SetLocked(bool locked);

    bool GetVisible();

    void SetVisible(bool visible);

    bool GetSelected();

    void SetSelected(bool selected);

    void SetPosition(SelneNo.Point position);

    void SetPosition(SelneNo.Rectangle bounds);
}

internal interface IRangeBuffer
{
    int GetPosition();

    SelneNo.Point GetLocation();

    bool IsClosed();

    int GetLength();

    void SetLength(int length);

    void CopyFrom(IRangeBuffer source);

    void SetLimit(int limit);

    void SetRange(int start, int end);

    /// <summary>
    /// read is passed by ref, not out, so the caller must give it a value before the call and then
    /// sees whatever the implementation leaves in it.
    /// </summary>
    void ReadBytes(byte[] buffer, int offset, int count, ref int read);

    /// <summary>
    /// value is also by ref, so it needs a definite value before the call.
    /// </summary>
    void ReadInt(int index, ref int value);
}

internal delegate void QuadHandler<T0, T1, T2, T3>(T0 first, T1 second, T2 third, T3 fourth);

/// <summary>
/// Dictionary keys are unique, so each name in NameIndex maps to exactly one int, and adding an
/// existing name with Add throws ArgumentException.
/// </summary>
internal sealed class ItemIndex
{
    public ItemRecord[] Items;

    public System.Collections.Generic.Dictionary<string, int> NameIndex;
}

internal interface ITitled
{
    string GetTitle();
}

internal sealed class LicenseInfo
{
    public object LicenseState;

    public object WatermarkData;

    public int HashValue;
}

internal delegate void DualHandler<T0, T1>(T0 first, T1 second);

/// <summary>
/// The class and new() constraints limit T0 to reference types with a public parameterless
/// constructor, so an implementation can create a fresh record with new T0().
/// </summary>
internal interface IRecordWriter<T0> where T0 : class, new()
{
    void Write(NestedStreamContext context, T0 record);

    void WriteWithHeader(NestedStreamContext context, T0 record, byte header, int size);

    void WriteWithTag(NestedStreamContext context, T0 record, ushort tag);
}

internal interface IStorageEntry : IDocumentSource
{
    string GetName();

    string GetDescription();

    ulong GetOffset();

    ulong GetSize();

    object GetData();
}

internal interface IGlyphFactory
{
    BoundedText CreateGlyph(char character, PostScriptContext context);

    BoundedText CreateGlyph(char character, FontSpec2 font, PostScriptContext context);

    System.Collections.Generic.IEnumerable<BoundedText> GetGlyphs(TextOperatorBase textOperator);
}

[Tag]
internal interface IBlockDecoder
{
    void DecodeBlock(int blockIndex, int[] output, int outputOffset, int stride, byte[] data, int dataOffset, int dataLength);
}

/// <summary>
/// SoftOwner can be read and written, while IsSoftOwnerSet is read-only, so whether a soft owner
/// counts as set is reported by the implementation and cannot be assigned by callers.
/// </summary>
[Tag]
internal interface IDwgObject : DatabaseObject
{
    string HardOwner { get; set; }

    string SoftOwner { get; set; }

    bool IsSoftOwnerSet { get; }

    DwgObjectKind2 DwgObjectType { get; }
}

[Tag]
internal interface IStreamPosition
{
    long GetOffset();

    void Commit();
}

internal interface IToggleState
{
    bool IsHidden();

    void SetHidden(bool hidden);

    void SetSelectable(bool selectable);

    void SetLevel(int level);

    void SetOrder(int order);
}

internal interface IEncodedStream
{
    System.IO.MemoryStream GetStream();

    System.Collections.Generic.List<int> GetOffsets();

    bool IsEncoded();

    void SetEncoded(bool encoded);
}

internal interface IImageTransform
{
    void Rotate(SelneNo.RotateFlipType rotateFlipType);

    void Resize(int newWidth, int newHeight, SelneNo.ResizeType resizeType);

    /// <summary>
    /// The overload is chosen from the argument types: Resize(2, 3, t) binds to the int size
    /// version above, while Resize(0.5, 0.5, t) binds to this ratio version.
    /// </summary>
    void Resize(double widthRatio, double heightRatio, SelneNo.ResizeType resizeType);

    void SetBackground(float angle, bool resizeProportionally, SelneNo.Color backgroundColor);

    void Crop(SelneNo.Rectangle rectangle);
}

internal interface IFileSource
{
    IPropertyBag GetStyle();

    string GetPath();

    void SetPath(string path);

    FileSourceData GetSource();

    void SetSource(FileSourceData source);

    bool Accept(BaseNode node, IOutputSink sink);

    bool Contains(BaseNode node, string name);

    string GetEntry(BaseNode node);
}

internal interface IProgressSource2
{
    SelneNo.ProgressEventHandler ProgressEventHandler { get; }
}

internal interface IDeviceContext
{
    int GetTextAlign();

    int GetBkMode();

    int SetFillMode(SelneNo.FillMode fillMode);

    SelneNo.FileFormats.Emf.MetaObject CreatePen(SelneNo.Pen pen);

    SelneNo.FileFormats.Emf.MetaObject CreateBrush(SelneNo.Brush brush);

    SelneNo.FileFormats.Emf.MetaObject CreateFont(SelneNo.Font font);
}

/// <summary>
/// Register is overloaded on the key type, so Register(3, run) picks the int version and
/// Register("a", run) picks the string version.
/// </summary>
internal interface IRegistry2
{
    void Register(int id, GlyphRun2 run);

    void Register(string name, GlyphRun2 run);
}

internal sealed class ContextPayload
{
    public object Payload;

    public object Context;

    public int Revision;
}

/// <summary>
/// Backed by uint, so no member is negative; N2ColorData through N9ColorData rise by 16777216
/// (2^24) each, and N10CcolorData through N15ColorData rise by the same step starting from
/// 1094929490.
/// </summary>
internal enum ColorSpaceSignature : uint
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

internal sealed class WeightedSource
{
    public double Weight;

    public Quad Source;
}

/// <summary>
/// Render is the only member and it is abstract, so every concrete subclass must override it.
/// </summary>
internal abstract class RasterRenderer
{
    public abstract void Render(SelneNo.RasterImage image, SelneNo.Rectangle rectangle, int[] pixels);
}

internal interface IPropertyInfo
{
    byte GetKind();

    string GetName();

    string GetDescription();

    object GetValue();

    object GetDefault();

    IStatsSource GetOwner();
}

/// <summary>
/// Enumeration yields IResourceEntry, while the indexer and Add work with IRuleContainer, so items
/// reached through foreach and through this[int] have different static types.
/// </summary>
internal interface IItemCollection2 : System.Collections.Generic.IEnumerable<IResourceEntry>, System.Collections.IEnumerable
{
    long GetTotalSize();

    /// <summary>
    /// IndexerName sets the name that other languages and reflection see for this indexer; "Item"
    /// is also the name C# uses when the attribute is absent.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    IRuleContainer this[int index] { get; set; }

    void Add(IRuleContainer item);
}

internal interface ICurrentItem
{
    IRuleContainer GetCurrent();
}

/// <summary>
/// BinaryWriter writes values without field names or separators, so ReadObject must read the same
/// types in exactly the order WriteObject wrote them, or every later read is misaligned.
/// </summary>
internal interface IBinarySerializer
{
    void WriteObject(object value, System.IO.BinaryWriter writer);

    object ReadObject(System.IO.BinaryReader reader);
}

internal interface IDocumentParts
{
    ProcessingOptions GetHeader();

    PipelineStage GetTables();

    RenderEngine GetBlocks();

    OperandStack GetObjects();

    FrameBuffer GetEntities();

    ILogger GetLogger();

    ItemBag GetSummary();

    void Apply(ByteSegmentCursor cursor);
}

/// <summary>
/// The result is a short, so the value an override returns must fit in -32768 through 32767.
/// </summary>
internal abstract class ValueCalculator : AssetMetadata
{
    public abstract short Calculate(BaseNode node);
}

/// <summary>
/// The last type parameter is the result: TripleCombiner&lt;int, int, int, bool&gt; takes three
/// ints and returns a bool.
/// </summary>
internal delegate T3 TripleCombiner<T0, T1, T2, T3>(T0 first, T1 second, T2 third);

internal delegate void Notifier<T0>(T0 value);

internal interface IValidatable
{
    bool IsValid();
}

/// <summary>
/// The output type comes first: Converter2&lt;string, int&gt; takes an int and returns a string,
/// the reverse of the order IConverter uses.
/// </summary>
internal delegate T0 Converter2<T0, T1>(T1 input);

internal interface IResolver
{
    /// <summary>
    /// The class constraint limits T to reference types, so value types cannot be passed through
    /// Resolve.
    /// </summary>
    T Resolve<T>(T value) where T : class;

    /// <summary>
    /// Returns IDisposable, so a caller can place the work in a using block, and Dispose then runs
    /// when the block exits, even when an exception leaves it.
    /// </summary>
    System.IDisposable BeginScope();
}

/// <summary>
/// Four static arrays shared across the process; readonly prevents replacing them but not changing
/// their elements.
/// </summary>
internal static class LookupTables6
{
    public static readonly int[] Offsets;

    public static readonly int[] Steps;

    public static readonly int[] Masks;

    public static readonly int[] Shifts;
}

internal interface IMatrixOperations
{
    void Transform(float[] values, SampleFilter filter);

    bool Validate(float[] values);

    float Lerp(float from, float to);

    float Evaluate(float value);

    float GetRed();

    float GetGreen();

    float GetBlue();

    float GetAlpha();
}

/// <summary>
/// MinValue and MaxValue are shorts, so they are limited to -32768 through 32767, the same range as
/// the elements of Weights and Offsets.
/// </summary>
internal sealed class ChannelTable
{
    public int Rows;

    public int Columns;

    public short[] Weights;

    public short[] Offsets;

    public short MinValue;

    public short MaxValue;
}

internal interface ILineWriter
{
    void Append(string text);

    void Insert(string text);

    void Clear();
}

/// <summary>
/// An ISurrogateSelector is the standard .NET serialization hook for supplying a substitute
/// serializer per type; Serialize and Deserialize work on whatever Stream the caller supplies.
/// </summary>
internal interface ISerializationHost
{
    System.Runtime.Serialization.ISurrogateSelector GetSelector();

    void SetSelector(System.Runtime.Serialization.ISurrogateSelector selector);

    object Deserialize(System.IO.Stream stream);

    void Serialize(System.IO.Stream stream, object graph);
}

internal sealed class ReferenceEntry
{
    public ReferenceTarget Target;

    public byte Flags;
}

/// <summary>
/// Neither field is readonly, so either array can be replaced at runtime and every reader then sees
/// the new one; Tables is indexed three levels deep, as Tables[i][j][k], and each inner array can
/// have its own length.
/// </summary>
internal static class CodeTables2
{
    public static int[] Codes;

    public static int[][][] Tables;
}

internal interface IRasterFiller : IPixelWriter
{
    void Fill(SelneNo.Rectangle rectangle, long[] pixels);
}

/// <summary>
/// WriteAttribute and WriteElement have four overloads each: WriteElement("w", 5) binds to the int
/// version, and adding a third string argument selects the version that takes a unit.
/// </summary>
internal interface IXmlWriter : ILookupIndex
{
    void WriteAttribute(string name);

    void WriteAttribute(string name, string value);

    void WriteAttribute(string name, int value);

    void WriteAttribute(string name, int value, string unit);

    void WriteElement(string name);

    void WriteElement(string name, string value);

    void WriteElement(string name, int value);

    void WriteElement(string name, int value, string unit);
}

/// <summary>
/// As a class, a new instance starts with HasValue false and X, Y, Width, Height and Index all 0.
/// </summary>
internal sealed class BoundsRecord
{
    public int X;

    public int Y;

    public bool HasValue;

    public int Width;

    public int Height;

    public int Index;
}

internal sealed class SegmentSet
{
    public SegmentHeader Header;

    public SegmentData Segment1;

    public SegmentData Segment2;

    public SegmentData Segment3;

    public SegmentData Segment4;

    public SegmentData Segment5;

    public SegmentData Segment6;
}

/// <summary>
/// The values run from 0 through 19 with no gaps, so casting any int in that range gives a named
/// member, and Number, at 0, is the default.
/// </summary>
internal enum CssUnit
{
    Number = 0,

    Percent = 1,

    Ems = 2,

    Exs = 3,

    Px = 4,

    Cm = 5,

    Mm = 6,

    In = 7,

    Pt = 8,

    Pc = 9,

    Deg = 10,

    Rad = 11,

    Grad = 12,

    Ms = 13,

    S = 14,

    Hz = 15,

    Khz = 16,

    Dpi = 17,

    Dpcm = 18,

    Dppx = 19
}

/// <summary>
/// NONE is 0, so a field of this type that was never assigned reads as NONE.
/// </summary>
[Tag]
internal enum AcdsRecordKind
{
    NONE = 0,

    ACDSDATA = 1,

    ACDSSCHEMA = 2,

    ACDSRECORD = 3
}

/// <summary>
/// count is passed separately from the list, so the signature does not tie it to handles.Count.
/// </summary>
internal interface IHandleWriter : IToggleState
{
    void WriteHandles(System.Collections.Generic.IList<long> handles, int count);
}

/// <summary>
/// The members are int codes, and no two of them share a value.
/// </summary>
internal enum WebpChunkType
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

/// <summary>
/// Opacity is a byte, so it is limited to 0 through 255.
/// </summary>
[Tag]
internal interface ILayerProperties
{
    byte Opacity { get; set; }

    BlendModeKind BlendMode { get; set; }

    bool IsVisible { get; set; }
}

internal interface IFlushable
{
    void Flush();
}

/// <summary>
/// Each colour channel is a byte, from 0 through 255, while Index is a full int.
/// </summary>
internal sealed class ColorValue2
{
    public int Index;

    public byte Red;

    public byte Green;

    public byte Blue;
}

/// <summary>
/// Eleven fields: nine bytes and two bools, Option7 and Option11, and all start at 0 or false.
/// </summary>
internal sealed class OptionSet
{
    public byte Option1;

    public byte Option2;

    public byte Option3;

    public byte Option4;

    public byte Option5;

    public byte Option6;

    public bool Option7;

    public byte Option8;

    public byte Option9;

    public byte Option10;

    public bool Option11;
}

/// <summary>
/// Value is protected, so only this class and its subclasses can read or write it; it starts as
/// null for a reference T0 and as the type's default for a value type.
/// </summary>
internal abstract class ValueHolder6<T0> : PixelBufferBase
{
    protected T0 Value;
}

/// <summary>
/// Twelve get/set pairs, each reading or replacing one StateSlot.
/// </summary>
internal interface IStateSlots
{
    StateSlot GetFront();

    void SetFront(StateSlot slot);

    StateSlot GetBack();

    void SetBack(StateSlot slot);

    StateSlot GetLeft();

    void SetLeft(StateSlot slot);

    StateSlot GetRight();

    void SetRight(StateSlot slot);

    StateSlot GetTop();

    void SetTop(StateSlot slot);

    StateSlot GetBottom();

    void SetBottom(StateSlot slot);

    StateSlot GetCenter();

    void SetCenter(StateSlot slot);

    StateSlot GetInner();

    void SetInner(StateSlot slot);

    StateSlot GetOuter();

    void SetOuter(StateSlot slot);

    StateSlot GetHover();

    void SetHover(StateSlot slot);

    StateSlot GetActive();

    void SetActive(StateSlot slot);

    StateSlot GetFocus();

    void SetFocus(StateSlot slot);
}

internal interface IBoundedVisual : IRenderSettings, IPageSettings
{
    SelneNo.Rectangle GetBounds();

    void SetBounds(SelneNo.Rectangle bounds);

    bool IsVisible();

    void SetVisible(bool visible);
}

/// <summary>
/// Numbering starts at 1, so default(ShadingType), which is 0, matches no named member; the values
/// 1 through 7 are contiguous.
/// </summary>
internal enum ShadingType
{
    FunctionBased = 1,

    Axial = 2,

    Radial = 3,

    FreeFormGouraudShadedTriangleMesh = 4,

    LatticeFormGouraudShadedTriangleMesh = 5,

    CoonsPatchMesh = 6,

    TenzorProductPatchMesh = 7
}

/// <summary>
/// The constraint limits T0 to BaseValue or its subtypes, so Produce always returns something
/// usable as a BaseValue.
/// </summary>
internal interface IProducer<T0> where T0 : BaseValue
{
    T0 Produce();
}

internal interface INormalizer
{
    long Normalize(long value);
}

/// <summary>
/// The exposed Stack&lt;TransformMatrix&gt; is last in, first out, and calling Pop on it while it
/// is empty throws InvalidOperationException.
/// </summary>
internal interface IStateStack
{
    System.Collections.Generic.Stack<TransformMatrix> GetStateStack();

    void PushState(IClipState state);

    void PopState(IClipState state);
}

internal interface IEntityReader
{
    IRecordStream ReadEntity(BaseNode node, long offset, AssetMetadata metadata);

    IAssetCatalog ReadRecord(BaseNode node, long offset, AssetMetadata metadata);
}

internal interface IValueArray
{
    void SetValues(float[] values, float[] weights);

    float[] GetValues();
}

[Tag]
internal interface ITreeNodes
{
    ITextRun GetCurrent();

    ITextRun[] CreateRuns(string[] lines, ITextStyle style, IParagraphFormat format);

    void Add(ITextRun run);

    void Insert(ITextRun run, int index);

    void RemoveAt(int index);

    void Clear();

    ITextRun[] Items { get; }

    string Text { get; }
}

[Tag]
internal interface IGradientStop
{
    SelneNo.Color Color { get; set; }

    int Location { get; set; }

    int MedianPointLocation { get; set; }
}

internal interface IPropertyContainer : IPropertyHost, IJkhProvider, IFontResolver
{
    IDocumentLoader2 GetMetadata();

    ItemTable GetProperty(string name);

    void SetProperty(string name, ItemTable value);

    void RemoveProperty(string name);

    void RemoveTag(string name);
}

internal interface IStringConverter
{
    string Encode(object value);

    object Decode(string text);
}

/// <summary>
/// Six doubles that are copied as a unit on assignment; a default instance has all six at 0,
/// including both scale fields.
/// </summary>
internal struct AffineMatrix3
{
    public double ScaleX;

    public double ShearY;

    public double ShearX;

    public double ScaleY;

    public double OffsetX;

    public double OffsetY;
}

/// <summary>
/// Ascii is 0, so a field of this type that was never assigned reads as Ascii.
/// </summary>
[Tag]
internal enum DxfFileFormat
{
    Ascii = 0,

    Binary = 1
}

/// <summary>
/// HEADER through THUMBNAILIMAGE are single bits from 2 to 128, but ACDSDATA is 129, which equals
/// THUMBNAILIMAGE | Another. A bit test such as (s &amp; THUMBNAILIMAGE) != 0 is therefore also
/// true for ACDSDATA, so compare with == to tell the two apart.
/// </summary>
[Tag]
internal enum DwgSection
{
    NotSet = 0,

    Another = 1,

    HEADER = 2,

    TABLES = 4,

    BLOCKS = 8,

    ENTITIES = 16,

    CLASSES = 32,

    OBJECTS = 64,

    THUMBNAILIMAGE = 128,

    ACDSDATA = 129
}

internal interface IDrawingCommands
{
    void AddPaper(PaperSettings paper);

    void RemovePaper(PaperSettings paper);

    void AddClip(CompositeShape clip);

    void RemoveClip(CompositeShape clip);

    void AddBrush(ClosedShape shape);

    void RemoveBrush(ClosedShape shape);

    void ApplyOperation(PolylineShape shape);

    void ApplyFilter(BezierCurve2 curve);

    void AddPath(ShapeGroup2 group);

    void RemovePath(ShapeGroup2 group);

    void ApplyState(TextShape2 text);

    void ApplyStyle(PictureShape picture);

    void Reset();
}

internal delegate int IntMapper(int value);

internal interface ITokenSource
{
    IGlyphEntry GetGlyph();

    string GetText();
}

internal interface IImageLoader4 : IPageProvider
{
    DecodedImage Load(SelneNo.StreamContainer stream, long offset, PsdHeader header, SelneNo.IColorPalette palette);
}

/// <summary>
/// GetScale and SetScale repeat the signatures in IDwgObjectData, and GetReference has no matching
/// setter here, unlike GetOwner.
/// </summary>
[Tag]
internal interface IOwnedObject : IDimensionSettings, IFrameDimensions, ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    Vector3D GetOwner();

    void SetOwner(Vector3D owner);

    Vector3D GetReference();

    double GetScale();

    void SetScale(double scale);
}

/// <summary>
/// Last is 4, which equals the number of members before it, so the values 0 through 3 cover every
/// kind below Last.
/// </summary>
internal enum ImageContentType
{
    Default = 0,

    Picture = 1,

    Photo = 2,

    Graph = 3,

    Last = 4
}

internal sealed class PairHolder
{
    public CodecContext Primary;

    public CodecState4 Secondary;
}

internal interface IEntryCollection2
{
    void AddEntry(string name, EntryData entry, bool overwrite);

    bool Contains(IDocumentSource source);

    void ReplaceEntry(string name, EntryData entry, bool overwrite);
}

/// <summary>
/// The last type parameter is the result: BinaryFunc&lt;int, int, long&gt; combines two ints into a
/// long.
/// </summary>
internal delegate T2 BinaryFunc<T0, T1, T2>(T0 left, T1 right);

/// <summary>
/// The values run 0 through 3 with no gaps, and Btn, at 0, is the default.
/// </summary>
internal enum FieldKind
{
    Btn = 0,

    Tx = 1,

    Ch = 2,

    Sig = 3
}

/// <summary>
/// The input type comes first and the output second: IConverter&lt;int, string&gt;.Convert maps an
/// int to a string.
/// </summary>
internal interface IConverter<T0, T1>
{
    T1 Convert(T0 value);
}

[Tag]
internal interface IChildContainer
{
    int GetCount();

    void SetCount(int count);

    System.Collections.Generic.List<ITextStyleNode> GetChildren();

    int GetFlags();

    void SetParent(PropertyDictionary2 parent);

    void SetHandler(DxfCodeList handler);
}

internal delegate int BufferHandler(int value, int[] buffer, int offset);

/// <summary>
/// Wraps a single bool in a class so that one instance can be shared by reference, and every holder
/// then sees a change to IsEnabled.
/// </summary>
internal sealed class ToggleFlag
{
    public bool IsEnabled;
}
