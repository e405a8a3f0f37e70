/*
 * Declares the contracts and plain data holders that other parts of the program share: interfaces
 * with no bodies, abstract bases with a few abstract members, small sealed classes made only of
 * fields, and three structs. No method here has a body, so this code fixes no data path, shared
 * state or call order; all of that lives in the implementing types. Several interfaces extend
 * IDisposable, so their instances can sit in using blocks. Some signatures repeat across
 * interfaces, so one class can satisfy several contracts with one set of methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Mutable cursor with no constructor, so a new instance starts at Position 0, Length 0 and
/// IsComplete false until a caller sets them.
/// </summary>
internal sealed class ReadCursor
{
    internal int Position;

    internal int Length;

    internal bool IsComplete;
}

/// <summary>
/// Single-method contract. Process receives an identifier, an algorithm and a raw byte array
/// together and returns an ItemInspector built from them.
/// </summary>
internal interface IRequestHandler
{
    ItemInspector Process(ObjectIdentifier identifier, Algorithm algorithm, byte[] data);
}

internal interface IReadinessCheck
{
    bool IsReady();
}

/// <summary>
/// Field bag with no logic. Timestamp is typed CellColor rather than a date or tick count, so
/// readers get at its value through that type and not as a time.
/// </summary>
internal sealed class RateSample
{
    internal au Sample;

    internal double Weight;

    internal CellColor Timestamp;
}

/// <summary>
/// List contract whose indexer is emitted under the metadata name in the attribute instead of the
/// default Item; C# callers still write list[i].
/// </summary>
internal interface IItemList
{
    [IndexerName("cddl")]
    ValueHolderBase this[int index] { get; }

    int Count { get; }

    /// <summary>
    /// Both add methods return a ValueHolderBase, so a caller can hold onto the stored holder
    /// whether it passed a raw object or an existing entry.
    /// </summary>
    ValueHolderBase AddObject(object value);

    ValueHolderBase AddEntry(ValueHolderBase entry);

    void InsertEntry(int index, ValueHolderBase entry);

    void RemoveAt(int index);

    void AddRange(ICollection items);

    void FillRange(int index, int count);

    void InsertRange(int index, ICollection items);
}

/// <summary>
/// Abstract base whose public abstract Transform matches ITransformer.Transform, so a subclass's
/// override implicitly satisfies the interface without an explicit implementation.
/// </summary>
internal abstract class TransformBase2 : bvt, ITransformer, ValueNode
{
    public abstract byte[] Transform(byte[] data);
}

/// <summary>
/// Serializer contract whose members mostly come in write/read pairs (WriteTo/ReadFrom,
/// WriteEntry/ReadEntry, WriteStream/ReadStream). Nothing here requires a read to reverse its
/// write; that depends on the implementation.
/// </summary>
internal interface IDocumentSerializer
{
    void Write(BaseMessage message);

    void Flush();

    void WriteTo(ValueNode node);

    void WriteEntry(ItemCollection12 entry);

    bool IsOpen();

    byte[] ReadAll();

    void Close();

    void WriteStream(Stream stream);

    void WriteSegment(DataPacket packet);

    void Reset();

    void ReadFrom(ValueNode node);

    void ReadEntry(ItemCollection12 entry);

    void ReadStream(Stream stream);

    /// <summary>
    /// ResetTo takes a Stream while Reset takes nothing, so an implementation can be pointed at a
    /// new stream without making a new serializer.
    /// </summary>
    void ResetTo(Stream stream);

    byte[] Snapshot();
}

/// <summary>
/// Any ITransformer is also a ValueNode, so a transformer can be passed wherever a ValueNode is
/// expected, such as IDocumentSerializer.WriteTo.
/// </summary>
internal interface ITransformer : ValueNode
{
    byte[] Transform(byte[] data);
}

/// <summary>
/// Settings contract that mixes typed setters and getters; SetProfile and GetProfile share the
/// Channel type, and the list and dictionary members each have a getter and a setter.
/// </summary>
internal interface IConfigStore : dof
{
    void SetOptions(hnf options);

    void SetProfile(Channel profile);

    void SetEnabled(bool enabled);

    void SetIndices(int[] indices);

    void SetBytes(byte[] bytes);

    void SetDictionary(IDictionary dictionary);

    Channel GetProfile();

    int GetVersion();

    byte GetKind();

    IDictionary GetDictionary();

    IList GetList();

    ValueNode GetSource();

    TaggedValue GetSchema();

    IDocumentSerializer GetStore();

    DataPacket GetSegment();

    void SetList(IList list);

    void SetEntry(ItemCollection12 entry);

    bze GetState();
}

/// <summary>
/// Flag contract made of getter/setter pairs, one per flag, plus a double scale and an int level.
/// Implementations decide where the values are stored.
/// </summary>
internal interface IFlagSet
{
    bool IsEnabled();

    void SetEnabled(bool value);

    bool IsVisible();

    void SetVisible(bool value);

    bool IsLocked();

    void SetLocked(bool value);

    bool IsSelected();

    void SetSelected(bool value);

    double GetScale();

    void SetScale(double scale);

    bool IsHidden();

    void SetHidden(bool value);

    bool IsFixed();

    void SetFixed(bool value);

    bool IsReadOnly();

    void SetReadOnly(bool value);

    int GetLevel();

    void SetLevel(int level);
}

/// <summary>
/// Value type of thirteen uint fields, 52 bytes of field data. Being a struct, it is copied whole
/// on assignment or when passed by value, so a change to a copy leaves the source unchanged.
/// </summary>
internal struct TransformCells
{
    /// <summary>
    /// DebuggerBrowsable Never hides the field from debugger variable windows; it changes nothing
    /// at run time, and the same holds for every field below.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element2;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element3;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element4;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element5;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element6;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element7;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element8;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element9;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element10;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element11;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element12;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Element13;
}

internal interface IPaletteProvider
{
    Color GetColor(int index);
}

/// <summary>
/// Abstract base that adds a single abstract GetName on top of NameTableBuilder; each concrete
/// subclass must supply the name.
/// </summary>
internal abstract class NamedSource : NameTableBuilder
{
    internal abstract string GetName();
}

internal interface IArgumentSource
{
    string[] GetNames();

    int GetCount();

    void Clear();

    object GetValue(string name);

    bool HasValue();
}

/// <summary>
/// Block-style transform contract. Initialize takes a direction flag and CipherParameters before
/// any block is processed, and TransformBlock returns an int count to the caller.
/// </summary>
internal interface IStreamTransform
{
    string GetText();

    void Initialize(bool forEncryption, CipherParameters parameters);

    int GetPosition();

    bool IsDone();

    int TransformBlock(byte[] input, int inputOffset, byte[] output, int outputOffset);

    void Reset();
}

/// <summary>
/// Pairs an int Index with an owning ColorIndex; both start at their defaults, 0 and null, until
/// set.
/// </summary>
internal sealed class ContainerSlot
{
    internal int Index;

    internal ColorIndex Owner;
}

internal abstract class ProviderBase
{
    internal abstract dsy GetProvider();
}

internal abstract class RenderPassBase
{
    internal abstract void ApplyItems(cim[] items);
}

/// <summary>
/// Archive-style entry record. Sizes, offset and both tick values are raw long fields, so any
/// conversion, for example to DateTime, happens in the code that reads them.
/// </summary>
internal sealed class FileEntryInfo
{
    internal string Name;

    internal long Size;

    internal long CompressedSize;

    internal bool IsDirectory;

    internal long Offset;

    internal long CreatedTicks;

    internal long ModifiedTicks;
}

/// <summary>
/// Queue contract; Enqueue and Peek both take CipherParameters, and Peek returns a BigNumber2
/// rather than the queued parameters.
/// </summary>
internal interface IMessageQueue
{
    void Enqueue(CipherParameters parameters);

    int GetPendingCount();

    BigNumber2 Peek(CipherParameters parameters);
}

/// <summary>
/// Abstract layout base with three float metrics that default to 0.0f. Subclasses implement
/// DrawGlyph, which draws into a DrawingGroup at a PointF origin.
/// </summary>
internal abstract class TextLayoutBase2
{
    internal float Width;

    internal float Height;

    internal float Baseline;

    /// <summary>
    /// The Toggle attribute is applied with true; its effect comes from whatever code reads the
    /// attribute, not from this declaration.
    /// </summary>
    [Toggle(true)]
    public abstract void DrawGlyph(DrawingGroup group, PointF origin);
}

/// <summary>
/// Index-based statistics contract. SumRange and AverageRange each take a start and an end index,
/// but these declarations do not fix whether the end is inclusive.
/// </summary>
internal interface IStatisticsProvider
{
    bool IsSet(int index);

    double GetRatio(int index);

    int GetIndex(int index);

    double GetWeight(int index);

    double CompareItems(int first, int second);

    int SumRange(int start, int end);

    double AverageRange(int start, int end);

    void SetFlags(int[] flags);

    void SetRatios(int[] ratios);
}

internal interface IIndexFilter
{
    bool IsAllowed(int index);
}

internal interface IScaleConverter
{
    int ToInt(double value);

    double ToDouble(int value);
}

internal sealed class ScopedValue
{
    internal gtj Source;

    internal object Value;
}

/// <summary>
/// Four public bools that are all false on a new instance; callers set them directly because there
/// is no constructor or method.
/// </summary>
internal sealed class FeatureFlags
{
    public bool IsFirstPass;

    public bool IsLastPass;

    public bool IsSkipped;

    public bool IsModified;
}

/// <summary>
/// Editor settings contract. Most values come as getter/setter pairs, and Dispose is required
/// through IDisposable.
/// </summary>
internal interface IEditorSettings : IDisposable
{
    GridCell2 GetTheme();

    bool IsWrapping();

    void SetAutoSave(bool value);

    bool IsHighlighted();

    void SetWrapping(bool value);

    bool IsLineNumbered();

    void SetHighlighted(bool value);

    bool IsIndented();

    void SetLineNumbered(bool value);

    bool IsSpellChecked();

    void SetIndented(bool value);

    bool IsTabbed();

    void SetSpellChecked(bool value);

    bool HasMargins();

    LabelPosition GetMargins();

    void SetMargins(LabelPosition margins);

    LabelPosition GetPadding();

    void SetPadding(LabelPosition padding);

    string GetFontName();

    void SetFontName(string name);

    int GetFontSize();

    void SetFontSize(int size);

    TextAlignment2 GetColorScheme();

    void SetColorScheme(TextAlignment2 scheme);

    TextAlignment2 GetBackground();

    void SetBackground(TextAlignment2 background);

    bool IsBordered();

    void SetTabbed(bool value);

    bool IsCollapsed();

    /// <summary>
    /// SetMargins is overloaded: a bool argument picks this overload (the counterpart of
    /// HasMargins), a LabelPosition picks the other one, chosen at compile time by argument type.
    /// </summary>
    void SetMargins(bool value);

    bool IsExpandable();

    void SetBordered(bool value);

    TextDirection2 GetLayout();

    void SetLayout(TextDirection2 layout);

    string GetTitle();

    void SetTitle(string title);

    bool IsCentered();

    void SetCollapsed(bool value);

    bool IsPinned();

    void SetExpandable(bool value);

    string GetLabel();

    void SetLabel(string label);

    ITextStyleCollection GetFormat();

    bool IsAligned();

    bool IsWrapped();

    void SetCentered(bool value);

    LabelFormat GetBorder();

    void SetBorder(LabelFormat border);

    EntryList2 GetCursor();

    BoxEntity GetSpacing();

    void SetSpacing(BoxEntity spacing);
}

/// <summary>
/// Sequence that is also a CurrentItem. Extend takes a count and a flag and returns a CurrentItem,
/// so its result can be chained into further CurrentItem use.
/// </summary>
internal interface ICountedSequence : CurrentItem
{
    int GetCount();

    CurrentItem Extend(int count, bool flag);
}

internal sealed class PipelineStages
{
    internal cwk Input;

    internal izo Transformer;

    internal FontSpec Output;
}

internal interface IValueResolver
{
    EncryptedFileBase Resolve(object value);
}

/// <summary>
/// Render settings as getter/setter pairs. Origin and Anchor share StyleKind, Clip and Bounds share
/// WeightKind, and Style and Offset share AlignKind, so a value of one can be passed to the other
/// setter without conversion.
/// </summary>
internal interface IRenderSettings
{
    double GetScale();

    void SetScale(double scale);

    ShapeKind GetPen();

    void SetPen(ShapeKind pen);

    ModeKind2 GetBrush();

    void SetBrush(ModeKind2 brush);

    FilterKind2 GetFont();

    void SetFont(FilterKind2 font);

    RoundingKind GetMatrix();

    void SetMatrix(RoundingKind matrix);

    StyleKind GetOrigin();

    void SetOrigin(StyleKind origin);

    WeightKind GetClip();

    void SetClip(WeightKind clip);

    AlignKind GetStyle();

    void SetStyle(AlignKind style);

    StyleKind GetAnchor();

    void SetAnchor(StyleKind anchor);

    WeightKind GetBounds();

    void SetBounds(WeightKind bounds);

    AlignKind GetOffset();

    void SetOffset(AlignKind offset);

    double GetDepth();

    void SetDepth(double depth);
}

/// <summary>
/// Text style contract that extends IDisposable, so whoever ends up holding an instance can dispose
/// it.
/// </summary>
[ajt]
internal interface ITextStyle : IDisposable
{
    RangeMode GetColorScheme();

    void SetColorScheme(RangeMode scheme);

    string GetName();

    void SetName(string name);

    Font GetFont();

    void SetFont(Font font);

    Color GetColor();

    void SetColor(Color color);

    CellStyleData GetAlignment();

    double GetSize();

    void SetSize(double size);
}

/// <summary>
/// Canvas contract. Each gradient comes in a Color-pair form and a Brush-plus-Color form, and the
/// three-colour forms add an offset after the angle.
/// </summary>
internal interface IGraphicsCanvas
{
    void SetAntialias(bool enabled);

    void FillGradient(Color startColor, Color endColor, int angle);

    void FillBrushGradient(Brush brush, Color color, int angle);

    void DrawGradient(Color startColor, Color endColor, int angle);

    void DrawBrushGradient(Brush brush, Color color, int angle);

    void FillTriGradient(Color firstColor, Color secondColor, Color thirdColor, int angle, int offset);

    void FillBrushTriGradient(Brush brush, Color firstColor, Color secondColor, int angle, int offset);

    void DrawBitmap(Bitmap bitmap);

    void FillPoint(Color color, int x, int y);

    void Clear();

    void SetSmoothing(bool enabled);

    void FillAt(Color color, int size, Point location);

    bool DrawTextAt(Canvas canvas, FontFamily family, FontStyle style, int size, string text, Point location, System.Drawing.StringFormat format);

    bool DrawTextInRect(Canvas canvas, FontFamily family, FontStyle style, int size, string text, Rectangle bounds, System.Drawing.StringFormat format);

    /// <summary>
    /// The Measure methods return a bool and pass the measured size back through the ref width and
    /// height arguments, so callers must supply initialised float variables.
    /// </summary>
    bool MeasureTextAt(Canvas canvas, FontFamily family, FontStyle style, int size, string text, Point location, System.Drawing.StringFormat format, ref float width, ref float height);

    bool MeasureTextInRect(Canvas canvas, FontFamily family, FontStyle style, int size, string text, Rectangle bounds, System.Drawing.StringFormat format, ref float width, ref float height);
}

internal interface IRecordSink
{
    void Accept(PageProgressArgs args);

    void AcceptRecord(PageCancelArgs args);
}

/// <summary>
/// Session contract; SetMode takes a plain int even though GetMode returns a CellFormat5, so the
/// two are not a typed round trip.
/// </summary>
internal interface IStreamSession : IDisposable
{
    CellFormat5 GetMode();

    CellBorder GetReader();

    int GetPosition();

    void SetMode(int mode);

    MarkerShape GetWriter();

    void SetWriter(MarkerShape writer);
}

/// <summary>
/// Style collection with a Count and a read-only indexer under a custom metadata name. New styles
/// are added only through CreateStyle, which takes every style attribute up front.
/// </summary>
internal interface ITextStyleCollection
{
    int Count { get; }

    [IndexerName("cdms")]
    ITextStyle this[int index] { get; }

    ITextStyle CreateStyle(string name, Font font, Color color, IFlagSet flags, RangeMode mode, double size);

    void Clear();
}

/// <summary>
/// Page model contract. It extends IDisposable and exposes many getter/setter pairs, plus read-only
/// accessors that hand out nested parts such as settings, session, layout and row collection.
/// </summary>
[ajt]
internal interface IPageModel : IDisposable
{
    int GetWidth();

    void SetWidth(int width);

    int GetHeight();

    void SetHeight(int height);

    RenderStateBase GetHeader();

    IEditorSettings GetSettings();

    hcs GetFooter();

    hcs GetSidebar();

    CellBorder GetBody();

    CellFormat5 GetRowSet();

    IStreamSession GetSession();

    string GetTitle();

    void SetTitle(string title);

    bool IsVisible();

    void SetVisible(bool value);

    IItemCollection GetLayout();

    bool IsPrinted();

    void SetPrinted(bool value);

    IRowCollection GetCollection();

    ChartType2 GetKey();

    void SetKey(ChartType2 key);

    ArcStyle GetOptions();

    void SetOptions(ArcStyle options);

    bool IsLocked();

    void SetLocked(bool value);

    int GetPriority();

    void SetPriority(int priority);

    int GetDepth();

    void SetDepth(int depth);

    bool IsOpen();

    void SetOpen(bool value);

    bool IsDirty();

    void SetDirty(bool value);

    bool IsSelected();

    void SetSelected(bool value);

    CellBorder GetHighlight();

    CellBorder GetAnnotation();

    bool IsReadOnly();

    void SetReadOnly(bool value);

    CellBorder GetNote();

    GridCell2 GetMargin();

    GridCell2 GetPadding();

    int GetOffset();

    void SetOffset(int offset);

    int GetSpacing();

    void SetSpacing(int spacing);

    int GetIndent();

    void SetIndent(int indent);

    bool IsVisibleInView();

    void SetVisibleInView(bool value);

    CellBorder GetBorder();

    int GetRank();

    void SetRank(int rank);

    bool IsPinned();

    void SetPinned(bool value);

    ScaleKind GetStyle();

    void SetStyle(ScaleKind style);

    int GetWeight();

    void SetWeight(int weight);

    void SetRatio(double ratio);

    bool IsScaled();

    void SetScaled(bool value);

    float GetZoom();

    void SetZoom(float zoom);

    CollapseMode GetRect();

    void SetRect(CollapseMode rect);

    double GetAngle();

    void SetAngle(double angle);

    /// <summary>
    /// Points travel as a raw int array in both directions; how the ints group into coordinates is
    /// not fixed here.
    /// </summary>
    int[] GetPoints();

    void SetPoints(int[] points);

    bool IsEmpty();

    void SetEmpty(bool value);

    double GetOpacity();

    void SetOpacity(double opacity);

    ITextStyleCollection GetGrid();

    bool IsGridVisible();

    RenderSettings GetTemplate();

    void SetTemplate(RenderSettings template);

    CellBorder GetTextStyle();

    bool IsBold();

    void SetBold(bool value);

    int GetFontSize();

    void SetFontSize(int size);
}

/// <summary>
/// Chunk writer whose three methods return an int to the caller and take the target Stream per
/// call, so one writer is not bound to one stream.
/// </summary>
internal interface IChunkWriter
{
    int WriteChunk(byte[] buffer, int offset, int count, Stream stream);

    int WriteChunkRaw(byte[] buffer, int offset, int count, Stream stream);

    int WriteText(string text, Stream stream);
}

internal sealed class NamedItem
{
    internal string Name;

    internal bool IsEnabled;
    internal CellFormat7 Target;
}

/// <summary>
/// Cache record; Timestamp starts as default(DateTime) and Data as null until assigned.
/// </summary>
internal sealed class CachedEntry
{
    internal DateTime Timestamp;

    internal byte[] Data;

    internal int Version;

    internal string Key;
}

[ajt]
internal interface IValueFactory
{
    MarkedText Create(RenderContext3 context, object value);

    MarkedText CreateTyped(RenderContext3 context, TypeCode typeCode, object value);

    FormatKind GetDefault();

    ValueType GetConverter();

    FormatContext GetCatalog();

    bool Accepts(Condition condition);
}

/// <summary>
/// Appender whose name/value methods return int while AppendLine returns bool, so callers check two
/// kinds of result.
/// </summary>
internal interface ITextAppender
{
    int AppendFlag(string name, bool value);

    int AppendChar(string name, char value);

    int AppendString(string name, string value);

    bool AppendLine(string text);

    int AppendChars(char[] chars);

    bool IsEmpty();
}

/// <summary>
/// Link contract. GetNext and SetNext let implementations form a chain of IChainable objects,
/// walked by repeated GetNext calls.
/// </summary>
internal interface IChainable
{
    IChainable GetNext();

    void SetNext(IChainable next);
}

/// <summary>
/// Binary arithmetic on doubles. The contract leaves results for special inputs, such as a zero
/// divisor, to each implementation.
/// </summary>
internal interface IArithmeticOps
{
    double Add(double left, double right);

    double Subtract(double left, double right);

    double Multiply(double left, double right);

    double Divide(double left, double right);
}

internal sealed class EnumerationContext
{
    public CipherState Source;

    public KeyByte Filter;

    public CipherKind Sorter;
}

/// <summary>
/// Index-addressed buffer writer; the Write, Fill and Copy members take int indices, and ReadValue
/// returns an untyped object.
/// </summary>
internal interface IBufferWriter
{
    void WriteByte(int value);

    void WriteInt(int index, int value);

    void WriteObject(int index, Cell2 cell);

    void WriteRange(int index, int start, int count);

    void Fill(int index, int count);

    void Copy(int source, int target);

    void FillRange(int index, int start, int count);

    object ReadValue();
}

internal interface ISizeInfo
{
    bool IsFixedSize();

    int GetWidth();

    int GetHeight();
}

/// <summary>
/// Block processor contract. Initialize takes a direction flag and CipherParameters, and
/// ProcessBlock turns a byte range into a BigNumber2 that GetBlockBytes can turn back into bytes.
/// </summary>
internal interface IBlockProcessor
{
    void Initialize(bool forEncryption, CipherParameters parameters);

    int GetBlockSize();

    int GetOverhead();

    BigNumber2 ProcessBlock(byte[] input, int offset, int length);

    BigNumber2 ProcessItem(BigNumber2 input);

    byte[] GetBlockBytes(BigNumber2 input);
}

internal sealed class TimedPair
{
    internal object First;

    internal object Second;

    internal long Ticks;
}

/// <summary>
/// Counter contract; the three Add methods each take two ints and return an int, and Increment
/// returns an int as well.
/// </summary>
internal interface ICounterSet
{
    int GetCount();

    int GetTotal();

    int GetMaximum();

    int AddCounts(int first, int second);

    int AddTotals(int first, int second);

    int AddMaximums(int first, int second);

    int Increment(int amount);
}

internal interface IProgressTracker
{
    void Advance();

    int GetProgress();
}

/// <summary>
/// Struct pairing a BorderStyle2 key with a Color; both fields are hidden from the debugger
/// display.
/// </summary>
internal struct StyledItem
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal BorderStyle2 Key;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Color Color;
}

/// <summary>
/// Bounds is a Rectangle struct held in a public field, so block.Bounds.X = 5 changes the stored
/// value in place. Items holds StyledItem structs inline, so Items[i].Color = c writes into the
/// array, while copying an element into a local and editing it does not.
/// </summary>
internal sealed class LayoutBlock
{
    public int Index;

    public Rectangle Bounds;

    public StyledItem[] Items;
}

/// <summary>
/// Drawing style contract; each text decoration (bold, italic, underline, strikeout) is a
/// getter/setter pair, and Dispose comes from IDisposable.
/// </summary>
internal interface IDrawStyle : IDisposable
{
    Font GetFont();

    void SetFont(Font font);

    Color GetColor();

    void SetColor(Color color);

    CellBorder GetAlignment();

    bool IsBold();

    void SetBold(bool value);

    bool IsItalic();

    void SetItalic(bool value);

    bool IsUnderlined();

    void SetUnderlined(bool value);

    bool IsStrikeout();

    void SetStrikeout(bool value);
}

/// <summary>
/// EncodeParts turns one BigNumber2 plus bytes into an array of BigNumber2, and EncodeAll turns
/// three BigNumber2 values into bytes.
/// </summary>
internal interface IEncoder
{
    BigNumber2[] EncodeParts(BigNumber2 value, byte[] data);

    byte[] EncodeAll(BigNumber2 first, BigNumber2 second, BigNumber2 third);
}

/// <summary>
/// Store contract with two ways to store a BigNumber2, one with a RandomSource3 and one with a key
/// and bytes, and a Load that returns a BigNumber2.
/// </summary>
internal interface IBlockStore
{
    bool IsEmpty();

    void Store(BigNumber2 value, RandomSource3 random);

    void StoreWithKey(BigNumber2 value, BigNumber2 key, byte[] data);

    BigNumber2 Load();
}

internal interface IChainedSequence : CurrentItem
{
    CurrentItem GetNext();
}

internal interface INamedValue
{
    string GetValue();
}

internal interface ICharReader
{
    int ReadChar();

    int ReadChars(char[] buffer, int count);
}

internal sealed class TextRef
{
    internal CellRange6 Target;

    internal string Text;
}

/// <summary>
/// Abstract node base; GetParent is public and returns a LayerKind, while SetParent is internal and
/// takes a NodeBase, so the two do not exchange the same type.
/// </summary>
internal abstract class NodeBase
{
    public abstract LayerKind GetParent();

    internal abstract void SetParent(NodeBase parent);
}

internal interface IKeyProvider
{
    SealedPayload GetKey();

    byte[] GetBytes();

    void Rotate();

    bool IsValid();
}

/// <summary>
/// Fill takes a position and a target range (buffer, offset, count) and writes into the caller's
/// array.
/// </summary>
internal interface IBufferFiller
{
    void Fill(int position, byte[] buffer, int offset, int count);
}

/// <summary>
/// Page collection with a custom-named indexer returning IPageModel, lookup by ChartType2 key, and
/// removal by position.
/// </summary>
internal interface IPageCollection
{
    IItemList GetFirst();

    IItemList GetLast();

    int Count { get; }

    [IndexerName("cdau")]
    IPageModel this[int index] { get; }

    IPageModel Find(ChartType2 key);

    void RemoveAt(int index);

    gus GetIndex();

    void SetIndex(gus index);
}

internal interface IScopeSource : IDisposable
{
    CellBorder GetScope();

    CellFormat5 GetContext();
}

/// <summary>
/// Row settings contract. Some setter names do not mirror their getters' types: SetFormat takes a
/// double while GetFormat returns CellBorder, and SetBorder takes a bool while GetBorder returns
/// IRowCollection.
/// </summary>
[ajt]
internal interface IRowSettings : IDisposable
{
    CellBorder GetFormat();

    IRowCollection GetBorder();

    double GetHeight();

    void SetFormat(double value);

    bool IsVisible();

    void SetVisible(bool value);

    bool IsSticky();

    void SetBorder(bool value);

    double GetWeight();

    void SetWeight(double weight);

    double GetRatio();

    void SetHeight(double height);

    bool IsAutoHeight();

    void SetAutoHeight(bool value);

    string GetTitle();

    void SetTitle(string title);

    int GetColumns();

    void SetColumns(int columns);

    int GetRows();

    void SetRows(int rows);

    TrendlineKind GetAlignment();

    void SetAlignment(TrendlineKind alignment);

    IEditorSettings GetCells();

    int GetSpan();

    void SetSpan(int span);
}

/// <summary>
/// Row collection; GetRow returns the owning IPageModel, the indexer returns IRowSettings, and both
/// Find methods return an int.
/// </summary>
internal interface IRowCollection
{
    IPageModel GetRow();

    [IndexerName("cdig")]
    IRowSettings this[int index] { get; }

    int FindRow(TrendlineKind kind);

    int FindRowByName(TrendlineKind kind, string name);
}

/// <summary>
/// Shape style contract of getter/setter pairs for geometry, transform and opacity values, plus a
/// raw byte array and a count; disposable through IDisposable.
/// </summary>
internal interface IShapeStyle : IDisposable
{
    byte[] GetData();

    void SetData(byte[] data);

    int GetCount();

    void SetCount(int count);

    bool IsFilled();

    void SetFilled(bool value);

    double GetWidth();

    void SetWidth(double width);

    double GetX();

    void SetX(double x);

    double GetY();

    void SetY(double y);

    double GetRadius();

    void SetRadius(double radius);

    aqa GetLineStyle();

    void SetLineStyle(aqa style);

    ay GetFillStyle();

    void SetFillStyle(ay style);

    gtp GetShadow();

    void SetShadow(gtp shadow);

    double GetAngle();

    void SetAngle(double angle);

    double GetSkew();

    void SetSkew(double skew);

    double GetScaleX();

    void SetScaleX(double scale);

    double GetScaleY();

    void SetScaleY(double scale);

    double GetOpacity();

    void SetOpacity(double opacity);
}

/// <summary>
/// Hash contract with offset-based input and output; both compute methods write into the caller's
/// output array at outputOffset and return an int.
/// </summary>
internal interface IHashSource
{
    int GetHashSize();

    int ComputeHash(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);

    int GetBlockSize();

    int ComputeBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);
}

internal interface INamedProperty
{
    object GetProperty(string name);

    string GetName();
}

internal interface IMatchTest
{
    bool Matches(ValueBuffer buffer, int index);
}

/// <summary>
/// Cursor contract; each search method takes a forward flag, and FindFrom adds a start index to
/// Find's arguments.
/// </summary>
internal interface ICursorOps
{
    void Move(int row, int column);

    bool Seek(Cell2 cell, bool forward);

    bool Peek(Cell2 cell, bool forward);

    Cell2 Find(Cell2 cell, EvalContext context, bool forward);

    Cell2 FindFrom(Cell2 cell, EvalContext context, bool forward, int start);

    Cell2 Current();
}

/// <summary>
/// Block buffer contract. Capacity, used and free counts are separate getters, and Append, Slice
/// and Reserve return an IBlockBuffer, so calls can be chained on the result.
/// </summary>
internal interface IBlockBuffer
{
    void Clear();

    bool IsFull();

    bool Write(int index, int value);

    bool Skip(int count);

    Cell2 GetHead();

    int GetCapacity();

    int GetUsed();

    int GetFree();

    IBlockBuffer Append(ICursor cursor);

    ICursor Insert(EvalContext context, ValueKind4 kind);

    IBlockBuffer Slice(int start);

    IBlockBuffer Reserve(int count);

    void Put(EvalContext context);

    void Splice(int start, int count);

    void SetHead(int index);

    void Resize(int rows, int columns);

    void SetCapacity(int capacity);

    void Compact();

    void Push(Cell2 cell);

    Cell2 GetRange(int start, int end);

    Cell2 GetAt(int index);

    void WriteAt(int row, int column, Cell2 cell);

    void WriteItem(int index, Cell2 cell);
}

/// <summary>
/// Any INamedReference is also an IExists. WithName and WithKey return an INamedReference, so they
/// chain, but whether they change this instance or return a new one is left to the implementation.
/// </summary>
internal interface INamedReference : IExists
{
    INamedReference WithName(string name);

    INamedReference WithKey(SortKey key);

    bool IsResolved();

    string GetName();

    bool HasKey(SortKey key);

    int CompareName(string name);

    int GetKeyIndex(SortKey key);
}

/// <summary>
/// Four notifications for created, updated, deleted and moved formula cells, each called with the
/// evaluation context.
/// </summary>
internal interface IEventRouter
{
    void OnCreated(EvalContext context, FormulaCell2 cell);

    void OnUpdated(EvalContext context, FormulaCell2 cell);

    void OnDeleted(EvalContext context, FormulaCell2 cell);

    void OnMoved(EvalContext context, FormulaCell2 cell);
}

internal interface IQueryPlan
{
    void Prepare();

    Cell2 Execute(ICursor cursor, EvalContext context);

    Cell2 GetResult();
}

/// <summary>
/// Query settings as plain fields; Limit, Offset and Timeout start at 0, IsCached at false and Hint
/// at null.
/// </summary>
internal sealed class QueryOptions
{
    internal int Limit;

    internal int Offset;

    internal int Timeout;

    internal bool IsCached;

    internal string Hint;
}

internal sealed class ResourceNames
{
    internal string Primary;

    internal string Secondary;

    internal string Tertiary;
}

/// <summary>
/// Port is held as a string, so any numeric parsing happens where it is used; ServerTarget repeats
/// this shape and adds Protocol.
/// </summary>
internal sealed class ConnectionTarget
{
    internal string Host;

    internal string Port;
}

internal sealed class CredentialPair
{
    internal string UserName;

    internal string Password;
}

internal sealed class StorageRecord
{
    internal string Key;

    internal string Location;

    internal long Length;

    internal int Version;
}

internal abstract class ContextBase2
{
    internal abstract RecordKind GetContext();
}

/// <summary>
/// Expression node base. Evaluate returns an ErrorList, EvaluateWith takes a context, two chain
/// sources and a collection, and Simplify returns a node of the same base type.
/// </summary>
internal abstract class ExpressionNodeBase
{
    public abstract ErrorList Evaluate();

    public abstract void EvaluateWith(SourceContext context, ChainSource first, ChainSource second, ICollection items);

    public abstract ExpressionNodeBase Simplify();
}

internal interface INamedEntity
{
    string GetName();
}

/// <summary>
/// Report data base deriving from CellArea; subclasses supply rows, columns, count, summary, groups
/// and filters through abstract getters.
/// </summary>
internal abstract class ReportDataBase : CellArea
{
    public abstract IMatrixSource GetRows();

    public abstract RowCollection2 GetColumns();

    public abstract int GetCount();

    public abstract ValueBuffer GetSummary();

    public abstract Row GetGroups();

    public abstract CellEditor GetFilters();
}

/// <summary>
/// Chunk record; Offset and Length are separate from Data, so they can describe a slice of it.
/// </summary>
internal sealed class ChunkInfo
{
    internal int Offset;

    internal int Length;

    internal byte[] Data;
}

internal sealed class ClipEntry
{
    public Rectangle Bounds;

    public int Depth;
}

/// <summary>
/// Integer point struct; as a value type it copies on assignment and starts at 0,0 by default.
/// </summary>
internal struct PointPair2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int X;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Y;
}

/// <summary>
/// Transform contract in which Apply, Verify, Encode and Decode each come in an unkeyed form and a
/// form taking a BytePair key first.
/// </summary>
internal interface IDataTransform
{
    void Write(BaseMessage message);

    byte[] Apply(FlaggedEquatable item, byte[] data);

    byte[] ApplyWithKey(BytePair key, FlaggedEquatable item, byte[] data);

    bool Verify(byte[] signature, FlaggedEquatable item, byte[] data);

    bool VerifyWithKey(BytePair key, byte[] signature, FlaggedEquatable item, byte[] data);

    ByteSink Encode(FlaggedEquatable item);

    ByteSink EncodeWithKey(BytePair key, FlaggedEquatable item);

    ByteSink Decode(FlaggedEquatable item);

    ByteSink DecodeWithKey(BytePair key, FlaggedEquatable item);

    bool IsValid(FlaggedEquatable item);
}

/// <summary>
/// Digest provider that is also a ValueNode; Compute maps bytes to bytes, and GetKey returns the
/// BytePair it works with.
/// </summary>
internal interface IDigestProvider : ValueNode
{
    byte[] Compute(byte[] data);

    BytePair GetKey();
}

/// <summary>
/// GetBuffer and GetSnapshot both return a byte array; this contract does not say whether either is
/// a copy.
/// </summary>
internal interface IBufferSource
{
    void Reset();

    void SetBuffer(byte[] buffer);

    byte[] GetBuffer();

    byte[] GetSnapshot();
}

internal sealed class AddressInfo
{
    internal string Street;

    internal string City;

    internal string Region;

    internal string Country;
}

internal interface IStreamSource2
{
    void Open(ItemCollection12 entry);

    ValueNode OpenSegment(DataPacket packet);
}

internal sealed class StreamDescriptor
{
    internal string Name;

    internal Stream Stream;

    internal string ContentType;

    internal string Encoding;

    internal int Width;

    internal int Height;
}

/// <summary>
/// Adds an int Count and an IsFinal flag to ElementNode2.
/// </summary>
internal sealed class ExtendedMeta : ElementNode2
{
    internal int Count;

    internal bool IsFinal;
}

/// <summary>
/// A single int inside a reference type, so every holder of the same instance sees one shared
/// Count.
/// </summary>
internal sealed class CounterHolder
{
    internal int Count;
}

/// <summary>
/// Job record with int Priority, Retries, Attempts and Limit that start at 0; nothing here ties
/// Attempts to Limit.
/// </summary>
internal sealed class JobState
{
    internal DateFlags Owner;

    internal int Priority;

    internal string Label;

    internal int Retries;

    internal int Attempts;

    internal int Limit;
}

/// <summary>
/// Chunk reader; Initialize matches the one in IStreamTransform and IStreamCipher, and both read
/// methods return a byte array.
/// </summary>
internal interface IChunkReader
{
    string GetText();

    void Initialize(bool forEncryption, CipherParameters parameters);

    byte[] ReadChunk(byte[] buffer, int offset, int count);

    byte[] PeekChunk(byte[] buffer, int offset, int count);
}

/// <summary>
/// Entries is an untyped ArrayList while Tags is a List&lt;string&gt;; both are null until
/// assigned.
/// </summary>
internal sealed class ArchiveInfo
{
    internal string Name;

    internal string Path;

    internal ArrayList Entries;

    internal string Comment;

    internal List<string> Tags;
}

internal sealed class ServerTarget
{
    internal string Host;

    internal string Port;

    internal string Protocol;
}

internal sealed class ScopedCounter
{
    private int count;

    private string name;
}

internal interface IByteStore
{
    byte[] GetBytes();

    void SetBytes(byte[] bytes);

    Stream OpenStream();
}

/// <summary>
/// Graphics state contract over System.Drawing types. SaveState returns a Drawing2D GraphicsState
/// that is passed back to RestoreState, and the clip can be narrowed by a rectangle or a path with
/// a CombineMode.
/// </summary>
internal interface IGraphicsState : IDisposable
{
    float GetScale();

    float GetOffset();

    GraphicsUnit GetUnit();

    void SetUnit(GraphicsUnit unit);

    float GetTension();

    void SetTension(float tension);

    SmoothingMode GetSmoothing();

    void SetSmoothing(SmoothingMode mode);

    TextRenderingHint GetTextHint();

    void SetTextHint(TextRenderingHint hint);

    Region GetClip();

    void SetClip(Region region);

    void IntersectRect(RectangleF rect, CombineMode mode);

    void IntersectPath(GraphicsPath path, CombineMode mode);

    Matrix GetTransform();

    void SetTransform(Matrix matrix);

    void Translate(float dx, float dy);

    void Scale(float sx, float sy);

    void Multiply(Matrix matrix);

    void Clear(Color color);

    void DrawLine(Pen pen, PointF start, PointF end);

    void DrawPath(Pen pen, GraphicsPath path);

    void FillPath(Brush brush, GraphicsPath path);

    void FillRect(Brush brush, Rectangle rect);

    void DrawImage(Image image, float x, float y, float width, float height);

    void DrawString(string text, Font font, Brush brush, PointF location, System.Drawing.StringFormat format);

    System.Drawing.Drawing2D.GraphicsState SaveState();

    void RestoreState(System.Drawing.Drawing2D.GraphicsState state);

    IntPtr GetHandle();

    void SetHandle(IntPtr handle);
}

/// <summary>
/// GetRotation returns an ItemKind6 while SetRotation takes a uint, so a rotation read back has a
/// different type from the one written.
/// </summary>
[ajt]
internal interface IRotationSource
{
    ItemKind6 GetRotation();

    uint GetFlags();

    void SetRotation(uint rotation);
}

internal interface IPositionSetter
{
    void SetPosition(int x, int y);
}

internal interface IDocumentLayer : BlockStreamBase
{
    BlockCipher3 GetLayer();
}

internal sealed class Pairing
{
    internal SpanInfo Key;

    internal int Count;
}

/// <summary>
/// Flag state contract; GetNext returns another IFlagState, so states can be walked one after
/// another.
/// </summary>
internal interface IFlagState
{
    bool IsSet(int flag);

    bool IsActive();

    bool IsReady();

    bool IsDone();

    IFlagState GetNext();
}

/// <summary>
/// Style settings contract; GetColor and SetStyle share CellValueType, and GetStyle returns a
/// GridCell2.
/// </summary>
internal interface IStyleSettings : IDisposable
{
    GridCell2 GetStyle();

    CellValueType GetColor();

    void SetStyle(CellValueType style);

    int GetWidth();

    void SetWidth(int width);

    string GetName();

    void SetName(string name);

    int GetOpacity();

    void SetOpacity(int opacity);

    TextAlignment2 GetFont();

    void SetFont(TextAlignment2 font);

    TextAlignment2 GetBackground();

    void SetBackground(TextAlignment2 background);

    bool IsBold();

    void SetBold(bool value);

    bool IsItalic();

    void SetItalic(bool value);

    TextDirection2 GetMargin();

    void SetMargin(TextDirection2 margin);

    bool IsVisible();

    void SetVisible(bool value);
}

/// <summary>
/// Same four signatures as the text members of IGraphicsCanvas, so a class implementing both can
/// satisfy both with one set of methods.
/// </summary>
internal interface ITextDrawer
{
    bool DrawTextAt(Canvas canvas, FontFamily family, FontStyle style, int size, string text, Point location, System.Drawing.StringFormat format);

    bool DrawTextInRect(Canvas canvas, FontFamily family, FontStyle style, int size, string text, Rectangle bounds, System.Drawing.StringFormat format);

    bool MeasureTextAt(Canvas canvas, FontFamily family, FontStyle style, int size, string text, Point location, System.Drawing.StringFormat format, ref float width, ref float height);

    bool MeasureTextInRect(Canvas canvas, FontFamily family, FontStyle style, int size, string text, Rectangle bounds, System.Drawing.StringFormat format, ref float width, ref float height);
}

/// <summary>
/// Encrypt and Decrypt take the same arguments: a long position, a flag byte and a byte range, and
/// each returns a new byte array.
/// </summary>
internal interface IBlockCodec
{
    int GetBlockSize(int length);

    byte[] Encrypt(long position, byte flag, byte[] buffer, int offset, int count);

    byte[] Decrypt(long position, byte flag, byte[] buffer, int offset, int count);
}

internal sealed class HitTestResult
{
    public Rectangle Bounds;

    public string Text;

    public int Index;
}

internal interface IPenSettings
{
    ccz GetPen();

    void SetPen(ccz pen);

    float GetWidth();

    void SetWidth(float width);

    bbf GetDash();

    ipe GetBrush();

    void SetBrush(ipe brush);

    void Reset();
}

internal sealed class LabelInfo2
{
    internal string Text;

    internal CellRange6 Style;

    internal string Caption;
}

/// <summary>
/// Cache record; Entries is an untyped Hashtable and Pending a typed list, both null on a new
/// instance.
/// </summary>
internal sealed class RequestCache
{
    internal bool IsEnabled;

    internal bool IsDirty;

    internal Hashtable Entries;

    internal List<ox> Pending;
}

internal interface IStringWriter
{
    void Write(RandomSource3 random);

    string ReadText();

    int WriteBytes(byte[] buffer, int count);

    int ReadBytes(byte[] buffer);
}

/// <summary>
/// Date is typed CellLink, so it is read through that type rather than as a DateTime.
/// </summary>
internal sealed class CommentInfo
{
    internal string Author;

    internal CellLink Date;

    internal string Text;

    internal int Index;
}

internal sealed class FormatOptions3
{
    internal EmbeddedOleObject Style;

    internal string Prefix;

    internal string Suffix;

    internal string Separator;

    internal string Culture;

    internal int Precision;

    internal bool IsStrict;
}

/// <summary>
/// Reader source whose Equals takes an IReaderSource. That is an overload beside object.Equals, not
/// an override, so a call on a variable of type object still reaches object.Equals.
/// </summary>
[ajt]
internal interface IReaderSource
{
    int GetCount();

    int GetPosition();

    int SetCount(int count);

    IValueArray GetReader(int index);

    ArrayLayout GetWriter(int index);

    bool Equals(IReaderSource other);

    bool ReadInto(int row, int column, Cell2 cell);

    Cell2 ReadAt(int row, int column);

    Expression2 ReadWith(int row, int column, EvalContext2 context);

    object ReadValue(int row, int column, EvalContext context);

    /// <summary>
    /// ReadText appends into the caller's StringBuilder instead of returning a string.
    /// </summary>
    void ReadText(int row, int column, StringBuilder builder, FormatOptions2 options);
}

internal interface IFlagSource
{
    bool IsSet(int flag);

    int GetMode();

    void SetMode(Row row);

    int GetLevel();

    void SetLevel(CellEditor editor);

    bool IsEnabled();
}

internal interface IRefreshable
{
    void Refresh();
}

internal sealed class SymbolInfo
{
    internal string Name;

    internal CellFormat7 Target;
}

/// <summary>
/// Factory contract; CreateDocument returns an IMatrixSource, and the other getters expose size and
/// the page, format, source and sink parts.
/// </summary>
internal interface IDocumentFactory
{
    IMatrixSource CreateDocument();

    int GetWidth();

    int GetHeight();

    Row GetPage();

    CellEditor GetFormat();

    ValueBuffer GetSource();

    CellValue2 GetSink();
}

/// <summary>
/// Stream cipher contract offering both a single-byte Transform and a ranged TransformBlock that
/// writes into the caller's output array.
/// </summary>
internal interface IStreamCipher
{
    string GetText();

    void Initialize(bool forEncryption, CipherParameters parameters);

    byte Transform(byte input);

    void TransformBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);

    void Reset();
}

internal sealed class ArticleInfo
{
    internal string Title;

    internal CellFormat7 Body;

    internal string Author;

    internal CellFormat7 Summary;

    internal int Views;

    internal int Rank;

    internal CellFormat7 Footer;
}

/// <summary>
/// Every member is a parameterless bool query with no matching setter, so changes must go through
/// the implementing type.
/// </summary>
internal interface IFeatureFlags
{
    bool IsEnabled();

    bool IsVisible();

    bool IsLocked();

    bool IsSelected();

    bool IsHidden();

    bool IsFixed();

    bool IsReadOnly();

    bool IsExpanded();

    bool IsCollapsed();

    bool IsPinned();

    bool IsActive();

    bool IsDefault();

    bool IsRequired();

    bool IsOptional();

    bool IsVerified();

    bool IsPublished();

    bool IsArchived();

    bool IsDeleted();

    bool IsDraft();

    bool IsShared();

    bool IsPrivateFlag();

    bool IsMarked();

    bool IsCached();

    bool IsIndexed();

    bool IsSorted();

    bool IsFiltered();

    bool IsGrouped();

    bool IsExported();

    bool IsImported();

    bool IsLinked();

    bool IsEmbedded();

    bool IsCompressed();

    bool IsEncrypted();

    bool IsSigned();

    bool IsTrusted();

    bool IsAligned();

    bool IsWrapped();

    bool IsBordered();

    bool IsTabbed();

    bool IsSpelled();

    bool IsNumbered();

    bool IsGlobal();

    bool IsLocal();

    bool IsScaled();

    bool IsRotated();

    bool IsTransparent();

    bool IsOutlined();

    bool IsShadowed();

    bool IsMirrored();

    bool IsInverted();

    bool IsDirty();
}

/// <summary>
/// SetUnit takes a float and returns an IMeasureSource, so it can chain, while GetUnit returns a
/// string.
/// </summary>
internal interface IMeasureSource
{
    string GetUnit();

    IMeasureSource SetUnit(float unit);

    float GetValue();

    float GetRatio(int first, int second);

    float GetDifference(int first, int second);
}

/// <summary>
/// Per-index counter queries; only the total has a setter.
/// </summary>
internal interface ICounterSource
{
    double GetTotal();

    void SetTotal(double total);

    int GetCountAt(int index);

    int GetMinAt(int index);

    int GetMaxAt(int index);

    double GetAverageAt(int index);

    double GetRateAt(int index);

    int GetIndexAt(int index);
}

internal interface IExists
{
    bool Exists(string name);
}

/// <summary>
/// Item store contract; lookup is by index or by name, GetVersion returns a uint, and Clone returns
/// another IItemStore.
/// </summary>
internal interface IItemStore
{
    CellStyleRef GetItem(int index);

    string GetName(int index);

    void SetItem(CellStyleRef item);

    void SetName(CellStyleRef item);

    CellStyleRef FindItem(string name);

    CellStyleRef AddItem(CellStyleRef item);

    CellStyleRef FindName(string name);

    void Remove(CellStyleRef item);

    void RemoveAt(int index);

    int GetCount();

    uint GetVersion();

    int GetSize();

    bool IsEmpty();

    IItemStore Clone();
}
