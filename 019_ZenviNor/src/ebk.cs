/// <summary>
/// Declares contracts and constants for a drawing and file-format library: delegates, interfaces,
/// abstract bases, plain data holders and enums, with no method bodies, so all behavior lives in
/// implementing types. Several interfaces are built to pair up for visitor-style dispatch.
/// IMultiVisitor and IMixedVisitor accept visitors, IEntityVisitor3 and IEntityStreamVisitor visit
/// those nodes, and several collection and stream interfaces register visitors of the
/// IEntityVisitor2 and IVisitor5 types. IDocumentState gathers mutable processing state, such as
/// writers, encodings, frames, offsets and flags, behind get and set pairs. Several enums carry the
/// same values as Windows GDI, GDI+, LOGFONT or EMF+ constants of matching names, so a stored
/// integer holding such a constant casts directly to the member.
/// </summary>
internal delegate TOutput Converter2<TInput, TOutput>(TInput input);

/// <summary>
/// Extends the list contract with a separate read-only query, a Dequeue returning an Element3, and
/// two registration methods taking the IEntityVisitor2 and IVisitor5 visitor types.
/// IList&lt;Element3&gt; already implies the other listed bases, so those add no members.
/// </summary>
internal interface IErpCollection : System.Collections.Generic.IList<Element3>, System.Collections.Generic.ICollection<Element3>, System.Collections.Generic.IEnumerable<Element3>, System.Collections.IEnumerable
{
	/// <summary>
	/// This is a method distinct from the ICollection&lt;T&gt;.IsReadOnly property, so implementers
	/// must supply both.
	/// </summary>
	bool IsReadOnly5();

	void Add17(IEntityVisitor2 visitor);

	Element3 Dequeue();

	void Add16(IVisitor5 visitor);
}

/// <summary>
/// Visitor with one method per node interface, most of them with numbered names. Visit(IPageSink)
/// and Visit(IMultiVisitor) share the plain name Visit, so which one runs is chosen at compile time
/// from the argument's static type, not its runtime type.
/// </summary>
internal interface IEntityVisitor3
{
	void Visit30(INamed2 item);

	void Visit4(INameHolder2 item);

	void Visit14(ITitledItem item);

	void Visit32(ITextSetting item);

	void Visit22(ICaptioned3 item);

	void Visit(IPageSink item);

	/// <summary>
	/// Its signature pairs with IMultiVisitor.Accept(IEntityVisitor3), letting a node's Accept call
	/// back into this overload with itself.
	/// </summary>
	void Visit(IMultiVisitor item);

	void Visit3(ITitleHolder item);

	void Visit11(ISummary item);

	void Visit37(IHeightNode item);

	void Visit31(IStringProperty item);

	void Visit23(ILabeled3 item);

	void Visit42(ILabelled item);

	void Visit38(ILineVisitor item);

	void Visit20(IIdentifiable item);

	void Visit10(IHintHolder item);

	void Visit19(EntityItem item);

	void Visit24(IEntityList2 item);

	void Visit27(IDocumentContainer item);

	void Visit17(IKeyedNode item);

	void Visit18(IDateNode item);

	void Visit26(INamedString item);

	void Visit34(ICaptioned2 item);

	void Visit35(INamedElement item);

	void Visit41(ILabeled item);

	void Visit43(ITitled item);

	void Visit5(ITextHolder2 item);

	void Visit13(ILabeled5 item);

	void Visit39(ISubtitled item);

	void Visit29(INamedValue3 item);

	void Visit21(IPathHolder item);

	void Visit28(INameHolder item);

	void Visit12(INoteHolder item);

	void Visit8(IKeyHolder2 item);

	void Visit7(IMessage item);

	void Visit9(ITagHolder item);

	void Visit36(ITitled3 item);

	void Visit25(ITextValue2 item);

	void Visit40(ICaptioned item);

	void Visit33(IConfigValue item);

	void Visit15(INamedItem2 item);

	void Visit16(IPaddingNode item);

	void Visit6(IFontFaceList item);
}

/// <summary>
/// Adds to IRegionRenderer a draw call that receives both the target rectangle and the
/// IRegionFiller for it.
/// </summary>
internal interface IBoundsHandler : IRegionRenderer
{
	void Draw(ZenviNor.Rectangle bounds, IRegionFiller filler);
}

/// <summary>
/// Mutable state used while a document is processed. Most members are get and set pairs, and
/// several come as opposing pairs: Save and Restore, Push and Pop, Enter and Leave, Open and Close,
/// Begin2 and End2.
/// </summary>
internal interface IDocumentState
{
	ProcessingContextBase GetProcessingContext();

	bool TryApply(IBinaryRecord record);

	void SetScaleX(float scale, bool relative);

	void SetScaleY(float scale, bool relative);

	void Reset();

	void Clear();

	void Begin2();

	void End2();

	void Save();

	void Restore();

	void Push();

	void Pop();

	void Rewind();

	void Close();

	void Open();

	void SetIndent(int indent);

	void SetLevel(int level);

	void SetAutoFlush(bool autoFlush);

	ITextRenderer GetHeader();

	/// <summary>
	/// The alternate flag picks one of two writer slots. GetEncoding and SetEncoding take the same
	/// flag, so each slot has its own writer and encoding.
	/// </summary>
	FontGlyph GetWriter(bool alternate);

	void SetWriter(FontGlyph writer, bool alternate);

	System.Text.Encoding GetEncoding(bool alternate);

	void SetEncoding(System.Text.Encoding encoding, bool alternate);

	FontGlyph GetStream();

	void SetStream(FontGlyph stream);

	FontGlyph GetBuffer();

	void SetBuffer(FontGlyph buffer);

	bool HasPendingData();

	ShadingState GetCurrentFrame();

	void SetCurrentFrame(ShadingState frame);

	void SetDepth(int depth);

	void SetCapacity(int capacity);

	void Enter();

	void Leave();

	/// <summary>
	/// GetFrameMap and GetFrameStack return IDictionary and Stack, both mutable types, so callers
	/// can change frames directly without going through SetCurrentFrame.
	/// </summary>
	System.Collections.Generic.IDictionary<int, ShadingState> GetFrameMap();

	System.Collections.Generic.Stack<ShadingState> GetFrameStack();

	void SetMark(int mark);

	int GetOffset();

	void SetOffset(int offset);

	bool GetEnabled2();

	void SetEnabled2(bool enabled);

	IColorAdjustment GetOptions();

	void SetOptions(IColorAdjustment options);

	void ApplyAttributes(AttributeBuilder builder);

	int GetVersion();

	void SetVersion(int version);

	ArrowKind GetTable();

	void SetTable(ArrowKind table);

	IRenderOptions GetContext();

	void SetContext(IRenderOptions context);

	IImageData GetStyle();

	void SetStyle(IImageData style);

	void SetAlignment(int alignment);

	/// <summary>
	/// count is passed beside the array rather than taken from data.Length, so the two may differ.
	/// flush is a per-call choice, separate from SetAutoFlush.
	/// </summary>
	void WriteBytes(byte[] data, int count, bool flush);

	void SetCompressed(bool compressed);

	IGraphicsContext GetBody();

	void SetLength(int length);

	void SetVisible(bool visible);

	void SetFilter(AlignmentKind3 filter);

	FloatRectangle GetLayer();

	void SetLayer(FloatRectangle layer);

	RasterImage2 GetImage();

	IGraphicsState GetGeometry();

	byte[] GetData();

	void SetData(byte[] data);

	void SetWidth(int width);

	void SetBold(bool bold);

	bool IsDirty();

	EntryListHolder GetEntries();

	void SetSmooth(bool smooth);

	void SetDashed(bool dashed);

	void SetSpacing(int spacing);

	void Commit();
}

/// <summary>
/// Same shape as IErpCollection but over IEntryList, with a single registration method taking an
/// IVisitable.
/// </summary>
internal interface IGqrCollection : System.Collections.Generic.IList<IEntryList>, System.Collections.Generic.ICollection<IEntryList>, System.Collections.Generic.IEnumerable<IEntryList>, System.Collections.IEnumerable
{
	bool IsReadOnly4();

	void Add8(IVisitable item);

	IEntryList Dequeue();
}

/// <summary>
/// Tests a whole float array at once rather than a single value.
/// </summary>
internal delegate bool FloatArrayPredicate(float[] values);

/// <summary>
/// Derived writers must implement both methods. Each receives an Element5, but WriteChunk also gets
/// a BinaryStreamReader2 and a PositionedRecord, while WriteHeader gets only a BinaryRecordWriter7.
/// </summary>
internal abstract class ChunkWriterBase
{
	public abstract void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record);

	public abstract void WriteHeader(Element5 element, BinaryRecordWriter7 writer);
}

[StringValueAttribute]
internal interface IResourceProvider2
{
	ColorKey GetColorKey();
}

/// <summary>
/// Adds a name, a stream and more Visit overloads to IEntityVisitor3. All these overloads share one
/// name with the inherited ones, so an argument whose static type fits two of them, with neither
/// more specific, is a compile-time ambiguity.
/// </summary>
internal interface IEntityStreamVisitor : IEntityVisitor3
{
	string GetName();

	void Visit(IConstrainable item);

	void Visit(IKeyed item);

	void Visit(INamedValue item);

	void Visit(IStringAccessor item);

	void Visit(IItemStore item);

	System.IO.Stream GetStream();
}

/// <summary>
/// Values run from MinusOne to Four. default(ValueKind7) is Zero, not MinusOne.
/// </summary>
internal enum ValueKind7 : int
{
	MinusOne = -1,

	Zero = 0,

	One = 1,

	Two = 2,

	Three = 3,

	Four = 4,
}

internal interface IEntityConverter2
{
	ItemCollections Convert(IIfcCollectionOwner owner);
}

/// <summary>
/// Each member's value equals its suffix, from Item0 = 0 to Item100 = 100. For example,
/// (ItemCode)42 is Item42, while (ItemCode)101 is an unnamed value for which Enum.IsDefined returns
/// false.
/// </summary>
internal enum ItemCode : int
{
	Item0 = 0,

	Item1 = 1,

	Item2 = 2,

	Item3 = 3,

	Item4 = 4,

	Item5 = 5,

	Item6 = 6,

	Item7 = 7,

	Item8 = 8,

	Item9 = 9,

	Item10 = 10,

	Item11 = 11,

	Item12 = 12,

	Item13 = 13,

	Item14 = 14,

	Item15 = 15,

	Item16 = 16,

	Item17 = 17,

	Item18 = 18,

	Item19 = 19,

	Item20 = 20,

	Item21 = 21,

	Item22 = 22,

	Item23 = 23,

	Item24 = 24,

	Item25 = 25,

	Item26 = 26,

	Item27 = 27,

	Item28 = 28,

	Item29 = 29,

	Item30 = 30,

	Item31 = 31,

	Item32 = 32,

	Item33 = 33,

	Item34 = 34,

	Item35 = 35,

	Item36 = 36,

	Item37 = 37,

	Item38 = 38,

	Item39 = 39,

	Item40 = 40,

	Item41 = 41,

	Item42 = 42,

	Item43 = 43,

	Item44 = 44,

	Item45 = 45,

	Item46 = 46,

	Item47 = 47,

	Item48 = 48,

	Item49 = 49,

	Item50 = 50,

	Item51 = 51,

	Item52 = 52,

	Item53 = 53,

	Item54 = 54,

	Item55 = 55,

	Item56 = 56,

	Item57 = 57,

	Item58 = 58,

	Item59 = 59,

	Item60 = 60,

	Item61 = 61,

	Item62 = 62,

	Item63 = 63,

	Item64 = 64,

	Item65 = 65,

	Item66 = 66,

	Item67 = 67,

	Item68 = 68,

	Item69 = 69,

	Item70 = 70,

	Item71 = 71,

	Item72 = 72,

	Item73 = 73,

	Item74 = 74,

	Item75 = 75,

	Item76 = 76,

	Item77 = 77,

	Item78 = 78,

	Item79 = 79,

	Item80 = 80,

	Item81 = 81,

	Item82 = 82,

	Item83 = 83,

	Item84 = 84,

	Item85 = 85,

	Item86 = 86,

	Item87 = 87,

	Item88 = 88,

	Item89 = 89,

	Item90 = 90,

	Item91 = 91,

	Item92 = 92,

	Item93 = 93,

	Item94 = 94,

	Item95 = 95,

	Item96 = 96,

	Item97 = 97,

	Item98 = 98,

	Item99 = 99,

	Item100 = 100,
}

/// <summary>
/// Kind0 to Kind7 hold 0 to 7, so every named value fits in three bits.
/// </summary>
internal enum EdgeKind : int
{
	Kind0 = 0,

	Kind1 = 1,

	Kind2 = 2,

	Kind3 = 3,

	Kind4 = 4,

	Kind5 = 5,

	Kind6 = 6,

	Kind7 = 7,
}

/// <summary>
/// Extensions is read-only while Extras can be replaced, matching glTF's split between registered
/// extensions and free-form extra data.
/// </summary>
internal interface IExtensible
{
	System.Collections.Generic.IReadOnlyCollection<ZenviNor.FileFormats.GLB.IO.JsonSerializable> Extensions
	{
		get;
	}

	ZenviNor.FileFormats.GLB.IO.JsonContent Extras
	{
		get;

		set;
	}
}

/// <summary>
/// Two overloads, for 2- and 4-component vectors. Each takes a point plus a read-only list of
/// values of the same vector type.
/// </summary>
internal interface IVectorInterpolator
{
	System.Numerics.Vector2 Interpolate(System.Numerics.Vector2 point, System.Collections.Generic.IReadOnlyList<System.Numerics.Vector2> values);

	System.Numerics.Vector4 Interpolate(System.Numerics.Vector4 point, System.Collections.Generic.IReadOnlyList<System.Numerics.Vector4> values);
}

/// <summary>
/// offset and length are uint, so negative positions cannot be passed.
/// </summary>
internal delegate bool DataReadCallback(RasterImageHeader header, byte[] data, uint offset, uint length);

internal interface IValueHolder3
{
	LinkTarget GetValue();

	void SetValue(LinkTarget value);
}

internal interface INamed3
{
	string GetName();
}

/// <summary>
/// All three measurements return ulong, so results cannot be negative. Width and height are
/// measured against given bounds, while MeasureArea takes no argument.
/// </summary>
internal interface IBoundsMeasurable : IBoundsAware, IDataHolder
{
	ulong MeasureWidth(ZenviNor.Rectangle bounds);

	ulong MeasureHeight(ZenviNor.Rectangle bounds);

	ulong MeasureArea();
}

[StringValueAttribute]
internal interface IPenSettings
{
	ZenviNor.Color GetColor();

	void SetColor(ZenviNor.Color color);

	int GetWidth();

	void SetWidth(int width);

	int GetDashStyle();

	void SetDashStyle(int dashStyle);
}

/// <summary>
/// Writing and reading share one parameter list (buffer, offset, count, stride), so the same
/// arguments describe a transfer in either direction.
/// </summary>
internal interface IBufferWriter3
{
	void WriteBuffer(byte[] buffer, int offset, int count, int stride);

	void ReadBuffer(byte[] buffer, int offset, int count, int stride);
}

/// <summary>
/// This struct holds an array reference. Copying the struct copies the reference, so copies share
/// one Data array, while Length, Format and Name are copied per instance.
/// </summary>
internal struct ChunkEntry2
{
	public byte[] Data;

	public int Length;

	public BufferFormat Format;

	public string Name;
}

internal interface IFileSink
{
	void WriteFile(string path, IValueAccessor accessor, bool overwrite);
}

internal interface IFlagSettings
{
	bool IsEnabled();

	void SetEnabled(bool enabled);

	void Insert(System.Collections.Generic.IList<int> values, int index);

	void SetVisible(bool visible);

	void SetMinimum(int minimum);

	void SetMaximum(int maximum);
}

/// <summary>
/// Editable text that is also a document node and a layer mapper. Substring, Remove and Replace
/// locate text by an int start and length.
/// </summary>
internal interface ITextStore : IDocumentNode2, ILayerMapper
{
	string GetText();

	void SetText(string text);

	int GetLength();

	string Substring(int start, int length);

	void Append(string text);

	void Insert(int index, string text);

	void Remove(int start, int length);

	void Replace(int start, int length, string text);
}

internal interface IArrayRemapper
{
	int[] Remap(int[] values, int offset, int count, int shift);
}

internal interface IMapper
{
	IRasterSurface2 Map(RasterCanvas canvas);
}

/// <summary>
/// A node that accepts two kinds of visitor. IsHandled is queried separately from either Accept.
/// </summary>
internal interface IMultiVisitor : IHeightNode, INameHolder2, INamed2, IStringProperty, ILabeled3
{
	bool IsHandled();

	void Accept(IEntityVisitor3 visitor);

	void Accept(IVisitor2 visitor);
}

/// <summary>
/// This is a class, so every holder of a reference shares one instance. Being ushort, each side is
/// limited to 0 through 65535.
/// </summary>
internal sealed class ViewportSize
{
	internal ushort Width;

	internal ushort Height;
}

internal interface IModelFactory
{
	FontProgram Create(StreamSourceBase source);
}

internal interface IStreamOpener
{
	System.IO.Stream OpenStream(StringKey key);
}

/// <summary>
/// The material type is a generic parameter, so one builder shape serves any material class;
/// IMaterialSource uses it with MaterialBuilder.
/// </summary>
internal interface IMeshBuilder<TMaterial>
{
	string Name
	{
		get;

		set;
	}

	ZenviNor.FileFormats.GLB.IO.JsonContent Extras
	{
		get;

		set;
	}

	bool IsEmpty();

	System.Collections.Generic.IEnumerable<TMaterial> GetItems();

	System.Collections.Generic.IReadOnlyCollection<IMeshData<TMaterial>> Primitives
	{
		get;
	}

	dxw UsePrimitive(TMaterial material, int verticesPerPrimitive);

	IIndexSource UseMorphTarget(int index);

	/// <summary>
	/// The caller supplies a Func&lt;TMaterial, TMaterial&gt; alongside the clone request, so the
	/// copy's materials are determined by that function.
	/// </summary>
	IMeshBuilder<TMaterial> Clone(System.Func<TMaterial, TMaterial> materialCloner);

	void Build();
}

internal delegate bool StringRangeHandler(long start, long end, string text);

internal enum BlendMode3 : int
{
	Normal = 0,

	Additive = 1,

	Multiply = 2,
}

/// <summary>
/// Pooled items must derive from ValueSource2. Contains takes an int key rather than an item.
/// </summary>
internal interface IPool<TItem> where TItem : ValueSource2
{
	TItem Acquire();

	bool Contains(int key);

	void Clear();

	void Trim();
}

/// <summary>
/// The type argument is chosen per call. Measure and CreateArray take long counts, while
/// CreateBuffer takes int width and height.
/// </summary>
internal interface IGenericFactory
{
	long Measure<T>(long count);

	T[] CreateArray<T>(long length);

	Buffer2<T> CreateBuffer<T>(int width, int height);

	bool IsAligned(ulong size);

	RectangleTileIterator Clip<T>(ZenviNor.Rectangle bounds);
}

/// <summary>
/// Four edges plus a depth, all double. A default instance has every field at 0.
/// </summary>
[StringValueAttribute]
internal struct Extent2
{
	public double Left;

	public double Top;

	public double Right;

	public double Bottom;

	public double Depth;
}

internal interface IDrawableBuilder
{
	ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[][] BuildDrawables(IMeshElement[] elements, DrawableBase2 drawable, ContextOptions options, ISourceProvider sourceProvider);
}

internal interface IEntityProvider2
{
	ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity();
}

/// <summary>
/// GetFlag returns bool?, so besides true and false it can report no value at all.
/// </summary>
internal interface IIfcWrapper : ICurveEntity, ICurve, IGeometricItem, IIfcCollectionOwner, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
	ZenviNor.FileFormats.Ifc.IfcCollection<IValueSeries> GetItems();

	System.Nullable<bool> GetFlag();
}

internal abstract class AbstractIndexedEntity : ContextBase
{
	public abstract ElementNode2 GetIndex();

	public abstract void SetIndex(ElementNode2 index);

	public abstract int GetSize();

	public abstract void SetSize(int size);
}

internal interface IMaterialSource
{
	IMeshBuilder<ZenviNor.FileFormats.GLB.Materials.MaterialBuilder> GetMaterials();
}

/// <summary>
/// Same values as the GDI polygon fill modes. The enum starts at 1, so default(PolyFillMode) is 0
/// and names no member.
/// </summary>
internal enum PolyFillMode : uint
{
	ALTERNATE = 1u,

	WINDING = 2u,
}

/// <summary>
/// AddLayer and UpdateLayer take identical arguments, including the replace flag, while HasLayer is
/// asked with a file reader rather than a name.
/// </summary>
internal interface ILayerMapper
{
	void AddLayer(string name, IApplicable applicable, bool replace);

	bool HasLayer(IFileReader reader);

	void UpdateLayer(string name, IApplicable applicable, bool replace);
}

internal interface IXmlConverter
{
	BooleanFlag2 Convert(System.Xml.XmlDocument document);
}

internal interface IPointSource : IIgesDrawableSource, DrawableBase
{
	string GetLabel();

	ZenviNor.Primitives.Point3D GetPoint();

	double GetX();

	double GetY();

	double GetZ();
}

/// <summary>
/// TValue must be a reference type. Children come back as a read-only list of
/// IGenericProvider&lt;TValue&gt;.
/// </summary>
internal interface INamedNode<TValue> where TValue : class
{
	string GetName();

	object GetTag();

	int GetDepth();

	System.Collections.Generic.IReadOnlyList<IGenericProvider<TValue>> GetChildren();
}

internal interface IStringCodec
{
	/// <summary>
	/// succeeded is ref, not out, so the caller must assign it before the call, and the method is
	/// not required to set it.
	/// </summary>
	string Decode(byte[] data, ContextBase2 context, string encodingName, ref bool succeeded);

	void SetOptions(StreamContainer2 options);

	string Encode(byte[] data, string encodingName);
}

internal interface IIfcPlacement : IProfileDefinition, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
	ICurve GetPlacement();
}

/// <summary>
/// The only public type here, so it is usable outside the assembly. Solid is 0, which is also the
/// default value.
/// </summary>
public enum BrushType3 : int
{
	Solid = 0,

	Hatch = 1,

	Texture = 2,

	LinearGradient = 3,

	PathGradient = 4
}

/// <summary>
/// The stream can be swapped through SetStream, and CanWrite is a method queried separately. Add15
/// and Add14 register the same two visitor types as IErpCollection's Add17 and Add16.
/// </summary>
internal interface IEditableStream : ITitledItem, IHintHolder
{
	bool CanWrite();

	System.IO.Stream GetStream();

	void SetStream(System.IO.Stream stream);

	string[] GetNames();

	IDrawingSurface2[] GetSegments();

	dpz GetHeader();

	IItemCollection GetFooter();

	IItemList GetItems();

	void Add15(IEntityVisitor2 visitor);

	void AddSegment(IDrawingSurface2 segment);

	void Add14(IVisitor5 visitor);
}

/// <summary>
/// Backed by ushort and starting at Solid = 1, so default(LineStyle4) is 0 and names no member.
/// </summary>
internal enum LineStyle4 : ushort
{
	Solid = 1,

	Dash = 2,

	Dot = 3,

	DashDot = 4,

	DashDotDot = 5,

	Custom1 = 6,

	Custom2 = 7,

	Custom3 = 8,
}

/// <summary>
/// Offset, Size and Count are ulong fields beside the Entries and Data arrays, and nothing here
/// ties Count to either array's length.
/// </summary>
internal sealed class MeshBuffer
{
	internal CacheEntry3[] Entries;

	internal ulong Offset;

	internal ulong Size;

	internal ulong Count;

	internal byte[] Data;
}

internal interface IKeyedStore<TItem> : IStage<TItem> where TItem : class
{
	PendingQueue<TItem> GetIndex();

	void SetIndex(PendingQueue<TItem> index);

	BoundedPool<TItem> GetCache();

	void SetCache(BoundedPool<TItem> cache);
}

/// <summary>
/// Packs a uint color, a four-component vector and two floats per vertex. As a struct it is copied
/// by value on assignment.
/// </summary>
internal struct VertexData3
{
	public uint Color;

	public ZenviNor.Vector4F Vector;

	public float Weight;

	public float Opacity;
}

/// <summary>
/// Same values as the EMF+ compositing quality codes, byte-sized and starting at 1, so 0 names no
/// member.
/// </summary>
internal enum CompositingQuality : byte
{
	CompositingQualityDefault = 1,

	CompositingQualityHighSpeed = 2,

	CompositingQualityHighQuality = 3,

	CompositingQualityGammaCorrected = 4,

	CompositingQualityAssumeLinear = 5,
}

/// <summary>
/// Same values as the LOGFONT output-quality codes. It is byte-sized to match that one-byte field,
/// with DEFAULT_QUALITY = 0 as the default.
/// </summary>
internal enum RenderQuality : byte
{
	DEFAULT_QUALITY = 0,

	DRAFT_QUALITY = 1,

	PROOF_QUALITY = 2,

	NONANTIALIASED_QUALITY = 3,

	ANTIALIASED_QUALITY = 4,

	CLEARTYPE_QUALITY = 5
}

internal interface IByteCopier
{
	void Copy(byte[] data, ColorValue from, ColorValue to);
}

internal interface IGraphicsSettings : IProcessor
{
	ZenviNor.SmoothingMode GetSmoothingMode();

	void SetSmoothingMode(ZenviNor.SmoothingMode mode);

	FillBrush GetCompositing();

	void SetCompositing(FillBrush compositing);

	ZenviNor.InterpolationMode GetInterpolationMode();

	void SetInterpolationMode(ZenviNor.InterpolationMode mode);

	ZenviNor.TextRenderingHint GetTextRenderingHint();

	void SetTextRenderingHint(ZenviNor.TextRenderingHint hint);

	GraphicsUnit GetPixelOffset();

	void SetPixelOffset(GraphicsUnit offset);

	void SetClip(CadRasterImage2 image);

	/// <summary>
	/// Clone returns the same interface type, so a copy of the settings can be changed without
	/// touching the original's interface reference.
	/// </summary>
	IGraphicsSettings Clone();
}

internal interface IStreamResolver2
{
	IStreamWriter2 GetSource();

	bool HasSource();

	System.Collections.Generic.Dictionary<string, System.IO.Stream> ResolveStreams(System.Collections.Generic.Dictionary<string, System.IO.Stream> streams);
}

/// <summary>
/// Enumeration yields INode, while the indexer and Add work with IStreamLoader, so items read by
/// index and items enumerated have different static types. GetCount is long while the indexer takes
/// an int.
/// </summary>
internal interface IIndexedEnumerable : System.Collections.Generic.IEnumerable<INode>, System.Collections.IEnumerable
{
	long GetCount();

	/// <summary>
	/// IndexerName sets the metadata name of this indexer to gjwk instead of Item. C# callers still
	/// use brackets, but reflection and other languages see the property as gjwk.
	/// </summary>
	[System.Runtime.CompilerServices.IndexerName("gjwk")]
	IStreamLoader this[int index] { get; set; }

	void Add(IStreamLoader loader);
}

/// <summary>
/// Same values as the Windows GDI constants of these names, used to recognize an enhanced metafile
/// header and an EPS record.
/// </summary>
internal enum MetafileSignature : int
{
	ENHMETA_SIGNATURE = 1179469088,

	EPS_SIGNATURE = 1179865157,
}

/// <summary>
/// Per-vertex getters take a vertex index, and texture coordinates and colors also take a set
/// number. The Targets getters return read-only lists of the same attribute types for each index.
/// </summary>
internal interface IMeshData2
{
	ZenviNor.FileFormats.GLB.PrimitiveType GetPrimitiveType();

	int GetVertexCount();

	int GetIndexCount();

	int GetMaterialCount();

	int GetTargetCount();

	int GetSkinCount();

	System.Collections.Generic.IEnumerable<IndexPair3> GetMeshes();

	System.Collections.Generic.IEnumerable<TriangleIndex> GetNodes();

	System.Numerics.Vector3 GetPosition(int index);

	System.Numerics.Vector3 GetNormal(int index);

	System.Numerics.Vector4 GetTangent(int index);

	System.Numerics.Vector2 GetTexCoord(int index, int set);

	System.Numerics.Vector4 GetColor(int index, int set);

	ZenviNor.FileFormats.GLB.Transforms.SparseWeight8 GetWeights(int index);

	System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3> GetPositionTargets(int index);

	System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3> GetNormalTargets(int index);

	System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3> GetTangentTargets(int index);

	System.Collections.Generic.IReadOnlyList<System.Numerics.Vector2> GetTexCoordTargets(int index, int set);

	System.Collections.Generic.IReadOnlyList<System.Numerics.Vector4> GetColorTargets(int index, int set);
}

/// <summary>
/// abstract override re-abstracts members inherited from NumericFormatBase, so every concrete
/// subclass must supply GetName, Accept, IndexOf and ToString even if the base had implementations.
/// This includes overriding object.ToString.
/// </summary>
internal abstract class NamedNodeBase : NumericFormatBase
{
	[System.Runtime.CompilerServices.SpecialName]
	public abstract override string GetName();

	public abstract override void Accept(IDocumentState state);

	public abstract override int IndexOf(string name);

	public abstract override string ToString();
}

internal interface IIfcCollectionHolder4 : IIfcCollectionOwner, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
	ZenviNor.FileFormats.Ifc.IfcCollection<ISelectionSet> GetSelections();
}

internal interface IFlushable3
{
	void Flush();
}

/// <summary>
/// Undefined = 0 is the default, and values then run without gaps up to UserEndLine = 26.
/// </summary>
internal enum MessageType : int
{
	Undefined = 0,

	Comment = 1,

	Enter = 2,

	Job = 3,

	Eoj = 4,

	Default = 5,

	Initialize = 6,

	Reset = 7,

	Inqure = 8,

	Dinquire = 9,

	Echo = 10,

	Info = 11,

	Ustatus = 12,

	Ustatsoff = 13,

	ReadyMessage = 14,

	OperatorMessage = 15,

	StatusMessage = 16,

	Fsappend = 17,

	Fsdelete = 18,

	Fsdirlist = 19,

	Fsdownload = 20,

	Fsinit = 21,

	FileMakeDirectory = 22,

	Fsquery = 23,

	Fsupload = 24,

	Set = 25,

	UserEndLine = 26,
}

/// <summary>
/// Same values as the GDI+ pixel format constants, whose second byte holds the bits per pixel. For
/// example, 137224 is 0x21808, and its second byte 0x18 gives 24 for PixelFormat24bppRGB.
/// </summary>
internal enum PixelFormat5 : uint
{
	PixelFormatUndefined = 0u,

	PixelFormat1bppIndexed = 196865u,

	PixelFormat4bppIndexed = 197634u,

	PixelFormat8bppIndexed = 198659u,

	PixelFormat16bppGrayScale = 1052676u,

	PixelFormat16bppRGB555 = 135173u,

	PixelFormat16bppRGB565 = 135174u,

	PixelFormat16bppARGB1555 = 397319u,

	PixelFormat24bppRGB = 137224u,

	PixelFormat32bppRGB = 139273u,

	PixelFormat32bppARGB = 2498570u,

	PixelFormat32bppPARGB = 925707u,

	PixelFormat48bppRGB = 1060876u,

	PixelFormat64bppARGB = 3424269u,

	PixelFormat64bppPARGB = 1720334u,
}

/// <summary>
/// Every measure is returned as a double, and nothing here carries a unit.
/// </summary>
internal interface IIfcMeasures : IIfcCoordinate, IProfileDefinition, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
	double GetLength();

	double GetWidth();

	double GetHeight();

	double GetDepth();

	double GetArea();

	double GetVolume();

	double GetMass();

	double GetDensity();

	double GetTemperature();

	double GetPressure();

	double GetForce();
}

/// <summary>
/// GetPartGroups returns a collection of collections, one inner IfcCollection of IScalarValue2 per
/// group, beside the flat GetParts.
/// </summary>
internal interface IIfcAggregate : IGeometricItem, IIfcCollectionOwner, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
	ZenviNor.FileFormats.Ifc.IfcCollection<IEntityIdProvider> GetParts();

	ZenviNor.FileFormats.Ifc.IfcCollection<ZenviNor.FileFormats.Ifc.IfcCollection<IScalarValue2>> GetPartGroups();

	bool IsComposite();
}

internal interface IIfcRelation : IIfcDimensionalEntity, IGeometricItem, IIfcCollectionOwner, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
	IIfcDoubleList GetRelated2();
}

/// <summary>
/// Like IMultiVisitor, but it accepts the IVisitor5 and IEntityVisitor2 types, the same pair that
/// IErpCollection and IEditableStream register.
/// </summary>
internal interface IMixedVisitor : ITitledItem, ISummary, INamed2
{
	bool IsHandled();

	void Accept(IVisitor5 visitor);

	void Accept(IEntityVisitor2 visitor);
}

/// <summary>
/// Flags lets values combine and print as a list. For example, 48 prints as "CLIP_LH_ANGLES,
/// CLIP_TT_ALWAYS", and 0 is CLIP_DEFAULT_PRECIS. Values match the LOGFONT clip-precision codes and
/// fit in a byte.
/// </summary>
[System.FlagsAttribute]
internal enum ClipPrecision : byte
{
	CLIP_DEFAULT_PRECIS = 0,

	CLIP_CHARACTER_PRECIS = 1,

	CLIP_STROKE_PRECIS = 2,

	CLIP_LH_ANGLES = 16,

	CLIP_TT_ALWAYS = 32,

	CLIP_DFA_DISABLE = 64,

	CLIP_EMBEDDED = 128
}

/// <summary>
/// None is 0, so a default value reads as None.
/// </summary>
internal enum JsonTokenType2 : int
{
	None = 0,

	Object = 1,

	Array = 2,

	Constructor = 3
}

internal interface IStringLookup2 : ContextScope
{
	string GetString(int index);
}

/// <summary>
/// Same values as the GDI binary raster operation codes, from R2_BLACK = 1 to R2_WHITE = 16.
/// default(RasterOp) is 0 and names no member.
/// </summary>
internal enum RasterOp : ushort
{
	R2_BLACK = 1,

	R2_NOTMERGEPEN = 2,

	R2_MASKNOTPEN = 3,

	R2_NOTCOPYPEN = 4,

	R2_MASKPENNOT = 5,

	R2_NOT = 6,

	R2_XORPEN = 7,

	R2_NOTMASKPEN = 8,

	R2_MASKPEN = 9,

	R2_NOTXORPEN = 10,

	R2_NOP = 11,

	R2_MERGENOTPEN = 12,

	R2_COPYPEN = 13,

	R2_MERGEPENNOT = 14,

	R2_MERGEPEN = 15,

	R2_WHITE = 16
}

/// <summary>
/// Adds to IXmlLoader2 a block write, keyed by an int id, that takes the whole byte array with no
/// offset or count.
/// </summary>
internal interface IBinaryWriter2 : IXmlLoader2
{
	void WriteBlock(int id, byte[] data);
}
