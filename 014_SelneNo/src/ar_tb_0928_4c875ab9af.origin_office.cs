/*
 * Declares the contracts and data shapes that other code in the program uses to exchange data,
 * including System.IO streams, XML documents and System.Net requests and responses. No type here
 * has a method body. Interfaces and abstract classes fix signatures, enums fix numeric codes, and
 * the sealed classes and structs are public-field containers that callers fill and read directly.
 * The only state shared between callers is the set of static fields on PixelTables, which every
 * user of that class reads and writes in common. Where a contract derives from IEnumerator, the
 * usual enumerator order applies: advance first, then read the current item.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Xml;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.Sources;

internal interface IPathHolder
{
    bool IsReadable();

    bool IsWritable();

    void SetSourcePath(string path);

    void SetTargetPath(string path);
}

internal interface ICursor<T0> : IResettable2, ICursorBase
{
    [SpecialName]
    T0 GetCurrent();
}

/// <summary>
/// Extends IDisposable, so whoever obtains an ISampleBuffer must call Dispose, typically through a
/// using statement. Both fill methods return void and write into an array the caller supplies
/// instead of returning a new one.
/// </summary>
internal interface ISampleBuffer : System.IDisposable
{
    bool HasMore();

    void FillIntRegion(int[] buffer, Rectangle region);

    void FillLongRegion(long[] buffer, Rectangle region);
}

internal interface IDocumentNode2 : ICssRule
{
    string GetLabel();

    void SetLabel(string label);

    IStringList GetContext();
}

/// <summary>
/// Any method taking two longs and a string and returning bool fits this delegate. By parameter
/// order, the expected value comes first, then the actual value, then a name passed alongside.
/// </summary>
internal delegate bool ValueMatcher(long expected, long actual, string name);

internal interface IFormatFactory
{
    IIntFilter CreateReader(ResamplingMode mode);

    ISignalFilter CreateWriter(ResamplingMode mode);
}

internal interface ITiffTagSource
{
    TiffTags[] GetTags();
}

/// <summary>
/// Both methods take the same stream and length. A caller can therefore test IsValidHeader and then
/// call ReadHeader with identical arguments, but the interface itself does not enforce that order.
/// </summary>
[Tag]
internal interface IStreamProbe
{
    #region Methods

    bool IsValidHeader(StreamContainer stream, int length);

    ResourceBase ReadHeader(StreamContainer stream, int length);

    #endregion
}

internal interface IRenderSink
{
    void Render(TransformMatrix matrix);
}

[Tag]
internal interface IShapeStyle : ILayerProperties
{
    Color GetBackground();

    void SetBackground(Color color);

    int GetLeft();

    void SetLeft(int value);

    bool GetVisible();

    void SetVisible(bool value);

    int GetTop();

    void SetTop(int value);

    int GetRight();

    void SetRight(int value);

    int GetBottom();

    void SetBottom(int value);

    int GetOpacity();

    void SetOpacity(int value);
}

/// <summary>
/// The first four members are explicit values 0 to 3. So default(RenderingIntent), as held by a
/// fresh field, is Perceptual rather than Undefined. Undefined has its own explicit value far
/// outside that range and is compared as is.
/// </summary>
internal enum RenderingIntent
{
    Perceptual = 0,
    RelativeColorimetric = 1,
    Saturation = 2,
    AbsoluteColorimetric = 3,
    Undefined = 1061109567,
}

internal interface IMetadataHolder
{
    FontFile5 GetMetadata();
}

/// <summary>
/// Length is a long but the indexer takes an int, so code walking the list by index has to narrow
/// Length before using it as a bound. A foreach over the inherited IEnumerable&lt;ICssRule&gt;
/// avoids that.
/// </summary>
internal interface IItemList : System.Collections.Generic.IEnumerable<ICssRule>, System.Collections.IEnumerable
{
    long Length
    {
        get;
    }

    ICssRule this[int index]
    {
        get;
    }
}

/// <summary>
/// Every setting comes as a Get/Set pair except GetFormatVersion, which has no setter and so is
/// read-only through this interface.
/// </summary>
[Tag]
internal interface IRenderOptions
{
    int GetFormatVersion();

    Guid GetDocumentId();

    void SetDocumentId(Guid value);

    bool GetIsEnabled();

    void SetIsEnabled(bool value);

    int GetPageIndex();

    void SetPageIndex(int value);

    int GetPageCount();

    void SetPageCount(int value);

    int GetRowCount();

    void SetRowCount(int value);

    ItemType GetLayout();

    void SetLayout(ItemType value);

    double GetScaleX();

    void SetScaleX(double value);

    double GetScaleY();

    void SetScaleY(double value);

    double GetOffsetX();

    void SetOffsetX(double value);

    double GetOffsetY();

    void SetOffsetY(double value);

    Rectangle GetBounds();

    void SetBounds(Rectangle value);

    double[] GetWeights();

    void SetWeights(double[] value);

    double[] GetOffsets();

    void SetOffsets(double[] value);

    double[] GetScales();

    void SetScales(double[] value);

    MeasureUnit GetFilter();

    void SetFilter(MeasureUnit value);

    MeasureUnit GetResampler();

    void SetResampler(MeasureUnit value);

    double GetGamma();

    void SetGamma(double value);

    double GetTolerance();

    void SetTolerance(double value);

    double GetThreshold();

    void SetThreshold(double value);

    int GetQuality();

    void SetQuality(int value);

    int GetDepth();

    void SetDepth(int value);

    KeyedStreamBlock[] GetChannels();

    void SetChannels(KeyedStreamBlock[] value);
}

/// <summary>
/// Exposes only getters, so every value is read-only through this interface. The counts are long,
/// so totals beyond int.MaxValue are representable.
/// </summary>
internal interface IStatsSource
{
    long GetTotalBytes();

    long GetCompressedBytes();

    long GetSampleCount();

    long GetErrorCount();

    BaseNode GetHeader();

    string GetSummary();
}

internal sealed class PaletteSlot
{
    #region Variables

    public PaletteEntry Entry;

    public bool IsSelected;
    #endregion
}

/// <summary>
/// Width and Height are uint, so they cannot hold negative sizes, and an int result must be cast
/// before assignment. A new instance starts at 0 by 0 with IsFlagged false.
/// </summary>
internal sealed class TileSize
{
    #region Variables

    public uint Width;

    public uint Height;

    public bool IsFlagged;
    #endregion
}

internal interface ISymbolTable
{
    System.Collections.Generic.SortedDictionary<string, FontTableWriter2.TableEntry> GetEntries();

    SlotStore GetIndex();
}

/// <summary>
/// Every field is static, so one copy is shared by all code in the process, and instances of the
/// class carry no data. Arrays start null and numbers start at zero until some caller assigns them.
/// This class provides no synchronisation, so any coordination between threads is left to callers.
/// </summary>
internal sealed class PixelTables
{
    #region Variables

    public static float[] Samples;

    public static ushort BaseOffset;

    /// <summary>
    /// A rectangular array, indexed as Matrix[i, j] with one fixed length per dimension. By
    /// contrast, IndexMap is jagged, and its rows may differ in length.
    /// </summary>
    public static double[,] Matrix;

    public static int Count;

    public static ChannelConfig[] Entries;

    private static int[][] IndexMap;
    #endregion
}

/// <summary>
/// Level is a byte, so it holds 0 to 255. An int cast into it wraps under unchecked arithmetic:
/// (byte)300 stores 44.
/// </summary>
internal sealed class CodecOptions
{
    #region Variables

    public bool IsEnabled;

    public byte Level;
    #endregion
}

[Tag]
internal interface IKernelConfig
{
    short GetIndex();

    void SetIndex(short value);

    System.Collections.Generic.List<double> GetValues();

    void SetValues(System.Collections.Generic.List<double> values);

    double GetWeight();

    void SetWeight(double value);

    BindablePoint GetPalette();

    void SetPalette(BindablePoint value);

    BindablePoint GetKernel();

    void SetKernel(BindablePoint value);
}

internal interface ISampleWriter
{
    void WriteShortRun(short[] samples, int offset, int count, int stride);
}

internal sealed class WeightedIndex
{
    #region Variables

    public int targetKey;

    public double factor;
    #endregion
}

/// <summary>
/// CopyResponse is typed to HttpWebResponse, so only HTTP responses fit it, while WriteRequest
/// accepts any WebRequest together with a content stream.
/// </summary>
internal interface IWebFetcher
{
    string FetchText(string url);

    void WriteRequest(WebRequest request, Stream content);

    void CopyResponse(HttpWebResponse response, Stream destination);
}

internal interface IPathProvider
{
    IPathHolder GetPathHolder();
}

/// <summary>
/// Values are implicit positions, not the numbers in the names: NONE is 0, Version1006 is 1 and
/// Version1032 is 10. Inserting a member shifts every later value, and ordering comparisons follow
/// declaration order.
/// </summary>
[Tag]
internal enum AutoCadVersion
{
    NONE,

    Version1006,

    Version1009,

    Version1012,

    Version1014,

    Version1015,

    Version1018,

    Version1021,

    Version1024,

    Version1027,

    Version1032
}

internal sealed class VisibilityFlag
{
    #region Variables

    public bool IsVisible;
    #endregion
}

internal interface ICaptioned : ICssRule
{
    string GetCaption();

    void SetCaption(string caption);
}

/// <summary>
/// Join is overloaded by index and by entry, so a call with two int arguments binds to the index
/// form at compile time.
/// </summary>
internal interface IGlyphMap : ICounterState
{
    IGlyphEntry GetEntryAt(int index);

    IGlyphEntry GetSecondaryEntry(int index);

    ITokenSource GetTable();

    string Join(int first, int second);

    string Join(IGlyphEntry first, IGlyphEntry second);
}

/// <summary>
/// Both members are internal abstract, so only classes in the same assembly can derive from this
/// type, and each must override both. Wrap returns a Stream, leaving it to each subclass whether
/// that is a new wrapper or the stream passed in.
/// </summary>
internal abstract class StreamFilter2
{
    #region Methods

    [PortingHint(true)]
    internal abstract System.IO.Stream Wrap(System.IO.Stream stream);

    [PortingHint(true)]
    internal abstract void Configure(IndexWriter writer);
    #endregion
}

/// <summary>
/// Extends IDisposable alongside IBlockReader, so the holder of a record stream must dispose it
/// when finished.
/// </summary>
internal interface IRecordStream : IBlockReader, System.IDisposable
{
    [SpecialName]
    BaseNode GetHeader();

    BaseNode GetFooter();

    [SpecialName]
    long GetLength();

    [SpecialName]
    AssetMetadata GetBlockData();

    bool IsAtEnd();

    BaseNode GetFirst();

    BaseNode GetLast();

    void Reset();
}

internal interface IPathBuilder
{
    void MoveTo(double x, double y);

    void Append(AffineTransform transform);

    CloneableCollection GetTransform();
}

internal enum ResourceKind
{
    None,

    Font,

    Pattern,

    ExtGState,

    XObject,
}

/// <summary>
/// No member has value 0. A zero-initialised field, or a cast from any number other than the two
/// listed, falls outside both names and reaches any default branch of a switch.
/// </summary>
internal enum HashKind
{
    Sha1 = 128,

    Sha256 = 256,
}

/// <summary>
/// IndexerName renames the indexer's underlying property from Item to Property for reflection and
/// other .NET languages. C# callers still write bag[key].
/// </summary>
internal interface IPropertyBag2
{
    [IndexerName("Property")]
    CachedObject this[string key] { get; }
}

internal interface ICursorSource<T0> : IStyleProvider
{
    ICursor<T0> GetEnumerator();
}

/// <summary>
/// Indexed by uint under the metadata name Entry, with lookup by name as well. GetCount also
/// returns uint, so an int loop counter needs a cast when compared against it.
/// </summary>
internal interface IItemCollection : System.Collections.Generic.IEnumerable<CollectionItem>, System.Collections.IEnumerable
{
    uint GetCount();

    [IndexerName("Entry")]
    CollectionItem this[uint index] { get; }

    CollectionItem FindByName(string name);
}

/// <summary>
/// Members marked new hide any same-named members of the base interfaces. A call through an
/// IDocumentElement reference binds to these, for example CreateCopy returning IDocumentElement,
/// while a call through a base interface binds to the base member. An implementing class has to
/// satisfy both.
/// </summary>
internal interface IDocumentElement : IEntryCollection2, IFieldAccessors, IStateSlots, IElementState
{
    new IDocumentElement CreateCopy();

    new IDocumentElement CreateShallowCopy();

    new IDocumentNodeFactory GetCanvas();

    new string GetName();

    new void SetName(string name);

    ILineWriter GetSource();

    IElementLinks GetLinks();

    IFlagSource GetVisibilityFlag();

    IFlagSource GetLockFlag();

    IFlagSource GetEditFlag();

    IFlagSource GetPrintFlag();

    IFlagSource GetExportFlag();

    IFlagSource GetSelectFlag();

    string GetTitle();

    void SetTitle(string title);

    void Refresh();

    bool HasChanges();

    void Flush();

    void Detach();

    void Attach();

    IDocumentElement GetParent();

    ulong GetId();

    IDocumentElement GetFirstChild();

    IDocumentElement GetLastChild();

    void AppendChild(IDocumentElement child);

    IDocumentElement GetNextSibling();

    IDocumentStore GetSettings();

    new IDocumentElement CreateChild(string name, string type, string value, bool attach);

    ElementRenderer GetRenderer();

    void Rename(string name);

    bool Contains(string name);

    string Substitute(string oldValue, string newValue);

    void Validate();
}

internal sealed class GlyphInfo
{
    #region Variables

    public int Offset;

    public byte Code;

    public byte Kind;

    public bool IsComposite;
    #endregion
}

internal interface IFontResolver
{
    IStringList LookupFont(IDocumentStore store, string fontName);
}

/// <summary>
/// Each member's value is its position, from Default = 0 to Utf8 = 45. These numbers are not the
/// identifiers that Encoding.GetEncoding takes. Adding a member anywhere but the end renumbers
/// those after it.
/// </summary>
[Tag]
internal enum CodePage
{
    Default,

    Thai,

    Japanese,

    SimpChinese,

    Korean,

    TradChinese,

    CentralEurope,

    Cyrillic,

    English,

    Greek,

    Turkish,

    Hebrew,

    Arabic,

    Baltic,

    Vietnam,

    WesternEuropeanIso,

    CentralEuropeanIso,

    Latin3Iso,

    BalticIso,

    CyrillicIso,

    ArabicIso,

    GreekIso,

    HebrewIso,

    Latin5Iso,

    UsAscii,

    OemUs,

    WesternEuropeanDos,

    CentralEuropeanDos,

    CyrillicDos,

    TurkishDos,

    PortugeseDos,

    IcelandicDos,

    FrenchCanadaDos,

    ArabicDos,

    NordicDos,

    GreekModernDos,

    JapaneseDos,

    MacintoshRoman,

    TradChineseBig5,

    KoreanKsc5601,

    KoreanJohab,

    CyrillicDos866,

    SimpChineseOtherGb2312,

    KoreanJohabWin,

    Utf16,

    Utf8,
}

internal interface IProcessorHost
{
    DataContainer GetData();
}

/// <summary>
/// The new() constraint lets a subclass create a record with new T0(). ReadRecord takes the record
/// by ref, so it can fill the caller's instance or replace it outright, and it returns a bool as
/// its result. WriteRecord receives the reference without ref, so reassigning it inside has no
/// effect on the caller.
/// </summary>
internal abstract class RecordSerializer<T0> where T0 : RecordBase, new()
{
    #region Methods

    public abstract bool ReadRecord(ref T0 record, System.IO.BinaryReader reader, ReadContext context);

    public abstract void WriteRecord(T0 record, System.IO.BinaryWriter writer, ConfigHolder config);
    #endregion
}

internal interface ITimedAnimationFrame : SelneNo.IAnimationFrame
{
    int FrameTime
    {
        get;
        set;
    }

}

internal interface IFlagSource
{
    bool IsEnabled();
}

internal interface IRangeMapper : IRangeSet
{
    #region Properties

    bool IsInRange(double value);

    double Normalize(double value);
    #endregion
}

/// <summary>
/// Backed by ushort. RGB, HSB and CMYK take implicit values 0, 1 and 2, then Lab and GrayScale jump
/// to 7 and 8. Values 3 to 6 have no name, and casting one of those numbers to ColorModel2 succeeds
/// without any check.
/// </summary>
[Tag]
internal enum ColorModel2 : ushort
{
    RGB,
    HSB,
    CMYK,
    Lab = 7,
    GrayScale = 8,
}

[Tag]
internal interface IBuilderProvider
{
    EntityWithChildren GetBuilder();
}

internal enum LineCapStyle
{
    Butt = 0,

    Round = 1,

    Square = 2,
}

internal sealed class ByteBuffer
{
    #region Variables

    public byte[] Data;
    #endregion
}

/// <summary>
/// Has a single member with value 0, so every zero-initialised CacheOrder is Fifo.
/// </summary>
internal enum CacheOrder
{
    Fifo,
}

internal sealed class PageDimensions
{
    #region Variables

    public uint Width;

    public uint Height;

    public bool IsRotated;
    #endregion
}

/// <summary>
/// IndexerName gives the uint indexer the metadata name Node, while C# callers still use
/// list[index].
/// </summary>
internal interface INodeList
{
    void SetEnabled(bool enabled);

    uint GetCount();

    [IndexerName("Node")]
    NodeItem this[uint index] { get; }

    NodeItem FindByName(string name);
}

internal enum PseudoElementKind
{
    Undefined,

    FirstLine,

    FirstLetter,

    After,

    Before,

    Marker,

    First,

    Left,

    Right,

    Link,

    Visited,

    Focus,

    Active,

    Hover,

    Target,

    Default,

    Selection,
}

/// <summary>
/// Every member is public abstract, so a concrete renderer must override all seven before it can be
/// instantiated.
/// </summary>
[Tag]
internal abstract class PixelRenderer
{
    #region Methods

    public abstract void RenderPixels(int[] pixels, Rectangle region, int stride, BlendModeKind blendMode, PsdLayer layer);

    public abstract void Apply(KeyedStreamBlock block);

    public abstract void BindSource(ClassDefinition source);

    public abstract int GetPriority();

    public abstract void Initialize();

    public abstract FillDescriptor GetState();

    public abstract void SetState(FillDescriptor state);
    #endregion
}

internal interface IDescriptor
{
    string GetIdentifier();

    string GetName();

    string GetDescription();

    string GetVersionLabel();
}

/// <summary>
/// A struct holding many array references. Assigning or passing a ParserState copies Rows, Mode,
/// Scale and the other scalars, but the copy shares the same arrays. Writes into Values or Segments
/// through either copy are therefore visible through both, while changes to Rows or Mode are not.
/// </summary>
internal struct ParserState
{
    #region Variables

    public double[] Values;

    public int Rows;

    public int Columns;

    public int Depth;

    public int Stride;

    public int[] Offsets;

    public int[] Lengths;

    public int[] Indices;

    public int[] Counts;

    public WmfTables.WmfSegment[] Segments;

    public int Mode;

    public double Scale;

    public int Flags;

    public WmfTables.WmfObjectEntry[] Entries;

    public int Marker;

    public int Limit;

    public WmfTables.WmfItem[] Items;
    #endregion
}

#region Delegates

/// <summary>
/// The matching method receives the array itself rather than a copy, so it can inspect and modify
/// the samples before returning its bool.
/// </summary>
internal delegate bool SampleFilter(float[] samples);
#endregion

/// <summary>
/// SerializableAttribute is not inherited, so each concrete subclass that must serialise needs its
/// own attribute. Both abstract properties are get-only, and every subclass has to supply both.
/// </summary>
[System.SerializableAttribute]
internal abstract class PdfAction
{
    #region Properties

    /// <summary>
    /// Gets the action data.
    /// </summary>

    public abstract object ActionData
    {
        get;
    }

    /// <summary>
    /// Gets the type of the action.
    /// </summary>

    public abstract RegionOperation ActionType
    {
        get;
    }

    #endregion
}

/// <summary>
/// Starts at 1, so a zero-initialised field holds 0, which names neither mode.
/// </summary>
internal enum CapitalsMode
{
    Normal = 1,

    SmallCaps = 2,
}

internal interface IConverterFactory
{
    FontFile CreateFontFile(FileScannerBase scanner);
}

internal interface IBufferPipeline : IAdvancedBufferProcessor, IBufferProcessor
{
    void Flush();

    void Configure(int bufferSize);
}

internal interface IPixelExtractor
{
    int[] ExtractPixels(int x, int y, int stride, Rectangle region);
}

[Tag]
internal interface IFlipRotator
{
    void ApplyRotateFlip(RotateFlipType rotateFlipType, ImageBase2 image);

    PaperSettings CreateTransform(RotateFlipType rotateFlipType, float width, float height);

    TransformMatrix GetMatrix(RotateFlipType rotateFlipType);
}

[Tag]
internal interface ICodecProvider
{
    ObjectContainer GetCodec();
}

internal interface IDiffEngine
{
    FontFile5 Diff(GlyphBase[] first, GlyphBase[] second, string name);

    FontFile5 Diff(uint[] first, uint[] second, string name);

    FontFile5 Diff(IDictionary<uint, GlyphBase> first, IDictionary<uint, GlyphBase> second, string name);
}

internal interface ILookupIndex
{
    int Lookup(string key, string category);
}

internal interface IRegionInvalidator
{
    void Invalidate(Rectangle region);
}

internal interface IXmpHeaderFactory
{
    SelneNo.Xmp.XmpHeaderPi CreateHeader(XmlDocument document, bool create);
}

internal enum BufferStorage
{
    FileStream,
    FlatArray,
}

internal interface IResourceDescriptor
{
    string GetLabel();

    Document2 GetStyle();

    string GetSource();

    void SetSource(string source);

    WindowState GetWindowState();
}

internal interface IRegistry
{
    PsdLayerGroup GetDefault();

    PsdLayer Find(PsdImage image);

    void Add(PsdImage image);

    void Remove(PsdImage image);

    void AddListener(IClipState listener);

    void RemoveListener(IClipState listener);

    PsdLayerGroup FindEntry(PsdImage image);

    void Clear();
}

internal interface IValueCodec
{
    long Encode(long value);
}

internal interface ICollectionSet : INodeCollection, System.Collections.Generic.IEnumerable<BaseNode>, System.Collections.IEnumerable
{
    CollectionNode Find(string name);

    CollectionNode Add(CollectionNode node);

    CollectionNode Get(string name);

    CollectionNode Get(CollectionNode node);

    CollectionNode Create(string name, string value);

    CollectionNode Remove(CollectionNode node);

    CollectionNode Replace(string name, string value);

    bool Contains(string name);
}

[Tag]
internal interface ISessionHolder : ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    #region Properties

    Vector3D GetSession();

    void SetSession(Vector3D session);
    #endregion
}

internal interface IAcceptor
{
    void Accept(DocumentBase document);
}

internal enum BlendMode
{
    Replace,

    Multiply,
}

/// <summary>
/// Holds a writer, a stream, a path and a label, each with a getter and setter. It extends
/// IDisposable, so its owner releases it through Dispose. The interface itself does not tie the
/// writer to the stream.
/// </summary>
internal interface IOutputSink : IDisposable
{
    TextWriter GetWriter();

    void SetWriter(TextWriter writer);

    Stream GetStream();

    void SetStream(Stream stream);

    string GetPath();

    void SetPath(string path);

    string GetLabel();

    void SetLabel(string label);
}

internal interface IKeyedSource : IPriorityMatcher
{
    string GetKey();
}

internal interface IStyledNode : IBorderLayout
{
    FilterInput GetFormat();

    void SetFormat(FilterInput format);

    string GetAlias();

    void SetAlias(string alias);

    string GetComment();

    void SetComment(string comment);
}

internal interface IStridedPixelLoader : IPartialArgb32PixelLoader
{
    int GetStride();
}

/// <summary>
/// Every member has an explicit value, and Lzw = 5 is listed before Ccitt3 = 3, so declaration
/// order is not numeric order. None is 1, so default(TiffCompression) is 0 and matches no member.
/// </summary>
internal enum TiffCompression
{
    None = 1,

    Rle = 2,

    Lzw = 5,
    Ccitt3 = 3,

    Ccitt4 = 4,

    Jpeg = 6,

    PackBits = 0x8005
}

/// <summary>
/// Exposes a Stack&lt;double&gt;, which is last-in first-out, so Pop yields the most recently
/// pushed value.
/// </summary>
internal interface IValueStack
{
    System.Collections.Generic.Stack<double> GetStack();

    void SetStack(System.Collections.Generic.Stack<double> stack);
}

[Tag]
internal interface IHasTransformer
{
    StyledElement GetTransformer();
}

internal interface IRasterConverter
{
    IImageLoader2 Convert(SelneNo.RasterImage image);
}

[Tag]
internal interface IRunnable
{
    void Execute();
}

internal sealed class ObjectRecord2
{
    #region Variables

    public StreamState2[] Nodes;

    public FrameState2 Header;

    public ModelState Data;

    public short[] Offsets;

    public byte Kind;

    public byte Version;

    public byte Level;

    public byte Mode;

    public uint Length;
    #endregion
}

internal interface IValueSource
{
    object GetValue();
}

/// <summary>
/// Implicit values Miter 0, Round 1 and Bevel 2, so a zero-initialised field is Miter.
/// </summary>
internal enum LineJoinStyle
{
    Miter,
    Round,
    Bevel,
}

internal interface IContextHolder
{
    IStringList GetContext();
}

internal interface IByteFilter
{
    byte[] Filter(byte[] data, int offset, int count);
}

internal interface IColorProfileSource
{
    StreamSource RgbColorProfile
    {
        get;
    }

    StreamSource CmykColorProfile
    {
        get;
    }

    bool IgnoreEmbeddedColorProfile
    {
        get;
    }

}

/// <summary>
/// Decode reports a second result through ref bool isValid. The caller must pass a definitely
/// assigned variable, and the implementation can change it alongside the returned string.
/// </summary>
internal interface IContentDecoder
{
    string Decode(byte[] data, EncodingKind encoding, string charset, ref bool isValid);

    void Register(ImageOptions2 options);

    string Encode(byte[] data, string charset);
}

internal interface IDescribedNode : ICssRule
{
    string GetDescription();

    IStringList2 GetStyle();

    IRuleContainer GetBinder();
}

internal interface IBindingResolver
{
    IRuleContainer Bind(string name, string value);
}

internal interface IPriorityMatcher
{
    short GetVersion();

    string GetLabel();

    bool Matches(IDocumentStore store, string name);

    int GetPriority();
}

internal abstract class TokenBase : EncodedStreamWriter
{
    #region Methods

    internal abstract string GetKeyword();
    #endregion
}

/// <summary>
/// Grid and Deltas are rectangular two-dimensional arrays. Deltas uses sbyte, so each entry is
/// limited to -128 to 127.
/// </summary>
internal sealed class GridTable : RenderState
{
    #region Variables

    public ModelState[] Tables;

    public BlockContext[,] Grid;

    public ContextTable Context;

    public sbyte[,] Deltas;

    public int Width;

    public int Height;

    public int Depth;

    public bool IsComplete;
    #endregion
}

/// <summary>
/// default(ResultInfo) has IsValid false, Code 0 and Message null, so a result that was never
/// filled in reads as invalid.
/// </summary>
internal struct ResultInfo
{
    #region Variables

    public bool IsValid;

    public int Code;

    public string Message;
    #endregion
}

#region Delegates

/// <summary>
/// The offset and count are uint, so a caller holding int values must cast them. The bool return is
/// the delegate's only status.
/// </summary>
internal delegate bool ChunkReader(TiffImageInfo info, byte[] buffer, uint offset, uint count);
#endregion

internal interface IGlyphEntry
{
    int GetLeftEdge();

    void SetLeftEdge(int value);

    int GetTopEdge();

    void SetTopEdge(int value);

    int GetRightEdge();

    void SetRightEdge(int value);

    int GetBottomEdge();

    void SetBottomEdge(int value);

    int GetSortOrder();

    void SetSortOrder(int value);

    string GetCaption();

    void SetCaption(string caption);
}

internal interface IFontFace : BaseNode, IEntryCollection2
{
    string GetFamilyName();

    string GetStyleName();

    void SetStyleName(string styleName);
}

/// <summary>
/// Members take implicit values from Font = 0 up to StrokeVisibleFlag = 78, then HindiNumbers is
/// pinned to 88, leaving 79 to 87 unnamed. Inserting a member before StrokeVisibleFlag would
/// renumber every later implicit member but not HindiNumbers.
/// </summary>
[Tag]
internal enum TextProperty
{
    Font,
    FontSize,
    FauxBold,
    FauxItalic,
    AutoLeading,
    Leading,
    HorizontalScale,
    VerticalScale,
    Tracking,
    BaselineShift,
    CharacterRotation,
    AutoKern,
    FontCaps,
    FontBaseline,
    FontOTPosition,
    StrikethroughPosition,
    UnderlinePosition,
    UnderlineOffset,
    Ligatures,
    DiscretionaryLigatures,
    ContextualLigatures,
    AlternateLigatures,
    OldStyle,
    Fractions,
    Ordinals,
    Swash,
    Titling,
    ConnectionForms,
    StylisticAlternates,
    Ornaments,
    FigureStyle,
    ProportionalMetrics,
    Kana,
    Italics,
    Ruby,
    BaselineDirection,
    Tsume,
    StyleRunAlignment,
    Language,
    JapaneseAlternateFeature,
    EnableWariChu,
    WariChuLineCount,
    WariChuLineGap,
    WariChuSubLineAmount,
    WariChuWidowAmount,
    WariChuOrphanAmount,
    WariChuJustification,
    TCYUpDownAdjustment,
    TCYLeftRightAdjustment,
    LeftAki,
    RightAki,
    JiDori,
    NoBreak,
    FillColor,
    StrokeColor,
    Blend,
    FillFlag,
    StrokeFlag,
    FillFirst,
    FillOverPrint,
    StrokeOverPrint,
    LineCap,
    LineJoin,
    LineWidth,
    MiterLimit,
    LineDashOffset,
    LineDashArray,
    Type1EncodingNames,
    Kashidas,
    DirOverride,
    DigitSet,
    DiacVPos,
    DiacXOffset,
    DiacYOffset,
    OverlapSwash,
    JustificationAlternates,
    StretchedAlternates,
    FillVisibleFlag,
    StrokeVisibleFlag,
    HindiNumbers = 88,
}

[Tag]
internal interface IPsdReader
{
    SelneNo.FileFormats.Psd.CompressionMethod GetCompression();

    Image2 ReadLayers(StreamContainer stream, long offset, PsdHeader header, IIntBlockWriter writer, StreamSource rgbProfile, StreamSource cmykProfile, LoadOptions loadOptions);
}

/// <summary>
/// FlagsAttribute with bit values 1 and 2, so members combine with |: 3 means both, 0 means
/// neither. HasFlag or a mask tests each bit, and ToString on 3 prints both names.
/// </summary>
[System.FlagsAttribute]
internal enum IccProfileFlags : uint
{
    EmbeddedProfile = 1,

    UseWithEmbeddedDataOnly = 2,
}

internal interface IScaleFunction
{
    double GetValue();

    double Transform(double value);
}

/// <summary>
/// Both coordinates are short, limited to -32768 to 32767, and a new instance starts at 0, 0.
/// </summary>
internal sealed class Point16
{
    #region Variables

    public short X;

    public short Y;
    #endregion
}

internal interface IPlayable
{
    void Start();
}

internal interface IRangeSettable : ITextStyle
{
    void SetMinimum(int value);

    void SetMaximum(int value);
}

/// <summary>
/// Inherits the IEnumerator&lt;Point&gt; protocol: MoveNext must return true before Current is
/// read. GetCurrentX and GetCurrentY give int coordinates alongside the inherited Current.
/// </summary>
internal interface IPointCursor : System.Collections.Generic.IEnumerator<Point>, System.Collections.IEnumerator, System.IDisposable
{
    int GetCurrentX();

    int GetCurrentY();
}

internal interface IRegionWriter
{
    void WriteRegion(int[] pixels, System.Drawing.Rectangle region);
}

#region Delegates

/// <summary>
/// The first four type parameters are the argument types in order, and T4 is the return type. So
/// ValueProjector&lt;int, int, int, int, string&gt; fits any method taking four ints and returning
/// a string.
/// </summary>
internal delegate T4 ValueProjector<T0, T1, T2, T3, T4>(T0 first, T1 second, T2 third, T3 fourth);
#endregion
