/*
 * Declares the internal contracts, all interfaces plus one delegate, that other types of the
 * program implement. Nothing here holds state or runs code, so every behaviour lives in the
 * implementers. Several contracts hand each other along: IRenderContext returns an
 * IFilterProcessor and an IPathSink, IPathSink.Stroke and IPathAnimator.Apply both take an
 * IFillStyle with an IPathSource, IPenSource is given an IPathSink, and IDataProvider and
 * IKeyProvider both return an IBinaryContent. IBoxFactory produces IBox values whose ReadFrom
 * yields an IStreamReader, and an IItemCollection is passed into each IFilterCollection call. The
 * signatures fix no call order; any sequencing rule belongs to the implementations.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Start, end, duration, speed and delay each have a double setter and getter. Apply and TryApply
/// take the same fill and path pair, but only TryApply returns a bool outcome.
/// </summary>
internal interface IPathAnimator
{
    void Apply(IFillStyle fill, IPathSource path);
    bool TryApply(IFillStyle fill, IPathSource path);
    void SetStart(double value);
    void SetEnd(double value);
    double GetStart();
    void SetDuration(double value);
    double GetEnd();
    void SetSpeed(double value);
    double GetDuration();
    void SetDelay(double value);
    double GetSpeed();
}

/// <summary>
/// Process takes a list of FilterInput together with a measurable and a section and returns a list
/// of FilterResult. The signature does not tie the output count to the input count.
/// </summary>
internal interface IFilterProcessor
{
    IList<FilterResult> Process(IList<FilterInput> inputs, IMeasurable measurable, ISection section);
}

/// <summary>
/// Fill receives the target width and height as doubles next to the brush options. Opacity, scale
/// and visibility are get/set pairs, while the brush and the path can only be read through this
/// contract.
/// </summary>
internal interface IFillStyle
{
    void Fill(BrushOptions options, double width, double height);
    DrawingElement GetBrush();
    double GetOpacity();
    void SetOpacity(double value);
    double GetScale();
    void SetScale(double value);
    PathData2 GetPath();
    bool IsVisible();
    void SetVisible(bool value);
}

/// <summary>
/// Width and the path sink can only be written through this contract, and brush and transform can
/// only be read. GetTransform returns an ISection, the same type that IFilterProcessor.Process and
/// IPathSource.GetPath take.
/// </summary>
internal interface IPenSource
{
    void SetWidth(double width);
    void SetPathSink(IPathSink sink);
    DrawingElement GetBrush();
    ISection GetTransform();
}

internal interface IDataProvider
{
    IBinaryContent GetContent();
}

/// <summary>
/// The raw bytes can be read or replaced as a whole array, while GetPayload exposes a separate
/// IBinaryWriter.
/// </summary>
internal interface IBinaryContent
{
    byte[] GetBytes();
    void SetBytes(byte[] bytes);
    IBinaryWriter GetPayload();
}

/// <summary>
/// Both members take a ChunkKey. Encrypt maps a byte array to a byte array, and CreateKey produces
/// CryptoParams from the same key type.
/// </summary>
internal interface IEncryptor
{
    byte[] Encrypt(ChunkKey key, byte[] data);
    CryptoParams CreateKey(ChunkKey key);
}

internal interface ILayoutEngine2
{
    IWriteItem Layout(NodeRef node, IEnumerable<Item2> first, IEnumerable<Item2> second);
}

/// <summary>
/// Items go in as PageItem values, one at a time or as a sequence. They come back as NodeRef values
/// from GetItems, or as an ItemView through GetView and Query.
/// </summary>
internal interface IListBuilder
{
    List<NodeRef> GetItems();
    void Clear();
    void Add(PageItem item);
    void AddRange(IEnumerable<PageItem> items);
    ItemView GetView();
    ItemView Query(ItemQuery query);
}

internal interface IConverter
{
    ConvertResult Convert(PageItem item);
    ConvertResult ConvertFrom(ConvertSource source);
}

internal interface IRecordSet
{
    void SetRecords(List<RecordEntry> records);
    RecordBatch GetBatch();
    void SetBatch(RecordBatch batch);
}

/// <summary>
/// Header and body bytes go through separate methods that take whole arrays, with no offset or
/// count.
/// </summary>
internal interface IByteWriter
{
    void WriteHeader(byte[] data);
    void WriteBody(byte[] data);
}

/// <summary>
/// WriteAt takes a long position, so it can address beyond the int range of array indexes. Write
/// takes no position at all.
/// </summary>
internal interface IBufferSink
{
    void Write(byte[] data);
    void WriteAt(long position, byte[] data);
}

/// <summary>
/// TryReplace receives one character along with the text, an index into it and a StringBuilder, and
/// returns a bool. Transform works on untyped lists of object.
/// </summary>
internal interface ITextTransformer
{
    List<object> Transform(List<object> items, ValueContext context);
    TextRun3 TransformRun(TextRun3 run, ValueContext context, string text);
    bool TryReplace(char character, string text, int index, StringBuilder builder);
}

internal interface IItemCollection
{
    IReadOnlyCollection<ItemView> GetItems();
    void Reset();
    void SetRoot(IWriteItem root);
}

/// <summary>
/// Bounds come back as System.Drawing.RectangleF, which stores floats, while box and clip are
/// IWriteItem values. SetSize takes width and height as two IWriteTarget values, but GetSize
/// returns only one.
/// </summary>
internal interface IBoundsProvider
{
    IWriteItem GetBox();
    IWriteItem GetClip();
    System.Drawing.RectangleF GetBounds();
    System.Drawing.RectangleF GetViewBounds();
    IWriteTarget GetSize();
    bool IsEmpty();
    void SetVisible(bool visible);
    void SetSize(IWriteTarget width, IWriteTarget height);
    void SetBox(IWriteItem box);
}

/// <summary>
/// CopyBlocks works on jagged byte arrays and takes its arguments in the same order as Array.Copy:
/// source, source index, destination, destination index, count.
/// </summary>
internal interface IBlockCopier
{
    void SetFlag(bool value);
    void CopyBlocks(byte[][] source, int sourceIndex, byte[][] destination, int destinationIndex, int count);
    void Reset();
    void Flush();
}

internal interface IStreamInfo2
{
    int GetLength();
    byte[] GetHeader();
    long GetPosition();
}

/// <summary>
/// For both input and output, Fill takes its buffer as array, offset and count. It draws randomness
/// from the RandomNumberGenerator passed in rather than one it owns, and returns an int. GetMin and
/// GetMax give integer bounds.
/// </summary>
internal interface IRandomFill
{
    int GetMin();
    int GetMax();
    int Fill(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, RandomNumberGenerator random);
}

/// <summary>
/// Extends IChainItem. Clone and SetIndex return IChainable, so calls can be chained, while Select
/// and Next return only the base IChainItem. SetCount and SetRange report through a bool.
/// </summary>
internal interface IChainable : IChainItem
{
    int GetCount();
    int GetIndex();
    bool SetCount(int count);
    bool SetRange(int start, int end);
    IChainItem Select(bool forward, int index);
    IChainItem Next();
    IChainable Clone();
    IChainable SetIndex(int index, int count);
}

internal interface IResourceSet
{
    FontSet GetFonts();
    IGlyphRun GetImages();
    StyleSet GetStyles();
}

/// <summary>
/// Increment and Decrement take no amount. GetTotal returns a long, while GetHigh and GetLow each
/// return an int.
/// </summary>
internal interface ICounter
{
    void Increment();
    void Decrement();
    long GetTotal();
    bool IsComplete();
    int GetHigh();
    int GetLow();
}

internal interface IFilterCollection
{
    IReadOnlyCollection<ItemView> Filter(IEnumerable<ItemView> items, IItemCollection collection);
    IReadOnlyCollection<ItemView> FilterOne(ItemView item, IItemCollection collection);
}

internal interface IKeyProvider
{
    IBinaryContent GetKey();
}

internal interface IRandomBytes
{
    byte[] NextBytes(int count);
}

/// <summary>
/// Both methods receive the RefCache by in, a read-only reference, so the callee cannot reassign
/// the caller's variable. Render returns a new list, while RenderTo returns nothing and works
/// through the LineList it is given.
/// </summary>
internal interface IRenderer
{
    List<RenderItem> Render(IEnumerable<PageItem> items, IReadOnlyList<DrawingElement> elements, in RefCache<RenderOptions3> cache);
    void RenderTo(LineList<RenderItem> lines, in RefCache<RenderOptions3> cache);
}

/// <summary>
/// Every member takes BigNumber values. MapBytes combines one with a byte array into a BigNumber
/// array, MapRange yields bytes from start, end and step, and MapIndex reduces one value to an int.
/// </summary>
internal interface IRangeMapper
{
    BigNumber[] MapBytes(BigNumber value, byte[] data);
    byte[] MapRange(BigNumber start, BigNumber end, BigNumber step);
    int MapIndex(BigNumber value);
}

internal interface IPainter
{
    void Paint(Document5 document, LayoutContext context);
    void PaintFill(FillData data, FillOptions options);
    void PaintStroke(Document5 document, LayoutContext context);
}

/// <summary>
/// Vector4 from System.Numerics is a value type, so both the argument and the result are passed as
/// copies.
/// </summary>
internal interface IVectorTransform
{
    Vector4 Transform(Vector4 vector);
}

/// <summary>
/// Inherits IIndexable and IMapperSource. WriteStart and WriteEnd share one signature, and each
/// returns a SampleFormatDescriptor of the type it was given.
/// </summary>
internal interface IDocumentWriter : IIndexable, IMapperSource
{
    SampleFormatDescriptor WriteStart(int first, int second, int third, PartitionNode node, SampleFormatDescriptor descriptor);
    SampleFormatDescriptor WriteEnd(int first, int second, int third, PartitionNode node, SampleFormatDescriptor descriptor);
}

/// <summary>
/// The location is a System.Drawing.PointF with get and set, and Move takes double amounts. Rotate
/// takes an Angle plus a clockwise flag and returns a double.
/// </summary>
internal interface IGeometry
{
    System.Drawing.PointF Offset(PointSource source);
    double Rotate(Angle angle, bool clockwise);
    void Move(double x, double y);
    System.Drawing.PointF GetLocation();
    void SetLocation(System.Drawing.PointF location);
    ColorSpace GetRegion();
    StrokeStyle GetPath();
    Brush Clip(ColorConverter converter, Shape2 shape);
    double GetWidth();
    double GetHeight();
    bool IsClosed();
    void SetClosed(bool closed);
}

internal interface IStyleResolver
{
    GradientBrush Resolve(GradientBrush brush);
}

internal interface IFlushable
{
    void Flush();
}

/// <summary>
/// ComVisible(false) keeps this interface hidden from COM even when the assembly is COM-visible.
/// Most members take strings; the Line variants take nothing, and LogBytes takes buffer, offset and
/// count.
/// </summary>
[ComVisible(false)]
internal interface ILogWriter2
{
    void Log(string message);
    void LogLine();
    void LogWarning(string message);
    void LogWarningLine();
    void LogError(string message);
    void LogErrorLine();
    void LogDebug(string message);
    void LogTrace(string message);
    void LogFlag(string name, bool value);
    void LogInfo(string message);
    void LogPair(string name, string value);
    void LogWarningPair(string name, string value);
    void LogTimed(string message, DateTime time);
    void LogValue(string name, int value);
    void LogMessage(string message);
    void LogTriple(string first, string second, string third);
    void LogErrorPair(string name, string value);
    void LogStream(Stream stream);
    void LogBytes(byte[] buffer, int offset, int count);
}

internal interface IVisitor
{
    bool Visit(ConvertContext context);
}

internal interface IRange
{
    int GetStart();
    void SetStart(int start);
    int GetEnd();
    void SetEnd(int end);
}

internal interface ITextMapper
{
    string MapText(string text);
}

internal interface IFileStore
{
    int GetSize();
    void SetSize(int size);
    void SaveFile(string name, byte[] data);
    byte[] ReadAll();
    void Load(Stream stream);
}

/// <summary>
/// Pages are addressed by an int index. GetPage and GetPageView return different generic wrappers
/// over the same element type T.
/// </summary>
internal interface IPageSource<T>
{
    void RemovePage(int index);
    ComponentView<T> GetPage(int index);
    ElementSpan<T> GetPageView(int index);
}

/// <summary>
/// Attach takes a document and a shape and returns a Shape. Arrange takes a force flag and returns
/// a bool.
/// </summary>
internal interface IShapeLayout
{
    bool Arrange(ZenbeMex.Drawing.ShapeBase shape, bool force);
    ZenbeMex.Drawing.Shape Attach(ZenbeMex.DocumentBase document, ZenbeMex.Drawing.Shape shape);
    void ApplyList(ZenbeMex.Lists.ListCollection lists);
    void Detach(ZenbeMex.Drawing.ShapeBase shape);
    void Reset();
    void Refresh();
}

/// <summary>
/// Every setter takes the value first and the index second, the reverse of the getters, which take
/// the index first.
/// </summary>
internal interface IChartSeries
{
    ZenbeMex.Drawing.Charts.ChartXValue GetXValue(int index, ZenbeMex.Drawing.Charts.ChartXValueType type);
    ZenbeMex.Drawing.Charts.ChartYValue GetYValue(int index, ZenbeMex.Drawing.Charts.ChartYValueType type);
    double GetValue(int index);
    void SetXValue(ZenbeMex.Drawing.Charts.ChartXValue value, int index);
    void SetYValue(ZenbeMex.Drawing.Charts.ChartYValue value, int index);
    void SetValue(double value, int index);
    ZenbeMex.Drawing.Charts.ChartXValueType GetXValueType();
    void SetXValueType(ZenbeMex.Drawing.Charts.ChartXValueType type);
    ZenbeMex.Drawing.Charts.ChartYValueType GetYValueType();
    void SetYValueType(ZenbeMex.Drawing.Charts.ChartYValueType type);
    bool IsVisible();
    bool IsSmooth();
    bool HasMarkers();
    int GetIndex();
    void SetIndex(int index);
    string GetName();
    void SetName(string name);
    string GetFormat();
    void SetFormat(string format);
    string GetLabel();
    void SetLabel(string label);
}

/// <summary>
/// Clone returns an IPrototype and CopyFrom takes one, so both exchange the interface type rather
/// than a concrete class.
/// </summary>
internal interface IPrototype
{
    IPrototype Clone();
    void CopyFrom(IPrototype source);
}

/// <summary>
/// Many members come as open/close pairs: StartParagraph/EndParagraph, StartRow/EndRow,
/// StartField/EndField, StartSmartTag/EndSmartTag, WriteFootnote/EndFootnote,
/// WriteRevision/EndRevision, WriteIndex/EndIndex, WriteDrawing/EndDrawing and
/// StartEditableRange/EndEditableRange. WriteIndex and EndIndex both take an int, and WriteDrawing
/// and EndDrawing both take a Shape. The interface itself enforces no nesting.
/// </summary>
internal interface IDocumentBuilder
{
    void Write();
    void WriteFlag(bool value);
    void WriteSection(BorderKeys keys);
    void EndParagraph();
    void StartParagraph();
    void EndRow();
    void StartHeader(ZenbeMex.HeaderFooterType type);
    void EndTable();
    void WriteSeparator(ZenbeMex.Notes.FootnoteSeparatorType type);
    void StartRow();
    void EndCell();
    void WriteRange(ParagraphFormat2 paragraphFormat, RunFormat runFormat);
    void WriteTextAt(string text, RunFormat runFormat);
    void WriteChar(char character, RunFormat runFormat);
    void WriteElement(ElementCode code, RunFormat runFormat);
    void WriteBytes(byte[] data);
    void WriteField(RunFormat runFormat, ZenbeMex.Fields.FieldType fieldType, string code);
    void WriteFieldFormat(RunFormat runFormat, FieldFormat format);
    void WriteFlags(RunFormat runFormat, bool first, bool second, bool third);
    void WriteShape(ZenbeMex.Drawing.ShapeBase shape);
    void WriteDrawing(ZenbeMex.Drawing.Shape shape);
    void EndDrawing(ZenbeMex.Drawing.Shape shape);
    void WriteNumbered(string text, int number);
    void WriteLine(string text);
    void WriteFootnote(ZenbeMex.Notes.FootnoteType type, bool isAuto, string referenceMark, RunFormat runFormat);
    void EndFootnote();
    void WriteRevision(int id, int type, string author, string initial, DateTime date, RunFormat runFormat);
    void EndRevision();
    void WriteIndex(int index);
    void EndIndex(int index);
    void StartField();
    void EndField();
    void StartSmartTag();
    void WriteFieldCode(TableProperties properties);
    void EndSmartTag();
    void StartComment();
    ZenbeMex.Markup.SmartTag GetSmartTag();
    void Finish();
    void WriteSubDocument(ZenbeMex.SubDocument subDocument);
    ZenbeMex.Fields.FieldType GetFieldType();
    void WriteWarning(ZenbeMex.WarningType type, string description);
    void StartEditableRange(ZenbeMex.EditableRangeStart start);
    void EndEditableRange(ZenbeMex.EditableRangeEnd end);
    void WriteNamedText(string name, string text);
}

internal interface IInterpolator
{
    double Interpolate(double start, double end, double fraction);
}

internal interface IEasing
{
    double Ease(double value);
}

internal interface IKeyMaterial
{
    byte[] GetKey();
    byte[] GetIv();
}

/// <summary>
/// Store takes a whole byte array, while Load and LoadAll take no arguments and both return a byte
/// array.
/// </summary>
internal interface IBlobStore
{
    void Clear();
    void Store(byte[] data);
    byte[] Load();
    byte[] LoadAll();
}

/// <summary>
/// Next and Peek both return an IScanner, while ReadChar returns the character itself.
/// </summary>
internal interface IScanner
{
    char ReadChar();
    IScanner Next();
    IScanner Peek();
}

internal interface IStreamReader
{
    int Read(int count);
    int Skip(int count);
    Stream GetStream();
}

internal interface IAttributeSource
{
    object GetValue();
    int GetCount();
    IElementSource<ElementNode> GetItems();
}

internal interface IExtendedBox : IBox
{
    BinaryItemBase GetInfo();
}

internal interface IBoxFactory
{
    IBox Create(object value);
}

/// <summary>
/// ReadFrom takes a Stream and returns an IStreamReader. GetValue is an untyped object, while
/// GetValueAt returns an int for each index.
/// </summary>
internal interface IBox
{
    object GetValue();
    int GetValueAt(int index);
    IStreamReader ReadFrom(Stream stream);
}

internal interface IMetaStore
{
    string GetName();
    void SetFlag(bool value, BinaryItemBase item);
    BigNumber[] GetTokens(byte[] data);
    BigNumber GetRoot();
    bool Match(byte[] data, BigNumber first, BigNumber second);
}

internal interface IDataEncoder
{
    byte[] Encode(byte[] data);
    int GetLength();
}

internal interface IRenderContext
{
    IFilterProcessor GetRenderer();
    IPathSink GetPathSink();
    IFontProvider GetFonts();
    ScriptCache GetImages();
}

internal interface IMeasurer
{
    double MeasureWidth(MeasureInput input);
    double MeasureHeight(MeasureInput input);
}

/// <summary>
/// Stroke takes the same fill and path pair as IPathAnimator.Apply, plus width, height and
/// BrushOptions. The width also has its own get/set pair.
/// </summary>
internal interface IPathSink
{
    void Stroke(IFillStyle fill, IPathSource path, double width, double height, BrushOptions options);
    void SetWidth(double width);
    void SetMiter(double miter);
    double GetWidth();
    void SetCallback(Callback callback);
}

internal interface IPathSource
{
    double GetPath(ISection section);
    PathData2 Transform(PathData2 path);
}

internal interface IDocumentFactory
{
    FactoryResult Create(string name);
}

/// <summary>
/// Both argument and result are untyped object, so a caller has to cast what comes back.
/// </summary>
internal delegate object ValueMapper(object value);

/// <summary>
/// Extends IChainItem and returns only the base IChainItem, as IConfigurableSource below does.
/// </summary>
internal interface IConfigurable : IChainItem
{
    IChainItem Configure();
}

internal interface IConfigurableSource : IChainItem
{
    IChainItem GetConfiguration();
}

internal interface IGroupSource
{
    Layer2 GetLayer();
    Cursor GetCursor();
}

/// <summary>
/// GetKeyPair returns a KeyPair2 and GetKeyBytes returns a raw array. Rotate and IsExpired take no
/// arguments.
/// </summary>
internal interface IKeyStore
{
    KeyPair2 GetKeyPair();
    byte[] GetKeyBytes();
    void Rotate();
    bool IsExpired();
}

/// <summary>
/// HasNext returns a bool and Next returns another IChainLink. There is no member for a count or
/// for going back.
/// </summary>
internal interface IChainLink
{
    bool HasNext();
    IChainLink Next();
}
