/// <summary>
/// Declares contracts only: interfaces, abstract classes, enums, delegates, plain structs and
/// static array holders, none with a method body. Behaviour therefore comes from whatever
/// implements these types, and the signatures are the only links between them. For example,
/// IIfcDoubleList is the return type of GetValues in IIfcEntityWrapper and of both getters in
/// IIfcLinkedEntity, and IDocumentNode2 returns and accepts further IDocumentNode2 instances. The
/// static classes expose public array fields that are shared by every caller and are null until
/// some code assigns them.
/// </summary>
internal interface ICountedItems {
	int Count();
	System.Collections.Generic.IReadOnlyList<ArmatureState> Children();
}

/// <summary>
/// No member has an explicit value, so Bevel is 0, Round is 1 and Miter is 2. Reordering the
/// members changes any value that was stored or compared as an int.
/// </summary>
internal enum LineJoin4 : int
{
	Bevel,
	Round,
	Miter
}

/// <summary>
/// An implementer must also satisfy IStyleInfo, so a label holder is always usable as style
/// information too.
/// </summary>
internal interface ILabeled4 : IStyleInfo
{
	string GetLabel();

	void SetLabel(string p0);
}

internal abstract class Painter
{
	public abstract void Paint(IEntityVisitor p0);
}

/// <summary>
/// The Element and Attribute writers take three strings and the Value variants take two. The
/// parameter names say nothing about order, so callers must match the order the implementer reads
/// them in.
/// </summary>
internal interface IXmlWriter
{
	void WriteElement(string p0, string p1, string p2);

	void WriteAttribute(string p0, string p1, string p2);

	void WriteElementValue(string p0, string p1);

	void WriteAttributeValue(string p0, string p1);
}

[global::StringValueAttribute]
internal interface IBinaryPayload
{
	byte[] GetPayload();

	void SetPayload(byte[] p0);
}

/// <summary>
/// Values run from 0 (None) to 6 (PackBits) in declaration order. A persisted int outside that
/// range still casts to this enum without error.
/// </summary>
internal enum ImageCompression2 : int
{
	None,
	Rle,
	Lzw,
	Deflate,
	Jpeg,
	Ccitt,
	PackBits
}

/// <summary>
/// Both fields are public, static and mutable. Every user reads the same arrays, and any code can
/// replace or overwrite them after they are first set.
/// </summary>
internal static class EncodedTables
{
	public static byte[] PrimaryTable;

	public static byte[] SecondaryTable;
}

internal abstract class ValueHolder12
{
	/// <summary>
	/// The result is typed as System.ValueType, so any struct comes back boxed, and callers must
	/// cast or unbox it to the concrete type.
	/// </summary>
	public abstract global::System.ValueType GetValue();
}

[global::StringValueAttribute]
internal enum ParagraphProperty : int
{
	Justification,
	FirstLineIndent,
	StartIndent,
	EndIndent,
	SpaceBefore,
	SpaceAfter,
	DropCaps,
	AutoLeading,
	LeadingType,
	AutoHyphenate,
	HyphenatedWordSize,
	PreHyphen,
	PostHyphen,
	ConsecutiveHyphens,
	Zone,
	HyphenateCapitalized,
	HyphenationPreference,
	WordSpacing,
	LetterSpacing,
	GlyphSpacing,
	SingleWordJustification,
	Hanging,
	AutoTCY,
	KeepTogether,
	BurasagariType,
	KinsokuOrder,
	Kinsoku,
	KurikaeshiMojiShori,
	MojiKumiTable,
	EveryLineComposer,
	TabStops,
	DefaultTabWidth,
	DefaultStyle,
	ParagraphDirection,
	JustificationMethod,
	ComposerEngine
}

/// <summary>
/// A parameterless producer: each invocation yields a T0, with no input to vary the result.
/// </summary>
internal delegate T0 ResultFactory2<T0>();

internal interface IStreamDecoder
{
	/// <summary>
	/// Follows the Try pattern: the bool reports whether a length was produced, and the out value
	/// should be read only when it is true.
	/// </summary>
	bool TryReadLength(out long p0);

	/// <summary>
	/// Returns an int alongside an out byte array. Callers must check that int rather than assume
	/// the array was filled to any given size.
	/// </summary>
	int ReadBlock(int p0, int p1, out byte[] p2);
}

internal interface IInterpreterLocator
{
	/// <summary>
	/// Selects interpreter strategies from two strings. The result is an IEnumerable, so callers
	/// that need it more than once should materialize it.
	/// </summary>
	global::System.Collections.Generic.IEnumerable<global::ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory.IStpInterpreterStrategy> FindStrategies(string p0, string p1);
}

internal interface IAttributeSource
{
	byte GetKind();

	string GetName();

	string GetTitle();

	/// <summary>
	/// GetValue and GetRawValue both return object, leaving two separate accessors for one
	/// attribute's value.
	/// </summary>
	object GetValue();

	object GetRawValue();

	IStreamStatistics GetOwner();
}

/// <summary>
/// The sink carries both a TextWriter and a Stream, each replaceable through its setter. Because it
/// is IDisposable, its owner must dispose it when output is complete.
/// </summary>
internal interface IOutputSink : global::System.IDisposable
{
	global::System.IO.TextWriter GetWriter();

	void SetWriter(global::System.IO.TextWriter p0);

	global::System.IO.Stream GetStream();

	void SetStream(global::System.IO.Stream p0);

	string GetName();

	void SetName(string p0);

	string GetLabel();

	void SetLabel(string p0);
}

/// <summary>
/// Backed by uint, with values 0 (WrapModeTile) to 4 (WrapModeClamp) in declaration order.
/// </summary>
internal enum WrapMode4 : uint
{
	WrapModeTile,
	WrapModeTileFlipX,
	WrapModeTileFlipY,
	WrapModeTileFlipXY,
	WrapModeClamp
}

internal interface IPanelView : IByteWriter
{
	void Refresh2();

	void Resize(int p0);
}

/// <summary>
/// T0 is limited to reference types. The three flags, read-only, hidden and sealed, each have an
/// independent getter and setter, and nothing here ties one flag to another.
/// </summary>
internal interface IFlagged<T0> : IResettable2<T0> where T0 : class
{
	bool IsReadOnly();

	void SetReadOnly(bool p0);

	bool IsHidden();

	void SetHidden(bool p0);

	bool IsSealed();

	void SetSealed(bool p0);
}

/// <summary>
/// A void callback with four independently typed arguments.
/// </summary>
internal delegate void QuadCallback<T0, T1, T2, T3>(T0 p0, T1 p1, T2 p2, T3 p3);

internal interface ITextSink
{
	void WriteHeader(string p0);

	void WriteFooter(string p0);
}

internal interface IMarkupSet : ICadDocument
{
	Vector3D2[] GetEntries();

	void SetEntries(Vector3D2[] p0);

	string GetCaption();

	void SetCaption(string p0);
}

internal interface IStateHolder
{
	bool IsActive();

	object GetState();

	void Reset();
}

internal interface IImageReader
{
	/// <summary>
	/// The three ints and the Rectangle select what to read. The result is a flat byte array, so
	/// its layout is set by the implementer.
	/// </summary>
	byte[] ReadPixels(int p0, int p1, int p2, global::ZenviNor.Rectangle p3);
}

internal interface IBufferWriter2
{
	/// <summary>
	/// Takes a short sample array plus three ints that describe which part of it to write.
	/// </summary>
	void WriteSamples(short[] p0, int p1, int p2, int p3);
}

/// <summary>
/// Inherits ShallowCloneable and declares Dispose abstract, so each subclass supplies its own
/// cleanup. Content can be loaded from either a Stream or a path string.
/// </summary>
internal abstract class ImageLoaderBase : ShallowCloneable, global::System.IDisposable
{
	public abstract int GetX();

	public abstract int GetY();

	public abstract int GetWidth();

	public abstract int GetHeight();

	public abstract float GetAngle();

	public abstract float GetOpacity();

	public abstract Canvas3 GetMatrix();

	public abstract void Dispose();

	public abstract void LoadStream(global::System.IO.Stream p0);

	public abstract void LoadFile(string p0);

	public abstract RasterImage3 GetDocument();
}

/// <summary>
/// The values start at 1, so default(GraphicsMode), which is 0, matches no named member. The names
/// and values match the Win32 GDI graphics-mode constants.
/// </summary>
internal enum GraphicsMode : uint
{
	GM_COMPATIBLE = 1u,
	GM_ADVANCED = 2u
}

internal interface IGeometryHelper
{
	bool IsClosed();

	void AppendArc(float p0, float p1, float p2, float[] p3);

	/// <summary>
	/// Takes four floats, two ints and a jagged three-level float array, and returns a jagged array
	/// of the same shape.
	/// </summary>
	float[][][] Subdivide(float p0, float p1, float p2, float p3, int p4, int p5, float[][][] p6);

	float[][] SubdivideCurve(float p0, float p1, float p2, int p3, float[][] p4, float[][] p5);

	float[] GetPoints(bool p0);

	void SetColor(Color2 p0);
}

/// <summary>
/// A mutable state bag with paired getters and setters for index, offset, weights, width, mode,
/// priority, enabled, scale and level. It also exposes collections returned by reference, a node
/// stack, a node list and a name-keyed node dictionary, plus Reset and Validate.
/// </summary>
internal interface IRenderState2
{
	int GetIndex();

	void SetIndex(int p0);

	int GetOffset();

	void SetOffset(int p0);

	float[] GetWeights();

	void SetWeights(float[] p0);

	IStreamReader2 GetHeader();

	DecompressionOwner GetBody();

	global::System.Collections.Generic.Dictionary<byte, ItemFactory3> GetFactories();

	int GetWidth();

	void SetWidth(int p0);

	int GetLength();

	PlaneRectangle GetMode();

	void SetMode(PlaneRectangle p0);

	global::System.Collections.Generic.List<int> GetIndices();

	int GetPriority();

	void SetPriority(int p0);

	bool GetEnabled();

	void SetEnabled(bool p0);

	BucketTable GetStyle();

	int GetScale();

	void SetScale(int p0);

	int GetLevel();

	void SetLevel(int p0);

	global::System.Collections.Generic.Stack<WhipNode> GetStack();

	global::System.Collections.Generic.List<WhipNode> GetNodes();

	global::System.Collections.Generic.Dictionary<string, WhipNode> GetNamedItems();

	global::System.Collections.Generic.IEnumerable<global::ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable> GetDrawables();

	void Reset();

	bool Validate();

	/// <summary>
	/// Try pattern: read the out int only when the call returns true.
	/// </summary>
	bool TryGetValue(int p0, out int p1);

	/// <summary>
	/// Takes four int arguments; what they represent is left to the implementer.
	/// </summary>
	bool Contains(int p0, int p1, int p2, int p3);
}

internal interface IItemVisitor
{
	void Visit(TypedValue p0);
}

internal enum ApproximationMode : int
{
	Standard,
	Exact,
	ExactMaxAllowed,
	SmallObject
}

internal abstract class ElementFactory2 : DataChunk3
{
	/// <summary>
	/// Internal abstract, so only types in the same assembly can subclass it and supply
	/// CreateElement.
	/// </summary>
	internal abstract BlockKind CreateElement();
}

internal interface IEntityTable
{
	void SetVisible(bool p0);

	uint GetCount();

	/// <summary>
	/// IndexerName makes the compiled indexer appear as a property named ResourceAt to other .NET
	/// languages. It takes a uint position, so negative indices cannot be passed.
	/// </summary>
	[global::System.Runtime.CompilerServices.IndexerName("ResourceAt")]
	IResourceSet this[uint p0]
	{
		get;
	}

	IResourceSet FindByName(string p0);
}

internal interface IIfcSelectSource : IIfcCollectionOwner, IGeometricItem, global::ZenviNor.FileFormats.Ifc.IIfcEntity, global::ZenviNor.IDrawingEntity
{
	global::ZenviNor.FileFormats.Ifc.IfcCollection<global::ZenviNor.FileFormats.Ifc.IIfcSelect> GetSelections();
}

/// <summary>
/// Copying this struct copies only the array reference, so every copy shares and mutates the same
/// Items array. A default instance has Items null.
/// </summary>
internal struct EntryBuffer
{
	internal CharBuffers[] Items;
}

internal interface IIfcPairSource : IIfcCollectionOwner, IGeometricItem, global::ZenviNor.FileFormats.Ifc.IIfcEntity, global::ZenviNor.IDrawingEntity
{
	global::ZenviNor.FileFormats.Ifc.IIfcSelect GetPrimary();

	global::ZenviNor.FileFormats.Ifc.IIfcSelect GetSecondary();
}

internal interface ICounter
{
	int GetValue();

	void SetValue(int p0);
}

/// <summary>
/// Combines IDisposable with IDataSession. Its SpecialName markers flag those methods as special to
/// compilers and tools.
/// </summary>
internal interface IStreamSource3 : global::System.IDisposable, IDataSession
{
	[global::System.Runtime.CompilerServices.SpecialName]
	IDocumentNode2 GetConnection();

	IDocumentNode2 GetRoot();

	[global::System.Runtime.CompilerServices.SpecialName]
	long GetPosition();

	[global::System.Runtime.CompilerServices.SpecialName]
	IOrdering GetPayload();

	bool IsClosed();

	IDocumentNode2 GetFirst();

	IDocumentNode2 GetLast();

	void Flush();
}

internal interface IAxisMapper
{
	IColladaTransform GetMapping();

	void SetMapping(IColladaTransform p0);

	/// <summary>
	/// Applies a transform to a point sequence according to an orientation value from the parser's
	/// OrientationTypes.
	/// </summary>
	void Apply(PointSequence3 p0, global::ZenviNor.FileFormats.Collada.FileParser.OrientationTypes p1);
}

/// <summary>
/// Besides an attach for segments and one for resource blocks, it has a settable root notifier and
/// a Reset, all abstract.
/// </summary>
[global::StringValueAttribute]
internal abstract class Processor
{
	public abstract void Attach(ContainerSegment p0);

	public abstract void AttachBlock(PsdResourceBlock p0);

	public abstract int GetDepth();

	public abstract void Reset();

	public abstract ChangeNotifier4 GetRoot();

	public abstract void SetRoot(ChangeNotifier4 p0);
}

[global::StringValueAttribute]
internal interface IDocumentSettings
{
	int GetKind();

	global::System.Guid GetIdentifier();

	void SetIdentifier(global::System.Guid p0);

	bool IsVisible();

	void SetVisible(bool p0);

	int GetOrder();

	void SetOrder(int p0);

	int GetWidth();

	void SetWidth(int p0);

	int GetHeight();

	void SetHeight(int p0);

	ColorKind GetLayout();

	void SetLayout(ColorKind p0);

	double GetLeft();

	void SetLeft(double p0);

	double GetTop();

	void SetTop(double p0);

	double GetRight();

	void SetRight(double p0);

	double GetBottom();

	void SetBottom(double p0);

	global::ZenviNor.Rectangle GetBounds();

	void SetBounds(global::ZenviNor.Rectangle p0);

	double[] GetOffsets();

	void SetOffsets(double[] p0);

	double[] GetScales();

	void SetScales(double[] p0);

	double[] GetAngles();

	void SetAngles(double[] p0);

	MeasureUnit GetPadding();

	void SetPadding(MeasureUnit p0);

	MeasureUnit GetMargin();

	void SetMargin(MeasureUnit p0);

	double GetSpacing();

	void SetSpacing(double p0);

	double GetRatio();

	void SetRatio(double p0);

	double GetZoom();

	void SetZoom(double p0);

	int GetColumns();

	void SetColumns(int p0);

	int GetRows();

	void SetRows(int p0);

	ContainerSegment[] GetItems();

	void SetItems(ContainerSegment[] p0);
}

/// <summary>
/// Every field is public and mutable. A default instance has Name null, Index 0 and Status and
/// Owner at their default values.
/// </summary>
internal struct ParsedEntry
{
	public ChunkStatus Status;

	public string Name;

	public int Index;

	public PhotometricType Owner;
}

/// <summary>
/// Implements both the generic and non-generic IEnumerable, so foreach sees strings in both forms.
/// GetLength returns a long, while the indexer takes an int.
/// </summary>
internal interface IStringList2 : global::System.Collections.IEnumerable, global::System.Collections.Generic.IEnumerable<string>
{
	string GetLeadItem();

	long GetLength();

	/// <summary>
	/// Appears to other .NET languages as a property named ItemAt.
	/// </summary>
	[global::System.Runtime.CompilerServices.IndexerName("ItemAt")]
	string this[int p0]
	{
		get;
	}

	void AddItem(string p0);

	void RemoveItem(string p0);
}

internal interface ILayoutWriter
{
	void Layout(global::ZenviNor.Rectangle p0, int[] p1);
}

/// <summary>
/// A tree-node contract. Parent, first child, last child and siblings give navigation;
/// InsertBefore, InsertAfter, AppendChild and RemoveChild give mutation. Namespace lookup, position
/// comparison and keyed user data with a handler complete it.
/// </summary>
internal interface IDocumentNode2 : ILayerMapper
{
	string GetTitle();

	string GetDescription();

	void SetDescription(string p0);

	NodeKind GetStyle();

	IDocumentNode2 GetParent();

	INodeList GetMetadata();

	IDocumentNode2 FirstChild();

	IDocumentNode2 LastChild();

	IDocumentNode2 NextSibling();

	IDocumentNode2 PreviousSibling();

	dxc GetContent();

	IDocumentModel GetAttributes();

	IDocumentNode2 InsertBefore(IDocumentNode2 p0, IDocumentNode2 p1);

	IDocumentNode2 InsertAfter(IDocumentNode2 p0, IDocumentNode2 p1);

	IDocumentNode2 AppendChild(IDocumentNode2 p0);

	IDocumentNode2 RemoveChild(IDocumentNode2 p0);

	bool IsEmpty();

	IDocumentNode2 Clone(bool p0);

	void Normalize();

	bool HasAttribute(string p0, string p1);

	string GetNamespace();

	string GetPrefix();

	void SetPrefix(string p0);

	string GetLocalName();

	bool IsSupported();

	string GetBaseUri();

	rpl ComparePosition(IDocumentNode2 p0);

	string GetTextValue();

	void SetTextValue(string p0);

	bool Contains(IDocumentNode2 p0);

	string LookupNamespace(string p0);

	bool IsDefaultNamespace(string p0);

	string LookupPrefix(string p0);

	bool IsSameNode(IDocumentNode2 p0);

	object GetFeature(string p0, string p1);

	object SetUserData(string p0, object p1, IDispatchHandler p2);

	object GetUserData(string p0);
}

internal enum ProductEdition : int
{
	[global::System.ComponentModel.Description("")]
	Undefined,
	[global::System.ComponentModel.Description("ZenviNor Core(DXF/DWG/DWT) for .NET")]
	Core_DXF_DWG_DWT,
	[global::System.ComponentModel.Description("ZenviNor Paper to CAD for .NET")]
	Paper_to_CAD,
	[global::System.ComponentModel.Description("ZenviNor DGN format for .NET")]
	DGN,
	[global::System.ComponentModel.Description("ZenviNor IFC format for .NET")]
	IFC,
	[global::System.ComponentModel.Description("ZenviNor STL format for .NET")]
	STL,
	[global::System.ComponentModel.Description("ZenviNor DWF/DWFx format for .NET")]
	DWF_DWFx,
	[global::System.ComponentModel.Description("ZenviNor IGES format for .NET")]
	IGES,
	[global::System.ComponentModel.Description("ZenviNor PLT format for .NET")]
	PLT,
	[global::System.ComponentModel.Description("ZenviNor CF2 format for .NET")]
	CF2,
	[global::System.ComponentModel.Description("ZenviNor OBJ format for .NET")]
	OBJ,
	[global::System.ComponentModel.Description("ZenviNor FBX format for .NET")]
	FBX,
	[global::System.ComponentModel.Description("ZenviNor DXB format for .NET")]
	DXB,
	[global::System.ComponentModel.Description("ZenviNor Collada/DAE format for .NET")]
	Collada_DAE,
	[global::System.ComponentModel.Description("ZenviNor STP format for .NET")]
	STP,
	[global::System.ComponentModel.Description("ZenviNor CGM format for .NET")]
	CGM,
	[global::System.ComponentModel.Description("ZenviNor GLB/GLTF format for .NET")]
	GLB_GLTF,
	[global::System.ComponentModel.Description("ZenviNor U3D/PDF-3D format for .NET")]
	U3D_PDF3D,
	[global::System.ComponentModel.Description("ZenviNor 3DS format for .NET")]
	ThreeDS,
	[global::System.ComponentModel.Description("ZenviNor Draco format for .NET")]
	Draco,
	[global::System.ComponentModel.Description("ZenviNor PostScript format for .NET")]
	PostScript,
	[global::System.ComponentModel.Description("ZenviNor Standard ACIS Text format for .NET")]
	SAT
}

internal interface IIfcEntityWrapper : IIfcCollectionOwner, IGeometricItem, global::ZenviNor.FileFormats.Ifc.IIfcEntity, global::ZenviNor.IDrawingEntity, IUnitEntity
{
	IIfcDoubleList GetValues();
}

internal interface IRenderable : IStringProperty
{
	bool IsRendered();

	void Render(IVisitor3 p0);

	void Render(IElementContainer p0);
}

internal interface IIdentifiable
{
	string GetIdentifier();

	void SetIdentifier(string p0);
}

internal interface IPathResolver
{
	bool IsResolved();

	void Resolve(IToolCursor p0, ref TextScanner p1, ref ShapeGroup p2);
}

internal delegate void PairCallback<T0, T1>(T0 p0, T1 p1);

internal interface IFormatDetector : ISegmentProvider
{
	global::System.Collections.Generic.List<global::ZenviNor.FileFormat> GetFormats();

	bool TryDetect(global::ZenviNor.StreamContainer p0, global::ZenviNor.LoadOptions p1);

	IImageLoader2 GetProbe();

	global::ZenviNor.FileFormat DetectFormat(global::System.IO.Stream p0);
}

internal interface IIfcDoubleList : IIfcCollectionOwner, IGeometricItem, global::ZenviNor.FileFormats.Ifc.IIfcEntity, global::ZenviNor.IDrawingEntity
{
	global::ZenviNor.FileFormats.Ifc.IfcCollection<double> GetValues();
}

internal interface IByteSink
{
	void SetChunks(IBufferWriter3[] p0);

	/// <summary>
	/// WriteBytes and WriteBytesAt share the same five-argument shape: an int, a byte array and
	/// three more ints.
	/// </summary>
	void WriteBytes(int p0, byte[] p1, int p2, int p3, int p4);

	void WriteBytesAt(int p0, byte[] p1, int p2, int p3, int p4);

	void Flush();
}

internal abstract class ElementSource2 : DataChunk3
{
	internal abstract NodeKind6 GetElement();
}

/// <summary>
/// Sequential layout keeps the fields in declaration order, and Pack = 4 caps alignment at 4 bytes.
/// Name is marshalled as a pointer to a null-terminated UTF-16 string, so native code sees a
/// pointer, not inline characters.
/// </summary>
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
internal struct NativeEntry
{
	public int Kind;

	[global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)]
	public string Name;

	public uint Offset;

	public uint Size;
}

internal abstract class CollisionTester
{
	public abstract bool Intersects(PathGeometry2 p0, PathGeometry2 p1, StrokeStyle p2, FloatRect2 p3);
}

/// <summary>
/// The fields are readonly, which only stops reassignment of the array references. Their elements
/// remain writable by any code.
/// </summary>
internal sealed class CurveTables
{
	public static readonly double[] CurveKnots;

	public static readonly double[] CurveWeights;
}

[global::StringValueAttribute]
internal interface IDataProvider2
{
	PaintType GetSource();
}

internal interface IItemList3
{
	int GetCount();

	[global::System.Runtime.CompilerServices.IndexerName("ValueAt")]
	CodedValue this[int p0]
	{
		get;
	}
}

/// <summary>
/// T0 must be a struct that also satisfies aapm, and the mapper returns a Nullable of that same
/// type.
/// </summary>
internal delegate global::System.Nullable<T0> NullableMapper<T0>(T0 p0) where T0 : struct, aapm;

/// <summary>
/// Twelve public static mutable arrays: ten byte arrays, one double array and one short array. Each
/// is shared by every reader in the process and stays null until assigned.
/// </summary>
internal static class ResourceTables
{
	public static byte[] DataBlock01;

	public static byte[] DataBlock02;

	public static byte[] DataBlock03;

	public static byte[] DataBlock04;

	public static byte[] DataBlock05;

	public static byte[] DataBlock06;

	public static byte[] DataBlock07;

	public static byte[] DataBlock08;

	public static byte[] DataBlock09;

	public static byte[] DataBlock10;

	public static double[] DoubleBlock;

	public static short[] ShortBlock;
}

internal interface IConfigurable
{
	FontFamily GetConfig();

	int GetLevel();

	void SetLevel(int p0);
}

internal interface IIfcLinkedEntity : IIfcCollectionOwner, IGeometricItem, global::ZenviNor.FileFormats.Ifc.IIfcEntity, global::ZenviNor.IDrawingEntity, IUnitEntity
{
	IIfcDoubleList GetSourceValues();

	IIfcDoubleList GetTargetValues();
}

internal interface IRelatedItems : IObserverBase
{
	global::System.Collections.Generic.List<LineSegment4> GetRelated();
}

internal interface IOwned
{
	ResourceHolder4 GetOwner();
}

internal interface IStylable : ITextValue, ITextHolder
{
	bool IsStyled();

	void ApplyStyle(IAttachable p0);

	void ApplyStyle(IVisitorDispatch p0);
}

/// <summary>
/// Has the usual event-handler shape of a sender object plus an event-arguments instance.
/// </summary>
internal delegate void ChangeHandler(object p0, global::PayloadEventArgs2 p1);

internal interface IDataHolder
{
	CacheNode GetData();

	void SetData(CacheNode p0);
}
