/*
 * Declares the contracts and plain value records shared by layout, fonts, markup writing,
 * patterns, ciphers and native buffers, with no behaviour of its own. Interfaces fix method shapes
 * that implementations must supply, and several link to one another through their types:
 * RenderContext3 hands out an ElementWriter2, and the second IGroupBuilder overload accepts the
 * group list the first returns. The structs are public-field records with default or explicit
 * layout. Two delegates finish it off: a covariant value producer and a Cdecl callback for
 * unmanaged calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Markup;
using ZenbeMex.Notes;

/// <summary>
/// Holds ten public fields and no methods, so assigning or passing it by value copies all of them
/// together. Like every record struct here, it uses default sequential layout, so reordering fields
/// changes the layout that any marshalled or binary consumer sees.
/// </summary>
internal struct BitVector32Extended
{
    /// <summary>
    /// The DebuggerBrowsable Never attribute hides the field only from debugger variable windows;
    /// code still reads and writes it normally, so the attribute on each field here has no runtime
    /// effect.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Kind;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Coordinate Left;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Coordinate Right;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public StrokeKind Style;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NativeRect Border;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Width;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public uint Flags;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public uint Color;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Height;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Weight;
}

/// <summary>
/// Takes a window of the input array, given by start and length, and returns the result as a new
/// array reference instead of writing into a caller-supplied buffer.
/// </summary>
internal interface IEncryptor
{
    byte[] Encrypt(byte[] bytes, int start, int length);
}

internal interface LayoutBuilderBase
{
    IReadOnlyCollection<CellOwner> BuildRuns(IEnumerable<LayoutBox2> results);
}

internal interface IRegionGrouper
{
    /// <summary>
    /// The element type T is picked by the caller on each call and has no constraints, while the
    /// input is always a list of System.Drawing RectangleF values.
    /// </summary>
    List<HeaderFooterGroup<T>> GroupRegions<T>(List<System.Drawing.RectangleF> results);
}

internal interface IGroupBuilder
{
    /// <summary>
    /// The in modifier passes the span argument by read-only reference, so an implementation cannot
    /// reassign the caller's variable. The returned List also satisfies the IReadOnlyCollection
    /// parameter of the next overload, so the two can be chained.
    /// </summary>
    List<HeaderFooterGroup<LayoutBox2>> BuildGroups(EntryInput saveOptions, IReadOnlyCollection<ComplexContainer> beyondClipResult, IReadOnlyCollection<CellGrid> contentExtents, in ArraySpan<EntryNodeValue> predicate);
    /// <summary>
    /// Turns Inline2 parts of a section into Inline2 groups, using LayoutBox2 groups as its third
    /// input, which is the type the overload above produces.
    /// </summary>
    List<HeaderFooterGroup<Inline2>> BuildGroups(Section2 section, List<Inline2> tableParts, IReadOnlyCollection<HeaderFooterGroup<LayoutBox2>> textBeyondClip);
}

internal interface Interpolator
{
    float Evaluate(float x);
}

/// <summary>
/// Ranges throughout are passed as a start and end pair of ints; CanTranslate returning a bool
/// alongside GetElement lets a caller test a range before asking for its ProxyRecord.
/// </summary>
internal interface IElementSource : IIndexCollection
{
    int ElementCount();
    int ElementLimit();
    bool CanTranslate(int start, int end);
    ProxyRecord GetElement(int start, int end);
}

/// <summary>
/// Naming IIndexCollection again next to IElementSource adds no members, because C# merges an
/// interface inherited along several paths into one.
/// </summary>
internal interface ParseContext : IElementSource, IIndexCollection
{
    ParseValue Resolve(int index, ParseValue value);
    int Find(int index, int start, int end);
    int FindLast(int index, int start, int end);
    bool Contains(int start, int end);
}

internal interface INotificationSink
{
    void Notify(object sender, NotificationArgs args);
}

internal interface IItemContainer
{
    void AddItem(ParentElement item);
}

/// <summary>
/// C# overload resolution picks among these members by the static type of the arguments. For
/// example, Write(5) binds Write(int), Write(5L) binds Write(long) and Write(5f) binds
/// Write(float). A bare Write(null) does not compile, because several unrelated reference-type
/// overloads such as string, byte[] and int[] match equally well.
/// </summary>
internal interface ElementWriter2
{
    void Write();
    void WriteStart();
    void WriteEnd();
    void WriteStartArray();
    void WriteEndArray();
    void WriteName();
    void Write(int value);
    void WriteRaw();
    /// <summary>
    /// Position and length are long, so implementations can report offsets past the int range of
    /// about 2.1 billion.
    /// </summary>
    long GetPosition();
    long GetLength();
    void Write(byte[] buffer, int offset, int count);
    void Close();
    void WriteStart(int value);
    void Write(long value);
    void Write(float value);
    void Write(bool value);
    void Write(string value);
    void WriteStart(string name);
    void WriteEnd(string name);
    void WriteStartArray(string name);
    void WriteEndArray(string name);
    void WriteName(string name);
    void Write(byte[] value);
    void Write(KeyBundle value);
    void WriteRaw(string value);
    void Write(ElementBase3 value);
    void Write(bool[] value);
    void Write(float[] value);
    void Write(int[] value);
    void Write(System.Drawing.RectangleF value);
    void Write(string name, int value);
    void Write(string name, float value);
    void Write(string name, bool value);
    void Write(string name, string value);
    void WriteStart(string name, string value);
    void WriteEnd(string name, string value);
    void WriteStartArray(string name, string value);
    void WriteEndArray(string name, string value);
    void WriteName(string name, string value);
    void Write(string name, byte[] value);
    void Write(string name, ElementBase3 value);
    void WriteRaw(string name, string value);
    void Write(string name, int[] value);
    void Write(string name, float[] value);
    void Write(string name, bool[] value);
    void Write(string name, System.Drawing.RectangleF value);
    void Write(string name, AffineMatrix value);
    void Write(string name, DateTime value);
    /// <summary>
    /// Takes a character and a repeat count, unlike the string overload, which takes a single
    /// value.
    /// </summary>
    void Write(char value, int count);
    void WriteEnd(int value);
    void Write(ListLevelInfo value);
    void Reset();
    void WriteStartArray(int value);
    void Write(LayoutWriter value);
    void Write(KeyStream value);
    /// <summary>
    /// Exposes an underlying System.IO Stream next to the typed Write calls.
    /// </summary>
    Stream GetStream();
}

/// <summary>
/// Context returns the ElementWriter2 declared above, so a render context is the entry point for
/// obtaining a writer.
/// </summary>
internal interface RenderContext3
{
    void ApplyItem(ElementBase3 item);
    void Commit();
    void ApplyTarget(KeyStream target);
    ElementWriter2 Context();
}

/// <summary>
/// The index is read and written through an overloaded method pair instead of a property, so
/// Index() reads it and Index(value) sets it.
/// </summary>
internal interface IDrawable
{
    string Label();
    int Index();
    void Index(int value);
}

/// <summary>
/// The FontStyle parameter is the System.Drawing flags enum, so callers can pass combinations such
/// as Bold | Italic in a single value.
/// </summary>
internal interface ImageContext
{
    IFontMetrics CreateFont(string name, float size, System.Drawing.FontStyle fontStyle);
    IFontMetrics CreateFont(string name, float size, System.Drawing.FontStyle fontStyle, FontVariant textExtractionFontStyle);
}

/// <summary>
/// Shares the name, size and FontStyle creation shape of ImageContext and also lists its font
/// sources.
/// </summary>
internal interface IFontProvider
{
    IFontMetrics CreateFont(string familyKey, float sizeInPoints, System.Drawing.FontStyle fontStyle);
    FontSourceBase[] GetFontSources();
}

internal interface AssetSource
{
    /// <summary>
    /// Stores text run properties under a ContentPart key; Get and TryGet below read them back by
    /// the same key type.
    /// </summary>
    void Add(TextRunProperties fontInfo, ContentPart keyForText);
    FontSourceBase[] GetFontSources();
    TextRunProperties Get(ContentPart keyForText);
    /// <summary>
    /// Follows the Try pattern: the bool reports success, and the language requires every
    /// implementation to assign result before returning, even on failure.
    /// </summary>
    bool TryGet(ContentPart key, out TextRunProperties result);
    IFontMetrics CreateFont(string key, float sizeInPoints, System.Drawing.FontStyle fontStyle);
    void Clear();
}

internal interface IFontSubstitution
{
    /// <summary>
    /// Receives a collection of candidate names and returns one string; the CreateFont overload
    /// below then takes that chosen name as its last argument.
    /// </summary>
    string SelectFontName(IReadOnlyCollection<string> fontNamesForSubstituteFont);
    IFontMetrics CreateFont(string key, float sizeInPoints, System.Drawing.FontStyle fontStyle, string fontNameForSubstituteFont);
    IReadOnlyCollection<string> GetFontNames();
}

internal interface IResettable
{
    void Reset();
}

/// <summary>
/// Read and Encode members come in matching forms: whole array, start and length range, two-buffer,
/// and offset-range. The int-returning forms write into a supplied array instead of returning one.
/// </summary>
internal interface IStreamCipher
{
    string Label();
    /// <summary>
    /// SetEntry takes a bool and cipher parameters; the interface itself does not fix when it must
    /// be called relative to the other members.
    /// </summary>
    void SetEntry(bool extract, ICipherParameters nodeType);
    int GetCount();
    int ReadAt(int size);
    int SeekTo(int size);
    byte[] ReadBuffer(byte[] bytes);
    byte[] ReadBytes(byte[] bytes, int start, int length);
    int ReadInto(byte[] first, byte[] second, int secondLength);
    int ReadIntoRange(byte[] first, int firstOffset, int firstCount, byte[] second, int secondOffset);
    byte[] ReadAll();
    byte[] EncodeBuffer(byte[] bytes);
    byte[] Encode(byte[] bytes, int start, int length);
    int CopyDataInto(byte[] first, int firstOffset);
    int EncodeInto(byte[] first, byte[] second, int secondLength);
    int EncodeIntoRange(byte[] first, int firstOffset, int firstCount, byte[] second, int secondOffset);
    void Flush();
}

internal interface IWriterFactory
{
    ByteWriter3 CreateByteWriter(Binding nodeType);
    IStreamWriter CreateStreamWriter(Binding nodeType);
}

/// <summary>
/// Extends IDisposable, so a session can sit in a using statement and be released at the end of
/// scope.
/// </summary>
internal interface IRenderSession : IDisposable
{
    /// <summary>
    /// The context is returned through an out parameter, which the language requires the
    /// implementation to assign before Initialize returns normally.
    /// </summary>
    void Initialize(int column, int row, CellStyle type, int width, int height, LoadFlags2 flags, out IRenderContext context);
    void Start();
    void Stop();
    GridPosition MapToGrid(GridPosition format);
    GridPosition MapFromGrid(GridPosition file);
    bool IsActive();
    IHandleHolder2 GetHandle();
    string GetText();
    void SetText(string text);
    bool IsVisible();
    void SetVisible(bool text);
    bool IsReady();
    IStreamSession GetSession();
    PendingMessage GetPendingMessage();
    void SetPendingMessage(PendingMessage tag);
    PointValue GetPoint();
    void SetPoint(PointValue player);
    /// <summary>
    /// Handlers are attached and detached through explicit Add and Remove method pairs rather than
    /// C# events.
    /// </summary>
    void AddDataChanged(DataChangedHandler alignment);
    void RemoveDataChanged(DataChangedHandler alignment);
    void AddDataLoaded(DataLoadedHandler strength);
    void RemoveDataLoaded(DataLoadedHandler strength);
}

/// <summary>
/// Pairs a Brush3 with an IntSextet; as a struct, copies of an entry share the Brush3 only if
/// Brush3 is a reference type.
/// </summary>
internal struct BrushEntry
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Brush3 Brush;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntSextet Values;
}

internal interface IMarkupNode
{
    MarkupLevel GetMarkupLevel();
}

internal interface IDisposableResource
{
    ArrayIndex GetItem(int flags);
    void GetSegment();
}

/// <summary>
/// Adds start and end lookups over int ranges on top of the element source members;
/// IIndexCollection is repeated here and merged as one.
/// </summary>
internal interface IRangeSource : ICountedRange, IIndexCollection, IElementSource
{
    RangeItem[] GetStartItems(int start, int end);
    RangeItem[] GetEndItems(int start, int end);
    int GetStartIndex(int start, int end);
    int GetEndIndex(int start, int end);
}

/// <summary>
/// Map has a one-argument form and an index-plus-offset form; MapOption and UnmapOption take and
/// return an IntOptionBase for a given index.
/// </summary>
internal interface IProxyTarget : IElementSource, IIndexCollection
{
    int Map(int index);
    int Map(int index, int offset);
    IntOptionBase MapOption(int index, IntOptionBase option);
    IntOptionBase UnmapOption(int index, IntOptionBase option);
}

internal interface SymbolTable3
{
    /// <summary>
    /// Load receives a non-generic IEnumerable together with an object header array, a string
    /// column array and two bool switches.
    /// </summary>
    void Load(System.Collections.IEnumerable enumerable, object[] header, string[] column, bool reset, bool format);
    void SetSource(object source);
    object GetSource();
    /// <summary>
    /// Lookup, LookupType and LookupConstant share the same (ICharState, char) parameters and
    /// differ only in the node type they return.
    /// </summary>
    IBindingDetails Lookup(ICharState options, char runName);
    TypeNode LookupType(ICharState options, char runName);
    void Clear();
    ConstantNode LookupConstant(ICharState options, char runName);
    IBindingDetails Resolve(IBindingDetails runs);
    EvaluationContext GetContext();
    bool IsEmpty();
    void SetEnabled(bool format);
}

internal interface BindingInterface : IBindingDetails, IBindingInfo
{
    void SetValue(object value);
    void ClearValue();
    string Key();
}

internal interface EvaluationContext
{
    /// <summary>
    /// The non-generic IDictionary types keys and values as object, so callers must cast entries
    /// they read from it.
    /// </summary>
    System.Collections.IDictionary GetVariables();
    INodeCollection GetNodes();
    bool IsEmpty();
}

/// <summary>
/// The out modifier makes the delegate covariant, so a ValueList&lt;string&gt; can be assigned to a
/// ValueList&lt;object&gt; variable.
/// </summary>
internal delegate T ValueList<out T>();

internal interface AttributeWriter2
{
    void RaiseWarning(WarningType type, WarningSource warningSource, string description);
    /// <summary>
    /// Takes raw image bytes and returns a string reference for them.
    /// </summary>
    string GetImageReference(byte[] bytes);
    string GetEscapedText(string id);
    string GetQualifiedName(string type);
    ElementWriter4 GetSettings();
    ExportMode3 GetWarningInfo();
}

internal interface IListItemSource
{
    IList<ListItemData> GetItems();
}

/// <summary>
/// Every member is keyed by an int index; HasCustomSpacing also takes a desired width and height as
/// floats.
/// </summary>
internal interface DataTable2
{
    FlagBuilder ResolveFormat(int index);
    FontStyle2 ResolveFontStyle(int index);
    string ResolveFontName(int index);
    bool HasCustomSpacing(int index, float desiredWidth, float desiredHeight);
}

internal interface INamedValue
{
    string GetName();
    ValueInfo GetValue();
}

internal interface ITableRowSource
{
    IList<TableRowData> GetRows();
}

internal interface IStyleSource
{
    IList<StyleData> GetStyles();
}

/// <summary>
/// Emit has three forms adding a NumberStyle and then a format string; EmitLine has only the plain
/// text form.
/// </summary>
internal interface Emitter
{
    void Emit(string texts);
    void Emit(string texts, NumberStyle style);
    void Emit(string texts, string format, NumberStyle style);
    void EmitLine(string texts);
}

internal interface IContentClassifier
{
    ContentKind Classify(IReadOnlyCollection<EntryInput> shapesBounds);
}

/// <summary>
/// ComVisible(false) keeps the interface out of COM type exposure, even if its assembly is marked
/// COM-visible.
/// </summary>
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
internal interface IWarningSink
{
    /// <summary>
    /// The three overloads take zero, one or two extra object arguments; value-type arguments are
    /// boxed when passed to them.
    /// </summary>
    void Log(LogLevel errors, DiagnosticCode currentCategory, string term);
    void Log(LogLevel errors, DiagnosticCode currentCategory, string term, object one);
    void Log(LogLevel errors, DiagnosticCode currentCategory, string term, object one, object two);
}

internal interface IHighlightHandler
{
    void Apply(Highlighting highlight);
}

/// <summary>
/// Holds a ResultCode followed by a uint and an int, in declaration order.
/// </summary>
internal struct OverlayPartBzl
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ResultCode Handle;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public uint Value;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Size;
}

/// <summary>
/// Explicit layout places each field at the byte offset given, so Data, Reference and IntValue all
/// start at byte 4 and share storage. Writing IntValue overwrites the first four bytes of Data and
/// Reference, and reading one after writing another reinterprets the same bytes. The runtime
/// refuses to load such a type if an object reference overlaps a non-reference field, so these
/// overlapping types must stay unmanaged.
/// </summary>
[System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Explicit)]
internal struct TaggedValue
{
    /// <summary>
    /// Tag alone has bytes 0 to 3 to itself; nothing in the struct ties its value to which
    /// overlapping field was last written.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffsetAttribute(0)]
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public TagKind Tag;
    [System.Runtime.InteropServices.FieldOffsetAttribute(4)]
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ValueData Data;
    [System.Runtime.InteropServices.FieldOffsetAttribute(4)]
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NativeRef Reference;
    [System.Runtime.InteropServices.FieldOffsetAttribute(4)]
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int IntValue;
    /// <summary>
    /// Length starts at byte 8, so a ValueData or NativeRef wider than four bytes would run into it
    /// and overlap Length as well.
    /// </summary>
    [System.Runtime.InteropServices.FieldOffsetAttribute(8)]
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Length;
}

/// <summary>
/// The uint and three ints fill bytes 0 to 15, and Data starts at 16 because IntPtr is
/// pointer-sized. The struct is therefore 20 bytes in a 32-bit process and 24 bytes in a 64-bit
/// one.
/// </summary>
internal struct NativeBlock
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public uint Size;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Left;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Top;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Flags;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Data;
}

internal interface MathBase
{
    double Minimum(double x, double y);
}

/// <summary>
/// Mixes get-set properties with a GetKind and SetKind method pair for the kind value.
/// </summary>
internal interface NoteOptions
{
    NumberStyle NumberStyle { get; set; }
    FootnoteNumberingRule RestartRule { get; set; }
    int StartNumber { get; set; }
    RgrKind GetKind();
    void SetKind(RgrKind kind);
}

/// <summary>
/// Offers both a Count method and an indexer, and enumerates ICharSource items. Replace, Substring,
/// Copy and Simplify each return a PatternText rather than void.
/// </summary>
internal interface PatternText : IEnumerable<ICharSource>, System.Collections.IEnumerable
{
    int Count();
    ICharSource this[int index] { get; }
    int IndexOf(string value);
    PatternText Replace(string oldValue, string newValue);
    PatternText Substring(int start, int length);
    PatternText Copy();
    PatternText Simplify();
    string GetText();
}

/// <summary>
/// Append, Insert, Replace and Remove return PatternBuilder, so calls can be chained, and ToPattern
/// produces the finished PatternText. Most text-adding forms pair the characters with an
/// ICharSource.
/// </summary>
internal interface PatternBuilder
{
    int Count();
    void AddNode(int value);
    ICharSource this[int index] { get; set; }
    PatternText ToPattern();
    PatternBuilder Append(ICharSource source);
    PatternBuilder Append(PatternText pattern);
    PatternBuilder Append(char value, ICharSource source);
    PatternBuilder Append(char value, int repeatCount, ICharSource source);
    PatternBuilder Append(string value, ICharSource source);
    PatternBuilder Insert(int index, char value, ICharSource source);
    PatternBuilder Insert(int index, string value, ICharSource source);
    /// <summary>
    /// Takes a string, a count and a list of sources, unlike the single-source Insert overloads
    /// above.
    /// </summary>
    PatternBuilder Insert(int index, string value, int count, IList<ICharSource> sources);
    PatternBuilder Append(string value, string other);
    PatternBuilder Replace(int index, char value, ICharSource source);
    PatternBuilder Remove(int start, int length);
}

/// <summary>
/// Passing a null literal to CreateBuilder selects the PatternText overload, because the int
/// overload cannot accept null.
/// </summary>
internal interface PatternContext
{
    PatternText GetPattern();
    bool Contains(PatternText pattern);
    PatternText GetPattern(string name);
    PatternBuilder CreateBuilder();
    PatternBuilder CreateBuilder(PatternText pattern);
    PatternBuilder CreateBuilder(int capacity);
}

internal interface CryptoProviderBase
{
    IChunkReader WrapKey(AsymmetricKey key);
}

/// <summary>
/// Declares exactly the same members as ICipherBlock, yet the two are distinct types: an object is
/// usable as both only if its class implements both.
/// </summary>
internal interface IBlockProcessor
{
    void Init(ICipherParameters2 parameters);
    int GetBlockSize();
    int GetOutputSize();
    /// <summary>
    /// Takes separate input and output counts, so an implementation receives both sizes instead of
    /// just one.
    /// </summary>
    void Process(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, int outputCount);
}

internal interface IRandomSourceFactory
{
    ByteSource6 CreateSampler(int size);
}

internal interface ICipherBlock
{
    void Init(ICipherParameters2 parameters);
    int GetBlockSize();
    int GetOutputSize();
    void Process(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, int outputCount);
}

/// <summary>
/// Follows a HasNext then Next pattern; GetLength returns an int next to the byte arrays that Next
/// yields.
/// </summary>
internal interface ByteSource6
{
    bool HasNext();
    byte[] Next();
    int GetLength();
}

/// <summary>
/// Processes a start and count window of the buffer, whereas BaseTransform.Wrap takes the whole
/// buffer.
/// </summary>
internal interface ITransform
{
    object KeyInfo();
    IChecksum TransformBlock(byte[] sourceBuffer, int start, int count);
}

internal interface BaseTransform
{
    object KeyInfo();
    IChecksum Wrap(byte[] sourceBuffer);
}

/// <summary>
/// Five IntPtr fields make the size depend on the process bitness. Under default marshalling, the
/// bool field becomes a 4-byte value, so the marshalled layout differs from the managed one.
/// </summary>
internal struct NativeBufferInfo
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NativeHandle4 Handle;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Pointer;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool Flag;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Base;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Offset;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Limit;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Extra;
}

/// <summary>
/// One IntPtr followed by seventeen ints: 4 plus 68 bytes is 72 bytes in a 32-bit process, while in
/// a 64-bit process 8 plus 68 is 76, padded to 80 for 8-byte alignment.
/// </summary>
internal struct FontMetricsRecord
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Handle;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Left;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Top;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Right;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Bottom;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Ascent;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Descent;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Leading;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Advance;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Baseline;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Pitch;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Weight;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Style;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Charset;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Family;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Stroke;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Fill;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Flags;
}

/// <summary>
/// Width, Height, Depth and Stride are IntPtr, so these sizes are 4 or 8 bytes wide depending on
/// the process bitness.
/// </summary>
internal struct NativeImageInfo
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NativeHandle4 Handle;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Pointer;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool Flag;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Target;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Source;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Width;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Height;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Depth;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Stride;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Extra;
}

/// <summary>
/// Contains two bool fields, Flag and Locked, each followed by an IntPtr, so sequential layout
/// inserts padding after each to keep the following pointer aligned.
/// </summary>
internal struct NativeState
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Handle;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Pointer;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Context;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Callback;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NativeSlot Primary;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NativeSlot Secondary;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Mode;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Offset;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Size;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool Flag;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Data;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Anchor;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool Locked;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Reserved;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Extra;
}

/// <summary>
/// Same leading Handle, Pointer and Flag trio as NativeBufferInfo and NativeImageInfo, followed by
/// pointer-sized dimension fields.
/// </summary>
internal struct NativeSurfaceInfo
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NativeHandle4 Handle;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Pointer;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool Flag;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Width;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Height;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Depth;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Stride;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Offset;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    public IntPtr Extra;
}

/// <summary>
/// Cdecl is the calling convention used when an instance is marshalled to an unmanaged function
/// pointer. The delegate instance must stay reachable for as long as unmanaged code may call that
/// pointer, or the garbage collector can reclaim it.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointerAttribute(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal delegate int NativeCallback(IntPtr first, IntPtr second);
