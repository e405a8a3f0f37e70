/*
 * Declares plain state structs that hold native pointers and counters, interfaces for page
 * rendering and reading, text measurement, index ranges, compression and brush styles, and four
 * delegates that can be marshaled as native callbacks. The page renderer and page reader follow a
 * visitor shape: each document element kind has a Visit method, and many have a matching Leave.
 * VisitParagraph returns an ILineBreaker, and the renderer's VisitDrawable takes one, so a caller
 * walking a paragraph passes the breaker it got on to that paragraph's drawables. The structs fix
 * only which fields exist and, for ReservedBlock, a byte size.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Loading;
using ZenbeMex.Tables;

/// <summary>
/// The IntPtr fields are 4 bytes in a 32-bit process and 8 in a 64-bit one, so the size and field
/// offsets change with process bitness. DebuggerBrowsable(Never) on each field only hides it from
/// debugger variable windows; it does not affect layout.
/// </summary>
internal struct ReaderState
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public SegmentKind Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr BufferStart;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public bool IsOpen;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr BufferEnd;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Length;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Capacity;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Offset;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Version;
}

internal struct WriterState
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Cursor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public bool IsFlushed;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Marker;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Height;
}

/// <summary>
/// Line, Column and Depth are int while Offset, Anchor and Token are IntPtr. Flags is uint here,
/// unlike the int Flags field in ReaderState.
/// </summary>
internal struct CursorState5
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Line;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Offset;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public bool IsAtEnd;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Anchor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Column;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Depth;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public uint Flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Token;
}

internal interface IReadyState
{
    bool IsReady { get; }
}

/// <summary>
/// Read adds a flags argument after the usual buffer, offset and count.
/// IChecksumWriter.OnDataReceived below uses the same buffer, offset, count order without flags.
/// </summary>
internal interface IChecksumSource2
{
    int GetWritableCount();
    int Read(byte[] buffer, int offset, int count, int flags);
}

internal interface IChecksumWriter
{
    int GetReadableCount();
    void OnDataReceived(byte[] buffer, int offset, int count);
}

/// <summary>
/// Process returns a Glyph2 array rather than returning void, so callers must use the returned
/// array. The signature does not say whether it is the same array that was passed in.
/// </summary>
internal interface IGlyphRunner
{
    Glyph2[] Process(Glyph2[] glyphs, float size, NodeWriter2 writer, FillSource2 fill, int flags);
    int GetCount(Glyph2[] glyphs);
}

/// <summary>
/// Extends both IIntRange and ICounterSet, so an implementer supplies their members too.
/// ComposeLeft and ComposeRight each take an index and a ListLevelBase and return a ListLevelBase.
/// </summary>
internal interface IGlyphComposer : IIntRange, ICounterSet
{
    ListLevelBase ComposeLeft(int index, ListLevelBase level);
    ListLevelBase ComposeRight(int index, ListLevelBase level);
}

internal interface ICompressor
{
    int GetBufferSize();
    /// <summary>
    /// The flush flag is passed on each Compress call. Output goes into a caller-supplied array,
    /// and the int result comes back to the caller.
    /// </summary>
    int Compress(byte[] input, int offset, int count, byte[] output, bool flush);
    void SetDictionary(byte[] dictionary);
}

/// <summary>
/// Instances come from VisitParagraph on IPageRenderer or IPageReader, and a renderer's instance is
/// later given to VisitDrawable.
/// </summary>
internal interface ILineBreaker
{
    DrawingBuilder BreakLine();
}

/// <summary>
/// Most element kinds come in Visit and Leave pairs that receive the same object. LeaveRun,
/// LeaveList and LeaveField take no argument, so an implementation that needs to know which run,
/// list or field is closing must remember it from the matching Visit call.
/// </summary>
internal interface IPageRenderer
{
    void Start(System.Drawing.SizeF pageSize, FontProvider2 fontProvider);
    void Begin();
    void End();
    void VisitBorder(BorderStyle2 border);
    void LeaveBorder(BorderStyle2 border);
    void VisitText(ChartAxisLayoutCache text);
    void LeaveText(ChartAxisLayoutCache text);
    /// <summary>
    /// The ILineBreaker returned here is the one VisitDrawable accepts for drawables inside that
    /// paragraph.
    /// </summary>
    ILineBreaker VisitParagraph(ShapeLayoutNode paragraph);
    void VisitDrawable(Drawable drawable, ILineBreaker lineBreaker);
    void VisitRun(FieldRun run);
    void LeaveRun();
    void VisitImage(ElementInfo image);
    void LeaveImage(ElementInfo image);
    void VisitTable(AttachArgs table);
    void LeaveTable(AttachArgs table);
    void VisitShape(BorderLayoutItem shape);
    void LeaveShape(BorderLayoutItem shape);
    void VisitElement(LayoutElement element);
    void LeaveElement(LayoutElement element);
    void VisitList(HyperlinkData list);
    void LeaveList();
    void VisitField(ImageShape field);
    void LeaveField();
    /// <summary>
    /// A LayoutElement can receive three separate pairs of calls: Visit/Leave, Open/Close and
    /// Open/CloseContainer. Each pair takes the same LayoutElement argument.
    /// </summary>
    void OpenElement(LayoutElement element);
    void CloseElement(LayoutElement element);
    void OpenContainer(LayoutElement element);
    void CloseContainer(LayoutElement element);
    void ApplyParagraph(ParagraphInfo paragraphInfo);
    DrawingBuilder GetBounds();
    DrawingBuilder GetSize();
    void Flush();
    void Invalidate();
    DrawingBuilder ResolveAnchor(TextAnchor2 anchor);
    void AddPoint(AnchoredPoint point);
    void VisitBookmark(BookmarkNode bookmark);
    IDeepCopyable GetStyle();
    bool IsVisible();
    IndexedList<CompositeNode5> GetChildren();
}

/// <summary>
/// Mirrors the renderer's visit methods, but only text, image, table and shape have a Leave
/// counterpart here. It adds Commit/Rollback and Lock/Unlock pairs that the renderer lacks.
/// </summary>
internal interface IPageReader
{
    bool IsEnabled();
    CompositeNode5 GetBinding();
    void Skip();
    void Rewind();
    void Seek();
    void VisitText(ChartAxisLayoutCache text);
    void LeaveText(ChartAxisLayoutCache text);
    void VisitImage(ElementInfo image);
    void LeaveImage(ElementInfo image);
    void VisitTable(AttachArgs table);
    void LeaveTable(AttachArgs table);
    void VisitShape(BorderLayoutItem shape);
    void LeaveShape(BorderLayoutItem shape);
    void VisitList(HyperlinkData list);
    void Advance();
    void VisitField(ImageShape field);
    void Commit();
    void VisitRun(FieldRun run);
    void Rollback();
    ILineBreaker VisitParagraph(ShapeLayoutNode paragraph);
    void Lock();
    void Unlock();
    DrawingBuilder GetPosition();
    DrawingBuilder GetLength();
    CompositeNode5 GetCurrent();
    void VisitBookmark(BookmarkNode bookmark);
}

internal interface IFrameSink
{
    void ApplyStyle(BinaryWriter2 writer);
    int GetStyleIndex();
}

/// <summary>
/// BuildTransform takes a System.Drawing origin and size plus two scale factors.
/// BuildGlyphTransform drops the origin and size and takes a shaping Cluster instead.
/// </summary>
internal interface ITextMeasurer
{
    TransformMatrix BuildTransform(System.Drawing.PointF origin, System.Drawing.SizeF size, FontSpec2 font, float scaleX, float scaleY);
    TransformMatrix BuildGlyphTransform(FontSpec2 font, float scaleX, float scaleY, ZenbeMex.Shaping.Cluster cluster);
    bool NeedsWrap(FontSpec2 font, float width, float height);
    FillSource2 GetShapeAt(int index);
    IRectangleLayout GetRectangleLayout();
    float GetAscent();
    float GetDescent();
    /// <summary>
    /// Return types, not getter names, decide what callers receive. For example, GetFont yields a
    /// NodeWriter2, GetPen a Canvas2 and GetBounds an ArcDirection.
    /// </summary>
    NodeWriter2 GetFont();
    FillSource2 GetBrush();
    Canvas2 GetPen();
    ColorValue2 GetPath();
    BrushInfo GetRegion();
    ColorValue2 GetClip();
    Alignment GetTransform();
    bool IsEmpty();
    LineBreakMode GetMatrix();
    GeometryKind GetCanvas();
    int GetCount();
    IFontConsumer GetEncoding();
    System.Drawing.PointF GetOrigin();
    StateAccessor GetStyleSet();
    Region3 GetLayout();
    ArcDirection GetBounds();
    FillSettings GetMetrics();
}

/// <summary>
/// Inheriting IDisposable lets a store be used in a using block. Each IStream&lt;T&gt; that Open
/// returns is obtained separately from disposing the store.
/// </summary>
internal interface IDisposableStore<T> : System.IDisposable
{
    IStream<T> Open();
}

/// <summary>
/// Members fall into families that share a naming pattern: whole-range getters, per-index variants
/// ending in At, and ranged variants taking from and to. Prepare(from, to) takes a range but
/// Apply() takes none, so an implementation has to keep the prepared range between the two calls.
/// </summary>
internal interface IIndexed
{
    int GetStart();
    int GetEnd();
    int GetMinimum();
    int GetMaximum();
    int GetFirstIndex();
    int GetLastIndex();
    int GetStartAt(int index);
    int GetEndAt(int index);
    int GetMinimumAt(int index);
    int GetMaximumAt(int index);
    int GetFirstIndexAt(int index);
    int GetLastIndexAt(int index);
    int FindStart(int index, int from, int to);
    int FindEnd(int index, int from, int to);
    int GetStartBetween(int from, int to);
    int GetEndBetween(int from, int to);
    void Prepare(int from, int to);
    void Apply();
    GridPoint2 MapStart(GridPoint2 point);
    int GetMinimumBetween(int from, int to);
    int GetMaximumBetween(int from, int to);
    int GetOffsetAt(int index);
    int ApplyAt(int index);
    GridPoint2 MapEnd(GridPoint2 point);
    int GetOffset();
    RangeInfo GetValue(int from, int to);
}

/// <summary>
/// GetValue(int, int) is declared again with the same signature as in IIndexed, which hides the
/// base member. In an implementing class, one public method satisfies both declarations, while
/// explicit implementation needs one per interface.
/// </summary>
internal interface IIndexedExtended : IIndexed
{
    int GetFirst();
    int GetLast();
    RangeInfo GetValue(int from, int to);
}

/// <summary>
/// Listing IIndexed again adds no members, since IIndexedExtended already inherits it. Replace
/// takes the previous ReplaceInfo and returns a new one, so callers can chain successive
/// replacements.
/// </summary>
internal interface IIndexedMutable : IIndexedExtended, IIndexed
{
    ReplaceInfo Replace(int from, int to, int count, RangeInfo range, int start, int length, ReplaceInfo previous);
}

/// <summary>
/// Values and defaults are stored per key through separate getter and setter pairs, so setting one
/// does not touch the other.
/// </summary>
internal interface IStringFloatStore
{
    float[] GetValues(string key);
    float[] GetDefaults(string key);
    void SetValues(string key, float[] values);
    void SetDefaults(string key, float[] values);
}

internal interface IBytesProvider
{
    byte[] GetBytes();
}

/// <summary>
/// UnmanagedFunctionPointer with Winapi lets Marshal.GetFunctionPointerForDelegate turn an instance
/// into a native callback using the platform's default convention. The delegate instance must stay
/// referenced for as long as native code may call it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void RenderCallback(CommandBuffer buffer, Frame2 frame, int index, RenderTarget target, int count, System.IntPtr data, System.IntPtr state);

[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void RenderCallbackWide(ContextWide context, CallbackArgs args, int index, WideFrame frame, int count, System.IntPtr data, System.IntPtr state);

/// <summary>
/// Same parameter list as RenderCallback, but C# delegate types are distinct. An instance of one
/// cannot be assigned to the other without wrapping its method in a new delegate.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void RenderCallbackAlt(CommandBuffer buffer, Frame2 frame, int index, RenderTarget target, int count, System.IntPtr data, System.IntPtr state);

/// <summary>
/// Same parameter list as RenderCallbackWide but a separate type, for the same reason.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Winapi)]
internal delegate void RenderCallbackWideAlt(ContextWide context, CallbackArgs args, int index, WideFrame frame, int count, System.IntPtr data, System.IntPtr state);

internal interface ITextWriter
{
    void Reset();
    string ReadText();
    int Write(byte[] buffer, int offset);
    int Write(byte[] buffer);
}

/// <summary>
/// Attach and WriteChunk both take ICipherParameters, so parameters can be supplied up front and
/// again with each chunk.
/// </summary>
internal interface IStreamSink
{
    void Attach(ICipherParameters parameters);
    int Code();
    void WriteChunk(ICipherParameters parameters, byte[] buffer, int offset);
}

/// <summary>
/// The explicit size is 16 * 16 = 256 bytes. The only field, a long, sits at 16 * 8 = 128, so bytes
/// 0 to 127 and 136 to 255 exist in the struct but have no field.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 16 * 16)]
internal struct ReservedBlock
{
    [FieldOffset(16 * 8)] [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal long Reserved;
}

internal struct PackedState
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public StateToken Primary;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public SizeInfo2 Secondary;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ColorInfo Tertiary;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public FontInfo2 Quaternary;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public byte Flag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public ByteArray32 Mode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Index;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Count;
}

/// <summary>
/// Thirteen IntPtr fields in sequence take 13 × 4 = 52 bytes in a 32-bit process and 13 × 8 = 104
/// in a 64-bit one.
/// </summary>
internal struct NativeHandles
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle6;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle7;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle8;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle9;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle10;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle11;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle12;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Handle13;
}

internal struct TaggedValue2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public int Tag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public TextRange First;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public TextRange Second;
}

/// <summary>
/// Size is an IntPtr rather than an int, so it has the same width as Pointer in both 32-bit and
/// 64-bit processes.
/// </summary>
internal struct PointerPair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Pointer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] public IntPtr Size;
}

internal interface IEntryWriter2
{
    void WriteEntry(ColorConverter4 converter);
}

/// <summary>
/// Clone returns INodeTree, so the copy is usable through the same contract as the original.
/// </summary>
internal interface INodeTree
{
    void Render(BrushTarget target, RenderContext6 context, ImageInfo2 image);
    INodeTree Clone();
    ChoiceSetFourteen GetRoot();
    bool IsBalanced();
    void WriteTo(IDocumentContext2 context);
}

/// <summary>
/// Colors use paired getter and setter overloads such as ForeColor() and ForeColor(ColorValue2).
/// Many setters have no same-named getter, though: ForeOpacity has both forms, but BackOpacity,
/// Rotation and FillType appear only as setters.
/// </summary>
internal interface IBrushStyle
{
    void SetPictureData(byte[] data);
    ColorValue2 ForeColor();
    void ForeColor(ColorValue2 color);
    ColorValue2 ForeColorValue();
    ColorValue2 BackColor();
    void BackColor(ColorValue2 color);
    GradientStopInfo[] ColorStops();
    double ForeOpacity();
    void ForeOpacity(double value);
    double GetOffset();
    void BackOpacity(double value);
    bool IsEnabled();
    void Visible(bool value);
    bool IsTiled();
    void RotateWithShape(bool value);
    double GetScale();
    void Rotation(double value);
    ZenbeMex.Drawing.GradientStyle GetStyle();
    ZenbeMex.Drawing.GradientVariant GetVariant();
    IShapeFill GetPattern();
    void Owner(IShapeFill owner);
    bool IsRotated();
    void IsMirrored(bool value);
    double GetSpacing();
    void Position1(double value);
    double GetWeight();
    void Position2(double value);
    int GetDepth();
    void ShadingCode(int value);
    ChoiceSetFourteen GetForeground();
    void FillType(ChoiceSetFourteen value);
    /// <summary>
    /// Unlike the other members, this one needs a RenderContext6 to produce its Shading.
    /// </summary>
    Shading GetFillShading(RenderContext6 context);
}
