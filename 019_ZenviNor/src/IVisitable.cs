/*
 * Declares shared contracts for the format readers, writers and renderers: interfaces, enums,
 * plain structs and two small classes, with no method bodies, so all behaviour lives in whatever
 * implements them. Several list interfaces pair IList<T> with extra Add overloads and Last and
 * IsSorted queries, and several visitor interfaces add Visit overloads that return bool. Where an
 * enum leaves its numbers implicit, member order sets the values that casts and conversions see.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Collada.FileParser;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Stl.Core.Interfaces.Interpreter;
using ZenviNor.ImageOptions;

/// <summary>
/// Extends IVisitor2 with one bool-returning Visit overload per target type; a call binds to an
/// overload by the argument's static type, so a target typed only as a shared base interface will
/// not reach the more specific overloads. Two overloads also take the Stream to write to.
/// </summary>
internal interface IVisitable : IVisitor2
{
	bool Visit(IEntityWriter writer, Stream stream);

	bool Visit(IGqrCollection collection);

	bool Visit(IEntryList list);

	bool Visit(IValueHolder2 holder);

	bool Visit(IOutputWriter writer);

	bool Visit(IItemList2 list);

	bool Visit(ITitled5 titled);

	bool Visit(IStringHolder holder);

	bool Visit(IBlockWriter writer, Stream stream);
}

/// <summary>
/// Four names share 0, so ToString on a zero value may return any of them. Step1 to Step8 fit in
/// the low four bits, while the Extended members are single bits 8, 9, 12 and 13; OR-ing two Step
/// values can give a third Step value, for example Step1 | Step2 equals Step3.
/// </summary>
internal enum LineFlags : ushort
{
	Empty = 0,
	Default = 0,
	Initial = 0,
	Reset = 0,
	Step1 = 1,
	Step2 = 2,
	Step3 = 3,
	Step4 = 4,
	Step5 = 5,
	Step6 = 6,
	Step7 = 7,
	Step8 = 8,
	Extended256 = 256,
	Extended512 = 512,
	Extended4096 = 4096,
	Extended8192 = 8192
}

/// <summary>
/// Takes one, two or three points per call, plus a width setter; the interface sets no order
/// between SetWidth and the point calls.
/// </summary>
internal interface IObserverBase
{
	void WritePoint(Vector34 point);

	void WritePoints(Vector34 first, Vector34 second);

	void WritePoints(Vector34 first, Vector34 second, Vector34 third);

	void SetWidth(double width);
}

/// <summary>
/// Both methods return void, so any result has to come back through the passed byte array.
/// </summary>
internal interface ICipher
{
	void Encrypt(byte[] data, ColorValue key, ColorValue vector);

	void Decrypt(byte[] data, ColorValue key, ColorValue vector);
}

internal interface FactoryBase
{
	IByteSource Convert(BitmapTexture texture);
}

/// <summary>
/// Inherits Add(IEntityList2) from IList&lt;T&gt; and adds Add overloads for two visitor types, so
/// one implementer has to handle both the element type and the visitor types.
/// </summary>
internal interface IItemList : System.Collections.Generic.IList<IEntityList2>, System.Collections.Generic.ICollection<IEntityList2>, System.Collections.Generic.IEnumerable<IEntityList2>, System.Collections.IEnumerable
{
	bool IsSorted();

	void Add(IVisitor2 visitor);

	IEntityList2 Last();

	void Add(IEntityVisitor3 visitor);
}

/// <summary>
/// Every member has an explicit number, so reordering members keeps the values; Unknown is 0 and so
/// is default(PlatformId).
/// </summary>
internal enum PlatformId : uint
{
	Macintosh = 1095782476U,
	Microsoft = 1297303124U,
	Solaris = 1398099543U,
	Sgi = 1397180704U,
	Taligent = 1413959252U,
	Unknown = 0U
}

/// <summary>
/// Pairs a read and a write for a byte, an ArgbColor4 and a bool.
/// </summary>
[StringValue]
internal interface ColorWrapperBase
{
	byte ReadByte();

	void WriteByte(byte value);

	ArgbColor4 ReadValue();

	void WriteValue(ArgbColor4 value);

	bool ReadFlag();

	void WriteFlag(bool value);
}

/// <summary>
/// Implicit values run 0, 1, 2 in declaration order.
/// </summary>
internal enum FillMode2
{
	GRADIENT_FILL_RECT_H,
	GRADIENT_FILL_RECT_V,
	GRADIENT_FILL_TRIANGLE
}

/// <summary>
/// Four plain int edges; nothing here keeps Left at most Right or Top at most Bottom.
/// </summary>
internal struct NoiseBounds
{
	public int Left;

	public int Top;

	public int Right;

	public int Bottom;
}

/// <summary>
/// An abstract exception type: handlers that catch SystemException also catch it, and each derived
/// type must supply GetDetails.
/// </summary>
internal abstract class PropertyBase : SystemException
{
	public abstract object GetDetails();
}

/// <summary>
/// Generic arithmetic over T built from a float, scaling and interpolation, so callers can work on
/// any T that has an implementation.
/// </summary>
internal interface IArithmetic<T>
{
	T FromScalar(float value);

	T Scale(T value, float factor);

	T Lerp(T from, T to, Vector33 weights);
}

/// <summary>
/// Backed by short, with implicit values 0 to 3 in declaration order, so inserting a member
/// renumbers the ones after it.
/// </summary>
internal enum CompressionType3 : short
{
	Raw,
	RLE,
	ZipWithoutPrediction,
	ZipWithPrediction
}

/// <summary>
/// Adds GetKeys to the same list-plus-visitor shape as IItemList, here over IMixedVisitor elements.
/// </summary>
internal interface IKeyedList : System.Collections.Generic.IList<IMixedVisitor>, System.Collections.Generic.ICollection<IMixedVisitor>, System.Collections.Generic.IEnumerable<IMixedVisitor>, System.Collections.IEnumerable
{
	bool IsSorted();

	string[] GetKeys();

	void Add(IEntityVisitor2 visitor);

	IMixedVisitor Last();

	void Add(IVisitor5 visitor);
}

[StringValue]
internal enum GradientKind
{
	Linear,
	Radial,
	Angle,
	Reflected,
	Diamond,
	ShapeBurst
}

/// <summary>
/// Count is declared as a method, separate from the name enumeration it inherits.
/// </summary>
internal interface PropertyOwner : System.Collections.Generic.IEnumerable<string>, System.Collections.IEnumerable
{
	int Count();

	bool Contains(string name);
}

/// <summary>
/// Writes and reads object graphs through BinaryWriter and BinaryReader, passing a
/// TypeHandlerResolver on each call; ReadObject takes the target Type because the reader has no
/// static type to go on.
/// </summary>
internal interface Binding
{
	void WriteObject(BinaryWriter writer, object value, TypeHandlerResolver resolver);

	object ReadObject(BinaryReader reader, Type type, TypeHandlerResolver resolver);
}

/// <summary>
/// Byte-sized tags with explicit values; 2 to 9 and 28 to 29 are unnamed, so casting one of those
/// bytes gives an unnamed CollectionKind.
/// </summary>
internal enum CollectionKind : byte
{
	Null = 0,
	NotNull = 1,
	Boolean = 10,
	Byte = 11,
	SByte = 12,
	Int16 = 13,
	UInt16 = 14,
	Int32 = 15,
	UInt32 = 16,
	Int64 = 17,
	UInt64 = 18,
	Float32 = 19,
	Float64 = 20,
	Char = 21,
	String = 22,
	Guid = 23,
	Decimal = 24,
	DateTime = 25,
	DateTimeOffset = 26,
	TimeSpan = 27,
	Array = 30,
	MultiDimArray = 31,
	Collection = 32,
	Dictionary = 33
}

/// <summary>
/// Character and string helpers; Repeat has a one-argument overload beside the one with a count.
/// </summary>
internal interface ClassifierBase
{
	int FindChar(char c);

	string Repeat(char c, int count);

	string Repeat(char c);

	char CharAt(string text, int index);

	int Measure(string text);

	char FirstChar(string text);
}

internal interface IIndexMapped<T>
{
	IReadOnlyDictionary<T, int> GetIndexMap();
}

/// <summary>
/// A singly linked node; a new instance has both fields null.
/// </summary>
internal sealed class NodeLink
{
	public SpanNode Node;

	public NodeLink Next;
}

internal interface BoneSet
{
	Dictionary<PointSequence3, OrientationTypes> GetOrientations();

	void SetOrientation(PointSequence3 sequence, OrientationTypes orientation);
}

internal interface CadEntityHandler
{
	void Process(CadEntityBase entity, CadFileWriter writer);
}

/// <summary>
/// ICM_OFF is set to 1, and the rest follow as 2, 3 and 4.
/// </summary>
internal enum Mapper2 : uint
{
	ICM_OFF = 1U,
	ICM_ON,
	ICM_QUERY,
	ICM_DONE_OUTSIDEDC
}

/// <summary>
/// Each write takes a LogLevel, and IsEnabled lets a caller check a level before building a
/// message; as an IDisposable, a sink should be disposed by whoever owns it.
/// </summary>
internal interface MessageSink : IDisposable
{
	void Write(string message, LogLevel level);

	void WriteLine(string message, LogLevel level);

	void WriteFormat(string format, LogLevel level, object[] args);

	bool IsEnabled(LogLevel level);
}

internal interface INamedItem3 : IDocumentNode2, ILayerMapper
{
	string GetLabel();

	string GetDescription3();
}

internal interface IEntryCollection : IIfcEntityList, System.Collections.Generic.IEnumerable<IDocumentNode2>, System.Collections.IEnumerable
{
	IFormattedElement FindByName(string name);

	IFormattedElement Attach(IFormattedElement element);

	IFormattedElement Resolve(string name);

	IFormattedElement Resolve(IFormattedElement element);

	IFormattedElement Rename2(string oldName, string newName);

	IFormattedElement Detach(IFormattedElement element);

	IFormattedElement Replace2(string oldName, string newName);

	bool Contains(string name);
}

/// <summary>
/// GetState carries SpecialName, which marks it as special to tools and compilers.
/// </summary>
internal interface ITypedEnumerator<T> : IStateHolder, IFlushable3
{
	[SpecialName]
	T GetState();
}

internal interface IScope
{
	int Compare(string first, string second);
}

/// <summary>
/// Serializable abstract shape whose derived types report a location, a set of lines and
/// visibility.
/// </summary>
[Serializable]
internal abstract class PathSegment2 : ShapeBase4
{
	public abstract ZenviNor.PointF GetLocation();

	public abstract LinePoints[] GetLines();

	public abstract bool IsVisible();
}

/// <summary>
/// Combine, Triangulate and Composite take two, three and four IRenderSettings and return pair,
/// triangle and frame results, in step with Measure taking one.
/// </summary>
internal interface IRasterOperations
{
	Type GetElementType();

	void Draw(int x, int y, IVisitor visitor, VertexDelta delta);

	int Measure(IRenderSettings settings);

	IndexPair3 Combine(IRenderSettings first, IRenderSettings second);

	TriangleIndex Triangulate(IRenderSettings first, IRenderSettings second, IRenderSettings third);

	FrameDimensions Composite(IRenderSettings first, IRenderSettings second, IRenderSettings third, IRenderSettings fourth);
}

internal interface DrawableBase2
{
	IDrawableProperties Resolve(IMeshElement first, IMeshElement second, IDrawableProperties properties);
}

internal interface ContentProcessor
{
	IReadinessCheck GetItem();

	void SetItem(IReadinessCheck item);

	bool TryGetName(out string name);
}

/// <summary>
/// Implicit values 0 to 28 follow declaration order, so inserting a name in the middle shifts every
/// later value.
/// </summary>
internal enum ConvertContext
{
	ATTR_UBYTE,
	ATTR_UINT16,
	EMBEDDED_DATA,
	EMBEDDED_DATA_BYTE,
	REAL32,
	REAL32_ARRAY,
	REAL32_BOX,
	REAL32_XY,
	SBYTE,
	SINT16,
	SINT16_ARRAY,
	SINT16_BOX,
	SINT16_XY,
	SINT32,
	SINT32_ARRAY,
	SINT32_BOX,
	SINT32_XY,
	UBYTE,
	UBYTE_ARRAY,
	UBYTE_BOX,
	UBYTE_XY,
	UINT16,
	UINT16_ARRAY,
	UINT16_BOX,
	UINT16_XY,
	UINT32,
	UINT32_ARRAY,
	UINT32_BOX,
	UINT32_XY
}

internal interface IModeProvider
{
	bool HasValue();

	PathCommand GetValue();

	void SetValue(PathCommand value);

	void SetLevel(int level);
}

internal interface ElementSource : IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
	IfcCollection<IIfcRelatedObject> GetItems();
}

internal interface ObjectNodeBase
{
	void Accept(IVisitor4 visitor);
}

/// <summary>
/// The nint data argument is pointer-sized, so its width follows the process: 32 bits in a 32-bit
/// process, 64 in a 64-bit one.
/// </summary>
internal delegate void Region(Surface2D surface, int x, int y, nint data);

internal interface IStyleApplier
{
	void Apply(IndexRange4 range);
}

internal interface IFileProvider
{
	bool Exists(string path);

	Stream Open(string path);
}

internal interface IElementCollection
{
	void Register(string name, long id, Type type);
}

[StringValue]
internal interface IPersistable : IDocumentSettings
{
	Guid GetGuid();

	void SetGuid(Guid id);
}

internal interface IBuilderProvider
{
	INode GetBuilder();
}

internal enum LineCapStyle
{
	Flat,
	Round,
	Square,
	Triangle
}

internal interface QueueSource
{
	IStlInterpreterStrategy GetStrategy();

	void SetStrategy(IStlInterpreterStrategy strategy);

	Queue<int> GetPending();
}

/// <summary>
/// The class constraint limits T to reference types; the members do not use T.
/// </summary>
internal interface IStage<T> where T : class
{
	int GetCount();

	void SetCount(int count);

	void Reset();
}

/// <summary>
/// Values 0, 2 and 3 are explicit and 1 has no name, so casting 1 gives an unnamed LayoutInfo.
/// </summary>
internal enum LayoutInfo
{
	DashedLineCapTypeFlat = 0,
	DashedLineCapTypeRound = 2,
	DashedLineCapTypeTriangle = 3
}

internal interface BlockEntity2
{
	IShapeList GetShapes();

	IItemList GetItems();

	void Save(IVisitor3 visitor, Stream stream);

	void Import(IElementContainer container);
}

internal interface EntryStream : IVisitor2
{
	bool Visit(IPluginHost host);

	bool Visit(IStringProperty property);

	bool Visit(ILabelledText text);

	bool Visit(IKeyedNode node);
}

internal interface LayerEntry : ITextStore, IDocumentNode2, ILayerMapper
{
	LayerEntry At(int index);

	bool IsEmpty2();

	string GetText4();

	LayerEntry Append(string text);
}

/// <summary>
/// Implicit values 0 to 17 follow declaration order.
/// </summary>
internal enum LayoutInfo2
{
	Value0,
	Value1,
	Value2,
	Value3,
	Value4,
	Value5,
	Value6,
	Value7,
	Value8,
	Value9,
	Value10,
	Value11,
	Value12,
	Value13,
	Value14,
	Value15,
	Value16,
	Value17
}

internal interface IEntityContainer
{
	IStreamSource3 Evaluate(IDocumentNode2 node, long offset, IOrdering ordering);

	IEntityStream Transform(IDocumentNode2 node, long offset, IOrdering ordering);
}

/// <summary>
/// Three doubles with internal fields, so only code in the same assembly can set them.
/// </summary>
internal struct Element2
{
	internal double X;

	internal double Y;

	internal double Z;
}

/// <summary>
/// Sequential layout with Pack 4 places Width at byte offset 0 and Height at offset 4, 8 bytes in
/// all; swapping the fields changes what native code reads.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
internal struct ComVariant
{
	public uint Width;

	public uint Height;
}

internal interface ILineVisitor
{
	string GetTitle();

	void SetTitle(string title);
}

internal interface IHeightNode
{
	string GetCaption();

	void SetCaption(string caption);
}

internal interface IVisitorTarget : IStringProperty, IKeyedNode, ILabelledText
{
	bool IsLeaf();

	void Accept(IStreamSource2 source);

	void Accept(EntryStream stream);
}

internal interface IEntityBase
{
	void WriteTo(BinaryWriter writer);

	void ReadFrom(BinaryReader reader);
}

internal interface IPrimaryEngine
{
	ILogger GetLogger();
}

internal interface BitSource
{
	bool Contains(ByteReader reader);

	uint Read(int count);

	bool IsEmpty();

	void Clear();
}

internal interface IRectangleProfileParameters : IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
{
	double GetStartParameter();

	double GetEndParameter();

	IIfcEntityWrapper GetPlacement();
}

/// <summary>
/// Same list-plus-visitor shape over IPathEntity, with ITitled4 added.
/// </summary>
internal interface Element3 : System.Collections.Generic.IList<IPathEntity>, System.Collections.Generic.ICollection<IPathEntity>, System.Collections.Generic.IEnumerable<IPathEntity>, System.Collections.IEnumerable, ITitled4
{
	bool IsSorted();

	void Add(IEntityVisitor2 visitor);

	IPathEntity Last();

	void Add(IVisitor5 visitor);
}

/// <summary>
/// Unlike the other list interfaces, it has a single extra Add, which takes IVisitable.
/// </summary>
internal interface IOutputWriter : System.Collections.Generic.IList<IItemList2>, System.Collections.Generic.ICollection<IItemList2>, System.Collections.Generic.IEnumerable<IItemList2>, System.Collections.IEnumerable
{
	bool IsSorted();

	void Add(IVisitable item);

	IItemList2 Last();
}

/// <summary>
/// Byte-backed, implicit values 0 to 4.
/// </summary>
internal enum PixelOffsetMode : byte
{
	PixelOffsetModeDefault,
	PixelOffsetModeHighSpeed,
	PixelOffsetModeHighQuality,
	PixelOffsetModeNone,
	PixelOffsetModeHalf
}

internal enum ReadMode : ushort
{
	Value0,
	Value1,
	Value2
}

internal interface ContextScope
{
	int GetCount();
}

internal enum BrushType
{
	BrushTypeSolidColor,
	BrushTypeHatchFill,
	BrushTypeTextureFill,
	BrushTypePathGradient,
	BrushTypeLinearGradient
}

internal interface ByteChunk : IEntityVisitor3
{
	string GetName();

	void Attach(IStreamWriter2 writer);

	Stream OpenStream();
}

internal interface ArchiveWriter2 : IVisitor2
{
	bool Visit(EntryNode node);

	bool Visit(IStringItemList list);

	bool Visit(IKeyed keyed);
}

/// <summary>
/// Marked Flags, but FlagP is 22, that is 16 + 4 + 2, so it holds the bit of FlagC;
/// HasFlag(PathKind.FlagC) is true for FlagP as well.
/// </summary>
[Flags]
internal enum PathKind : short
{
	FlagC = 2,
	FlagR = 8,
	FlagP = 22
}

/// <summary>
/// Minus2 is -2, Zero is 0, and One and Two follow as 1 and 2.
/// </summary>
internal enum Resource
{
	Minus2 = -2,
	Zero = 0,
	One,
	Two
}

internal interface CodecBase
{
	bool IsVisible();

	StreamHandlerBase2 GetBrush();

	void SetBrush(StreamHandlerBase2 brush);

	bool IsLocked();

	void SetLocked(bool locked);

	ICountable2 GetTransform();

	void SetTransform(ICountable2 transform);

	void MapPoint(Vector3D2 point, ref Vector3D2 result);
}

/// <summary>
/// Both methods take the same eight arguments; Render returns a ShapeGroup and RenderPoints returns
/// point arrays.
/// </summary>
internal interface EntityConverter
{
	ShapeGroup Render(ValueNode node, Dictionary<int, ValueNode> nodes, Matrix4 transform, Matrix4 viewTransform, ModelGraph graph, CadRenderer renderer, TransformEntry entry, RasterizationQualityValue quality);

	List<Vector3D2[]> RenderPoints(ValueNode node, Dictionary<int, ValueNode> nodes, Matrix4 transform, Matrix4 viewTransform, ModelGraph graph, CadRenderer renderer, TransformEntry entry, RasterizationQualityValue quality);
}

/// <summary>
/// Sixteen ints named by row then column; default sequential layout makes it 64 bytes, with M11
/// first and M44 last.
/// </summary>
internal struct Matrix4Int
{
	public int M11;

	public int M12;

	public int M13;

	public int M14;

	public int M21;

	public int M22;

	public int M23;

	public int M24;

	public int M31;

	public int M32;

	public int M33;

	public int M34;

	public int M41;

	public int M42;

	public int M43;

	public int M44;
}

internal interface ExportBase
{
	void SaveText(DrawingModel2 model, string path);

	void SaveStream(DrawingModel2 model, Stream stream);
}

/// <summary>
/// Each read hands its value back through an out parameter; the ReadBits overloads differ only in
/// the out type.
/// </summary>
internal interface IValueReader
{
	void ReadByte(out byte value);

	void ReadUInt16(out ushort value);

	void ReadUInt32(out uint value);

	void ReadUInt64(out ulong value);

	void ReadInt32(out int value);

	void ReadSingle(out float value);

	void ReadDouble(out double value);

	void ReadString(out string value);

	void Align();

	uint GetPosition();

	void Seek(int position);

	void ReadBits(uint count, out uint value);

	void ReadBits(uint count, out ushort value);

	void ReadBits(uint count, out byte value);

	void Load(IUnsignedValues values);
}

internal interface IStyleProperties : ICadDocument
{
	string GetName();

	void SetName(string name);

	Vector3D2 GetBrush();

	void SetBrush(Vector3D2 brush);

	float GetWidth();

	void SetWidth(float width);

	float GetOpacity();

	void SetOpacity(float opacity);

	ZenviNor.Color GetColor();

	void SetColor(ZenviNor.Color color);

	string GetFontName();

	void SetFontName(string fontName);

	string GetText();

	void SetText(string text);
}

/// <summary>
/// Connect and Attach each have an overload with one more argument, a vertex buffer or a
/// VertexDelta.
/// </summary>
internal interface IIndexSource
{
	IReadOnlyCollection<System.Numerics.Vector3> GetPositions();

	IReadOnlyCollection<IVectorTransform> GetTransforms();

	IReadOnlyList<IVectorTransform> FindNeighbors(System.Numerics.Vector3 position);

	void Connect(IVectorTransform from, IVectorTransform to);

	void Connect(IVectorTransform from, IVectorTransform to, IVertexBuffer buffer);

	void Attach(IVectorTransform transform, IVisitor visitor);

	void Attach(IVectorTransform transform, IVisitor visitor, VertexDelta delta);
}

internal interface IResolver4
{
	List<YmiTriple> Resolve(DimensionBase dimension, ItemGroupStore store);
}

internal interface DimensionEntity : INamedValue, IStringAccessor, ILineVisitor, INamedValue2, IIdentifiable, INameHolder2
{
	bool IsReady();

	double GetMinimum();

	double GetMaximum();

	void Configure(IElementContainer container);

	void Configure(IVisitor3 visitor);
}

/// <summary>
/// COM binds this interface by its Guid through an IUnknown-based vtable, so the methods map to
/// slots in the order declared here; reordering, inserting or removing one sends calls to the wrong
/// native method.
/// </summary>
[ComImport]
[Guid("0000000A-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[ComVisible(false)]
internal interface IByteRangeStream
{
	/// <summary>
	/// Buffers are passed as raw nint pointers, so the caller has to keep the memory valid and at
	/// least count bytes long for the whole call.
	/// </summary>
	void ReadAt(long offset, nint buffer, int count, out uint read);

	void WriteAt(long offset, nint buffer, int count, out uint written);

	void Flush();

	void SetSize(long size);

	void LockRange(long offset, long length, int lockType);

	void UnlockRange(long offset, long length, int lockType);

	void GetStats([Out] out STATSTG stats, int flags);
}

internal enum CellData
{
	Value0,
	Value1,
	Value2,
	Value3,
	Value4,
	Value5,
	Value6,
	Value7,
	Value8
}

/// <summary>
/// Implicit values 0 to 5, with None at 0, which is also default(ComponentKind2).
/// </summary>
internal enum ComponentKind2
{
	None,
	Font,
	Pattern,
	ExtGState,
	XObject,
	OptionalContent
}

/// <summary>
/// Offers an indexer and Count next to enumeration, so callers can reach items by position.
/// </summary>
internal interface LayerInfo : System.Collections.Generic.IEnumerable<INameResolver>, System.Collections.IEnumerable
{
	INameResolver this[int index] { get; }

	int Count();
}

internal interface RangeBase : CollectionItem
{
	bool IsWithin(double value);

	double Scale(double value);
}

/// <summary>
/// Implicit values 0 to 10 follow declaration order, so the three PCL6 names get 8, 9 and 10.
/// </summary>
internal enum CompressionMode2
{
	UNENCODED,
	RUN_LENGTH,
	TIFF,
	DELTA_ROW,
	EMPTY_ROW,
	ADAPTIVE,
	DUPLICATE_ROW,
	JPEG,
	PCL6_UNENCODED,
	PCL6_RUN_LENGTH,
	PCL6_DELTA_ROW
}
