/*
 * Declares internal contracts that the rest of the program codes against: interfaces, plus
 * abstract classes in which no member has a body, so all behavior lives in implementing classes.
 * The parameter and return types come from comparison, viewer, metadata, search and cipher
 * namespaces, and from Aspose.Cells and Aspose.Diagram. No type declares a field, so these
 * declarations share no state. Several contracts extend IDisposable, which makes whoever obtains
 * an instance responsible for disposing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using GalnoRas.Comparison.Options;

internal interface IPageRenderer
{
    CompositeFilter Create(ObjectIdentifier identifier, CssValueTerm term, byte[] data);
}

/// <summary>
/// Each directional method returns another INodeNavigator, so moves can be chained, for example
/// RightRange().DownRange(), and Reference or Cells can be read at any step. What a move returns at
/// an edge is left to the implementation.
/// </summary>
internal interface INodeNavigator
{
    CellReference Reference();
    TableModel2 Cells();
    INodeNavigator LeftRange();
    INodeNavigator RightRange();
    INodeNavigator UpRange();
    INodeNavigator DownRange();
}

/// <summary>
/// Pairs a source and a target area and line from Aspose.Cells.Drawing, so one object carries the
/// fill and outline of both sides.
/// </summary>
internal interface IShapeGeometry2
{
    Aspose.Cells.Drawing.Area SourceArea();
    Aspose.Cells.Drawing.Line SourceLine();
    Aspose.Cells.Drawing.Area TargetArea();
    Aspose.Cells.Drawing.Line TargetLine();
}

internal interface IComparisonTarget
{
    QueryNode Self();
    string Caption();
}

/// <summary>
/// Whoever obtains a source must dispose it. Parse turns text into an IComparisonTarget, whose Self
/// and Caption expose the parsed node and its caption.
/// </summary>
internal interface ISourceDocument : IDisposable
{
    QueryNodeConverterFactory GetSymbols();
    IComparisonTarget Parse(string text);
}

internal interface IStreamTransformer
{
    Stream Transform(Stream source, ConversionOptions2 options);
}

/// <summary>
/// GetFont and GetFallbackFont take identical arguments, so the kind of lookup is chosen by which
/// method is called. The third overload starts from an existing FontDescriptor2 and supplies a size
/// and a bold flag.
/// </summary>
internal interface IFontProvider
{
    FontDescriptor2 GetFont(string name, FontStyle style);
    FontDescriptor2 GetFallbackFont(string name, FontStyle style);
    FontDescriptor2 GetFont(FontDescriptor2 font, int size, bool bold);
}

/// <summary>
/// ComVisible(false) keeps this interface out of any COM type library exported from the assembly.
/// </summary>
[ComVisible(false)]
internal interface IFontProviderExtended : IFontProvider
{
    SizedFont CreateFontInfo(string name, float size, FontStyle style);
    /// <summary>
    /// This overload takes the same name, size and style as the shorter one, and adds a fallback
    /// style and embedded and substituted flags.
    /// </summary>
    SizedFont CreateFontInfo(string name, float size, FontStyle style, FontStyle fallbackStyle, bool embedded, bool substituted);
}

/// <summary>
/// Every member is abstract, so a concrete subclass must implement all of them. Dispose is public
/// because it implements IDisposable.Dispose.
/// </summary>
internal abstract class ComparisonDocumentBase : IDisposable
{
    /// <summary>
    /// The other side is typed as this same base class, so both documents being compared must come
    /// from this hierarchy.
    /// </summary>
    internal abstract IComparisonResult Compare(ComparisonDocumentBase target, CompareOptions compareOptions, SaveOptions saveOptions);
    /// <summary>
    /// The length is a double here, while ComparisonSourceBase2 and IComparableNode return long
    /// lengths.
    /// </summary>
    internal abstract double GetLength();
    internal abstract List<IDocumentMetrics> GetChangeSegments();
    /// <summary>
    /// GetChanges and SetChanges form a pair, so a caller can read the change list, edit it and
    /// write it back.
    /// </summary>
    internal abstract List<PageChangeBase> GetChanges();
    internal abstract void SetChanges(List<PageChangeBase> changes);
    internal abstract string GetAuthorNames();
    internal abstract void Initialize();
    internal abstract void SetPages(List<DraneZo.Page> pages);
    internal abstract DraneZo.Document GetPdfDocument();
    public abstract void Dispose();
    public abstract string GetAuthor();
    internal abstract FileAuthorMetadata GetAuthorMetadata(CompareOptions compareOptions);
    /// <summary>
    /// Groups are a list of lists, one inner ShapeStyleBase list per group. SetPageChangeGroups
    /// takes a whole structure of the same shape.
    /// </summary>
    internal abstract List<List<ShapeStyleBase>> GetPageChangeGroups();
    internal abstract void SetPageChangeGroups(List<List<ShapeStyleBase>> groups);
}

internal interface IDocumentElementFactory
{
    StyleChangeBase CreateChange(ChangeType type, ITextRunFormat format, string text);
    IRecordSet CreateFragment();
    IMatrixHolder CreateStyle();
    IMetadataBlock CreateEmptyPage();
    ShapeStyleBase CreateRectangle(double x, double y, double width, double height);
    IMeasurable2 CreatePoint(double x, double y);
    AlignedItem CreateAlignedItem();
    /// <summary>
    /// The source is typed as object, so an implementation must cast it to whatever type it needs.
    /// The IRecordSet returned is a separate value from the fragment passed in and need not be the
    /// same instance.
    /// </summary>
    IRecordSet ApplyFragmentStyles(object source, IRecordSet fragment, CompareOptions compareOptions);
    /// <summary>
    /// Combines a list of fragments, such as ones made by CreateFragment, into one IMetadataList.
    /// </summary>
    IMetadataList CreateCollection(List<IRecordSet> fragments);
}

internal interface IStreamWriter
{
    /// <summary>
    /// Adding, updating and removing a password each take their own options type. IsPasswordSet
    /// needs the DocumentFormat as well as the stream.
    /// </summary>
    Stream AddPassword(Stream source, NamedHub options);
    Stream UpdatePassword(Stream source, LabeledHub options);
    Stream RemovePassword(Stream source, DecryptRequest options);
    bool IsPasswordSet(Stream source, DocumentFormat format);
}

internal interface IShapeFillFormat : ComparisonStyle2
{
    string BackgroundColor { get; set; }
    int FillPattern { get; set; }
    string FillBackground { get; set; }
    double FillBackgroundTrans { get; set; }
    ShadowVisibility ShapeShadowShow { get; set; }
    ShadowKind ShapeShadowType { get; set; }
    string ShadowBackground { get; set; }
    bool Equals(object obj);
}

/// <summary>
/// Parent and VirtualParent are separate settable links, so an implementation can point them at
/// different nodes.
/// </summary>
internal interface IComparisonNode2
{
    string ComparisonNodeType { get; }
    IComparisonNode2 Parent { get; set; }
    IComparisonNode2 VirtualParent { get; set; }
    ChangeType Type { get; set; }
    GalnoRas.Comparison.Result.StyleChangeInfo[] StyleChangeInfo { get; set; }
    int NodePosition { get; set; }
    string StatusForUpdate { get; set; }
    /// <summary>
    /// Clone returns the interface type, so the copy can be used wherever the original was without
    /// a cast.
    /// </summary>
    IComparisonNode2 Clone();
    /// <summary>
    /// The return type is object, so callers must cast to the concrete library type they expect.
    /// </summary>
    object GetAsposeObject();
}

internal interface IDiagramShape
{
    IFlag AutoGen { get; set; }
    double DirX { get; set; }
    double DirY { get; set; }
    long Id { get; set; }
    int Index { get; set; }
    string Name { get; set; }
    string NameU { get; set; }
    string Promt { get; set; }
    double X { get; set; }
    double Y { get; set; }
    /// <summary>
    /// The return type ties this wrapper to one Aspose.Diagram.Connection.
    /// </summary>
    Aspose.Diagram.Connection GetAsposeObject();
    bool Equals(object obj);
    IDiagramShape Clone();
}

internal interface IConnectorSet
{
    /// <summary>
    /// Connector ids are kept in three lists of long, each with its own setter. Keeping the lists
    /// consistent with one another is up to the implementation.
    /// </summary>
    List<long> AllConnectors { get; set; }
    List<long> InputConnectors { get; set; }
    List<long> OutputConnectors { get; set; }
    IConnectorSet Clone();
}

/// <summary>
/// Describes a link as a From half and a To half, each with a cell name, a connection part and a
/// long sheet id.
/// </summary>
internal interface IConnectionInfo
{
    string FromCell { get; set; }
    string ToCell { get; set; }
    FromConnectionPart FromPart { get; set; }
    ToConnectionPart ToPart { get; set; }
    long FromSheet { get; set; }
    long ToSheet { get; set; }
    Aspose.Diagram.Connect GetAsposeObject();
    bool Equals(object obj);
    IConnectionInfo Clone();
}

internal interface IComparableNode : IComparisonNode2
{
    long GetLength();
    IComparisonResult CompareWith(IComparableNode target, CompareOptions compareOptions);
    /// <summary>
    /// CompareWith takes one target and CompareWithMany a list of targets; both return a single
    /// IComparisonResult.
    /// </summary>
    IComparisonResult CompareWithMany(List<IComparableNode> targets, CompareOptions compareOptions);
    void SetPages(List<ComparisonNodeBase> pages);
    List<ComparisonNodeBase> GetPages();
}

internal interface IPageReorderer
{
    void OptimizeDocument(int[] pageNumbers, DraneZo.Document document);
}

/// <summary>
/// Children is overloaded as a getter and a setter that take the whole list. ICloneable adds a
/// Clone that returns object, so callers must cast its result.
/// </summary>
internal interface IChildNode : IChangeInfo, ICloneable
{
    List<IChangeInfo> Children();
    void Children(List<IChangeInfo> children);
}

internal interface INamedNode
{
    string GetText();
    void SetText(string text);
    long GetByteLength();
    List<IChildNode> GetLines();
    void SetLines(List<IChildNode> lines);
    IComparisonResult Compare(INamedNode target, CompareOptions compareOptions);
}

internal interface IStreamSource3
{
    Stream OpenFile(string path);
}

/// <summary>
/// The owner must dispose the session. Each Read call returns one XmlTag.
/// </summary>
internal interface IChangeSession : IDisposable
{
    int Version();
    XmlTag Read();
    void Reset();
}

internal interface IContentProvider3
{
    SubString Source();
}

internal interface IDocumentSource
{
    TextFrameBase GetTextFrame();
}

/// <summary>
/// Both style-target members are abstract override, so whatever ComparisonNode3 supplies for them,
/// every concrete subclass must write its own. GetTextFrame is public so that it can implicitly
/// implement IDocumentSource.
/// </summary>
internal abstract class ParagraphStyleBase : ComparisonNode3, IDocumentSource
{
    internal abstract override ChartTitleStyle ReadStyleTarget();
    internal abstract override void WriteStyleTarget(ChartTitleStyle value);
    public abstract TextFrameBase GetTextFrame();
    /// <summary>
    /// CellRowSpan and CellColSpan have no setters, while RowSpanValue and ColSpanValue each pair
    /// with one, so the two sets of spans are stored and changed independently.
    /// </summary>
    internal abstract int CellRowSpan();
    internal abstract int CellColSpan();
    internal abstract int RowSpanValue();
    internal abstract void SetRowSpanValue(int value);
    internal abstract int ColSpanValue();
    internal abstract void SetColSpanValue(int value);
}

/// <summary>
/// GetTextFrame is public so that it can implicitly implement IDocumentSource.GetTextFrame.
/// </summary>
internal abstract class TextStyleBase : MeasureBase, IDocumentSource
{
    internal abstract string GetContent();
    public abstract TextFrameBase GetTextFrame();
}

internal abstract class ContainerStyleBase : MeasureBase
{
    internal abstract string GetChartType();
    /// <summary>
    /// The shape changes and the title item each have a getter and a setter, so callers replace the
    /// whole list or item rather than editing it through this type.
    /// </summary>
    internal abstract List<ItemNode> GetShapeChanges();
    internal abstract void SetShapeChanges(List<ItemNode> changes);
    internal abstract LabelBase GetTitleItem();
    internal abstract void SetTitleItem(LabelBase title);
}

internal interface IKeyValueStore2
{
    void Add(string key, object value);
    /// <summary>
    /// TryGet follows the Try pattern: the bool reports whether the key was found, and entry
    /// returns the value as whatever TEntry the caller names.
    /// </summary>
    bool TryGet<TEntry>(string key, out TEntry entry);
    IEnumerable<string> GetKeys(string prefix);
}

internal interface IDocumentLoader2
{
    /// <summary>
    /// Extract is overloaded: the second form adds a source stream, and the third adds an options
    /// object typed as object.
    /// </summary>
    LoadResult Extract(SignatureOperation operation);
    LoadResult Extract(Stream source, SignatureOperation operation);
    LoadResult Extract(Stream source, SignatureOperation operation, object options);
    void ReleaseArchive(SignatureOperation operation);
}

internal interface IDocumentReader
{
    object ExportToImage(SignatureOperation operation);
    object ExportToStream(Stream source, SignatureOperation operation);
    object ExportToStream(Stream source, SignatureOperation operation, object options);
}

internal interface IPropertyWriter
{
    void RegisterResource(string name, FontDescriptor2 font, bool embedded);
    string ResolveResourceName(PaperSizeGroup group);
}

internal interface IIntCalculator
{
    int Calculate(int first, int second);
}

internal interface IIntSink
{
    void Accept(int value);
}

internal interface IBufferWriter4
{
    /// <summary>
    /// FillKeystream takes only the array, while GenerateKeystream takes an offset and a count, so
    /// it can target a slice of a larger buffer. MixKey and MixKeyInt accept key material either as
    /// bytes or as a long.
    /// </summary>
    void MixKey(byte[] key);
    void MixKeyInt(long value);
    void FillKeystream(byte[] buffer);
    void GenerateKeystream(byte[] buffer, int offset, int count);
}

internal interface IComparisonResult
{
    /// <summary>
    /// Writes to a stream supplied by the caller and needs both the source and the target
    /// documents, besides the save options.
    /// </summary>
    void SaveDocument(Stream stream, GalnoRas.Comparison.Document source, GalnoRas.Comparison.Document target, SaveOptions saveOptions);
    Stream GetStream();
    GalnoRas.Comparison.Result.ChangeInfo[] GetChanges(GetChangeOptions getChangeOptions);
    void UpdateChanges(SaveOptions saveOptions, ApplyChangeOptions applyChangeOptions);
}

internal interface IResourceNameProvider
{
    string BuildDataUri(IResourceHandle resource);
}

internal interface IRecordReader
{
    ResourcePath GetPath();
    ItemHandle Open(ISearchIndex index, SearchIndexOptions options, string path);
}

internal interface IFieldIndexer : GalnoRas.Search.Common.IFieldExtractor
{
    IDocumentHandle CreateField(ISearchIndex index, SearchIndexOptions options, GalnoRas.Search.Common.Document document, string value);
}

internal interface IDisplayNamed
{
    string Message();
    string ToString();
}

internal interface IWorkbookHolder
{
    /// <summary>
    /// Workbook is overloaded as a getter and a setter, so the held Aspose.Cells.Workbook can be
    /// swapped.
    /// </summary>
    Aspose.Cells.Workbook Workbook();
    void Workbook(Aspose.Cells.Workbook workbook);
}

/// <summary>
/// Init takes a direction flag and ICipherParameters, and is declared before the processing
/// methods. ProcessByte, ProcessBytes and the first DoFinal write into a caller's array at
/// outputOffset and return an int. GetUpdateOutputSize and GetOutputSize both take a length and
/// return an int.
/// </summary>
internal interface IStreamBuffer2
{
    string AlgorithmName();
    void Init(bool forEncryption, ICipherParameters parameters);
    int GetBlockSize();
    int ProcessByte(byte input, byte[] output, int outputOffset);
    int ProcessBytes(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);
    int DoFinal(byte[] output, int outputOffset);
    /// <summary>
    /// This DoFinal overload returns a byte array instead of writing into one.
    /// </summary>
    byte[] DoFinal();
    int GetUpdateOutputSize(int length);
    int GetOutputSize(int length);
    void Reset();
}

internal interface IPageRenderJob
{
    /// <summary>
    /// The page number, stream factory and logger all arrive with each call, so one job can render
    /// different pages to different targets.
    /// </summary>
    void RenderPage(int pageNumber, GalnoRas.Viewer.Interfaces.IPageStreamFactory pageStreamFactory, GalnoRas.Viewer.Logging.ILogger logger);
}

internal interface IViewRenderer
{
    IFileStreamFactoryHolder CreateRenderer(IDocumentViewer viewer, GalnoRas.Viewer.Options.ViewOptions options);
}

internal interface ITemplateResolver
{
    Asn1Wrapper CreateEncryptedPayload(KeyParameter key, RandomSource2 random);
}

/// <summary>
/// IEquatable gives EqualityComparer default, used by Dictionary keys and List.Contains, a typed
/// Equals for handles. The handle is IDisposable, so its owner must dispose it.
/// </summary>
internal interface IResourceHandle : GalnoRas.Viewer.IAuxDisposable, IDisposable, IEquatable<IResourceHandle>
{
    string ResourceName();
    string FullFileName();
    IFormatDescriptor GetFormat();
    Stream GetStream();
    string GetTextualContent();
    void Save3(string path);
}

internal interface IFlagReader
{
    bool HasValue();
    char GetSymbol();
}

internal interface IValueHolder
{
    FontNode GetFont();
    void SetFont(FontNode font);
    int Index();
    void SetIndex(int index);
}

internal interface IFormulaCell
{
    TextStyle2 GetTextStyle();
    OutlineStyle GetOutline();
    object GetValue();
}

/// <summary>
/// Extends IFlagReader, so every cell reader also answers HasValue and GetSymbol.
/// </summary>
internal interface ICellReader : IFlagReader
{
    IFormulaCell PrimaryCell();
    IFormulaCell SecondaryCell();
    IFormulaCell TertiaryCell();
    bool IsHidden();
    bool IsLocked();
    bool IsMerged();
    bool IsFormula();
    bool IsEmpty();
    bool IsNumeric();
    string GetFormat();
    int GetRow();
    int GetColumn();
    /// <summary>
    /// GetValue returns object, so value types such as numbers come back boxed and callers must
    /// check the type before casting.
    /// </summary>
    object GetValue();
    bool HasStyle();
    bool HasComment();
}

internal interface IRectangleHolder
{
    GalnoRas.Comparison.Result.Rectangle GetBounds();
    void SetBounds(GalnoRas.Comparison.Result.Rectangle bounds);
    GalnoRas.Comparison.Result.Rectangle Transform(GalnoRas.Comparison.Result.Rectangle bounds, BoxAlignment alignment);
}

internal interface IRectangleGeometry
{
    GalnoRas.Comparison.Result.Rectangle Rectangle();
    void SetRectangle(GalnoRas.Comparison.Result.Rectangle rectangle);
    GalnoRas.Comparison.Result.Rectangle FlipY(GalnoRas.Comparison.Result.Rectangle rectangle);
    GalnoRas.Comparison.Result.Rectangle ToCenterOrigin(GalnoRas.Comparison.Result.Rectangle rectangle);
    GalnoRas.Comparison.Result.Rectangle FromCenterOrigin(GalnoRas.Comparison.Result.Rectangle rectangle);
    /// <summary>
    /// The page height is passed as a float alongside the rectangle, because the conversion needs a
    /// height that a single rectangle does not carry.
    /// </summary>
    GalnoRas.Comparison.Result.Rectangle ConvertFromPage(GalnoRas.Comparison.Result.Rectangle rectangle, float pageHeight);
}

internal abstract class ResourceBase
{
    public abstract IConvertibleDocument CreateHandler();
}

internal interface IPathResolver
{
    DocumentFormat2 Detect(StreamSource source);
    /// <summary>
    /// Takes the same StreamSource input as Detect, plus a password string.
    /// </summary>
    DocumentFormat2 DetectWithPassword(StreamSource source, string password);
}

/// <summary>
/// Update takes input with an offset and a length. Finish writes into output from an offset and
/// returns an int.
/// </summary>
internal interface IByteSink3
{
    void Update(byte[] input, int offset, int length);
    int Finish(byte[] output, int offset);
    int GetSize();
    void Reset();
}

internal interface IDateFieldSet : IRecordSource
{
    int GetVersion();
    BigNumber GetSerialNumber();
    DateTime GetNotBefore();
    DateTime GetNotAfter();
    CertificateHolder2 GetIssuer();
    CertificateFilter2 GetSubject();
    NodeWrapper[] GetExtensions();
    /// <summary>
    /// This overload narrows the extensions by an oid string.
    /// </summary>
    NodeWrapper[] GetExtensions(string oid);
    bool[] GetKeyUsage();
    bool IsValidNow();
    bool IsValid(DateTime time);
    /// <summary>
    /// CheckValidity returns void, so unlike the bool-returning IsValid pair, any failure it
    /// signals has to come as an exception.
    /// </summary>
    void CheckValidity();
    void CheckValidity(DateTime time);
    byte[] GetSignature();
    void Verify(FlagHolder key);
    byte[] GetEncoded();
}

internal interface ILogSink2
{
    void Register(DebugLogger logger);
    void Register(WarmUpMode mode);
}

/// <summary>
/// Inserted, deleted and modified styles sit in three dictionaries keyed by int, each with a getter
/// and a setter. The second Contains overload is given the dictionary to search explicitly.
/// </summary>
internal interface IDictionaryHolder
{
    IDictionary<int, IColorStyle> GetInserted();
    void SetInserted(IDictionary<int, IColorStyle> styles);
    IDictionary<int, IColorStyle> GetDeleted();
    void SetDeleted(IDictionary<int, IColorStyle> styles);
    IDictionary<int, IColorStyle> GetModified();
    void SetModified(IDictionary<int, IColorStyle> styles);
    bool Contains(string key, int id, ChangeType type);
    bool Contains(int id, ChangeType type, IDictionary<int, IColorStyle> styles);
    void Add(string key, IColorStyle style);
    IColorStyle Get(string key, int id, ChangeType type);
    /// <summary>
    /// Register takes a key, id, style, start and count, and returns an int.
    /// </summary>
    int Register(string key, int id, IColorStyle style, int start, int count);
}

internal interface IColorStyle : IChangeTypeHolder2
{
    int GetId();
    void SetId(int id);
    /// <summary>
    /// The colors are keyed by int.
    /// </summary>
    IDictionary<int, SelneNo.Color> GetColors();
}

internal interface IErrorSink
{
    void Report(object sender, ContextHolder3 context);
}

internal interface IEntryReader
{
    List<ImageResult> GenerateThumbnails(Stream source, RenderOptions3 options);
}

internal interface IContentSink
{
    WorkerMessageType GetMessageType();
    byte[] GetData();
    void Write(Stream stream);
}

/// <summary>
/// Text is read through Title and written through Text, two differently named members.
/// </summary>
internal abstract class BlockStyleBase : ComparisonNode3
{
    internal abstract List<StyleBase2> PortionItems();
    internal abstract string Title();
    internal abstract void Text(string text);
    internal abstract override ChartTitleStyle ReadStyleTarget();
    internal abstract override void WriteStyleTarget(ChartTitleStyle value);
}

internal abstract class StyleBase2 : ComparisonNode3
{
    internal abstract string GetValue();
    internal abstract void SetValue(string value);
    /// <summary>
    /// Clone here is internal and returns StyleBase2, so callers get the subclass type without a
    /// cast.
    /// </summary>
    internal abstract StyleBase2 Clone();
    internal abstract override ChartTitleStyle ReadStyleTarget();
    internal abstract override void WriteStyleTarget(ChartTitleStyle value);
}

internal abstract class BinaryItemBase : MeasureBase, IByteSource
{
    /// <summary>
    /// MeasureBase is the base class, so IByteSource must be an interface, and GetBytes is public
    /// so that it can implicitly implement it.
    /// </summary>
    public abstract byte[] GetBytes();
}

internal abstract class ComparisonSourceBase2 : IDisposable
{
    internal abstract long GetLength();
    internal abstract List<MeasuredElement> GetElements();
    internal abstract ColumnSource GetVbaProject();
    internal abstract IComparisonResult Compare(ComparisonSourceBase2 target, CompareOptions compareOptions, SaveOptions saveOptions);
    /// <summary>
    /// This overload compares against a list of targets and returns one IComparisonResult for all
    /// of them.
    /// </summary>
    internal abstract IComparisonResult Compare(List<ComparisonSourceBase2> targets, CompareOptions compareOptions, SaveOptions saveOptions);
    public abstract void Dispose();
    internal abstract string GetText();
    internal abstract FileAuthorMetadata GetAuthorMetadata();
    public abstract string GetLabel();
}

internal interface IAnnotationSink
{
    /// <summary>
    /// Add is overloaded by element type: figure, point path or Bezier segment. RebuildAfterChange
    /// takes a figure that has already been handed to the sink.
    /// </summary>
    void Add(PathFigure figure);
    void RebuildAfterChange(PathFigure figure);
    void Add(PointPath path);
    void Add(BezierSegment segment);
}

internal interface ITextRunFormat : ComparisonStateBase
{
    Color BackgroundColor { get; set; }
    Color ForegroundColor { get; set; }
    string FontName { get; set; }
    float FontSize { get; set; }
    bool IsHyperlink { get; set; }
    bool Subscript { get; set; }
    bool Superscript { get; set; }
    bool Underline { get; set; }
    bool Strikeout { get; set; }
    float LineSpacing { get; set; }
    string HyperlinkUrl { get; set; }
    ParagraphAlignment3 Alignment { get; set; }
    /// <summary>
    /// Returns the DraneZo.Text.TextState behind this format.
    /// </summary>
    DraneZo.Text.TextState GetAsposeObject();
}

internal interface IObjectSize : ComparisonStateBase
{
    /// <summary>
    /// IObjectSize, IImageSize and IShapeSize each declare Width and Height doubles, but they are
    /// unrelated types, so a value of one cannot be used as another.
    /// </summary>
    double Height { get; set; }
    double Width { get; set; }
}

internal interface ICellBorderFormat : ComparisonStateBase
{
    Color TopBorderColor { get; set; }
    Color BottomBorderColor { get; set; }
    Color LeftBorderColor { get; set; }
    Color RightBorderColor { get; set; }
    Color CellFillColor { get; set; }
}

internal interface IImageSize : ComparisonStateBase
{
    double Width { get; set; }
    double Height { get; set; }
}

internal interface IAnnotationFormat : ComparisonStateBase
{
    GalnoRas.Comparison.Pdf.Contracts.Enum.ComparisonAnnotationIcon AnnotationIcon { get; set; }
    DraneZo.Color Color { get; set; }
}

internal interface IParagraphFormat2 : ComparisonStateBase
{
    ParagraphAlignment3 HorizontalAlignment { get; set; }
    double LeftIndent { get; set; }
    double FirstLineIndent { get; set; }
    double LineSpacing { get; set; }
    ITransformValues XForm { get; set; }
}

internal interface IShapeSize : ComparisonStateBase
{
    double Width { get; set; }
    double Height { get; set; }
}

internal interface IXmpReader
{
    XmpPackageCollection Parse(XmlDocument document);
}

internal interface IXmpTrailerFactory
{
    GalnoRas.Metadata.Standards.Xmp.XmpTrailerPI ParseTrailer(XmlDocument document, bool readOnly);
}

internal interface IProcessingInstructionReader
{
    bool TryGetPseudoAttribute(XmlProcessingInstruction instruction, string name, out string value);
    /// <summary>
    /// This overload takes the instruction's data as a raw string instead of an
    /// XmlProcessingInstruction.
    /// </summary>
    bool TryGetPseudoAttribute(string data, string name, out string value);
    bool HasPseudoAttribute(XmlProcessingInstruction instruction, string name);
}

internal interface IXmlMetadataReader
{
    RdfNamespaceElement ParseXmpMeta(XmlDocument document);
}

internal interface IStreamTransform2
{
    Stream SwapFirstAndLastSlide(Stream source, PageSize2 pageSize);
}

internal interface IResourceStore
{
    /// <summary>
    /// SetTarget and Resolve both take ICipherParameters; Resolve returns a BigNumber.
    /// </summary>
    void SetTarget(ICipherParameters parameters);
    BigNumber Resolve(ICipherParameters parameters);
}

internal interface IMetadataMapper
{
    CapturePattern Map(IMetadataSource source);
}

internal interface IMetadataSource
{
    string GetLanguageKey();
    string GetDefaultExtension();
    string GetDisplayName();
    IList<MatchResult> GetRules();
    string GetCssClassName();
    bool IsKnownName(string name);
}

internal abstract class DocumentVisitorBase : ZenbeMex.DocumentVisitor
{
    /// <summary>
    /// Adds one abstract public member to ZenbeMex.DocumentVisitor, which every concrete visitor
    /// must implement.
    /// </summary>
    public abstract void RemoveCollected();
}

internal interface IByteAccumulator
{
    void SetRandomSource(RandomSource2 random);
    string PaddingName();
    /// <summary>
    /// AddPadding works from the given offset in input and returns an int, and RemovePadding
    /// returns an int from the whole array.
    /// </summary>
    int AddPadding(byte[] input, int offset);
    int RemovePadding(byte[] input);
}

internal interface IStringTransform2
{
    string Encrypt(string value);
    string Decrypt(string value);
}

internal interface IIndexedResource
{
    RecordKind Category();
    int Version();
    /// <summary>
    /// Version is overloaded as a getter and a setter.
    /// </summary>
    void Version(int version);
}

internal interface IResourceProvider
{
    string NormalizeName(string name);
    /// <summary>
    /// CreateResource builds a resource from a file name, from a file type, or from a file name
    /// with an int size; each form takes a nested flag.
    /// </summary>
    GalnoRas.Viewer.Results.Resource CreateResource(string fileName, bool nested);
    GalnoRas.Viewer.Results.Resource CreateResource(GalnoRas.Viewer.FileType fileType, bool nested);
    GalnoRas.Viewer.Results.Resource CreateResource(string fileName, int size, bool nested);
}

internal interface IValueSetter2
{
    void Set(ulong value, int length);
}

internal interface IIndexed : IStyledChange
{
    int CommentId { get; set; }
}

internal interface INameHolder
{
    string GetName();
}

/// <summary>
/// The non-generic IEnumerable yields object, so foreach loops over a collection must cast each
/// item.
/// </summary>
internal interface IComparisonCollection : IChangeGroup, IStyledChange, IEnumerable
{
    ComparableBreak[] GetSections();
    IComparisonResult Compare(IComparisonCollection target, CompareOptions compareOptions, SaveOptions saveOptions);
    long GetStreamLength();
    IComparisonResult CompareMany(List<IComparisonCollection> targets, CompareOptions compareOptions, SaveOptions saveOptions);
    string GetAuthorName();
    FileAuthorMetadata BuildAuthorMetadata();
}

internal interface IChangeTypeHolder
{
    ChangeType GetChangeKind();
    void SetChangeKind(ChangeType type);
    bool EqualsOther(IChangeTypeHolder other);
}

internal interface IIntHolder : IStyledChange
{
    int GetValue();
    void SetValue(int value);
}

internal interface INamedHolder : IStyledChange, INameHolder
{
    /// <summary>
    /// The new modifier hides INameHolder.GetName. One public method can implement both; an
    /// explicit implementation can give them different results.
    /// </summary>
    new string GetName();
}

internal interface IIptcSource : IAtomContainer
{
    bool HasIptcEntry();
    GalnoRas.Metadata.Standards.Iptc.IptcDataSet[] ReadIptc();
    /// <summary>
    /// WriteIptc accepts any enumerable of data sets, while ReadIptc returns an array.
    /// </summary>
    void WriteIptc(IEnumerable<GalnoRas.Metadata.Standards.Iptc.IptcDataSet> dataSets);
    void RemoveIptcEntry();
}

internal interface IRuleChecker
{
    bool Validate(CertificateEntry2[] entries);
}

internal abstract class BoxStyleBase : CompositeNode4
{
    internal abstract BoxMetrics[] Runs();
    /// <summary>
    /// Runs is overloaded as a getter and a setter that take the whole array.
    /// </summary>
    internal abstract void Runs(BoxMetrics[] runs);
}

internal abstract class NumberStyleBase : ResourceBase2
{
    internal abstract int Row();
    /// <summary>
    /// Row and Column are each overloaded as a getter and a setter.
    /// </summary>
    internal abstract void Row(int row);
    internal abstract int Column();
    internal abstract void Column(int column);
}

internal abstract class ShapeBase2 : CompositeNode4
{
    internal abstract int GetIndex();
    /// <summary>
    /// Returns the Aspose.Cells.Drawing.Picture for this shape, next to its int index.
    /// </summary>
    internal abstract Aspose.Cells.Drawing.Picture GetPicture();
}
