/*
 * Declares the internal contracts that the document model codes against: lookups by name or index,
 * key and salt retrieval, sessions and readers, keyed property storage, range writing, layout
 * walking, row and cell collections, and chart data. Some contracts share their result types.
 * IDocumentSession2 and IDocumentReader both hand out IPointProvider, IIndexedSource2,
 * ITextMetrics and IIndexLookup, and both are IDisposable. IChartDataSession joins the series,
 * category and list sources with IDisposable, so one disposable object supplies all three. The
 * walker and column-layout contracts extend IArchiveHolder and return IArchiveHolder values, so a
 * caller can step from one holder to the next.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal interface IStyleLocator
{
    ExpressionBase2 FindStyle(string name);
}

internal interface IFieldQuery
{
    /// <summary>
    /// Returns one entry for a name and category pair, with the bool choosing the match mode, while
    /// LookupAll returns the whole set as a list.
    /// </summary>
    GuideEntry Lookup(string name, string category, bool exactMatch);
    IList<GuideEntry> LookupAll();
}

internal interface IKeyProvider2
{
    byte[] ReadKey();
    byte[] ReadIv();
}

internal interface IShapeTransformer
{
    Expression3 Transform(Expression3 expression, BigNumber factor);
}

internal interface ITableCounter
{
    int GetCount();
    TreeParameters GetTable();
}

internal interface IChartSource
{
    ResourceKey2 GetSeries();
    NodeBase2 GetCategories();
}

internal interface IDocumentSink
{
    void WriteTo(object target, SinkOptions options);
}

internal interface IIndexResolver
{
    /// <summary>
    /// ResolveEntry and ResolveIndex map in opposite directions between an int index and an
    /// EscherBse entry. Code that stores an index and later resolves it depends on the two staying
    /// consistent.
    /// </summary>
    EscherBse ResolveEntry(int index);
    int ResolveIndex(EscherBse entry);
}

internal interface IDocumentSession2 : IDisposable
{
    IDocumentSession Open(int left, int top, int width, int height, string name, CodeResult result, CreateFlags flags, ControlContainer container);
    IEvaluator2 GetConnection();
    /// <summary>
    /// BeginEdit and BeginEditRange take the same trailing parameters and differ only in the first
    /// one: a CodeResult here and a ConnectionKey below. Both accept a parent IRawSession, so one
    /// edit session can be opened under another.
    /// </summary>
    IRawSession BeginEdit(CodeResult result, INativeHandleHolder holder, IRawSession parent, bool readOnly, int start, int length, AccessFlags2 access);
    IRawSession BeginEditRange(ConnectionKey key, INativeHandleHolder holder, IRawSession parent, bool readOnly, int start, int length, AccessFlags2 access);
    ConnectionProxy.KeyFactory GetTransaction();
    IIndexedSource2 GetCursor();
    IPointProvider GetSettings();
    ITextMetrics GetStatistics();
    IIndexLookup GetOptions();
    IListProvider GetMetadata();
    void Attach(IDisposable resource);
}

internal interface IClearable
{
    void Reset();
}

internal interface ITypeResolver2
{
    CallState ResolveType(Type type, SerializationContext context);
}

internal interface IEventQueue
{
    /// <summary>
    /// GetItem, Post and RemoveItem all address entries by the same short id, which limits ids to
    /// the range -32768 to 32767.
    /// </summary>
    QueuedEvent GetItem(short id);
    void Post(Action<object> action, object state, short id, EventPriority priority);
    void RemoveItem(short id);
}

internal interface IBlockChecker
{
    bool IsBlocked(SerializationContext context);
}

internal interface IPropertyStore
{
    object GetValue(int key);
    object GetValueForView(int key, ZenbeMex.RevisionsView view);
    object GetRaw(int key);
    void SetValue(int key, object value);
    void RemoveValue(int key);
    void ClearValues();
}

internal interface IRangeWriter
{
    /// <summary>
    /// Measure and Render take the same SprmCode and BorderEdgeFlags pair, and Render adds a start
    /// and end position plus the value to write.
    /// </summary>
    int Measure(SprmCode code, BorderEdgeFlags edges);
    void Render(SprmCode code, int start, int end, BorderEdgeFlags edges, object value);
}

internal interface IRunCollector
{
    IList<TextLineLayout2> CollectRuns(IList<IBorderStyle> styles, IMeasurable measurable, IShapeNode node);
}

internal interface IPageLayout3
{
    RunFormatting CreateLayout(Item2 item);
}

internal interface IBorderResolver
{
    Paragraph2 Merge(Connector connector, IEnumerable<FloatingImage> first, IEnumerable<FloatingImage> second);
}

internal interface IRunWalker : IArchiveHolder
{
    IArchiveHolder GetNext();
}

internal interface IParagraphWalker : IArchiveHolder
{
    IArchiveHolder GetPrevious();
}

internal interface IColumnLayout : IArchiveHolder
{
    int GetColumnCount();
    int GetRowCount();
    bool ContainsColumn(int column);
    bool ContainsRange(int start, int end);
    IArchiveHolder GetCell(bool fromEnd, int index);
    IArchiveHolder GetCurrent();
    /// <summary>
    /// Clone and Slice both return an IColumnLayout. Slice takes a start and an end, as
    /// ContainsRange does, rather than a start and a count.
    /// </summary>
    IColumnLayout Clone();
    IColumnLayout Slice(int start, int end);
}

internal interface IStringMatcher
{
    List<object> FilterList(List<object> items, MatchOptions options);
    MatchItem FilterItem(MatchItem item, MatchOptions options, string pattern);
    bool TryMatchChar(char value, string pattern, int index, StringBuilder builder);
}

internal interface IEncryptionKey
{
    KeyMaterial GetKey();
    byte[] GetSalt();
    void Wipe();
    bool IsValid();
}

internal interface IChildCollection
{
    IReadOnlyCollection<ParagraphBoundsGroup> GetChildren();
    void Clear();
    void Add(Paragraph2 paragraph);
}

/// <summary>
/// All seven members are get-only, so options can be read through this contract but not changed
/// through it.
/// </summary>
internal interface IConverterOptions
{
    string InputFile
    {
        get;
    }
    string OutputFile
    {
        get;
    }
    bool Compressed
    {
        get;
    }
    string Encoding
    {
        get;
    }
    string Template
    {
        get;
    }
    string XslTransformation
    {
        get;
    }
    string TextConverter
    {
        get;
    }
}

internal interface IRowSource
{
    IEncodedPayload GetRow(int index);
}

internal interface IRowCollection : IRangeChecker, ICounterSet, IIntRange
{
    /// <summary>
    /// GetRows, GetRowSlice, CountRows and CountColumns all take a start and a count, whereas
    /// ICellCollection2.GetCellSpan below takes a start and an end.
    /// </summary>
    ConvolutionBase[] GetRows(int start, int count);
    ConvolutionBase[] GetRowSlice(int start, int count);
    int CountRows(int start, int count);
    int CountColumns(int start, int count);
}

internal interface ICellCollection2 : IIntRange, ICounterSet
{
    int GetCellIndex(int position);
    int GetCellSpan(int start, int end);
    ListLevelBase SetCell(int index, ListLevelBase value);
    ListLevelBase InsertCell(int index, ListLevelBase value);
}

internal interface IBorderCollection3 : IRangeChecker, ICounterSet
{
    void RemoveAt(int index);
}

internal interface IDirtyTracker
{
    void Validate();
}

internal interface IMetadataReader
{
    Context2 ReadMetadata(IDictionary<ContextKey, object> values);
}

internal interface ITextMetrics
{
    FallbackRecord GetGlyph(int index);
    FallbackNode GetMetrics(int index);
    string GetFontName(int index);
    bool HitTest(int index, float x, float y);
}

internal interface IListProvider
{
    IList<ObservableDocumentBase> GetItems();
}

internal interface IChartSeriesSource
{
    IList<SeriesEntry> GetSeries();
}

internal interface IChartCategorySource
{
    IList<ChangeTracker> GetCategories();
}

internal interface IHyperlinkInfo
{
    string GetUrl();
    LinkTarget GetTarget();
}

/// <summary>
/// IChartSource above returns one ResourceKey2 and one NodeBase2, while the series and category
/// sources combined here return lists.
/// </summary>
internal interface IChartDataSession : IChartSeriesSource, IChartCategorySource, IListProvider, IDisposable
{
    void Refresh();
}

internal interface IDocumentReader : IDisposable
{
    IPointProvider GetPages();
    IIndexedSource2 GetRecords();
    ITextMetrics GetTextMetrics();
    IIndexLookup GetCatalog();
}

internal interface IShapeCopier
{
    bool CanCopy(ZenbeMex.Drawing.ShapeBase shape, bool deep);
    /// <summary>
    /// CanCopy takes a ShapeBase and a deep flag, while CopyShape takes a concrete Shape together
    /// with a target DocumentBase and returns a Shape.
    /// </summary>
    ZenbeMex.Drawing.Shape CopyShape(ZenbeMex.DocumentBase document, ZenbeMex.Drawing.Shape shape);
    void ApplyList(ZenbeMex.Lists.ListCollection lists);
    void RemoveShape(ZenbeMex.Drawing.ShapeBase shape);
    void Clear();
    void Refresh();
}
