/// <summary>
/// Adds a row-returning read to the partial ARGB loader contract; because it inherits that
/// interface, any implementation can also be passed where an IPartialArgb32PixelLoader is expected,
/// such as the loader argument of IDicomRegionLoader.LoadRegion.
/// </summary>
internal interface IArgbPixelLoader : SelneNo.IPartialArgb32PixelLoader
{
    int[] ReadArgbRow();
}
/// <summary>
/// Only getters are declared, so the six strings are read-only through this interface; BaseNode
/// must itself be an interface here, since an interface can only inherit interfaces.
/// </summary>
internal interface IResourceNames : BaseNode, IEntryCollection2
{
    string DisplayName();
    string Description();
    string Category();
    string Title();
    string Author();
    string Copyright();
}


/// <summary>
/// Width, height and resolution are exposed as separate getter and setter methods rather than
/// properties; resolution is a short, so values outside -32768 to 32767 cannot be passed to
/// SetResolution.
/// </summary>
[Tag]
internal interface IDimensionSettings : IFrameDimensions, ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    double Width();
    void SetWidth2(double width);
    double Height();
    void SetHeight2(double height);
    short Resolution();
    void SetResolution(short resolution);
}


/// <summary>
/// ProcessStream takes the concrete MemoryStream type, so callers holding a general Stream, such as
/// a file stream, must copy it into a MemoryStream before calling.
/// </summary>
internal interface IStreamBufferProcessor : SelneNo.IAdvancedBufferProcessor, SelneNo.IBufferProcessor
{
    void ProcessStream(System.IO.MemoryStream stream);
}


/// <summary>
/// Being a struct with public fields, a PointInt is copied on assignment, so changing X or Y on a
/// copy leaves the original unchanged; default(PointInt) is (0, 0).
/// </summary>
internal struct PointInt
{
    public int X;
    public int Y;
}


/// <summary>
/// Transform maps one byte array to another, and the two getters return 32-bit and 64-bit integers
/// separately, so callers needing either width use the matching method instead of casting.
/// </summary>
internal interface IByteTransform
{
    byte[] Transform(byte[] data);
    int GetInt32Value();
    long GetInt64Value();
}


/// <summary>
/// Center has value 0, so default(AnchorPosition) and an uninitialised field both read as Center;
/// without a Flags attribute the five values are not meant to be OR-ed together.
/// </summary>
internal enum AnchorPosition
{
    Center = 0,
    Inset = 1,
    Outset = 2,
    Left = 3,
    Right = 4
}


/// <summary>
/// Both methods take the same buffer, offset, length and index arguments, so a block written with a
/// given index can be read back by passing the same index and a buffer of the same length.
/// </summary>
internal interface IBlockWriter
{
    void WriteBlock(byte[] buffer, int offset, int length, int index);
    void ReadBlock(byte[] buffer, int offset, int length, int index);
}


/// <summary>
/// Declares 50 get and set pairs of type ayd, named A1 to A9 through E1 to E9 and then F1 to F5, so
/// an implementer must supply all 100 methods.
/// </summary>
internal interface IFieldAccessors
{
    ayd GetLinkA1();
    void SetLinkA1(ayd value);
    ayd GetLinkA2();
    void SetLinkA2(ayd value);
    ayd GetLinkA3();
    void SetLinkA3(ayd value);
    ayd GetLinkA4();
    void SetLinkA4(ayd value);
    ayd GetLinkA5();
    void SetLinkA5(ayd value);
    ayd GetLinkA6();
    void SetLinkA6(ayd value);
    ayd GetLinkA7();
    void SetLinkA7(ayd value);
    ayd GetLinkA8();
    void SetLinkA8(ayd value);
    ayd GetLinkA9();
    void SetLinkA9(ayd value);
    ayd GetLinkB1();
    void SetLinkB1(ayd value);
    ayd GetLinkB2();
    void SetLinkB2(ayd value);
    ayd GetLinkB3();
    void SetLinkB3(ayd value);
    ayd GetLinkB4();
    void SetLinkB4(ayd value);
    ayd GetLinkB5();
    void SetLinkB5(ayd value);
    ayd GetLinkB6();
    void SetLinkB6(ayd value);
    ayd GetLinkB7();
    void SetLinkB7(ayd value);
    ayd GetLinkB8();
    void SetLinkB8(ayd value);
    ayd GetLinkB9();
    void SetLinkB9(ayd value);
    ayd GetLinkC1();
    void SetLinkC1(ayd value);
    ayd GetLinkC2();
    void SetLinkC2(ayd value);
    ayd GetLinkC3();
    void SetLinkC3(ayd value);
    ayd GetLinkC4();
    void SetLinkC4(ayd value);
    ayd GetLinkC5();
    void SetLinkC5(ayd value);
    ayd GetLinkC6();
    void SetLinkC6(ayd value);
    ayd GetLinkC7();
    void SetLinkC7(ayd value);
    ayd GetLinkC8();
    void SetLinkC8(ayd value);
    ayd GetLinkC9();
    void SetLinkC9(ayd value);
    ayd GetLinkD1();
    void SetLinkD1(ayd value);
    ayd GetLinkD2();
    void SetLinkD2(ayd value);
    ayd GetLinkD3();
    void SetLinkD3(ayd value);
    ayd GetLinkD4();
    void SetLinkD4(ayd value);
    ayd GetLinkD5();
    void SetLinkD5(ayd value);
    ayd GetLinkD6();
    void SetLinkD6(ayd value);
    ayd GetLinkD7();
    void SetLinkD7(ayd value);
    ayd GetLinkD8();
    void SetLinkD8(ayd value);
    ayd GetLinkD9();
    void SetLinkD9(ayd value);
    ayd GetLinkE1();
    void SetLinkE1(ayd value);
    ayd GetLinkE2();
    void SetLinkE2(ayd value);
    ayd GetLinkE3();
    void SetLinkE3(ayd value);
    ayd GetLinkE4();
    void SetLinkE4(ayd value);
    ayd GetLinkE5();
    void SetLinkE5(ayd value);
    ayd GetLinkE6();
    void SetLinkE6(ayd value);
    ayd GetLinkE7();
    void SetLinkE7(ayd value);
    ayd GetLinkE8();
    void SetLinkE8(ayd value);
    ayd GetLinkE9();
    void SetLinkE9(ayd value);
    ayd GetLinkF1();
    void SetLinkF1(ayd value);
    ayd GetLinkF2();
    void SetLinkF2(ayd value);
    ayd GetLinkF3();
    void SetLinkF3(ayd value);
    ayd GetLinkF4();
    void SetLinkF4(ayd value);
    ayd GetLinkF5();
    void SetLinkF5(ayd value);
}


/// <summary>
/// Guid is a value type, so Id() never returns null and SetId cannot be given null.
/// </summary>
[Tag]
internal interface IIdentifiable : IRenderOptions
{
    System.Guid Id();
    void SetId(System.Guid id);
}


/// <summary>
/// GetAttributeCount returns object rather than int, so a caller must cast or unbox the result
/// before using it as a loop bound with GetAttributeByIndex or GetValueAt.
/// </summary>
internal interface IAttributeStore : ICounterState
{
    object GetAttributeByIndex(int index);
    object GetAttributeCount();
    IGlyphMap GetOwnerNode();
    IObjectAccessor GetAccessor();
    void SetEnabled(bool enabled);
    object GetValueAt(int index);
    string FormatPair(object first, object second);
    void UpdateRange(object target, int start, int count, object value);
}


/// <summary>
/// FillType has only a getter, so the fill kind cannot be changed through this interface.
/// </summary>
[Tag]
internal interface IFillable
{
    FillKind FillType { get; }
}


/// <summary>
/// Data is an unmanaged pointer the garbage collector does not track, so the memory it addresses
/// must stay pinned or unmanaged for as long as the entry is used, and the field can only be
/// touched in unsafe code; nothing in the struct ties Length to the size of that memory.
/// </summary>
internal struct ScanEntry
{
    internal int Length;
    internal unsafe byte* Data;
    internal byte Value;
}


/// <summary>
/// A sealed class rather than a struct, so every holder of a Stamp reference sees changes made to
/// Low or High through any other reference.
/// </summary>
internal sealed class Stamp
{
    public uint Low;
    public uint High;
}


/// <summary>
/// Copying this struct copies the Data reference, not the array, so two copies share the same bytes
/// while their Offset, Message and Mode fields change independently.
/// </summary>
internal struct RecoveryInfo
{
    public byte[] Data;
    public int Offset;
    public ReadStatus Owner;
    public string Message;
    public SelneNo.DataRecoveryMode Mode;
}


/// <summary>
/// ParentRule is typed as ICssRule, so rules can form a chain toward an enclosing rule, while
/// ParentStyleSheet points to the containing IRuleContainer; CssText is the only writable member.
/// </summary>
internal interface ICssRule
{
    short Type { get; }
    string CssText { get; set; }
    IRuleContainer ParentStyleSheet { get; }
    ICssRule ParentRule { get; }
}


/// <summary>
/// Members run without gaps from NONE = 0 to 95, so casting any integer from 0 through 95 yields a
/// named value, and NONE is what default(ObjectType) produces.
/// </summary>
[Tag]
internal enum ObjectType
{
    NONE = 0,
    ACSH_HISTORY_CLASS = 1,
    ACSH_PYRAMID_CLASS = 2,
    ACAD_PROXY_OBJECT = 3,
    ACDBNAVISWORKSMODELDEF = 4,
    ACMDATAENTRYBLOCK = 5,
    ACDB_BLOCKREPRESENTATION_DATA = 6,
    ACDB_ALDIMOBJECTCONTEXTDATA_CLASS = 7,
    ACDB_MTEXTOBJECTCONTEXTDATA_CLASS = 8,
    ACDB_MLEADEROBJECTCONTEXTDATA_CLASS = 9,
    ACDB_DYNAMICBLOCKPURGEPREVENTER_VERSION = 10,
    ACAD_EVALUATION_GRAPH = 11,
    BLOCKVISIBILITYGRIP = 12,
    BLOCKFLIPGRIP = 13,
    BLOCKLINEARGRIP = 14,
    BLOCKXYGRIP = 15,
    BLOCKALIGNMENTGRIP = 16,
    BLOCKSTRETCHACTION = 17,
    BLOCKSCALEACTION = 18,
    BLOCKFLIPACTION = 19,
    BLOCKMOVEACTION = 20,
    BLOCKGRIPLOCATIONCOMPONENT = 21,
    BLOCKROTATIONGRIP = 22,
    BLOCKPOINTPARAMETER = 23,
    ACAMGFILTERDAT = 24,
    ACDBASSOCPERSSUBENTMANAGER = 25,
    ACDBPERSSUBENTMANAGER = 26,
    ACDBDICTIONARYWDFLT = 27,
    ACDBASSOCNETWORK = 28,
    ACDBPLACEHOLDER = 29,
    BREAKDATA = 30,
    BLOCKVISIBILITYPARAMETER = 31,
    BLOCKBASEPOINTPARAMETER = 32,
    BLOCKALIGNMENTPARAMETER = 33,
    BLOCKROTATIONPARAMETER = 34,
    BLOCKROTATEACTION = 35,
    BLOCKLINEARPARAMETER = 36,
    BLOCKFLIPPARAMETER = 37,
    DATATABLE = 38,
    DBCOLOR = 39,
    DGNDEFINITION = 40,
    DWFDEFINITION = 41,
    PDFDEFINITION = 42,
    DICTIONARY = 43,
    ACMDATADICTIONARY = 44,
    DICTIONARYVAR = 45,
    DIMASSOC = 46,
    FIELD = 47,
    FIELDLIST = 48,
    GEODATA = 49,
    GROUP = 50,
    IDBUFFER = 51,
    IMAGEDEF = 52,
    IMAGEDEF_REACTOR = 53,
    LAYER_INDEX = 54,
    LAYER_FILTER = 55,
    LAYOUT = 56,
    LIGHTLIST = 57,
    MATERIAL = 58,
    MLINESTYLE = 59,
    OBJECT_PTR = 60,
    PLOTSETTINGS = 61,
    RASTERVARIABLES = 62,
    RENDERENVIRONMENT = 63,
    RENDERGLOBAL = 64,
    MENTALRAYRENDERSETTINGS = 65,
    RAPIDRTRENDERENVIRONMENT = 66,
    RAPIDRTRENDERSETTINGS = 67,
    SECTIONMANAGER = 68,
    SECTIONSETTINGS = 69,
    SECTION = 70,
    SPATIAL_INDEX = 71,
    SPATIAL_FILTER = 72,
    SORTENTSTABLE = 73,
    SKYLIGHT_BACKGROUND = 74,
    TABLESTYLE = 75,
    UNDERLAYDEFINITION = 76,
    VISUALSTYLE = 77,
    ACDBDETAILVIEWSTYLE = 78,
    VBA_PROJECT = 79,
    WIPEOUTVARIABLES = 80,
    SUNSTUDY = 81,
    TABLECONTENT = 82,
    TABLEGEOMETRY = 83,
    SUN = 84,
    XRECORD = 85,
    CELLSTYLEMAP = 86,
    TABLEFORMAT = 87,
    CONTENTFORMAT = 88,
    MARGIN = 89,
    GRIDFORMAT = 90,
    CELLMARGIN = 91,
    CELLSTYLE = 92,
    MLEADERSTYLE = 93,
    SCALE = 94,
    ACDBSECTIONVIEWSTYLE = 95
}


/// <summary>
/// Each member is a distinct power of two from 1 to 128, so all eight fit in one byte and combine
/// with bitwise OR, for example Dxf | Dwg gives 3; there is no member with value 0, so an empty
/// combination has no name.
/// </summary>
[Tag]
[System.Flags]
internal enum CadFormat
{
    Dxf = 1,
    Dwg = 2,
    Dgn = 4,
    Dwf = 8,
    Ifc = 16,
    Stl = 32,
    IGES = 64,
    CFF2 = 128
}


internal interface IJkhProvider
{
    IItemCollection2 GetProvider();
}


/// <summary>
/// Source and destination have separate offsets, so the read position in the int array and the
/// write position in the byte array are independent; channel and bitsPerSample are the only other
/// inputs the implementation receives.
/// </summary>
[Tag]
internal interface IIntBlockWriter
{
    void WriteIntBlock(int channel, int[] source, int sourceOffset, int count, byte[] destination, int destinationOffset, int bitsPerSample);
}


/// <summary>
/// Clone returns IPageSettings, so cloning an IGdiPageSettings through this method gives a
/// reference that must be cast back before ApplyTo can be called.
/// </summary>
internal interface IPageSettings
{
    SelneNo.GraphicsUnit PageUnit { get; set; }
    IPageSettings Clone();
}


/// <summary>
/// Count is a method, not a property, so a caller writes Count() when bounding loops over the
/// indexer.
/// </summary>
internal interface IIndexedCollection
{
    int Count();
    /// <summary>
    /// IndexerName fixes the name other .NET languages see for the indexer; "Item" is also the name
    /// the compiler uses when the attribute is absent.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    ValueBase this[int index] { get; }
}


/// <summary>
/// Shares its parameter shape with IIntFilter but works on long arrays; the two interfaces are
/// unrelated types, so one implementation does not satisfy the other.
/// </summary>
internal interface ISignalFilter
{
    long[] Filter(long[] data, int offset, int count, int stride);
}


internal interface IProgressSource
{
    SelneNo.ProgressManagement.ProgressEventHandlerInfo ProgressEventHandlerInfo { get; }
}


internal interface IIntFilter
{
    int[] Filter(int[] data, int offset, int count, int stride);
}


/// <summary>
/// ReadRecord and WriteRecord take the position by ref, so the implementation can update the
/// caller's variable; reading or writing several records in sequence means passing the same
/// variable each time.
/// </summary>
internal interface IGraphicsState
{
    int GetId();
    SelneNo.Point GetOrigin();
    bool IsEnabled();
    int GetLevel();
    void SetLevel(int level);
    uint GetColorBits();
    void SetColorBits(uint bits);
    void SetFlags(int flags);
    void SetOrigin(int x, int y);
    void ReadRecord(byte[] buffer, int offset, object target, int length, ref int position);
    void WriteRecord(object source, int length, ref int position);
}


/// <summary>
/// FontIndex and LanguageIndex are get-only, so CopyFrom is the only member here through which
/// another style's values for them could be taken over.
/// </summary>
[Tag]
internal interface ITextStyle
{
    double FontSize { get; set; }
    int FontIndex { get; }
    string FontName { get; set; }
    bool AutoLeading { get; set; }
    double Leading { get; set; }
    int Tracking { get; set; }
    int Kerning { get; set; }
    KerningMode AutoKerning { get; set; }
    SelneNo.Color FillColor { get; set; }
    SelneNo.Color StrokeColor { get; set; }
    bool HindiNumbers { get; set; }
    bool FauxBold { get; set; }
    bool FauxItalic { get; set; }
    bool Underline { get; set; }
    bool Strikethrough { get; set; }
    BaselineMode FontBaseline { get; set; }
    double BaselineShift { get; set; }
    CapsMode FontCaps { get; set; }
    bool StandardLigatures { get; set; }
    bool DiscretionaryLigatures { get; set; }
    bool ContextualAlternates { get; set; }
    int LanguageIndex { get; }
    double VerticalScale { get; set; }
    double HorizontalScale { get; set; }
    bool Fractions { get; set; }
    void CopyFrom(ITextStyle other);
    bool IsEqualTo(ITextStyle other);
}


/// <summary>
/// Returns a bool, letting the handler report to its caller whether the block read for the given
/// buffer range succeeded.
/// </summary>
internal delegate bool ReadBlockHandler(CodestreamDecodingContext context, byte[] buffer, int offset, int count);


internal interface IFloatScaler
{
    dbk Scale(float factor);
}


internal sealed class ColorHeader
{
    public byte Kind;
    public byte Flags;
    public uint Length;
    public int Offset;
}


internal interface IGaussianKernel : IShadowProperties
{
    double Sigma { get; }
}
/// <summary>
/// Both members take width and height; CreateBuffer produces an int array for those dimensions and
/// Apply takes the pixel array as input and returns an int array.
/// </summary>
internal abstract class PixelTransformBase
{
    public abstract int[] CreateBuffer(int width, int height);
    public abstract int[] Apply(int width, int height, int[] pixels);
}
/// <summary>
/// SyncRoot returns an object that callers can lock on to coordinate access across threads.
/// </summary>
internal interface ISynchronized
{
    object SyncRoot { get; }
}
/// <summary>
/// Declared readonly without initialisers here, so each array reference can only be assigned during
/// static initialisation; the array elements themselves stay writable, and several fields are
/// jagged arrays of up to four levels.
/// </summary>
internal static class CodecTables
{
    public static readonly byte[] CodeLengths;
    public static readonly byte[] HuffmanCodes;
    public static readonly byte[] CodeOrder;
    public static readonly short[] QuantTableA;
    public static readonly short[] QuantTableB;
    public static readonly byte[][][][] ContextTableA;
    public static readonly sbyte[][] DeltaTableA;
    public static readonly byte[][] ColorTransformTable;
    public static readonly byte[][][][] ContextTableB;
    public static readonly byte[] ByteTableA;
    public static readonly byte[] ByteTableB;
    public static readonly byte[] BitReverseTable;
    public static readonly byte[] StaticTableA;
    public static readonly byte[] StaticTableB;
    public static readonly byte[] StaticTableC;
    public static readonly byte[][] ByteGridA;
    public static readonly sbyte[][] DeltaTableB;
    public static readonly sbyte[][] LengthExtra;
    public static readonly byte[][][] LiteralTree;
    public static readonly sbyte[][] DeltaTableC;
    public static readonly byte[] ByteTableC;
    public static readonly sbyte[][] OffsetTableA;
    public static readonly sbyte[][] OffsetTableB;
    public static readonly int[][] ScaleFactors;
    public static readonly byte[][] ChromaTable;
    public static readonly byte[] LumaTable;
    public static readonly byte[] ByteTableD;
    public static readonly byte[][] AcTable;
    public static readonly byte[][] DcTable;
    public static readonly byte[] ClampTable;
    public static readonly int[] IndexMap;
    public static readonly byte[] ByteTableE;
    public static readonly byte[] Palette1;
    public static readonly byte[] Palette2;
    public static readonly byte[] GammaTable;
    public static readonly byte[] DitherTable;
    public static readonly byte[] ByteTableF;
    public static readonly byte[][] TileMap;
    public static readonly byte[][] SpanTable;
    public static readonly byte[][] RowTable;
    public static readonly int[] WidthTable;
    public static readonly int[] HeightTable;
    public static readonly int[] DepthTable;
    public static readonly byte[] MaskTable;
    public static readonly byte[] SignTable;
    public static readonly short[] ShortTableA;
    public static readonly byte[][] ByteGridB;
    public static readonly byte[] ByteTableG;
    public static readonly byte[] LogTable;
    public static readonly short[] ShortTableB;
    public static readonly short[] ShortTableC;
    public static readonly short[] ShortTableD;
    public static readonly short[][][] ShortCube;
    public static readonly short[] ShortTableE;
    public static readonly byte[] ByteTableH;
    public static readonly byte[] ByteTableI;
    public static readonly byte[] ByteTableJ;
    public static readonly byte[] ByteTableK;
    public static readonly byte[] ByteTableL;
    public static readonly byte[] ByteTableM;
    public static readonly short[][] ShortGrid;
    public static readonly byte[][] ByteMatrix;
    public static readonly byte[] PaddingTable;
    public static readonly byte[][][] ByteCube;
    public static readonly int[] IntTableA;
    public static readonly int[] IntTableB;
}
internal interface IGeometryHolder
{
    void SetGeometry(ContextPayload geometry);
    ContextPayload GetGeometry();
}


[Tag]
internal interface ICurveSettings : ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    Vector3D GetCurveType();
    void SetCurveType(Vector3D curveType);
    double GetTension();
    void SetTension(double tension);
    double GetBias();
    void SetBias(double bias);
    short GetStartIndex();
    void SetStartIndex(short index);
    short GetEndIndex();
    void SetEndIndex(short index);
    short GetStepX();
    void SetStepX(short step);
    short GetStepY();
    void SetStepY(short step);
    short GetOffsetX();
    void SetOffsetX(short offset);
    double GetScale();
    void SetScale(double scale);
    int GetSampleCount();
    void SetSampleCount(int count);
}


/// <summary>
/// A parameterless factory returning a PrivateFontLoader.
/// </summary>
internal delegate PrivateFontLoader CurveFactory();


/// <summary>
/// MediaBox has value 0 and is therefore default(PageBoxType).
/// </summary>
internal enum PageBoxType
{
    MediaBox = 0,
    CropBox = 1,
    BleedBox = 2,
    TrimBox = 3,
    ArtBox = 4
}


/// <summary>
/// Has the same single-method shape as IObjectReceiver, but the two are distinct types, so an
/// implementation of one cannot be used as the other.
/// </summary>
internal interface IObjectSink
{
    void Accept(object item);
}


internal interface IDicomRegionLoader
{
    /// <summary>
    /// Returns nothing, so the region's pixels reach the caller through the loader or image passed
    /// in; frameIndex selects the frame and rectangle bounds the region.
    /// </summary>
    void LoadRegion(SelneNo.FileFormats.Dicom.DicomImage image, SelneNo.Rectangle rectangle, int frameIndex, SelneNo.IPartialArgb32PixelLoader loader);
}
/// <summary>
/// Public static mutable fields with no initialisers here, so each array is shared by all code in
/// the application domain and can be replaced by any caller.
/// </summary>
internal static class CodecBuffers
{
    public static byte[] Buffer1;
    public static byte[] Buffer2;
    public static byte[] Buffer3;
    public static byte[] Buffer4;
    public static byte[] Buffer5;
    public static byte[] Buffer6;
    public static byte[] Buffer7;
    public static byte[] Buffer8;
    public static byte[] Buffer9;
    public static byte[] Buffer10;
    public static double[] DoubleTable;
    public static short[] ShortTable;
}
internal interface IObjectReceiver
{
    void Receive(object item);
}
internal interface IDocumentNode
{
    /// <summary>
    /// Both iteration methods take a callback instead of returning a collection, so the
    /// implementation controls traversal order and the caller acts on each node inside the action.
    /// </summary>
    void ForEachChild(System.Action<IDocumentNode> action);
    void ForEachSibling(System.Action<IDocumentNode> action);
    long GetOffset();
    void SetOffset(long offset);
    int GetFlags();
    string GetName();
    ihi GetRoot();
    fxj GetParent();
    void SetParent(fxj parent);
    string GetValue();
    void SetValue(string value);
    long GetLength();
    void Detach();
}


internal interface IStreamSource
{
    PixelDataReader OpenStream();
    int GetStreamSize(int index);
}
/// <summary>
/// Non-static but holding only static readonly fields, so the two double arrays are shared by every
/// instance; only the references are fixed, not their elements.
/// </summary>
internal sealed class ColorCurves
{
    public static readonly double[] CurveA;
    public static readonly double[] CurveB;
}


/// <summary>
/// Undefined is -1, so default(ScanMode) is Default (0), not Undefined; a field must be set to
/// Undefined explicitly.
/// </summary>
internal enum ScanMode
{
    Undefined = -1,
    Default = 0,
    First = 1,
    Second = 2,
    Third = 3,
    Fourth = 4
}


/// <summary>
/// Same signature as System.Func&lt;TInput, TResult&gt; but a separate delegate type, so a Func
/// instance cannot be assigned to it directly and has to be wrapped in a lambda or method group.
/// </summary>
internal delegate TResult ResultFunc<TInput, TResult>(TInput input);
internal sealed class FilterInfo
{
    public FilterKind2 Source;
    public bool IsActive;
}
internal abstract class ICharDecoderBase
{
    public abstract char DecodeChar(string text);
}


/// <summary>
/// T is contravariant, so an ActionHandler&lt;object&gt; can be assigned to a variable of type
/// ActionHandler&lt;string&gt;.
/// </summary>
internal delegate void ActionHandler<in T>(T value);


internal interface IGeometryBuilder
{
    ListEntry[] BuildSegments(fcl source);
}


internal interface IKernelHolder<TKernel>
{
    TKernel Kernel { get; }
}


/// <summary>
/// Redeclares ToString, which every object already provides publicly, so the inherited
/// object.ToString satisfies that member unless an implementer overrides it; GetName returns an
/// int, while GetLabel and GetPath return strings.
/// </summary>
internal interface ITreeNode
{
    int GetDepth();
    ITreeNode GetClone();
    void AssignFrom(ITreeNode source);
    int GetIndex();
    void SetIndex(int index);
    void Reset();
    bool IsLeaf();
    int GetName();
    string GetLabel();
    int GetKind();
    int GetSize();
    ITreeNode GetChild(int index);
    void AddChild(ITreeNode child);
    void InsertChild(int index, ITreeNode child);
    object GetData(int index);
    void SetData(int index, int length, object data);
    int GetWeight();
    void SetWeight(int weight);
    int GetLevel();
    void SetLevel(int level);
    ITreeNode GetParent();
    string GetPath();
    string ToString();
}


internal interface IOutputWriter
{
    void WriteToStream(System.IO.Stream stream);
    void WriteToFile(string path);
    void WriteWithOptions(System.IO.Stream stream, gdw options);
}


/// <summary>
/// The only public type among these declarations; NonZero has value 0 and is therefore the default.
/// </summary>
public enum FillRule
{
    NonZero = 0,
    EvenOdd = 1
}


/// <summary>
/// SetImage takes the image before the index, the reverse of the order many setters use, so callers
/// must not swap the arguments.
/// </summary>
internal interface IImageCache
{
    SelneNo.Image GetImage(int index);
    void SetImage(SelneNo.Image image, int index);
}


internal interface IStringNames : BaseNode, IEntryCollection2
{
    string DisplayName();
    string Description();
}


internal interface IVectorTransformer
{
    void Transform(float[] values, SampleFilter filter, IMatrixOperations operations);
}


internal interface IPathSink
{
    void AddPath(arw path);
    void RemovePath(arw path);
}


internal interface IXmpPacketHolder
{
    SelneNo.Xmp.XmpPacketWrapper GetPacket();
}


internal interface IStringTable
{
    string GetStringAt(int index);
    string GetKeyAt(int index);
    int Count();
    bool ContainsKey(string key);
    bool TryGetPair(string key, string value);
}


internal interface IResettable
{
    void Reset();
}


internal delegate bool PredicateFunc<T>(T value);


internal interface IGraphicsPainter
{
    void Paint(SelneNo.Graphics graphics);
}


/// <summary>
/// ApplyTo targets System.Drawing.Graphics, a different type from the SelneNo.Graphics used by
/// IGraphicsPainter.Paint.
/// </summary>
internal interface IGdiPageSettings : IPageSettings
{
    void ApplyTo(System.Drawing.Graphics graphics);
}


internal interface IPropertyBag
{
    void SetProperty(string name, object value);
    object GetProperty(string name);
    bool HasProperty(string name, object value);
    gwb GetNamespaces();
}


/// <summary>
/// Combines node creation, node properties and child handling in one contract; ImportNode takes a
/// deep flag that selects whether the node's descendants are imported as well.
/// </summary>
internal interface IDocumentNodeFactory : BaseNode, IEntryCollection2, IEntityReader, op
{
    hij CreateElement();
    IEntityResolver CreateText();
    IDocumentStore CreateComment();
    IDocumentStore CreateCommentWith(string text);
    mpk CreateFragment();
    fci CreateAttribute(string name);
    fza CreateCData(string data);
    him CreateEntityReference(string name);
    IFontFace CreateDocumentType(string name, string systemId);
    hu CreateNamed(string name);
    jgc CreateSection(string name);
    hij CreateElementNs(string prefix, string localName, string namespaceUri, string value);
    IFrameCollection CreateAttributeNs(string name);
    BaseNode ImportNode(BaseNode node, bool deep);
    IDocumentStore CreateTextNode(string name, string value);
    hu CreatePrefixed(string prefix, string name);
    IFrameCollection CreateAttributePrefixed(string prefix, string name);
    IDocumentStore CreateTextValue(string value);
    string GetNodeName();
    string GetNodeValue();
    bool GetIsReadOnly();
    void SetIsReadOnly(bool value);
    string GetNamespaceUri();
    void SetPrefix(string prefix);
    bool GetHasChildren();
    void SetHasChildren(bool value);
    string GetBaseUri();
    void SetBaseUri(string baseUri);
    BaseNode AppendChild(BaseNode child);
    IPropertyBag GetAttributes();
    void Normalize();
    BaseNode RenameNode(BaseNode node, string namespaceUri, string name);
    dgf GetImplementation();
    string GetTextContent();
    void SetTextContent(string text);
    string GetLocalName();
    void SetLocalName(string name);
    void Refresh();
    void Clear();
    void Import(string[] values);
    void Export(string[] values);
}


internal interface IEntityResolver
{
    bool IsResolvable(string name, string value);
    hij ResolveElement(string prefix, string localName, string namespaceUri);
    /// <summary>
    /// Returns an IDocumentNodeFactory, while IDocumentNodeFactory.CreateText returns an
    /// IEntityResolver, so each interface can produce the other.
    /// </summary>
    IDocumentNodeFactory CreateDocument(string namespaceUri, string name, hij element);
    object GetEntityValue(string name, string value);
}


internal interface ILongValue
{
    long GetValue();
}


internal interface IColorSource
{
    LineStyleBase GetPrimary();
    LineStyleBase GetSecondary();
    LineStyleBase GetTertiary();
}


/// <summary>
/// Extends System.ICloneable, so an implementer must also provide Clone() returning object
/// alongside the typed Clone2.
/// </summary>
internal interface ICloneablePath : System.ICloneable
{
    ICloneablePath Clone2();
    void Move(double dx, double dy);
    void Append(AffineTransform transform);
}


internal static class ShortLookup
{
    public static readonly short[] Values;
}


/// <summary>
/// Same shape as System.Func&lt;TFirst, TSecond, TResult&gt; but a distinct delegate type, so the
/// two do not convert to each other without a wrapping lambda.
/// </summary>
internal delegate TResult CombineFunc<TFirst, TSecond, TResult>(TFirst first, TSecond second);


internal interface IStringSource
{
    string GetText();
    string GetLabel();
    string GetTitle();
    string GetCaption();
    string GetHint();
    bool IsVisible();
    string GetTooltip();
}


internal delegate void VoidAction();


/// <summary>
/// OnEvent takes the sender and a ChangeArgs, following the sender-plus-arguments pattern of .NET
/// event handlers.
/// </summary>
internal interface IEventSink
{
    void OnEvent(object sender, ChangeArgs args);
}


internal interface IFlagQuery
{
    bool Check(bool value);
}
