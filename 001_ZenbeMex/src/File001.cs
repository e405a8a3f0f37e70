/// <summary>
/// Declares internal contracts and fixed-layout value types, none with an executable body:
/// interfaces that only fix signatures, two delegates, and structs made only of fields. Several
/// contracts hand the same types to one another, so data can pass from one to the next. For
/// example, IGroupBuilder.BuildGroups returns records that BuildTree accepts,
/// ISettingsSource.GetEditor returns an IListEditor, and IStreamSource&lt;T0&gt; comes back from
/// three value interfaces. Every struct field is marked DebuggerBrowsable Never, so debugger views
/// hide it, and the nint and pointer fields make several struct sizes depend on whether the process
/// is 32- or 64-bit. No shared state or call order is declared here.
/// </summary>
internal interface IAcceptor {
    void Accept(DocumentVisitor3 p0);
}
/// <summary>
/// ComVisible(false) keeps this interface out of COM type information even if the assembly is
/// COM-visible. The three methods differ only in how many trailing values follow the message
/// string: none, one or two. Each value is typed object, so an int or other value-type argument is
/// boxed on every call.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal interface ILogSink {
    void Emit(LogLevel p0, LogCategory p1, string p2);
    void EmitWithValue(LogLevel p0, LogCategory p1, string p2, object p3);
    void EmitWithValues(LogLevel p0, LogCategory p1, string p2, object p3, object p4);
}
/// <summary>
/// Slice returns IByteBuffer2 itself, so a slice supports the same Write, Read, Flush and Slice
/// calls as the buffer it came from.
/// </summary>
internal interface IByteBuffer2 {
    void Write(byte[] p0, int p1, int p2);
    byte[] Read();
    IByteBuffer2 Slice();
    void Flush();
}
/// <summary>
/// Any IEnumerable is accepted, including a lazy LINQ query. If an implementation enumerates the
/// argument more than once, such a query runs again each time.
/// </summary>
internal interface IRangeAppender {
    void AppendRange(System.Collections.Generic.IEnumerable<RunPropertyLocator> p0);
}
/// <summary>
/// The input is an IReadOnlyCollection, so the implementation can read its Count but cannot add or
/// remove through this reference. The result is an IReadOnlyList, so callers can index it directly.
/// </summary>
internal interface IQueryProvider {
    System.Collections.Generic.IReadOnlyList<ContentSource2> Query(System.Collections.Generic.IReadOnlyCollection<PageLayout2> p0);
}
/// <summary>
/// Takes the same ContentSource2 element type that IQueryProvider.Query returns. A Query result can
/// be passed here unchanged because IReadOnlyList&lt;T&gt; is an IEnumerable&lt;T&gt;.
/// </summary>
internal interface IRangeWriter2 {
    void WriteRange(System.Collections.Generic.IEnumerable<ContentSource2> p0);
}
/// <summary>
/// Shares the bool plus ICipherParameters parameter pair with IChunkBuffer.SetFlag. The result is
/// typed object, so callers must cast it to whatever the implementation produces.
/// </summary>
internal interface IEvaluator {
    object Evaluate(bool p0, ICipherParameters p1);
}
/// <summary>
/// The getters return LayoutContext4, ITextMeasurer and IIndexedSource. Go by these return types,
/// not by the header, footer and settings words in the names.
/// </summary>
internal interface IPageLayout2 {
    LayoutContext4 GetPageHeader();
    ITextMeasurer GetPageFooter();
    IIndexedSource GetPageSettings();
}
/// <summary>
/// GetPosition returns long, so positions beyond int.MaxValue (2,147,483,647) can be reported.
/// Depth and level are plain ints.
/// </summary>
internal interface IStreamCursor {
    void Begin();
    void End();
    long GetPosition();
    bool CanSeek();
    int GetDepth();
    int GetLevel();
}
/// <summary>
/// WriteChunk takes a byte array plus two ints and yields a BigNumber, Combine maps one BigNumber
/// to another, and ToBytes returns a byte array for a BigNumber. One implementation can therefore
/// carry data from bytes to numbers and back, after SetFlag has received the same bool and
/// ICipherParameters pair that IEvaluator uses.
/// </summary>
internal interface IChunkBuffer {
    void SetFlag(bool p0, ICipherParameters p1);
    int GetCapacity();
    int GetLength();
    BigNumber WriteChunk(byte[] p0, int p1, int p2);
    BigNumber Combine(BigNumber p0);
    byte[] ToBytes(BigNumber p0);
}
/// <summary>
/// Takes three separate byte arrays and yields one BigNumber. Any of the arrays may be null unless
/// the implementation rejects that.
/// </summary>
internal interface IBlockCombiner {
    BigNumber CombineBlocks(byte[] p0, byte[] p1, byte[] p2);
}
/// <summary>
/// ReplaceChunk both takes and returns a BigNumber. The signature alone does not say whether the
/// returned value is the previous chunk or the new one.
/// </summary>
internal interface IChunkHolder {
    BigNumber GetChunk();
    BigNumber ReplaceChunk(BigNumber p0);
}
/// <summary>
/// System.IO.Stream is IDisposable, and nothing in this signature says who closes the stream
/// GetStream returns.
/// </summary>
internal interface IStreamAccessor {
    System.IO.Stream GetStream();
    byte[] GetBytes();
}
/// <summary>
/// Input may be a lazy sequence, while the result is an IReadOnlyCollection whose Count is
/// available without enumerating it.
/// </summary>
internal interface IProjector {
    System.Collections.Generic.IReadOnlyCollection<FieldPart> Project(System.Collections.Generic.IEnumerable<TextLineAccumulator> p0);
}
/// <summary>
/// The filter parameters use in, so the filter is passed by read-only reference and the callee
/// cannot assign a new value to it. If Filter&lt;Segment3&gt; is a struct, no copy is made unless
/// the callee calls a non-readonly member on it, which forces a defensive copy.
/// </summary>
internal interface ICollector {
    System.Collections.Generic.List<TextLineAccumulator> Collect(System.Collections.Generic.IEnumerable<Item2> p0);
    System.Collections.Generic.List<TextLineAccumulator> CollectWithOptions(System.Collections.Generic.IEnumerable<Item2> p0, in Filter<Segment3> p1);
    void Store(Container<TextLineAccumulator> p0, in Filter<Segment3> p1);
}
/// <summary>
/// BuildGroups returns a List&lt;IGenericRecord&lt;TextLineAccumulator&gt;&gt;, and List&lt;T&gt;
/// implements IReadOnlyCollection&lt;T&gt;. That result can therefore be passed straight in as the
/// third argument of BuildTree.
/// </summary>
internal interface IGroupBuilder {
    System.Collections.Generic.List<IGenericRecord<TextLineAccumulator>> BuildGroups(PageLayout2 p0, System.Collections.Generic.IReadOnlyCollection<LabelGroup> p1, System.Collections.Generic.IReadOnlyCollection<GridLayout> p2, in Filter<Segment3> p3);
    /// <summary>
    /// The List&lt;LayoutContext8&gt; argument is a mutable list, so an implementation is free to
    /// add to or remove from the caller's list while building the returned records.
    /// </summary>
    System.Collections.Generic.List<IGenericRecord<LayoutContext8>> BuildTree(ContentSource2 p0, System.Collections.Generic.List<LayoutContext8> p1, System.Collections.Generic.IReadOnlyCollection<IGenericRecord<TextLineAccumulator>> p2);
}
/// <summary>
/// Apply and Refresh take the identical BalloonLayoutElement and FontProvider2 pair, and only
/// ApplyMetrics works on a ParagraphBox and CellItem.
/// </summary>
internal interface ILayoutApplier {
    void Apply(BalloonLayoutElement p0, FontProvider2 p1);
    void ApplyMetrics(ParagraphBox p0, CellItem p1);
    void Refresh(BalloonLayoutElement p0, FontProvider2 p1);
}
/// <summary>
/// CanAccept and CanDecline both take a PathFigure but are separate predicates. The type does not
/// make them complements, so both may be true or both false for the same figure.
/// </summary>
internal interface IAcceptanceRule {
    bool CanAccept(PathFigure p0);
    bool CanDecline(PathFigure p0);
    bool CanHandle(PathShape3 p0);
    bool CanProcess(BezierSegment2 p0);
}
/// <summary>
/// Maps one ShapeGroup to another. The signature allows returning the same instance or a different
/// one.
/// </summary>
internal interface IFilter {
    ShapeGroup Filter(ShapeGroup p0);
}
internal interface ISourceProvider {
    ContentItem2 GetSource();
}
/// <summary>
/// The first argument is typed object, so any value can be dispatched, with value types boxed.
/// </summary>
internal interface IDispatcher {
    void Dispatch(object p0, SourceTargetPair2 p1);
}
/// <summary>
/// Coordinates are int and exposed as separate get and set methods rather than properties, so X and
/// Y are updated by two independent calls.
/// </summary>
internal interface IPositionable {
    int GetX();
    void SetX(int p0);
    int GetY();
    void SetY(int p0);
}
/// <summary>
/// System.Drawing.FontStyle is a flags enumeration, so combined values such as Bold | Italic can be
/// passed as one argument.
/// </summary>
internal interface IFontProvider {
    IFontDescriptor CreateFont(string p0, float p1, System.Drawing.FontStyle p2);
    /// <summary>
    /// Arrays are mutable. The signature does not say whether the returned array is a fresh copy,
    /// so a caller that writes into it may affect later calls.
    /// </summary>
    ZenbeMex.Fonts.FontSourceBase[] GetFontSources();
}
/// <summary>
/// Same shape as IValueSource: an object value plus a stream source producing IChunkReader. They
/// are still distinct types, and implementing one does not satisfy the other.
/// </summary>
internal interface IValueHolder {
    object GetCurrentValue();
    IStreamSource<IChunkReader> GetStreamSource();
}
/// <summary>
/// Pairs a Task getter with Complete and Fail(Exception), letting code other than the task's
/// creator finish it successfully or with an error.
/// </summary>
internal interface IAsyncOperation {
    System.Threading.Tasks.Task GetTask();
    void Complete();
    void Fail(System.Exception p0);
}
/// <summary>
/// Four ushort fields laid out in declaration order (C# structs default to sequential layout), 8
/// bytes in all with no padding.
/// </summary>
internal struct UShortQuad {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ushort Part0;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ushort Part1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ushort Part2;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ushort Part3;
}
/// <summary>
/// Six int fields numbered from 1, unlike the 0-based names of the other field groups, for 24 bytes
/// with no padding.
/// </summary>
internal struct IntSextet {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Slot1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Slot2;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Slot3;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Slot4;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Slot5;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Slot6;
}
/// <summary>
/// The out modifier makes T0 covariant: an IAsyncCursor&lt;string&gt; can be used where
/// IAsyncCursor&lt;object&gt; is expected. This works because T0 appears only as the type of
/// Current.
/// </summary>
internal interface IAsyncCursor<out T0> : IAuthorProvider {
    DeferredValue<bool> MoveNextAsync();
    T0 Current {
        get;
    }

}
/// <summary>
/// Passing CancellationToken.None, which equals default, means the created cursor can never be
/// cancelled through this token.
/// </summary>
internal interface ICursorSource<out T0> {
    IAsyncCursor<T0> CreateCursor(System.Threading.CancellationToken p0);
}
/// <summary>
/// WriteArchive and WriteManifest have identical parameter lists of three streams and a string, so
/// the compiler cannot catch the two calls being swapped.
/// </summary>
internal interface IArchiveWriter {
    void WriteArchive(System.IO.Stream p0, System.IO.Stream p1, System.IO.Stream p2, string p3);
    void WriteManifest(System.IO.Stream p0, System.IO.Stream p1, System.IO.Stream p2, string p3);
}
/// <summary>
/// Resolve, Select and Locate all take the same ICharReader and char pair but return ITypedValue,
/// StreamPair and FieldContext4 respectively. Bind takes a sequence, an object array, a string
/// array and two bools.
/// </summary>
internal interface IRecordBinder {
    void Bind(System.Collections.IEnumerable p0, object[] p1, string[] p2, bool p3, bool p4);
    void BindItem(object p0);
    object GetBoundItem();
    ITypedValue Resolve(ICharReader p0, char p1);
    StreamPair Select(ICharReader p0, char p1);
    void Reset();
    FieldContext4 Locate(ICharReader p0, char p1);
    ITypedValue Attach(ITypedValue p0);
    ISettingsSource GetSettings();
    bool IsReady();
    void SetEnabled(bool p0);
}
/// <summary>
/// AddWithParts takes a plain ITypedValue[] without params, so callers must build the array
/// themselves. Each of AddEntry, RemoveEntry and InsertEntry returns an ITypeInfo.
/// </summary>
internal interface IListEditor {
    void Add(IFieldBuilder p0);
    void AddAll(IFieldBuilder[] p0);
    void Remove(IFieldBuilder p0);
    ITypedValue AddWithParts(ITypedValue p0, string p1, ITypedValue[] p2);
    ITypedValue AddNamed(ITypedValue p0, string p1);
    ITypeInfo AddEntry(ITypeInfo p0);
    ITypeInfo RemoveEntry(ITypeInfo p0);
    ITypeInfo InsertEntry(ITypeInfo p0);
}
/// <summary>
/// GetProperties returns a non-generic IDictionary, so keys and values are object: lookups need
/// casts and value-type entries are boxed.
/// </summary>
internal interface ISettingsSource {
    System.Collections.IDictionary GetProperties();
    IListEditor GetEditor();
    bool HasChanges();
}
/// <summary>
/// Covariant parameterless delegate: a ValueProvider&lt;string&gt; converts to
/// ValueProvider&lt;object&gt;. Variance applies only when T0 is a reference type, not for value
/// types like int.
/// </summary>
internal delegate T0 ValueProvider<out T0>();
internal interface IBinaryReadable {
    /// <summary>
    /// System.IO.BinaryReader reads multi-byte primitives in little-endian order on every platform,
    /// so data written big-endian would need swapping by the implementer.
    /// </summary>
    void Deserialize(System.IO.BinaryReader p0, int p1, int p2);
}
internal interface ISnapshotable {
    INodeCollection GetSnapshot();
    /// <summary>
    /// Clone is typed to return ISnapshotable rather than object, so callers get the interface back
    /// without a cast.
    /// </summary>
    ISnapshotable Clone();
}
/// <summary>
/// Accepts the same IReadOnlyCollection&lt;PageLayout2&gt; input as IQueryProvider.Query, but
/// returns a single IQueryResult instead of a list.
/// </summary>
internal interface IResolver {
    IQueryResult Resolve(System.Collections.Generic.IReadOnlyCollection<PageLayout2> p0);
}
internal interface IListNumbering {
    ZenbeMex.NumberStyle NumberStyle {
        get;
        set;
    }
    ZenbeMex.Notes.FootnoteNumberingRule RestartRule {
        get;
        set;
    }
    int StartNumber {
        get;
        set;
    }
    NumberingRule GetNumbering();
    void SetNumbering(NumberingRule p0);
}
/// <summary>
/// Next and Previous return an ICharCursor, so a caller must use the returned cursor. The signature
/// does not say whether the original instance also moves.
/// </summary>
internal interface ICharCursor {
    char GetSymbol();
    ICharCursor Next();
    ICharCursor Previous();
}
internal interface IValueSource {
    object GetValue();
    IStreamSource<IChunkReader> GetStreamSource();
}
/// <summary>
/// Like IValueSource, but its stream source is typed to IBufferWriter2 instead of IChunkReader.
/// </summary>
internal interface IValueProvider {
    object GetItemValue();
    IStreamSource<IBufferWriter2> GetItemStream();
}
/// <summary>
/// T0 is covariant and appears only as GetOwner's return type. An IStreamSource&lt;IChunkReader&gt;
/// can therefore be used as IStreamSource&lt;object&gt;.
/// </summary>
internal interface IStreamSource<out T0> {
    System.IO.Stream OpenStream();
    T0 GetOwner();
}
/// <summary>
/// The bool results let a write fail without an exception, so callers should check the return value
/// rather than assume the bytes were taken.
/// </summary>
internal interface IBufferWriter2 {
    bool TryWrite(byte[] p0);
    bool TryWriteRange(byte[] p0, int p1, int p2);
}
/// <summary>
/// Extends IStreamBuffer with a key exposed as a byte[]. Since arrays are mutable, whether GetKey
/// returns the stored array or a copy is up to the implementation.
/// </summary>
internal interface IKeyHolder : IStreamBuffer {
    bool IsLocked();
    byte[] GetKey();
    void SetKey(byte[] p0);
}
internal interface IValueProviderFactory {
    IValueProvider CreateValueProvider(object p0);
}
internal struct ByteWrapper {
    /// <summary>
    /// Sequential layout with Size = 4 makes ByteCell occupy 4 bytes although it declares a single
    /// byte field, leaving 3 trailing bytes beyond Value. UnsafeValueType marks it as holding an
    /// unmanaged array that may overflow.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
    [System.Runtime.CompilerServices.UnsafeValueType]
    public struct ByteCell {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public byte Value;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ByteWrapper.ByteCell Data;
}
/// <summary>
/// With all-unmanaged fields in declaration order, the size follows from nint width. In a 64-bit
/// process, Handle (8), Width and Height (2+2) and Depth and Format (1+1) give 14 bytes, padded to
/// 16, and then seven 8-byte fields make 72. In a 32-bit process it is 10, padded to 12, plus 28,
/// making 40.
/// </summary>
internal struct NativeHeader2
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Handle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ushort Width;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ushort Height;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte Depth;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte Format;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Stride;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Position;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Size;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Capacity;
    /// <summary>
    /// Reading or writing through this pointer requires an unsafe context. The garbage collector
    /// neither tracks nor updates raw pointers, so the NativeTable it addresses must not be movable
    /// managed memory while in use.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal unsafe NativeTable* Extra;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Reserved0;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Reserved1;
}
/// <summary>
/// Primary is declared before Secondary, and the field order, not the order of the nested type
/// declarations, sets the layout. That gives Primary at offset 0 and Secondary at offset 4, for 8
/// bytes.
/// </summary>
internal struct DualCell {
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
    [System.Runtime.CompilerServices.UnsafeValueType]
    public struct SecondaryCell {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public byte Value;
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
    [System.Runtime.CompilerServices.UnsafeValueType]
    public struct PrimaryCell {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public byte Value;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal DualCell.PrimaryCell Primary;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal DualCell.SecondaryCell Secondary;
}
/// <summary>
/// The three block fields are embedded inline, so copying a NativeTable by value copies all 52 nint
/// elements. In a 64-bit process, 61 nint-sized fields (488 bytes) plus three bytes give 491,
/// padded to 496. In a 32-bit process it is 244 plus 3, padded to 248.
/// </summary>
internal struct NativeTable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Start;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint End;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Capacity;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Limit;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Count;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal NativeTable.LargeBlock Header;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal NativeTable.WideBlock Body;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal NativeTable.SmallBlock Footer;
    /// <summary>
    /// Cells, DualCells and Slots are raw pointers the garbage collector does not follow. The
    /// memory they address has to stay fixed for as long as these fields are used.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal unsafe ByteWrapper* Cells;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal unsafe DualCell* DualCells;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal unsafe nint* Slots;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal nint Cursor;
    /// <summary>
    /// Mode, Flags and State are the last fields, so in a 64-bit process they sit at offsets 488 to
    /// 490, followed by 5 bytes of padding.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte Mode;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte Flags;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte State;

    [System.Reflection.DefaultMember("Item")]
    internal struct LargeBlock {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element0;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element1;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element2;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element3;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element4;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element5;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element6;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element7;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element8;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element9;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element10;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element11;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element12;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element13;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element14;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element15;
    }

    [System.Reflection.DefaultMember("Item")]
    internal struct WideBlock {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element0;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element1;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element2;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element3;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element4;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element5;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element6;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element7;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element8;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element9;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element10;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element11;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element12;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element13;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element14;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element15;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element16;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element17;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element18;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element19;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element20;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element21;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element22;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element23;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element24;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element25;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element26;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element27;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element28;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element29;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element30;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element31;
    }

    [System.Reflection.DefaultMember("Item")]
    internal struct SmallBlock
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element0;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element1;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element2;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private nint Element3;
    }
}
/// <summary>
/// A shape tree is walked in this order: GetChildren yields IShapeNode entries, each node's
/// GetItems yields IShapeItem entries, and each item's GetGeometry yields an ICellValue. The
/// returned IList types are mutable.
/// </summary>
internal interface IContainerNode {
    System.Collections.Generic.IList<IShapeNode> GetChildren();
    IDefinitionSource GetParameters();
}
internal interface IShapeNode {
    System.Collections.Generic.IList<IShapeItem> GetItems();
    IShapeMetrics GetMetrics();
}
internal interface IShapeItem {
    ICellValue GetGeometry();
}
internal interface IDefinitionSource {
    IFontSpec GetDefinition();
}
/// <summary>
/// Width, height and rotation are doubles, while offset, scale and pivot all share the
/// IMatrixTransform type, so passing one for another still compiles.
/// </summary>
internal interface IShapeMetrics {
    IPageLayout4 GetFill();
    double GetWidth();
    double GetHeight();
    double GetRotation();
    IMatrixTransform GetOffset();
    IMatrixTransform GetScale();
    IMatrixTransform GetPivot();
    bool IsVisible();
}
/// <summary>
/// A labeled shape item; because it extends IShapeItem, it can sit in any IShapeNode.GetItems list.
/// </summary>
internal interface INamedShapeItem : IShapeItem {
    string GetLabel();
}
/// <summary>
/// Matches is unrelated to Equals and GetHashCode, so Dictionary, HashSet and LINQ Distinct will
/// not use it to compare values.
/// </summary>
internal interface IMatchable {
    bool Matches(IMatchable p0);
}
/// <summary>
/// Thirty-two byte fields have alignment 1, so the struct is exactly 32 bytes with no padding.
/// </summary>
internal struct ByteArray32 {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte00;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte01;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte02;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte03;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte04;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte05;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte06;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte07;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte08;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte09;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte10;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte11;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte12;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte13;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte14;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte15;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte16;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte17;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte18;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte19;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte20;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte21;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte22;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte23;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte24;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte25;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte26;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte27;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte28;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte29;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte30;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Byte31;
}
/// <summary>
/// In a 64-bit process, Length (4) is followed by 4 padding bytes and two 8-byte pointers, for 24
/// bytes. In a 32-bit process the size is 12. Text points at C# char values, which are 2-byte
/// UTF-16 code units.
/// </summary>
internal struct NativeString {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Length;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public unsafe BitmapHeader** Pointer;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public unsafe char* Text;
}
internal struct MixedRecord {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public uint Key;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Offset;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public RecordKind3 Kind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Mode;
}
/// <summary>
/// Inherits both ITypedValue and ITypeInfo, so an IStyleNode can be passed to IListEditor methods
/// that take either type.
/// </summary>
internal interface IStyleNode : ITypedValue, ITypeInfo {
    void SetValue(object p0);
    void Clear();
    string GetName();
}
/// <summary>
/// Go by the return types: GetLoader returns an ElementWriter3 and GetResolver returns a
/// CompatMode.
/// </summary>
internal interface IDocumentContext2 {
    void ReportWarning(ZenbeMex.WarningType p0, ZenbeMex.WarningSource p1, string p2);
    string EncodeBytes(byte[] p0);
    string EncodeText(string p0);
    string Normalize(string p0);
    ElementWriter3 GetLoader();
    CompatMode GetResolver();
}
/// <summary>
/// All three lookups take the same int index and return a SessionConfig, a LevelKey and a
/// System.Guid respectively.
/// </summary>
internal interface IIndexLookup {
    SessionConfig GetTable(int p0);
    LevelKey GetCell(int p0);
    System.Guid GetId(int p0);
}
/// <summary>
/// SetOrigin takes two doubles while GetOrigin returns a CellBorders2, so setting and reading the
/// origin do not use the same type.
/// </summary>
internal interface IPointProvider {
    CellBorders2 GetOrigin();
    CellBorders2 GetPoint(int p0);
    void SetOrigin(double p0, double p1);
    CellBorders2 GetBounds();
}
/// <summary>
/// When marshaled to native code, this delegate uses the cdecl convention, in which the caller
/// clears the arguments from the stack. The managed delegate object must be kept referenced for as
/// long as native code may call it, or it can be garbage collected.
/// </summary>
[System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
internal delegate void NativeCallback(NativeHandle4 p0, nint p1);
internal interface IIndexedSource2 {
    ContextHandle GetCurrent();
    ContextHandle GetAt(int p0);
    string GetName(int p0);
}
/// <summary>
/// Same layout as UShortQuad, four ushorts in 8 bytes, but a separate type with no conversion
/// between the two.
/// </summary>
internal struct UShortBlock {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ushort Lane0;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ushort Lane1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ushort Lane2;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ushort Lane3;
}
internal interface ITextTransformer {
    string Transform(string p0);
}
internal interface IMarkupInfo {
    ZenbeMex.Markup.MarkupLevel GetMarkupLevel();
}
internal interface ITemplateRenderer {
    string Render(ColumnInfo2 p0, System.Collections.Generic.IEnumerable<TextRunStyle> p1);
}
internal interface IBinaryArchive {
    int GetLength();
    void SetLength(int p0);
    void AddEntry(string p0, byte[] p1);
    byte[] GetData();
    void Load(System.IO.Stream p0);
}
/// <summary>
/// Three ints (12 bytes) plus one byte make 13 bytes of data, padded to 16 because the struct's
/// alignment follows its 4-byte int fields.
/// </summary>
internal struct PackedRect {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Left;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Top;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int Right;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal byte Kind;
}
/// <summary>
/// The struct constraint limits T0 to non-nullable value types, so Nullable&lt;T&gt; such as int?
/// is rejected.
/// </summary>
internal interface IAggregator<T0> : IDifferentiable<T0> where T0 : struct {
    Tensor<T0> Calculate(System.Collections.Generic.List<IDimensionSource> p0);
}
internal interface IDocumentPart {
    CertificateChain GetHeader();
    object GetTag();
    IStreamProvider GetSection(KeyParameter p0);
}
/// <summary>
/// The getters take the index first, but the setters take the value first and the index second, as
/// in SetValueAt(value, index). Swapping the arguments compiles whenever the value is an
/// int-compatible double.
/// </summary>
internal interface IChartSeriesData {
    ZenbeMex.Drawing.Charts.ChartXValue GetXValue(int p0, ZenbeMex.Drawing.Charts.ChartXValueType p1);
    ZenbeMex.Drawing.Charts.ChartYValue GetYValue(int p0, ZenbeMex.Drawing.Charts.ChartYValueType p1);
    double GetValueAt(int p0);
    void SetXValue(ZenbeMex.Drawing.Charts.ChartXValue p0, int p1);
    void SetYValue(ZenbeMex.Drawing.Charts.ChartYValue p0, int p1);
    void SetValueAt(double p0, int p1);
    ZenbeMex.Drawing.Charts.ChartXValueType GetXType();
    void SetXType(ZenbeMex.Drawing.Charts.ChartXValueType p0);
    ZenbeMex.Drawing.Charts.ChartYValueType GetYType();
    void SetYType(ZenbeMex.Drawing.Charts.ChartYValueType p0);
    bool HasData();
    bool IsEmpty();
    bool IsValid();
    int GetCount();
    /// <summary>
    /// SetCount exists alongside GetCount, so the series length is set explicitly rather than
    /// inferred from the values written.
    /// </summary>
    void SetCount(int p0);
    string GetTitle();
    void SetTitle(string p0);
    string GetSeriesName();
    void SetSeriesName(string p0);
    string GetFormula();
    void SetFormula(string p0);
}
