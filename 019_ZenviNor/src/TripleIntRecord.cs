/*
 * Holds several small CAD and IFC types that are unrelated to one another. They include a
 * three-byte record, header writer overrides with a fixed field order, and a plain data holder for
 * a closed or filled entity. There are also handlers that read and write face corners and trace
 * points, a reference entry whose name is resolved lazily from a table, and a helper that swallows
 * only listed exception types. Each IFC factory returns a fresh IFC4 instance on every call.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;


internal sealed class TripleIntRecord : ByteStreamReader3 {
	private int firstValue;
	private int secondValue;
	private int thirdValue;
		
	/// <summary>
	/// Tags the record kind at construction, before Reset reads anything.
	/// </summary>
	public TripleIntRecord(byte[] a) : base(a) {
		SetOwner(RecordKind2.TripleInt);
	}

	public int GetFirstValue() {
		return firstValue;
	}

	public void SetFirstValue(int a) {
		firstValue = a;
	}

	public int GetSecondValue() {
		return secondValue;
	}

	public void SetSecondValue(int a) {
		secondValue = a;
	}

	public int GetThirdValue() {
		return thirdValue;
	}

	public void SetThirdValue(int a) {
		thirdValue = a;
	}
		
	/// <summary>
	/// Reads three consecutive single bytes in a fixed order: first, second, third.
	/// </summary>
	public override void Reset() {
		SetFirstValue(ReadByte());
		SetSecondValue(ReadByte());
		SetThirdValue(ReadByte());
	}
}

internal class CadHeaderReader4 : CadStreamReader {
	protected override void WriteModeFlags() {
		// Emits exactly one false flag for the mode.
		WriteFlag(false);
	}
		
	/// <summary>
	/// Eleven values are written in a fixed order, each taken from the first slot of its header
	/// property: six bytes, two shorts, two more bytes, then the project name as a string.
	/// Reordering them shifts every later field in the stream.
	/// </summary>
	protected override void WriteViewRecords() {
		WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.SORTENTS][0]);
		WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.INDEXCTL][0]);
		WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.HIDETEXT][0]);
		WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.XCLIPFRAME][0]);
		WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DIMASSOC][0]);
		WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.HALOGAP][0]);
		WriteShortHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.OBSCOLOR][0]);
		WriteShortHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.INTERSECTIONCOLOR][0]);
		WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.OBSLTYPE][0]);
		WriteByteHeaderValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.INTERSECTIONDISPLAY][0]);
		WriteStringParameterValue(EldeTix.Header.HeaderProperties[CadHeaderAttribute.PROJECTNAME][0]);
	}

	protected override void OnInitialize() {
		// The base references come first; the material and color dictionary references follow in
		// that order.
		base.OnInitialize();
		WriteHeaderReference(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DICTIONARY_MATERIALS][0], CadHeaderAttribute.DICTIONARY_MATERIALS);
		WriteHeaderReference(EldeTix.Header.HeaderProperties[CadHeaderAttribute.DICTIONARY_COLORS][0], CadHeaderAttribute.DICTIONARY_COLORS);
	}
		
	/// <summary>
	/// Writes nothing for the control objects.
	/// </summary>
	protected override void WriteControlObjects() {
	}
}

internal sealed class CadEntityData2 {
	private bool isClosed;

	private bool isFilled;

	private Cad3DPoint origin;

	private Cad3DPoint normal;

	private List<EntityPointPair> vertices;

	private int count;

	private double weight;

	private List<EntityState2> segments;

	private short flags;

	/// <summary>
	/// Origin, normal and both lists start non-null, so callers can add to them without checking.
	/// Count is a separate field and is not updated when the vertices change.
	/// </summary>
	public CadEntityData2() {
		SetOrigin(new Cad3DPoint());
		SetNormal(new Cad3DPoint());
		SetVertices(new List<EntityPointPair>());
		SetSegments(new List<EntityState2>());
	}

	internal bool GetIsClosed() {
		return isClosed;
	}

	internal void SetIsClosed(bool a) {
		isClosed = a;
	}

	internal bool GetIsFilled() {
		return isFilled;
	}

	internal void SetIsFilled(bool a) {
		isFilled = a;
	}

	internal Cad3DPoint GetOrigin() {
		return origin;
	}

	internal void SetOrigin(Cad3DPoint a) {
		origin = a;
	}

	internal Cad3DPoint GetNormal() {
		return normal;
	}

	internal void SetNormal(Cad3DPoint a) {
		normal = a;
	}

	internal List<EntityPointPair> GetVertices() {
		return vertices;
	}

	internal void SetVertices(List<EntityPointPair> a) {
		vertices = a;
	}

	internal int GetCount() {
		return count;
	}

	internal void SetCount(int a) {
		count = a;
	}

	internal double GetWeight() {
		return weight;
	}

	internal void SetWeight(double a) {
		weight = a;
	}

	internal List<EntityState2> GetSegments() {
		return segments;
	}

	internal void SetSegments(List<EntityState2> a) {
		segments = a;
	}

	internal short GetFlags() {
		return flags;
	}

	internal void SetFlags(short a) {
		flags = a;
	}
}

//ACDBLayout
internal class LayoutPlotNameSetter : LayoutRecord {
	protected override void OnReadPlotSettings() {
		// The plot view name is read as a text field straight into the layout.
		layout.PlotViewName = ReadText();
	}
}

internal sealed class CornerPointsHandler : Cad3DFaceRecord {
	public override void ReadBody() {
		ReadEntityHeader();
	}
		
	protected override bool OnReadHeader(byte flags, short code, double firstValue, double secondValue) {
		bool is3D = false;
		// Bit value 4 chooses 3D corners: flags 5 gives 5 & 4 = 4, so 3D; flags 3 gives 0, so 2D.
		if ((flags & 4) > 0) {
			is3D = true;
		}
				
		if (is3D) {
			ReadPoint3DInto(GetFace().FirstCorner);
			ReadPoint3DInto(GetFace().SecondCorner);
			ReadPoint3DInto(GetFace().ThirdCorner);
			ReadPoint3DInto(GetFace().FourthCorner);
		}
		else {
			ReadPoint2DInto(GetFace().FirstCorner);
			ReadPoint2DInto(GetFace().SecondCorner);
			ReadPoint2DInto(GetFace().ThirdCorner);
			ReadPoint2DInto(GetFace().FourthCorner);
		}
		return true;
	}
		
	public override void Process(BitWriter5 a) {
		WriteEntityHeader(a);
	}
		
	protected override bool WriteHeader(BitWriter5 writer, byte flags, short code, double firstValue, double secondValue) {
		// The same bit test as the read side, so corners are written in the form they were read.
		if ((flags & 4) > 0) {
			reader.WritePoint3DCoords(GetFace().FirstCorner);
			reader.WritePoint3DCoords(GetFace().SecondCorner);
			reader.WritePoint3DCoords(GetFace().ThirdCorner);
			reader.WritePoint3DCoords(GetFace().FourthCorner);
		}
		else {
			reader.WritePoint2DCoords(GetFace().FirstCorner);
			reader.WritePoint2DCoords(GetFace().SecondCorner);
			reader.WritePoint2DCoords(GetFace().ThirdCorner);
			reader.WritePoint2DCoords(GetFace().FourthCorner);
		}
		return true;
	}
}

//ACDBTrace
internal class TraceEntityHandler : CadEntityHandler2 {
	private CadTrace trace;

	public TraceEntityHandler(CadTrace a, AcDbObjectType b, DimensionData c) : base(a, b, c) {
		trace = a;
	}

	protected CadTrace GetTrace() {
		return trace;
	}

	public override bool HasExtendedData() {
		// Thickness comes first, then one shared elevation; each of the four points reads only X
		// and Y and takes that elevation as Z.
		trace.Thickness = ReadBitThickness();
		double elevation = ReadDoubleField();
		ReadPoint(trace.FirstPoint, elevation);
		ReadPoint(trace.SecondPoint, elevation);
		ReadPoint(trace.ThirdPoint, elevation);
		ReadPoint(trace.FourthPoint, elevation);
		ReadBitExtrusion(trace.ExtrusionDirection);
		return true;
	}

	protected override bool HasExtraData(BitWriter5 a) {
		reader.WriteThickness(trace.Thickness);
		// The elevation written is FirstPoint.Z, and WritePoint emits only X and Y for each
		// corner.
		double elevation = trace.FirstPoint.Z;
		reader.WriteDouble(elevation);
		WritePoint(trace.FirstPoint, elevation);
		WritePoint(trace.SecondPoint, elevation);
		WritePoint(trace.ThirdPoint, elevation);
		WritePoint(trace.FourthPoint, elevation);
		reader.WriteExtrusion(trace.ExtrusionDirection);
		return true;
	}
		
	private void ReadPoint(Cad3DPoint point, double elevation) {
		point.X = ReadDouble();
		point.Y = ReadDouble();
		point.Z = elevation;
	}
		
	private void WritePoint(Cad3DPoint point, double elevation) {
		reader.WriteReal(point.X);
		reader.WriteReal(point.Y);
	}
		
	internal override string ReadText() {
		return ReadLabel();
	}

	internal override void WriteText(string a) {
		WriteLabel(a);
	}
}

//ACDBReference
internal class ReferenceEntry : IIdentityProperties {
	#region Fields

	/// <summary>
	/// GetId maps to typeCode, GetVersion to subCode, GetRevision to parentIndex and GetFlags to
	/// depth. Index and parentIndex start at -1.
	/// </summary>
	protected internal int typeCode;

	protected internal int subCode;

	protected internal int parentIndex = -1;

	protected internal int depth;

	protected internal int index = -1;

	/// <summary>
	/// Marked NonSerialized, so a serializer that honors the attribute skips it; after such a round
	/// trip the cached text is the only source of the name.
	/// </summary>
	[NonSerialized()]
	protected internal IRasterSurface table;

	protected internal string text;

	protected internal int startIndex;

	protected internal int length;

	#endregion
		
		
	#region Contructors

	public ReferenceEntry(int a) {
		typeCode = a;
	}

	public ReferenceEntry(IRasterSurface a, int b, int c, int g, int i) {
		table = a;
		typeCode = b;
		depth = c;
		startIndex = g;
		length = i;
	}

	public ReferenceEntry(int a, string b) {
		typeCode = a;
		depth = 0;
		text = b;
	}

	/// <summary>
	/// Copies through the interface getters; startIndex and length are copied only when the source
	/// is itself a ReferenceEntry, and otherwise stay 0.
	/// </summary>
	public ReferenceEntry(IIdentityProperties a) {
		text = a.GetName();
		typeCode = a.GetId();
		subCode = a.GetVersion();
		index = a.GetIndex();
		parentIndex = a.GetRevision();
		depth = a.GetFlags();
		var other = a as ReferenceEntry;
		if (other != null) {
			startIndex = other.startIndex;
			length = other.length;
		}
	}

	#endregion

	#region Properties

	public virtual int GetId() {
		return typeCode;
	}

	public virtual void SetId(int a)
	{
		typeCode = a;
	}

	public virtual int GetVersion() {
		return subCode;
	}

	public virtual void SetVersion(int a)
	{
		subCode = a;
	}

	public virtual int GetRevision() {
		return parentIndex;
	}

	public virtual void SetRevision(int a)
	{
		parentIndex = a;
	}

	public virtual int GetFlags() {
		return depth;
	}

	public virtual void SetFlags(int a)
	{
		depth = a;
	}

	public virtual int GetStartIndex() {
		return startIndex;
	}

	public virtual void SetStartIndex(int a)
	{
		startIndex = a;
	}

	public virtual int GetLength() {
		return length;
	}

	public virtual void SetLength(int a)
	{
		length = a;
	}

	public virtual int GetIndex() {
		return index;
	}

	public virtual void SetIndex(int a)
	{
		index = a;
	}

	public virtual IRasterSurface GetTable()
	{
		return table;
	}

	public virtual void SetTable(IRasterSurface a)
	{
		table = a;
	}

	#endregion

	/// <summary>
	/// Returns the cached text if set. Otherwise, with a table present, it reads the span at
	/// startIndex with the given length and caches it, so later calls skip the table. Without
	/// either it returns null.
	/// </summary>
	public virtual string GetName() {
		if (text != null) {
			return text;
		}
		if (table == null) {
			return null;
		}
		text = table.GetPixelValue(startIndex, length);
		return text;
	}

	public virtual void SetName(string a)
	{
		text = a;
	}

	public override string ToString() {
		string depthText = string.Empty;
		// The depth part is added only for a positive depth; otherwise it stays empty.
		if (depth > 0) {
			depthText = ResourceStrings2.GetString(-923330556) + depth;
		}
		string name = GetName();
		if (name != null) {
			name = name.Replace(ResourceStrings2.GetString(-923330412), ResourceStrings2.GetString(-923330404));
			name = name.Replace(ResourceStrings2.GetString(-923330462), ResourceStrings2.GetString(-923330454));
			name = name.Replace(ResourceStrings2.GetString(-923330448), ResourceStrings2.GetString(-923330440));
		}
		else {
			// A null name is shown with a placeholder string instead.
			name = ResourceStrings2.GetString(-923330540);
		}
		return ResourceStrings2.GetString(-923330076) + GetIndex() + ResourceStrings2.GetString(-923330500) + startIndex + ResourceStrings2.GetString(-923330392) + length + ResourceStrings2.GetString(-923329880) + name + ResourceStrings2.GetString(-923330062) + typeCode + ResourceStrings2.GetString(-923330420) + depthText + ResourceStrings2.GetString(-923330500) + subCode + ResourceStrings2.GetString(-923330392) + GetRevision() + ResourceStrings2.GetString(-923330056);
	}
}

internal static class ExceptionGuard {
	/// <summary>
	/// A ready-made list that callers can pass as expectedTypes.
	/// </summary>
	internal static readonly Type[] IgnorableExceptions = new Type[] {
		typeof(System.IO.IOException), 
		typeof(System.UnauthorizedAccessException), 
		typeof(System.Security.SecurityException), 
		typeof(System.NotSupportedException), 
		typeof(System.ArgumentOutOfRangeException)
	};
		
	/// <summary>
	/// Runs the action; an exception of a listed type is swallowed and onError, if given, runs
	/// afterwards, while any other exception propagates.
	/// </summary>
	internal static void TryInvoke(ActionDelegate action, Type[] expectedTypes, ActionDelegate onError) {
		try {
			action();
		}
		catch (Exception ex) {
			ExceptionGuard.ThrowUnlessExpected(ex, expectedTypes);
			if (onError != null) {
				onError();
			}
		}
	}
		
	/// <summary>
	/// Same as TryInvoke, but returns defaultValue when a listed exception is swallowed.
	/// </summary>
	internal static T TryInvokeOrDefault<T>(ResultDelegate<T> action, Type[] expectedTypes, ActionDelegate onError, T defaultValue) {
		T result;
		try {
			T t = action();
			result = t;
		}
		catch (Exception ex) {
			ExceptionGuard.ThrowUnlessExpected(ex, expectedTypes);
			if (onError != null) {
				onError();
			}
			result = defaultValue;
		}
		return result;
	}
		
	internal static void ThrowUnlessExpected(Exception exception, Type[] expectedTypes) {
		bool flag = false;
		Type[] array = expectedTypes;
		for (int i = 0; i < array.Length; i++) {
			Type type = array[i];
			// Types are compared for exact equality, so a subclass such as FileNotFoundException
			// does not match IOException and is rethrown; an empty list rethrows everything.
			flag = (exception.GetType() == type);
			if (flag) {
				break;
			}
		}
		if (!flag) {
			throw exception;
		}
	}

	internal delegate T0 ResultDelegate<out T0>();

	internal delegate void ActionDelegate();
}

/// <summary>
/// Each call returns a new entity instance, never a shared one.
/// </summary>
internal sealed class IfcLoopFactory : IEntityProvider2 {
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcLoop4();
	}
}

internal sealed class IfcCardinalPointFactory : IIfcTypeProvider {
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
		return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCardinalPointReference4();
	}
}

internal sealed class IfcLengthMeasureFactory : IIfcTypeProvider {
	public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() {
		return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4();
	}
}

internal sealed class IfcSpatialZoneTypeFactory : IEntityProvider2 {
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSpatialZoneType4();
	}
}
