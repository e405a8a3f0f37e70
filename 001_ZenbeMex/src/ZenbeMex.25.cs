/// <summary>
/// Declares internal contracts and plain field-only structs for a document, drawing, font,
/// byte-buffer, cipher and chained-reader layer; no member here has a body, so all behaviour comes
/// from implementing types. Several interfaces expose a value as two same-named methods, a
/// parameterless getter and a one-argument setter overload, as ILineFormat does for Weight, Color
/// and the arrow settings. Some contracts build on others through inheritance, so an object of the
/// derived interface can be passed wherever the base is expected. Every struct field carries
/// DebuggerBrowsable Never, which hides it from debugger variable windows and has no effect at run
/// time.
/// </summary>
internal interface ILineFormat
{
    bool Visible();
    void Visible(bool p0);
    double Weight();
    void Weight(double p0);
    ColorValue2 Color();
    void Color(ColorValue2 p0);
    /// <summary>
    /// Unlike Color, this has no setter overload, so the value is read-only through this interface.
    /// </summary>
    ColorValue2 ColorValue();
    ColorValue2 SecondaryColor();
    void SecondaryColor(ColorValue2 p0);
    ZenbeMex.Drawing.DashStyle DashStyle();
    void DashStyle(ZenbeMex.Drawing.DashStyle p0);
    ZenbeMex.Drawing.JoinStyle JoinStyle();
    void JoinStyle(ZenbeMex.Drawing.JoinStyle p0);
    ZenbeMex.Drawing.EndCap EndCap();
    void EndCap(ZenbeMex.Drawing.EndCap p0);
    ZenbeMex.Drawing.ShapeLineStyle LineStyle();
    void LineStyle(ZenbeMex.Drawing.ShapeLineStyle p0);
    ZenbeMex.Drawing.ArrowType StartArrowType();
    void StartArrowType(ZenbeMex.Drawing.ArrowType p0);
    ZenbeMex.Drawing.ArrowType EndArrowType();
    void EndArrowType(ZenbeMex.Drawing.ArrowType p0);
    ZenbeMex.Drawing.ArrowWidth StartArrowWidth();
    void StartArrowWidth(ZenbeMex.Drawing.ArrowWidth p0);
    ZenbeMex.Drawing.ArrowLength StartArrowLength();
    void StartArrowLength(ZenbeMex.Drawing.ArrowLength p0);
    ZenbeMex.Drawing.ArrowWidth EndArrowWidth();
    void EndArrowWidth(ZenbeMex.Drawing.ArrowWidth p0);
    ZenbeMex.Drawing.ArrowLength EndArrowLength();
    void EndArrowLength(ZenbeMex.Drawing.ArrowLength p0);
    double Opacity();
    void Opacity(double p0);
    OpaqueTier Fill();
    void Fill(OpaqueTier p0);
    FillStyle3 FillStyle();
    void FillStyle(FillStyle3 p0);
}

/// <summary>
/// Enqueue and Write have identical signatures, so the compiler cannot tell them apart by
/// arguments; which one a caller picks decides the behaviour, and implementations define the
/// difference.
/// </summary>
internal interface IByteBuffer
{
    void Enqueue(byte[] p0, int p1, int p2);
    void Write(byte[] p0, int p1, int p2);
    byte[] ReadAll();
    /// <summary>
    /// Unlike ReadAll, this fills a caller-supplied array starting at the given int instead of
    /// returning one, so the caller owns that array's allocation.
    /// </summary>
    void ReadInto(byte[] p0, int p1);
    int Length();
    void Reset();
}

internal interface IStreamSource3
{
    System.IO.Stream Stream();
    bool TryWrite(byte[] p0);
}

/// <summary>
/// Adds only Position() to IByteBuffer, so an IBufferedBytes converts implicitly wherever an
/// IByteBuffer is expected.
/// </summary>
internal interface IBufferedBytes : IByteBuffer
{
    int Position();
}

internal interface IChunkWriter
{
    void Update(byte[] p0, int p1, int p2);
    void UpdateHeader(byte[] p0, int p1, int p2);
    /// <summary>
    /// Unlike the two void overloads, this one takes a second array and an int and returns an int;
    /// OutputSize() is the other member here that reports a count.
    /// </summary>
    int Update(byte[] p0, int p1, int p2, byte[] p3, int p4);
    int OutputSize();
}

/// <summary>
/// Inherits IHashSource and also returns an IHashSource from InnerTransform(), so one instance can
/// hand out another object of its own base type.
/// </summary>
internal interface IReadableCursor : IHashSource
{
    IHashSource InnerTransform();
    bool IsReusable();
    void ResetBuffers();
}

internal interface ITextSource
{
    string EncodeNumber(int p0);
    string EncodeBytes(byte[] p0);
    string EncodeText(string p0);
    string EncodeColor(ColorValue2 p0);
    System.Collections.Generic.IList<string> GetNames();
    SaveContext GetSaveOptions();
    string GetFolder();
    string GetAlias();
    /// <summary>
    /// ITextSource, IWarningSink and IDocumentContext each declare an IsPartialExport() with the
    /// same signature but share no base interface, so one public method on a class that implements
    /// all three satisfies all of them.
    /// </summary>
    bool IsPartialExport();
    bool IsInline();
}

internal interface IWarningSink
{
    void RaiseWarning(ZenbeMex.WarningType p0, string p1);
    int NextId();
    void HandleFont(FontProperties p0);
    ElementWriter3 GetLoader();
    bool IsPartialExport();
    CompatMode GetResolver();
}

/// <summary>
/// Repeats RaiseWarning, NextId, GetLoader, IsPartialExport and GetResolver from IWarningSink
/// without inheriting it, so an IDocumentContext converts to IWarningSink only if its class
/// implements both interfaces.
/// </summary>
internal interface IDocumentContext
{
    ZenbeMex.DocumentBase GetSourceDocument();
    string GetStyleName(int p0);
    ElementWriter3 GetLoader();
    bool IsPartialExport();
    CompatMode GetResolver();
    void RaiseWarning(ZenbeMex.WarningType p0, string p1);
    int NextId();
    void WriteHeaderFooter(ZenbeMex.HeaderFooter p0);
    void WriteNotes(PropertyMap p0, bool p1);
    /// <summary>
    /// The first argument is itself an IDocumentContext, so a caller may pass a context other than
    /// the one receiving the call.
    /// </summary>
    void HandleStyleNoOp(IDocumentContext p0, FontProperties p1);
    string GetListLabelText();
    string GetListLabelFont();
}

internal interface INodeCollector
{
    /// <summary>
    /// GetContexts and GetGroups each come as a single-FieldPart overload and a sequence overload;
    /// a lone FieldPart argument binds to the single-item form.
    /// </summary>
    void Collect(System.Collections.Generic.IEnumerable<FieldPart> p0, int p1);
    System.Collections.Generic.IEnumerable<LayoutContext8> GetContexts(FieldPart p0);
    System.Collections.Generic.IEnumerable<LayoutContext8> GetContexts(System.Collections.Generic.IEnumerable<FieldPart> p0);
    System.Collections.Generic.IEnumerable<ParagraphBoundsGroup> GetGroups(int p0);
    System.Collections.Generic.IEnumerable<ParagraphBoundsGroup> GetGroups(System.Collections.Generic.IEnumerable<FieldPart> p0);
    void Clear();
}

/// <summary>
/// ComVisible(false) keeps this interface out of COM type information even when the assembly as a
/// whole is COM-visible.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal interface IPayloadTransform
{
    ColorValue2 Transform(ColorValue2 p0);
    byte[] ConvertBytes(byte[] p0);
}

internal interface IEntryVisitor
{
    void Process(BrushTarget p0, RenderContext6 p1, System.Collections.Generic.IList<ElementNode3> p2);
}

internal interface IFieldMarkers
{
    /// <summary>
    /// The three markers are get-only, so callers can read them through this interface but cannot
    /// replace them.
    /// </summary>
    ZenbeMex.Fields.FieldStart Start { get; }
    ZenbeMex.Fields.FieldSeparator Separator { get; }
    ZenbeMex.Fields.FieldEnd End { get; }
    bool HasSeparator();
    string GetCode();
    bool IsNested();
}

internal interface INumberFormatter
{
    void SetStart(int p0);
    bool Accepts(char p0);
    int Format(int p0);
    ZenbeMex.NumberStyle ResolveStyle(ZenbeMex.NumberStyle p0);
}

internal interface INamedValue
{
    string Name { get; }
    bool HasValue { get; }
}

internal interface IStyledNode : IStreamFactory
{
    ICipherParameters GetDescriptor();
}

internal interface IChecksumSource
{
    byte[] Encrypt(byte[] p0);
    int BlockSize();
}

internal interface IGenericSource
{
    object GetValue();
    int GetKind();
    IStreamSource<IChunkReader> GetReaderSource();
}

internal interface IRecordAccess
{
    string KeyName();
    void Initialize(bool p0, ICipherParameters p1);
    BigNumber[] GenerateBlindingPair(byte[] p0);
    BigNumber Modulus();
    bool VerifyBlindingPair(byte[] p0, BigNumber p1, BigNumber p2);
}

internal interface IFactory2
{
    IStreamFactory Create(object p0);
}

internal interface IResolver3
{
    IBufferSource Encrypt(CipherBase4 p0);
}

internal interface IEncodedPayload
{
    bool IsEncoded();
    byte[] GetBytes();
    int GetLength();
}

/// <summary>
/// Fields typed nint are pointer-sized, so this struct's size differs between 32-bit and 64-bit
/// processes; struct layout defaults to sequential, so declaration order is the order any
/// marshaling sees.
/// </summary>
internal struct LayoutState
{
    /// <summary>
    /// DebuggerBrowsableState.Never hides the field from debugger windows only; the field stays
    /// fully readable and writable in code.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public SegmentKind Kind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Data;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsValid;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Source;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Target;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Previous;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Next;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Count;
}

/// <summary>
/// Being a struct, assigning a ParagraphMetrics copies all its fields, so setting IsDirty or
/// LineCount on a copy leaves the original unchanged.
/// </summary>
internal struct ParagraphMetrics
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Handle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Parent;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Owner;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Left;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Top;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Right;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Bottom;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Flags;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Buffer;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int BufferLength;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint FirstLine;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint LastLine;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint FirstRun;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint LastRun;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Tag;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int LineCount;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int RunCount;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Index;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsDirty;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Extra;
}

internal struct NativeBounds
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public SegmentKind Kind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Handle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsOwned;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Start;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint End;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint First;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Last;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Width;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Height;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsEmpty;
}

internal struct NativeHeader3
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public SegmentKind Kind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Handle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsOwned;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Data;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Next;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Size;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Flags;
}

/// <summary>
/// Assigning a Rectangle4 copies its four ints, so changing Right on a copy leaves the source
/// rectangle untouched.
/// </summary>
internal struct Rectangle4
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Left;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Top;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Right;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Bottom;
}

/// <summary>
/// Starts with the same three fields, Kind, Handle and IsOwned, as NativeBounds, NativeHeader3 and
/// NativeCursor, but structs cannot inherit, so no conversion exists between these types and values
/// must be copied field by field.
/// </summary>
internal struct NativeSlice
{

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public SegmentKind Kind;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Handle;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsOwned;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Start;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint End;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Data;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Next;
}

internal struct NativeCursor
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public SegmentKind Kind;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Handle;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public bool IsOwned;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Start;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint End;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Current;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Previous;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Next;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public nint Data;
}

internal interface IValueStore
{
    /// <summary>
    /// Every access is keyed by an int and returns object, so callers cast the result; a cast to
    /// the wrong type throws InvalidCastException at the call site.
    /// </summary>
    object Get(int p0);
    object Peek(int p0);
    object Take(int p0);
    void Set(int p0, object p1);
    void Remove(int p0);
}

internal interface IVectorTransform2
{
    System.Numerics.Vector4 Transform(System.Numerics.Vector4 p0);
}

internal interface IScalarTransform
{
    float Evaluate(float p0);
}

internal interface IIntRange : ICounterSet
{
    int ItemCount();
    int RowCount();
    bool IsValidPair(int p0, int p1);
    CellRange GetRange(int p0, int p1);
}

/// <summary>
/// Listing ICounterSet again adds no members, since IIntRange already inherits it; an IRangeEditor
/// still converts to IIntRange and to ICounterSet.
/// </summary>
internal interface IRangeEditor : IIntRange, ICounterSet
{
    SimplexTableau SetItemAt(int p0, SimplexTableau p1);
    int FindIndex(int p0, int p1, int p2);
    int ComputeOffset(int p0, int p1, int p2);
    bool HasItemAt(int p0, int p1);
}

internal interface IBufferFactory
{
    IVectorCalculator<float> CreateBlendCurve(Tensor<float> p0, Tensor<float> p1, Tensor<float> p2);
    IVectorCalculator<float> CreateWrapper(IVectorTransform p0);
    /// <summary>
    /// The struct constraint limits T to non-nullable value types, so a reference type or
    /// Nullable&lt;T&gt; fails to compile as the type argument.
    /// </summary>
    IAggregator<T> CreateBuffer<T>(int p0) where T : struct;
    IAggregator<float> CreateSmoothed(Tensor<float> p0);
    IVectorCalculator<float> CreatePatchCurve(KernelCache<float> p0, Tensor<float> p1, int p2, int p3, int p4, int p5);
    IAggregator<float> CreateIndexed(TensorOperation2 p0, int p1);
    IVectorCalculator<float> CreatePair(Tensor<float> p0, Tensor<float> p1);
    IVectorCalculator<float> CreateDelayed(Tensor<float> p0, int p1);
    IVectorCalculator<float> CreateBlendedPair(Tensor<float> p0, Tensor<float> p1, Tensor<float> p2, IVectorTransform p3, IVectorTransform p4, bool p5, bool p6);
    /// <summary>
    /// Shares the struct constraint with CreateBuffer; all other factory methods here are fixed to
    /// float.
    /// </summary>
    IVectorCalculator<T> CreateEmpty<T>() where T : struct;
    IVectorCalculator<float> CreateRange(int p0, int p1, double p2, double p3);
    IVectorCalculator<float> CreateReversedBlend(Tensor<float> p0, Tensor<float> p1, Tensor<float> p2, IVectorTransform p3, IVectorTransform p4, bool p5, bool p6);
    IVectorCalculator<float> CreateGrid(int p0, int p1);
    IVectorCalculator<float> CreateSimpleBlend(Tensor<float> p0, Tensor<float> p1, Tensor<float> p2, IVectorTransform p3, bool p4, bool p5);
    IVectorCalculator<float> CreateDefault();
}

internal interface IFieldBuilder
{
    ITypedValue Invoke(ITypedValue p0, string p1, ITypedValue[] p2, ISettingsSource p3);
    ITypedValue GetMember(ITypedValue p0, string p1, ISettingsSource p2);
    ITypeInfo Resolve(ITypeInfo p0, ISettingsSource p1);
    ITypeInfo ResolveBase(ITypeInfo p0, ISettingsSource p1);
    ITypeInfo ResolveElement(ITypeInfo p0, ISettingsSource p1);
}

internal interface IFieldCharCheck
{
    bool IsMatch(ZenbeMex.Fields.FieldChar p0);
}

internal interface IShapeProps
{
    FieldValue GetValue();
    int GetIndex(int p0);
    ChartAxisBase GetAxis();
    void SetAxis(ChartAxisBase p0);
    ElementAlignment GetAlignment();
    bool IsVisible();
    bool IsReversed();
    void SetReversed(bool p0);
    string GetFormat();
    double GetMinimum();
    double GetMaximum();
    OpaqueCode GetCode();
    ChartPartBuilder GetBuilder();
}

internal interface IListHolder
{
    LookupTable2<Extension> TabStops();
    void TabStops(LookupTable2<Extension> p0);
}

internal interface IPropertyBag
{
    string GetName();
    object GetProperty(int p0);
    object SetProperty(int p0, object p1);
    FieldValue GetValue();
    ChartAxis3 GetAxis();
    void SetAxis(ChartAxis3 p0);
    AttributeValue GetAttribute();
    ChartAxis3 GetSecondaryAxis();
}

internal interface INumberedWriter
{
    void Write(string p0);
    void Write(string p0, ZenbeMex.NumberStyle p1);
    void Write(string p0, string p1, ZenbeMex.NumberStyle p2);
    void WriteLine(string p0);
}

internal interface ILayoutBuilder
{
    IParagraphProvider CreateLayout(BitmapSourceBase p0, ILayoutOptions p1);
}

internal interface INodeLocator
{
    ZenbeMex.Node Locate(ZenbeMex.Node p0);
    ZenbeMex.Node GetCurrent();
    ZenbeMex.CompositeNode GetContainer();
}

internal interface IHolder
{
    BoundaryKind Boundary();
    void Boundary(BoundaryKind p0);
}

internal interface INamed2
{
    string Name { get; set; }
}

internal interface IStoryView
{
    ZenbeMex.StoryType StoryType { get; }
    ZenbeMex.Paragraph FirstParagraph { get; }
    ZenbeMex.Paragraph LastParagraph { get; }
    ZenbeMex.ParagraphCollection Paragraphs { get; }
    ZenbeMex.Tables.TableCollection Tables { get; }
}

internal interface IVisitTarget
{
    void Accept(MoveAction p0);
}

internal interface IColorSource
{
    FillStyle3 GetFill();
}

internal interface IParagraphSource : IPropertyStore
{
    ZenbeMex.Paragraph GetParagraph();
    ZenbeMex.DocumentBase GetDocument();
    FontProperties GetFont(FontSlot p0);
    FontProperties GetDefaultFont();
    void SetFont(FontProperties p0);
}

/// <summary>
/// Inherits Header, Footer and Clear from IHeaderFooterLinks and adds Top and Bottom getter and
/// setter pairs of BorderDescriptor.
/// </summary>
internal interface IHeaderFooterPair : IHeaderFooterLinks
{
    BorderDescriptor Top();
    void Top(BorderDescriptor p0);
    BorderDescriptor Bottom();
    void Bottom(BorderDescriptor p0);
}

internal interface IHeaderFooterLinks
{
    CopyableNode Header();
    void Header(CopyableNode p0);
    CopyableNode Footer();
    void Footer(CopyableNode p0);
    void Clear();
}

internal interface IFlagged
{
    bool IsFixedSize();
    /// <summary>
    /// Returns IFlagged rather than object, so callers get the interface type back without a cast.
    /// </summary>
    IFlagged Clone();
}

internal interface IMarginsSource
{
    double ContentWidth();
    double LeadingSpace();
    double TrailingSpace();
    double TotalWidth();
}

/// <summary>
/// Because it extends IMarginsSource, an IBorderSet can be returned from IBorderStyle.Fill()
/// through an implicit reference conversion.
/// </summary>
internal interface IBorderSet : IMarginsSource
{
    Drawable BuildShapes();
    double Width();
    double XPosition();
    void SetXPosition(double p0);
    CharClass Layout();
    FontBase Style();
    INamedShapeItem Document();
    bool HasBorder();
}

internal interface IBorderStyle
{
    ShapeGroup Shading();
    double Spacing();
    void SetSpacing(double p0);
    double Offset();
    IRuleStyle Unit();
    IMarginsSource Fill();
    double Width();
    void SetOffset(double p0);
}

internal interface IEntityList
{
    void Add(IBorderSet p0);
    [ZenbeMex.XAttr.DisplayName]
    System.Collections.Generic.IList<IBorderSet> Items();
}

internal interface IBytesSource
{
    byte[] GetRandomBytes(int p0);
}

internal interface IBoxSource
{
    IByteHolder CreateStream();
}

internal interface IByteTransform2
{
    byte[] Transform(byte[] p0, int p1, int p2);
}

internal interface IRectCollector
{
    void Initialize(System.Collections.Generic.IReadOnlyCollection<ShapeItem> p0);
    Candidate FindItem(System.Drawing.RectangleF p0, bool p1);
    void Reset();
}

/// <summary>
/// Mirrors IRectCollector but returns Nullable&lt;Hit&gt;, so Hit is a value type and a failed
/// search can be reported as null, and its second argument may also be null instead of a bool.
/// </summary>
internal interface IRectNullable
{
    void Attach(System.Collections.Generic.IReadOnlyCollection<ShapeItem> p0);
    /// <summary>
    /// A caller must check HasValue before reading Value; reading Value on an empty result throws
    /// InvalidOperationException.
    /// </summary>
    System.Nullable<Hit> FindMatch(System.Drawing.RectangleF p0, System.Nullable<float> p1);
    void ClearState();
}

internal interface IListSlot
{
    void SetRuns(System.Collections.Generic.List<IRunInfo> p0);
    IColumnSet Columns();
    void Columns(IColumnSet p0);
}

internal interface IBlockEditor
{
    void Begin();
    void Add(Drawable p0);
    void Insert(Drawable p0);
    void Remove(Drawable p0);
}

internal interface IEnabled
{
    bool ProcessNext();
}

internal interface ISymbolPair
{
    FieldResult5 GetFirst();
    FieldResult5 GetSecond();
}

internal interface ICellCollection : System.Collections.Generic.IEnumerable<ZenbeMex.Tables.Cell>, System.Collections.IEnumerable
{
    bool IsEmpty();
    bool IsRectangular();
    CellSelection GetFirstSelection();
    CellSelection GetLastSelection();
    FieldResult GetResult();
    bool IsMerged();
}

internal interface IAirSink
{
    void Apply(Paragraph2 p0);
}

internal interface IStreamMeta
{
    int GetVersion();
    byte[] GetData();
    long GetLength();
}

internal interface ICryptoCipher
{
    int KeySize();
    int BlockSize();
    /// <summary>
    /// Accepts a RandomNumberGenerator from the caller, so the randomness source for each call is
    /// chosen outside the implementing type.
    /// </summary>
    int Transform(byte[] p0, int p1, int p2, byte[] p3, int p4, System.Security.Cryptography.RandomNumberGenerator p5);
}

internal interface IPayloadWriter
{
    /// <summary>
    /// The setter takes a RandomSource3 while the getter returns a string, so the string from
    /// Label() cannot be passed back to the setter.
    /// </summary>
    void Label(RandomSource3 p0);
    string Label();
    int FillZeros(byte[] p0, int p1);
    int ReduceMask(byte[] p0);
}

internal interface IStringSet
{
    string Title();
    bool Compressed();
    bool Verbose();
    bool Visible();
    string Label();
    System.Collections.Generic.IReadOnlyCollection<string> Items();
    bool Enabled();
    bool Sorted();
    bool Trimmed();
    bool Locked();
}

internal struct NativeSlotLayout
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SlotKind kind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private nint handle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private nint buffer;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int offset;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int length;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int capacity;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int width;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int height;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int stride;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private nint source;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private nint target;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private nuint sourceSize;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private nuint targetSize;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int flags;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int index;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int count;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isOwned;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private long position;
}

internal struct NativeMetaBlock
{
    internal struct NativePoint
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public int X;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public int Y;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public long Size;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Version;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Flags;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Width;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Height;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Planes;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int BitCount;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Compression;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int ImageSize;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int XResolution;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int YResolution;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NativeMetaBlock.NativePoint Origin;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public NativeMetaBlock.NativePoint Extent;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int ColorsUsed;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int ColorsImportant;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Reserved;
}

internal interface IReadStream
{
    System.IO.Stream ContentStream();
    bool IsValid();
}

internal interface IChunkSet
{
    /// <summary>
    /// T appears only in the return type, so C# cannot infer it from the argument list and every
    /// call must name T explicitly.
    /// </summary>
    System.Collections.Generic.List<IGenericRecord<T>> BuildRectangleGroups<T>(System.Collections.Generic.List<System.Drawing.RectangleF> p0);
}

internal interface IFieldResolver
{
    FieldResult GetResult(ZenbeMex.Fields.Field p0);
    object GetValue(ZenbeMex.Fields.Field p0);
}

internal interface IPairTest
{
    bool Test(NodeRange p0, PageNode p1);
}

internal interface IDocumentLookup
{
    IFontNames Create(string p0);
}

internal interface IFontNames
{
    string GetFileName();
    string GetFullPath();
    bool FileExists();
    bool TryDelete();
}

internal interface IStreamOpener
{
    System.IO.Stream OpenStream(string p0, string p1);
}

internal interface IObjectSource
{
    object GetObject();
}

/// <summary>
/// Inherits IDisposable, so a session can be held in a using statement and disposed when the block
/// exits, even by an exception.
/// </summary>
internal interface IRawSession : System.IDisposable
{
    void Reset();
    void ResetWith(INativeHandleHolder p0);
    bool IsOpen();
    bool IsDisposed();
    bool IsAlive();
    void ApplyFlag(bool p0);
    int GetTimeout();
    void ApplyLimit(int p0);
    void SetOptions(INativeHandleHolder p0);
    CodeResult GetConfiguration();
    bool IsEnabled();
    void SetEnabled(bool p0);
    void EnsureCurrent();
}

internal interface ISessionHolder
{
    IRawSession GetSession();
    void EnsureCurrent();
    ConnectionKey GetKey();
    /// <summary>
    /// The two overloads differ only by string versus nint argument, so the static type of the
    /// argument picks the overload at compile time.
    /// </summary>
    nint GetHandle(string p0);
    nint GetHandle(nint p0);
}

internal interface IIntArrays
{
    int Count();
    int[] ToArray();
}

internal interface ICipherInfo
{
    BigNumber GetKey();
    int GetKind();
}

internal interface ICipherInfoExt : ICipherInfo
{
    ICipherInfo GetInner();
    int GetVersion();
}

internal interface IClipboardLoader
{
    /// <summary>
    /// Takes the same BlockWriter type as IBinaryWriter.WriteBlock, and WriteMarker takes the same
    /// IDataSource as IBinaryWriter.WriteSource.
    /// </summary>
    void Write2(BlockWriter p0);

    void Flush();

    void WriteMarker(IDataSource p0);

    IBinaryWriter GetCurrent();
}

internal interface INamedInt
{
    string DisplayName();
    int GetIndex();
    void SetIndex(int p0);
}

internal interface IBinaryWriter
{
    void WriteSpace();
    
    void WriteNewLine();
    
    void BeginArray();
    
    void EndArray();
    
    void BeginDictionary();
    
    void EndDictionary();
    
    /// <summary>
    /// Takes an int rather than a byte, so any int value compiles as an argument; what a value
    /// outside 0 to 255 becomes is up to the implementation.
    /// </summary>
    void WriteByte(int p0);
    
    void Flush();
    
    long Position();
    
    long GetLength();
    
    void WriteRaw(byte[] p0, int p1, int p2);
    
    void WriteNull();
    
    void WriteInt(int p0);
    
    void WriteLong(long p0);
    
    void WriteFloat(float p0);
    
    void WriteBool(bool p0);
    
    void WriteText(string p0);
    
    void WriteString(string p0);
    
    void WriteNameWithoutSlash(string p0);

    void WriteName(string p0);

    void WriteEncryptedString(string p0);

    void WriteUnicodeString(string p0);

    void WriteBytes(byte[] p0);
    
    void WriteValue(IBinaryValue p0);
    
    void WriteHexString(string p0);
    
    void WriteBlock(BlockWriter p0);
    
    void WriteBoolArray(bool[] p0);
    
    void WriteFloatArray(float[] p0);
    
    void WriteIntArray(int[] p0);
    
    void WriteRectangle(System.Drawing.RectangleF p0);
    
    /// <summary>
    /// The Entry methods pair a string with a value and mostly mirror the bare writers, for example
    /// WriteIntEntry with WriteInt, while matrix and date values come only in entry form.
    /// </summary>
    void WriteIntEntry(string p0, int p1);
    
    void WriteFloatEntry(string p0, float p1);
    
    void WriteBoolEntry(string p0, bool p1);
    
    void WriteStringEntry(string p0, string p1);
    
    void WriteNameEntry(string p0, string p1);
    
    void WriteTextEntry(string p0, string p1);

    void WriteEncryptedEntry(string p0, string p1);

    void WriteUnicodeEntry(string p0, string p1);

    void WriteHexEntry(string p0, string p1);

    void WriteBytesEntry(string p0, byte[] p1);
    
    void WriteBlockEntry(string p0, BlockWriter p1);
    
    void WriteRawEntry(string p0, string p1);
    
    void WriteIntArrayEntry(string p0, int[] p1);
    
    void WriteFloatArrayEntry(string p0, float[] p1);
    
    void WriteBoolArrayEntry(string p0, bool[] p1);
    
    void WriteRectangleEntry(string p0, System.Drawing.RectangleF p1);
    
    void WriteMatrixEntry(string p0, TransformMatrix p1);

    void WriteDateEntry(string p0, System.DateTime p1);

    void WriteRepeated(char p0, int p1);
    
    void WriteReference(int p0);
    
    void WriteState(ElementState p0);
    
    void EndObject();
    
    /// <summary>
    /// Only BeginObject takes an argument; BeginArray and BeginDictionary take none.
    /// </summary>
    void BeginObject(int p0);

    void WriteTable(EntryTable2 p0);
    
    void WriteSource(IDataSource p0);
    
    System.IO.Stream Output();
}

internal interface IFontSink
{
    void RenderItem(DisplayInfo p0);
}

internal interface IFontCatalog
{
    void Register(FontMatch p0, Border2 p1);
    ZenbeMex.Fonts.FontSourceBase[] GetSources();
    FontMatch Find(Border2 p0);
    /// <summary>
    /// Try-pattern counterpart of Find that reports success through its bool result and hands back
    /// the match through the out parameter.
    /// </summary>
    bool TryFind(Border2 p0, out FontMatch p1);
    IFontDescriptor GetFont(string p0, float p1, System.Drawing.FontStyle p2);
    void Reset();
}

internal interface IFontNameRegistry
{

    /// <summary>
    /// Takes the same IReadOnlyCollection&lt;string&gt; type that GetNames() returns, so the result
    /// of GetNames() can be passed straight in.
    /// </summary>
    string SelectName(System.Collections.Generic.IReadOnlyCollection<string> p0);

    IFontDescriptor GetFont(string p0, float p1, System.Drawing.FontStyle p2, string p3);

    System.Collections.Generic.IReadOnlyCollection<string> GetNames();
}

internal interface IFontFactory3
{
    IFontDescriptor GetFont(string p0, float p1, System.Drawing.FontStyle p2);

    IFontDescriptor GetFont(string p0, float p1, System.Drawing.FontStyle p2, IFontOptions p3);
}

internal interface IRecordHandler
{
    void Bind(ICipherParameters p0);
    int GetDegree();
    BigNumber Evaluate(ICipherParameters p0);
}

/// <summary>
/// T0 is contravariant, so a visitor written for a base type converts to a visitor of a derived
/// type, for example IChainVisitor&lt;object&gt; to IChainVisitor&lt;string&gt;.
/// </summary>
internal interface IChainVisitor<in T0> : IAsyncOperation
{
    ChainResult Visit(ChainContext p0, T0 p1, IChainReader<T0> p2, bool p3);
}

/// <summary>
/// T0 is covariant, so a reader of a derived type converts to a reader of a base type; Subscribe
/// may still take IChainVisitor&lt;T0&gt; because a contravariant type nested in an input position
/// reverses the variance back to output-safe.
/// </summary>
internal interface IChainReader<out T0> : IAsyncOperation
{
    System.IDisposable Subscribe(IChainVisitor<T0> p0, RetryPolicy p1);
    T0 Read(ChainContext p0, IChainVisitor<T0> p1, out bool p2);
    bool CanRead(ChainContext p0, IChainVisitor<T0> p1);
    void Release(ChainContext p0, IChainVisitor<T0> p1);
}

internal interface IBoxed
{
    /// <summary>
    /// Returning object boxes any value type, so each call with a value-type result allocates a new
    /// box.
    /// </summary>
    object GetValue();
}

/// <summary>
/// T0 is invariant here because TryTake passes T0 through an out parameter, which C# treats like
/// ref; an IChainQueue&lt;string&gt; therefore still converts to IChainReader&lt;object&gt; but not
/// to IChainQueue&lt;object&gt;.
/// </summary>
internal interface IChainQueue<T0> : IChainReader<T0>, IAsyncOperation
{
    /// <summary>
    /// MaybeNullWhen(false) tells the nullability checker that the out value may be null or default
    /// when the method returns false, so read it only after a true result.
    /// </summary>
    bool TryTake(System.Predicate<T0> p0, [System.Diagnostics.CodeAnalysis.MaybeNullWhen(false)] out T0 p1);
    /// <summary>
    /// NotNullWhen(true) lets callers use the list without a null check when the method returns
    /// true; after false it may be null.
    /// </summary>
    bool TryTakeAll([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out System.Collections.Generic.IList<T0> p0);
}
