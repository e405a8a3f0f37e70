/*
 * Declares internal contracts only: interfaces and three delegates, with no method bodies, so all
 * behavior lives in implementing classes. Several interfaces share identical member signatures,
 * such as GetFirst, GetSecond and IsReady, so one class can satisfy several of them with a single
 * public method. The iterator, consumer and async-queue interfaces use generic variance and member
 * hiding to relate typed and untyped views of the same data. Two of the delegates are marked for
 * cdecl marshaling, so they can be passed to native code as function pointers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Encode and Decode take and return whole byte arrays, so an implementation handles one complete
/// buffer per call rather than a stream; nothing in the signatures makes Decode the inverse of
/// Encode.
/// </summary>
internal interface IByteCodec
{
    byte[] Encode(byte[] data);
    byte[] Decode(byte[] data);
}

internal interface IValueSource
{
    object GetValue();
    IStreamProvider<IChecksum> GetValues();
}

/// <summary>
/// With UnmanagedFunctionPointer and Cdecl, a delegate instance marshaled to native code becomes a
/// function pointer that uses the cdecl convention, where the caller cleans the stack. The delegate
/// object must stay referenced for as long as native code may call that pointer, or the garbage
/// collector can reclaim it.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal delegate void NativeCallback2(CallbackContext context, IntPtr userData);

/// <summary>
/// Uses the same cdecl marshaling as NativeCallback2, but its arguments are only an int status and
/// a pointer-sized userData value, and both are blittable.
/// </summary>
[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
internal delegate void StatusCallback(int status, IntPtr userData);

internal interface IHandleHolder
{
    /// <summary>
    /// IPairProvider2 declares this same GetFirst signature, so a class implementing both
    /// interfaces satisfies both with one public method unless it implements them explicitly.
    /// </summary>
    AffineMatrix GetFirst();
    void Transform(AffineMatrix matrix);
}

internal interface IPairProvider2
{
    AffineMatrix GetFirst();
    Brush4 GetSecond();
}

/// <summary>
/// GetSecond matches IPairProvider2.GetSecond exactly, so one Brush4-returning method can serve
/// both interfaces, while SecondaryPath takes a Brush4 as input.
/// </summary>
internal interface ISecondSlot
{
    Brush4 GetSecond();
    void SecondaryPath(Brush4 brush);
}

/// <summary>
/// Seek is added on top of everything inherited from ICountedRange and IIndexCollection, so an
/// implementer must supply all three contracts.
/// </summary>
internal interface IPositionable : ICountedRange, IIndexCollection
{
    void Seek(int position);
}

internal interface IPropertyBinder
{
    KeyedValueCollection Bind(IDictionary<NodeKey, object> values);
}

internal interface IRecordReader
{
    Binding Read();
    object ReadValue();
    ReadContext ReadAs(KeyMaterial6 key);
}

internal interface INodeCollection
{
    void Add(ITokenRewriter rewriter);
    void AddRange(ITokenRewriter[] rewriters);
    void Remove(ITokenRewriter rewriter);
    /// <summary>
    /// Insert takes a parent, a name and an array of children, while InsertNamed takes only a
    /// parent and a name; both return IBindingDetails.
    /// </summary>
    IBindingDetails Insert(IBindingDetails parent, string name, IBindingDetails[] children);
    IBindingDetails InsertNamed(IBindingDetails parent, string name);
    IBindingInfo Wrap(IBindingInfo info);
    IBindingInfo Unwrap(IBindingInfo info);
    IBindingInfo Detach(IBindingInfo info);
}

internal interface ISerializable2
{
    void Serialize(BinaryWriter writer);
}

internal interface IDeserializable
{
    /// <summary>
    /// Reading takes an offset and a length alongside the BinaryReader, unlike ISerializable2,
    /// which writes to a BinaryWriter with no bounds. The two interfaces are separate, so a type
    /// may implement one without the other.
    /// </summary>
    void Deserialize(BinaryReader reader, int offset, int length);
}

internal interface IFlagCodec
{
    int ToCode(bool value);
    void WriteFlag(BinaryWriter writer, bool value);
    /// <summary>
    /// Every class inherits a public GetHashCode from object, so any class implementing IFlagCodec
    /// satisfies this member without declaring it.
    /// </summary>
    int GetHashCode();
}

/// <summary>
/// An implementer must supply the members of IStreamChannel, ISeekableSource, IStreamTarget and
/// IDisposable plus Flush. Because IDisposable is included, an IStreamSession can be placed in a
/// using statement.
/// </summary>
internal interface IStreamSession : IStreamChannel, ISeekableSource, IStreamTarget, IDisposable
{
    void Flush();
}

internal interface IGeometryProvider
{
    WindowEntryState GetBounds();
    WindowEntryState GetBoundsAt(int index);
    void Translate(double dx, double dy);
    WindowEntryState GetExtent();
}

internal interface IIdentifierLookup
{
    ConditionSet GetEntry(int index);
    FontQuery GetDescriptor(int index);
    Guid GetGuid(int index);
}

internal interface IFieldCatalog
{
    NativeState Fields();
    NativeState FieldAt(int index);
    string FieldName(int index);
}

internal interface IDocumentContext : IDisposable
{
    IGeometryProvider Geometry();
    IFieldCatalog FieldCatalog();
    DataTable2 Metadata();
    IIdentifierLookup Identifiers();
}

internal interface IEventSink
{
    void Dispatch(SinkEvent sinkEvent);
}

internal interface IBuilderChain
{
    IAttributeStore2 Build();
    IBuilderChain Chain();
}

internal interface IBatchProcessor
{
    IReadOnlyList<Section2> ProcessBatch(IReadOnlyCollection<EntryInput> inputs);
}

internal interface IRewindable
{
    void Rewind();
}

internal interface IIterable<T> : IIteratorSource
{
    ITypedIterator<T> GetEnumerator();
}

internal interface IIterator
{
    bool MoveNext();
    object Current();
    void Reset();
}

internal interface IIteratorSource
{
    IIterator CreateIterator();
}

internal interface ITypedIterator<T> : IIterator, IRewindable
{
    /// <summary>
    /// The new modifier hides the object-returning IIterator.Current behind a T-returning one.
    /// Implementers must provide both, and at least one must be explicit because they differ only
    /// in return type. SpecialNameAttribute sets the specialname metadata flag on the method.
    /// </summary>
    [SpecialName]
    new T Current();
}

internal interface IStreamWriter
{
    void SetSink(ICipherParameters2 sink);
    string ReadText();
    int GetPosition();
    void WriteByte(byte value);
    void Write(byte[] buffer, int offset, int count);
    /// <summary>
    /// Read takes a buffer and an offset but no count, so the implementation alone decides how many
    /// bytes it fills from that offset onward.
    /// </summary>
    int Read(byte[] buffer, int offset);
    void Flush();
}

internal interface INamedItem : IMathItem
{
    string GetName();
}

internal interface IDescribedSource
{
    TokenKind2 GetSource();
    string GetLabel();
    bool IsReady();
}

internal interface IPolicyProvider
{
    IMeasureCalculator GetOptions();
    ColorValue GetDefaults();
    ColorValue GetFallbacks();
    FontRun Policy { get; }
    bool IsEnabled();
}

internal interface IBatchSubmitter
{
    void Submit(IEnumerable<Section2> sections);
}

internal interface IBufferChannel
{
    void Bind(RandomSource random);
    string GetStatus();
    int Read(byte[] buffer, int offset);
    int ReadAll(byte[] buffer);
}

internal interface IFlagSource
{
    Brush4 GetSnapshot();
    bool IsDirty();
    bool IsLocked();
    bool IsHidden();
}

internal interface ITypeRegistry
{
    void Register();
    Type GetRegisteredType();
}

internal interface IStreamSource2
{
    Stream OpenStream();
    byte[] ReadBytes();
}

internal interface IStreamAccess
{
    Stream GetStream();
    bool IsReadable();
}

/// <summary>
/// The in modifier makes T contravariant: an IConsumer&lt;object&gt; can be used where an
/// IConsumer&lt;string&gt; is expected, because it accepts any string as an object.
/// </summary>
internal interface IConsumer<in T>
{
    void Consume(T item);
}

internal interface IAttributeResolver
{
    FontRun Resolve(BorderSet6 borders);
}

internal interface IOptionResolver
{
    ColorValue ResolveForward(BorderSet6 borders);
    ColorValue ResolveBackward(BorderSet6 borders);
}

internal interface INodeVisitor
{
    void Visit(ZenbeMex.Node node);
}

internal interface IFieldScanner
{
    FieldNode GetFirstNode();
    FieldNode GetLastNode();
    ZenbeMex.Bookmark GetBookmark();
    int GetFieldCount();
    int ComputeLineCount(ZenbeMex.Paragraph paragraph, ZenbeMex.Style style);
    ZenbeMex.Fields.FieldEnd GetFieldEnd();
    ZenbeMex.Fields.FieldStart GetFieldStart();
    bool IsInField();
    bool IsNested();
}

/// <summary>
/// A handler receives the next consumer and returns a consumer, so handlers compose by feeding one
/// handler's result into the next and wrapping consumers around each other.
/// </summary>
internal delegate IConsumer<T> CommandHandler<T>(IConsumer<T> next);

/// <summary>
/// Every member returns IFluentChain&lt;T&gt;, so calls can be chained in one expression.
/// </summary>
internal interface IFluentChain<T>
{
    IFluentChain<T> Add(T item);
    IFluentChain<T> Transform(CommandHandler<T> handler);
    /// <summary>
    /// Use names a consumer only through its type argument, which is constrained to
    /// IConsumer&lt;T&gt;; how an instance is obtained is left to the implementation.
    /// </summary>
    IFluentChain<T> Use<TCommand>() where TCommand : IConsumer<T>;
}

internal interface INameDescriptor
{
    string GetDisplayName();
    string GetFullName();
    bool IsValid();
    bool IsEmpty();
}

internal interface IDescriptorResolver
{
    INameDescriptor Lookup(string name);
}

internal interface IVectorTransform2
{
    Tensor<float> Transform(Tensor<float> input, IVectorMath math);
}

internal interface IChartBuilder
{
    void Select(int index);
    void ClearSelection();
    IList<ZenbeMex.Drawing.Charts.ChartSeries> GetSeries();
    ChartGroupBase GetAxis();
}

internal interface IConverterRegistry
{
    object Convert(object value);
    object ConvertBack(object value);
    bool CanConvert(Type type);
}

internal interface IRenderContext : IDisposable
{
    void Reset();
    void SetFormat(IHandleHolder2 format);
    bool IsOpen();
    bool IsClosed();
    bool IsReadOnly();
    void SetEnabled(bool enabled);
    int GetLevel();
    void SetLevel(int level);
    void ApplyFormat(IHandleHolder2 format);
    CellStyle GetState();
    bool HasState();
    void ApplyFlag(bool flag);
    void Commit();
}

internal interface IContextProvider
{
    IRenderContext GetContext();
    void Commit();
    ApiResult GetOptions();
    IntPtr GetHandleByName(string name);
    IntPtr GetHandleAt(IntPtr index);
}

internal interface IIndexedSource
{
    int GetCount();
    int[] GetIndices();
}

internal interface ITreeNode
{
    ITreeNode Next();
    ITreeNode Previous();
    ITreeNode Parent();
    ITreeNode First();
    ITreeNode Last();
    ITreeNode Root();
    ParagraphSource GetSummary();
}

internal interface IStoreAccess
{
    void Store(ICipherParameters2 parameters);
    int GetStored();
    BigNumber2 Fetch(ICipherParameters2 parameters);
}

/// <summary>
/// The queue parameter is a covariant IAsyncQueue&lt;T&gt; in an input position, which C# variance
/// rules allow under in T.
/// </summary>
internal interface ISubscription<in T> : IAsyncOperation
{
    SubscriptionToken Subscribe(ISubscriptionContext context, T item, IAsyncQueue<T> queue, bool immediate);
}

internal interface IValueProducer
{
    object Produce();
}

internal interface IAsyncOperation
{
    Task GetCompletion();
    void Complete();
    void Fail(Exception error);
}

/// <summary>
/// Listen, Take and TryTake accept an ISubscription&lt;T&gt;. That is legal under out T only
/// because ISubscription declares its T as in, which flips the parameter position back to
/// covariant.
/// </summary>
internal interface IAsyncQueue<out T> : IAsyncOperation
{
    IDisposable Listen(ISubscription<T> subscriber, ConversionOptions options);
    T Take(ISubscriptionContext context, ISubscription<T> subscriber, out bool taken);
    bool TryTake(ISubscriptionContext context, ISubscription<T> subscriber);
    void Put(ISubscriptionContext context, ISubscription<T> subscriber);
}

internal interface IMatcher
{
    bool Matches(MatchCandidate candidate);
}

internal interface IValueHolder
{
    object GetHeldValue();
}

internal interface ICombiner
{
    string Combine(string first, string second);
}

internal interface IIndexedStore
{
    CellRange GetItem(int index);
    void SetItem(int index, CellRange value);
}

/// <summary>
/// An interface can inherit only interfaces, so ManagedResource is an interface; MoveNextAsync
/// yields a TaskResult&lt;bool&gt;, not a Task&lt;bool&gt;.
/// </summary>
internal interface IAsyncEnumerator<out T> : ManagedResource
{
    TaskResult<bool> MoveNextAsync();
    T Current { get; }
}

internal interface IAsyncSource<out T>
{
    IAsyncEnumerator<T> GetAsyncEnumerator(CancellationToken cancellationToken);
}

internal interface IContentSource2
{
    string GetName();
    DocumentContext5 GetMetadata();
    DocumentProperties2 GetOwner();
    int GetVersion();
    void Load(Stream stream);
    /// <summary>
    /// Both start and count are nullable ints, so a caller can pass null for either one; what null
    /// selects is defined by the implementer.
    /// </summary>
    IReadOnlyList<EntryInput> GetPage(int? start, int? count);
}

/// <summary>
/// Items are reachable through a get-only indexer and through both generic and non-generic
/// enumeration, and the count comes from a method rather than a Count property.
/// </summary>
internal interface IIndexedCollection : IEnumerable<IndexedItem>, IEnumerable
{
    IndexedItem this[int index] { get; }
    int GetCount();
}

internal interface ICharState
{
    bool IsValid();
    char GetSymbol();
    bool IsTerminal();
}

/// <summary>
/// The two Execute overloads differ only in their last parameter. Passing true or false binds to
/// the bool overload, because an identity conversion beats boxing to object, while any other
/// argument binds to the object overload.
/// </summary>
internal interface IQueryExecutor
{
    QueryResult Execute(SymbolTable3 symbols, QueryContext context, CommandRequest request, bool flag);
    List<QueryRow> ExecuteList(SymbolTable3 symbols, QueryContext context, CommandRequest request, bool flag);
    QueryResult Execute(SymbolTable3 symbols, QueryContext context, CommandRequest request, object state);
}

internal interface IFactory
{
    /// <summary>
    /// Create&lt;T&gt; has no constraint, so T may be any type, value types included, and producing
    /// an instance is up to the implementer.
    /// </summary>
    T Create<T>();
}

/// <summary>
/// The Allocate overloads differ in arity and return type: one argument always picks the object
/// overload that returns ITabCollection, and three arguments pick the one returning IFactory.
/// IsReady, inherited from IReadyCheck, has the same signature as IDescribedSource.IsReady.
/// </summary>
internal interface IBufferFactory : IReadyCheck
{
    IFactory Allocate(int width, int height, byte[] data);
    ITabCollection Allocate(object source);
}

internal interface IReadyCheck
{
    bool IsReady();
}
