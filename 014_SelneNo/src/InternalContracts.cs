/*
 * Internal contracts made of interfaces, a few delegates, field-only structs and enums, grouped
 * around the data they pass: pixel arrays, rectangles, strings, document parts, geometry values
 * and metadata. Nothing here has behaviour; each member is a signature whose meaning comes from
 * its implementers, so changing one means changing every implementer and caller together. The
 * delegates have the shapes of the framework Func and Action types but are distinct types, and the
 * structs are plain public fields copied by value.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Extends IDisposable, so whoever holds an implementation also owns its disposal. WriteFormatted
/// takes its arguments as a plain object[] without params, so callers must build the array
/// themselves.
/// </summary>
internal interface IResourceWriter : IDisposable
{
    void WriteEntry(string message, LogLevel level);

    void WriteEntryAsync(string message, LogLevel level);

    void WriteFormatted(string format, LogLevel level, object[] args);

    bool TryWriteEntry(LogLevel level);
}

internal interface IArgbPixelWriter
{
    /// <summary>
    /// Takes SelneNo.Rectangle, not the System.Drawing type used by RectangleAction.
    /// </summary>
    void SaveArgb32Pixels(SelneNo.Rectangle rectangle, int[] pixels);
}

/// <summary>
/// Takes an offset, a count and a step along with the array; the signature puts no bounds on them,
/// so range checking rests with each implementation.
/// </summary>
internal interface IInt64Transformer
{
    long[] TransformInt64Block(long[] values, int offset, int count, int step);
}

/// <summary>
/// Adds a completion flag that callers can both read and set, on top of two loader contracts. The
/// contract itself does not tie IsComplete to GetLoadedCount.
/// </summary>
internal interface IPartialLoadState : IRegionLoader, SelneNo.IPartialRawDataLoader
{
    int GetLoadedCount();

    bool IsComplete();

    void SetComplete(bool value);
}

/// <summary>
/// Sizes and offsets are ulong, so a result can exceed int.MaxValue; narrowing it for array
/// indexing needs an explicit conversion, which in a checked context throws instead of wrapping.
/// </summary>
internal interface IRectangleStatistics : IPixelSource, IDisposableRaster
{
    ulong GetRectangleSize(SelneNo.Rectangle rectangle);

    ulong GetRectangleOffset(SelneNo.Rectangle rectangle);

    ulong GetTotalSize();
}

internal interface IDataSink
{
    void Consume(IStateNode node);
}

internal interface IPixelFormatConverter
{
    void ConvertPixels(byte[] data, SelneNo.PixelDataFormat sourceFormat, SelneNo.PixelDataFormat targetFormat);

    void ConvertPixelsInPlace(byte[] data, SelneNo.PixelDataFormat sourceFormat, SelneNo.PixelDataFormat targetFormat);
}

/// <summary>
/// Has the same shape as Func&lt;T&gt; but is a separate delegate type, so a Func&lt;T&gt; instance
/// cannot be assigned to it without wrapping.
/// </summary>
internal delegate T Producer<T>();

[Label]
internal interface IDocumentMetadata
{
    string GetTitle();

    void SetTitle(string value);

    EntryFormatter GetPageSettings();

    IRenderSettings2 GetLayout();
}

internal interface IFileNameResolver
{
    void SetSourceName(string name);

    void SetDestinationName(string name);
}

internal interface IDocumentSettings2
{
    IKeyValueStore GetDefaultOptions();

    string GetName();

    void SetName(string value);

    ITimedSource GetRenderOptions();

    void SetRenderOptions(ITimedSource value);

    bool TryApply(IConfigNode node, ConfigContext context);

    bool TryApplyValue(IConfigNode node, string value);

    string GetValue(IConfigNode node);
}

internal enum PageLayout2
{
    SinglePage,
    OneColumn,
    TwoColumnLeft,
    TwoColumnRight,
    TwoPageLeft,
    TwoPageRight,
}

internal interface IFlagSetter
{
    bool SetFlag(bool value);
}

/// <summary>
/// A mutable struct with public fields: assignment copies the fields, but data is an array
/// reference, so both copies share the same buffer. The length field is held separately from
/// data.Length.
/// </summary>
internal struct ImageRecord
{
    public byte[] data;
    public int length;
    public DecodeStatus header;
    public string path;
    public SelneNo.DataRecoveryMode recoveryMode;
}

/// <summary>
/// The four intents take explicit values 0 to 3. Undefined is given a separate large value outside
/// that range, and 0 is Perceptual, so a default value is a real intent, not Undefined.
/// </summary>
internal enum RenderingIntent
{
    Perceptual = 0,
    RelativeColorimetric = 1,
    Saturation = 2,
    AbsoluteColorimetric = 3,
    Undefined = 1061109567,
}

/// <summary>
/// Matches Func&lt;T1, T2, T3, TResult&gt; in shape but is not convertible to it.
/// </summary>
internal delegate TResult Transformer2<T1, T2, T3, TResult>(T1 first, T2 second, T3 third);

internal interface IDocumentComponents
{
    PlaceholderBlock4 GetCore();

    Placeholder7 GetContent();

    ImageContextHolder GetStyles();

    ValueStack GetResources();

    DecodeTable GetSettings();

    ILogger GetMetadata();

    ItemList2 GetLayoutInfo();

    void SetLayoutInfo(ByteSegmentBuffer value);
}

/// <summary>
/// The class constraint on GetOrAdd rules out value types as items.
/// </summary>
internal interface IDisposableProvider
{
    T GetOrAdd<T>(T item) where T : class;

    IDisposable CreateDisposable();
}

[Label]
internal interface IPageProvider
{
    CadEntity5 GetPage();
}

/// <summary>
/// Edits are positional, through offset and count pairs, over a text that GetText2 and SetText2
/// also expose whole.
/// </summary>
internal interface IStringStore : IConfigNode, IFontSource
{
    string GetText2();

    void SetText2(string value);

    int GetLength();

    string GetSubstring(int offset, int count);

    void Append(string value);

    void Insert(int offset, string value);

    void Remove(int offset, int count);

    void Replace(int offset, int count, string value);
}

[Label]
internal interface IListStore
{
    List<ObjectListContainer> GetItems();

    void SetItems(List<ObjectListContainer> value);

    List<string> GetNames();

    void SetNames(List<string> value);

    int GetCount();

    void SetCount(int value);

    int GetCapacity();

    void SetCapacity(int value);
}

internal interface IElementFactory
{
    EncodedBytes CreateElement(object sender, StringEventArgs args);
}

[Label]
internal interface IPageSource
{
    CadEntity8 GetPage();
}

/// <summary>
/// GetLength returns long while the indexer takes int, so indexing can reach at most int.MaxValue +
/// 1 elements.
/// </summary>
internal interface IIndexedCollection2 : IEnumerable<IPacket>, IEnumerable
{
    long GetLength();

    IPacket this[int index]
    {
        get;
    }
}

internal interface IDrawingSurface
{
    void MoveTo(double x, double y);

    void DrawPath(AffineMatrix3 matrix);

    CloneableItemList GetBounds();
}

internal interface IDoubleStack
{
    Stack<double> GetStack();

    void SetStack(Stack<double> value);
}

internal interface IGlyphSource
{
    ResourceDescriptor[] GetGlyphs(ElementQuery query);
}

internal interface IFontResolver2
{
    IStringList2 ResolveFont(IScopedConfig config, string name);
}

/// <summary>
/// The result type parameter comes first, the reverse of Func&lt;T, TResult&gt;, so generic
/// arguments must be written in that order.
/// </summary>
internal delegate TResult Selector3<TResult, T>(T item);

[Label]
internal interface IStyleSheetPart : CadNamedObject
{
    string GetHref();

    void SetHref(string value);

    string GetMedia();

    void SetMedia(string value);

    bool IsEnabled();

    EntityKind GetRule();
}

internal interface ISyncObject
{
    object SyncRoot
    {
        get;
    }
}

[Label]
internal interface IColorStyle : IRenderSettings
{
    SelneNo.Color GetColor();

    void SetColor(SelneNo.Color value);

    int GetWidth();

    void SetWidth(int value);

    bool GetVisible();

    void SetVisible(bool value);

    int GetTop();

    void SetTop(int value);

    int GetLeft();

    void SetLeft(int value);

    int GetRight();

    void SetRight(int value);

    int GetBottom();

    void SetBottom(int value);
}

/// <summary>
/// Six-argument void delegate, the shape of the framework Action with six type parameters.
/// </summary>
internal delegate void Action6<T1, T2, T3, T4, T5, T6>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6);

internal interface IGeometryCalculator
{
    bool IsEmpty();

    BoundsBox GetShape();

    AffineMatrix3 GetPoint();

    uint GetFlags();

    void SetFlags(uint value);

    double GetX();

    void SetX(double value);

    double GetY();

    void SetY(double value);

    double GetWidth();

    void SetWidth(double value);

    double GetHeight();

    void SetHeight(double value);

    double GetAngle();

    double GetScale();

    double Distance(ValueObjectBase first, ValueObjectBase second);

    double GetOffset(ValueObjectBase value);

    BoundsBox Transform(ValueObjectBase value);

    double Sin(double value);

    double Cos(double value);

    double Tan(double value);

    double Sqrt(double value);

    double Abs(double value);

    double Interpolate(string name, double value);
}

/// <summary>
/// Holds a raw byte pointer, so the struct is only usable in unsafe code; the garbage collector
/// does not track Pointer, and the memory it addresses must stay pinned or otherwise alive while
/// the struct is in use.
/// </summary>
internal struct ImageHeader6
{
    internal int Length;
    internal unsafe byte* Pointer;
    internal byte Value;
}

/// <summary>
/// Both write methods return an int and take their arguments as an explicit object[] without
/// params.
/// </summary>
internal interface IFormattedWriter
{
    int WriteFormat(string format, int indent, object[] args);

    void SetIndent(int value);

    int WriteFormatLine(string format, int indent, object[] args);

    void SetLineWidth(int value);
}

internal interface IResourceLookup
{
    bool Exists(string scope, string name);

    IFontSet Resolve(string scope, string name, string style);

    IDocumentModel Bind(string scope, string name, IFontSet fontSet);

    object GetValue(string scope, string name);
}

internal interface IBookmarkSource : IConfigNode, IFontSource
{
    string GetTitle4();

    string GetDestination();
}

internal interface IPointEnumerator : IEnumerator<SelneNo.Point>, IDisposable, IEnumerator
{
    int GetIndex();

    int GetCount();
}

internal interface ITagProvider
{
    SelneNo.FileFormats.Tiff.Enums.TiffTags[] GetTags();
}

[Label]
internal interface IStreamWriter
{
    void WriteToStream(CadDxfWriter writer, SelneNo.StreamContainer stream);
}

internal interface IColorTableReader
{
    FontDescriptor2 ReadColorTable(ColorTableSource source);
}

internal interface ISegmentSink
{
    void Add(Segment segment);

    void Remove(Segment segment);
}

internal interface INameProvider
{
    string GetName();
}

internal interface IResourceCatalog
{
    GlyphKind GetRoot();

    ValueObjectBase[] GetAll();

    ValueObjectBase[] FindAll(string name);

    Drawable Find(ValueObjectBase key);
}

/// <summary>
/// Single-argument void delegate with the shape of Action&lt;T&gt;.
/// </summary>
internal delegate void Callback2<T>(T item);

internal interface IFontFactory
{
    IFilterSource CreateFont(RuleOptions options, int index);
}

/// <summary>
/// Backed by uint, so each value is a 32-bit unsigned code; Unknown is 0 and is therefore the
/// default.
/// </summary>
internal enum PlatformId : uint
{
    Macintosh = 1095782476u,
    Microsoft = 1297303124u,
    Solaris = 1398099543u,
    Sgi = 1397180704u,
    Taligent = 1413959252u,
    Unknown = 0u,
}

internal interface IIdentifiable
{
    string GetId();

    bool Matches(MediaQueryContext context);
}

/// <summary>
/// Exposes both a read-write indexer and a separate GetAt read by index.
/// </summary>
internal interface IIndexedSetter : IOrdinalMapper
{
    int this[int index]
    {
        get;
        set;
    }

    int GetAt(int index);
}

/// <summary>
/// Values start at 1 and no member is 0, so default(GradientType) is an unnamed value that matches
/// none of the seven types.
/// </summary>
internal enum GradientType
{
    FunctionBased = 1,
    Axial = 2,
    Radial = 3,
    FreeFormGouraudShadedTriangleMesh = 4,
    LatticeFormGouraudShadedTriangleMesh = 5,
    CoonsPatchMesh = 6,
    TenzorProductPatchMesh = 7,
}

/// <summary>
/// Uses System.Drawing.Rectangle, unlike IArgbPixelWriter, which takes SelneNo.Rectangle.
/// </summary>
internal delegate void RectangleAction(System.Drawing.Rectangle rectangle, int[] pixels);

[ByteValue(1)]
internal interface IAttributeProvider
{
    IList<Attribute> GetAttributes(bool inherit);

    IList<Attribute> GetAttributes(Type attributeType, bool inherit);
}

/// <summary>
/// Has the same fields as ImageRecord apart from recoveryMode, in a different order. As separate
/// structs the two have no conversion between them, so values move across field by field.
/// </summary>
internal struct ImageInfo4
{
    public DecodeStatus Status;
    public string Path;
    public byte[] Data;
    public int Length;
}

internal interface IEncodingTable
{
    int GetCodeIndex(uint code);

    string GetSymbolAt(uint code, int index);

    string GetSymbol(uint code);

    uint GetCodeAt(string symbol, int index);

    int GetIndex(string symbol);

    uint GetCode(string symbol);
}

internal interface IImageLoaderFactory : SelneNo.IImageLoaderDescriptor, SelneNo.IImageDescriptor
{
    SelneNo.IImageLoaderDescriptor CreateLoader(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions);
}

/// <summary>
/// Count and indexer both use uint, so loops over entries need a uint index.
/// </summary>
internal interface IMetadataSource
{
    string GetTitle();

    string GetAuthor();

    string GetSubject();

    uint GetCount();

    MetadataEntry this[uint index]
    {
        get;
    }

    MetadataEntry Find(string name);
}

/// <summary>
/// CadNamedObject is listed directly and also comes in through IStyleSheetPart; listing it twice
/// adds no members. An implementer must still supply every member of all five base interfaces plus
/// the ones declared here.
/// </summary>
[Label]
internal interface IDocumentModel2 : IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    List<IListStore> GetLists();

    void SetLists(List<IListStore> value);

    List<NullableAttributeCapture> GetTables();

    void SetTables(List<NullableAttributeCapture> value);

    short GetFlags();

    void SetFlags(short value);

    CadPoint GetBorder();

    void SetBorder(CadPoint value);

    double GetMargin();

    void SetMargin(double value);

    int GetColumns();

    void SetColumns(int value);

    double GetSpacing();

    void SetSpacing(double value);

    double GetPadding();

    void SetPadding(double value);

    int GetPages();

    void SetPages(int value);

    double GetScale();

    void SetScale(double value);

    short GetLevel();

    void SetLevel(short value);

    short GetIndex2();

    void SetIndex(short value);

    double GetRatio();

    void SetRatio(double value);

    short GetOffset();

    void SetOffset(short value);

    int GetCount2();

    void SetCount2(int value);

    short GetStyle();

    void SetStyle(short value);

    int GetRows();

    void SetRows(int value);

    string GetTitle();

    void SetTitle(string value);

    List<CadPoint2D> GetItems();

    void SetItems(List<CadPoint2D> value);

    short GetWeight2();

    void SetWeight(short value);

    int GetOrder();

    void SetOrder(int value);

    double GetAngle();

    void SetAngle(double value);

    List<ITransformParams> GetEntries();

    void SetEntries(List<ITransformParams> value);

    string GetName5();

    void SetName3(string value);
}

internal interface IHyperlink : IPacket
{
    string GetTarget();

    void SetTarget(string value);

    IStringList2 GetDestination();
}

internal interface IFilterSource : GlyphStep
{
    bool Accepts(ScanSource source);

    bool TryAccept(ScanSource source, ref int position, int limit);
}

internal interface IBlockVisitor
{
    void Visit(ValuePair pair);
}
