/*
 * Serializes several kinds of CAD and plot data and parses a small section header. An XML writer
 * emits item groups and a date under one root element. Record classes write owned objects and
 * history-class objects to a bit stream: extended data and reactor count first, then flags or
 * parameters, then handle references. A bit-stream helper stores integers with a three-bit length
 * prefix, and a surface class evaluates points, normals and distances from three vectors and two
 * radii. The remaining types are a Bezier segment handler, a locked singleton that collects
 * strings and byte arrays, two PLT command handlers and a header parser that checks its size
 * fields.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using ZenviNor.FileFormats.Cad.CadParameters;

/// <summary>
/// Owns an XmlWriter whose root element is opened in the constructor and closed by Dispose, so
/// WriteItems and WriteDate must be called in between for their output to land inside the root.
/// </summary>
internal sealed class XmlItemWriter : System.IDisposable
{
	private readonly System.Xml.XmlWriter writer;

	/// <summary>
	/// Creating the writer and immediately writing the document start means even an unused instance
	/// yields a file holding the declaration and an open root element.
	/// </summary>
	public XmlItemWriter(string fileName)
	{
		writer = System.Xml.XmlWriter.Create(fileName);
		WriteStart();
	}

	/// <summary>
	/// Writes one group element tagged with type, then one child per item carrying six attributes
	/// taken from the item's accessor methods. Resource-table whitespace runs go between elements.
	/// An empty list still produces the group element, with no children.
	/// </summary>
	public void WriteItems(string type, System.Collections.Generic.IList<pen> items)
	{
		writer.WriteWhitespace(ResourceStrings2.GetString(-923529066));
		writer.WriteStartElement(ResourceStrings2.GetString(-922952356));
		writer.WriteAttributeString(ResourceStrings2.GetString(-923301175), type);
		writer.WriteWhitespace(ResourceStrings2.GetString(-923330412));
		foreach (pen item in items)
		{
			writer.WriteWhitespace(ResourceStrings2.GetString(-923413498));
			writer.WriteStartElement(ResourceStrings2.GetString(-923398754));
			writer.WriteAttributeString(ResourceStrings2.GetString(-922773691), item.dbdv());
			writer.WriteAttributeString(ResourceStrings2.GetString(-923391442), item.dbeb());
			writer.WriteAttributeString(ResourceStrings2.GetString(-923301175), item.dbdx());
			writer.WriteAttributeString(ResourceStrings2.GetString(-922952401), item.dbdz());
			writer.WriteAttributeString(ResourceStrings2.GetString(-923354188), item.dbed());
			writer.WriteAttributeString(ResourceStrings2.GetString(-923354051), item.dbef());
			writer.WriteEndElement();
			writer.WriteWhitespace(ResourceStrings2.GetString(-923330412));
		}
		writer.WriteWhitespace(ResourceStrings2.GetString(-923529066));
		writer.WriteEndElement();
		writer.WriteWhitespace(ResourceStrings2.GetString(-923330412));
	}

	/// <summary>
	/// XmlWriter.WriteValue with a DateTime writes it in XML Schema dateTime form, not the
	/// culture-dependent ToString form.
	/// </summary>
	public void WriteDate(System.DateTime dt)
	{
		writer.WriteWhitespace(ResourceStrings2.GetString(-922952426));
		writer.WriteStartElement(ResourceStrings2.GetString(-922952444));
		writer.WriteValue(dt);
		writer.WriteEndElement();
		writer.WriteWhitespace(ResourceStrings2.GetString(-923330412));
	}

	public void Dispose()
	{
		DisposeCore(true);
		System.GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Only the disposing path finishes the document; called with false it writes nothing and
	/// leaves the writer open.
	/// </summary>
	protected void DisposeCore(bool disposing)
	{
		if (disposing)
		{
			WriteEnd();
		}
	}

	private void WriteStart()
	{
		writer.WriteStartDocument();
		writer.WriteWhitespace(ResourceStrings2.GetString(-923330412));
		writer.WriteStartElement(ResourceStrings2.GetString(-922952422));
	}

	/// <summary>
	/// WriteEndDocument closes every element still open, including the root started in WriteStart,
	/// and Close then flushes and releases the file.
	/// </summary>
	private void WriteEnd()
	{
		writer.WriteEndDocument();
		writer.Close();
	}
}

/// <summary>
/// Returns a new CadTableStyle on each call, so callers never share an instance.
/// </summary>
internal sealed class TableStyleObjectFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadTableStyle();
	}
}

/// <summary>
/// Returns a new CadDictionary on each call.
/// </summary>
internal sealed class DictionaryObjectFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadDictionary();
	}
}

internal partial class OwnedObjectRecord : CadObjectRecord3
{
	private CadOwnedObjectBase cadOwnedObject;
	private System.Collections.Generic.List<HandleEntry> mHandleRef;
	protected bool hasFlag;

	/// <summary>
	/// The record starts with an empty reactor list; OnInitialize later writes whatever handles
	/// have been added to it.
	/// </summary>
	public OwnedObjectRecord(BitWriter5 reader, CadOwnedObjectBase cadObject, AcDbObjectType type, DimensionData header)
		: base(type, header)
	{
		SetBuffer(reader);
		cadOwnedObject = cadObject;
		SetReactors(new System.Collections.Generic.List<HandleEntry>());
	}

	protected System.Collections.Generic.List<HandleEntry> GetReactors()
	{
		return mHandleRef;
	}

	protected void SetReactors(System.Collections.Generic.List<HandleEntry> value)
	{
		mHandleRef = value;
	}

	public CadOwnedObjectBase Owner()
	{
		return cadOwnedObject;
	}

	/// <summary>
	/// The write order is fixed: xdata, a zero value, the reactor count, the hasFlag bit, the
	/// entity name, status flags, a zero short, flag bits and a false bit. Reordering these calls
	/// changes the bit layout the reader expects. The virtual hooks let subclasses change how
	/// individual fields are encoded without changing that order.
	/// </summary>
	public override void Close()
	{
		this.WriteXData(this.Owner().XdataContainer);

		this.GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);

		this.WriteReactorCount(this.Owner().Numreactors);

		this.GetObjectReader().__n235b4e91d08112807962a08f(hasFlag);

		this.WriteString(this.GetEntityName());

		this.WriteStatusFlags(hasFlag, this.GetLockedFlag());

		this.WriteShort2(0);

		this.WriteFlagBits(hasFlag, this.GetEnabledFlag());

		this.GetObjectReader().__ne7c4a80647f50e22ac669485(false);

		// The base HasExtraData returns false, so a plain OwnedObjectRecord never writes its
		// reactor handles; only subclasses that return true reach OnInitialize here.
		if (this.HasExtraData())
		{
			this.OnInitialize();
		}
	}

	public virtual bool HasExtraData()
	{
		return false;
	}

	protected virtual void WriteReactorCount(int numReactors)
	{
		WriteInteger(numReactors);
	}

	/// <summary>
	/// The base version ignores hasStorageFlag and writes only the entity flag; the parameter
	/// exists for overrides.
	/// </summary>
	protected virtual void WriteStatusFlags(bool hasStorageFlag, bool hasEntityFlag)
	{
		WriteFlag(hasEntityFlag);
	}

	protected virtual void WriteShort2(short textValue)
	{
		WriteSmallInt(textValue);
	}

	/// <summary>
	/// Like WriteStatusFlags, the base version writes only the second argument as one flag.
	/// </summary>
	protected virtual void WriteFlagBits(bool hasStorageFlag, bool xRefOrDep)
	{
		WriteFlag(xRefOrDep);
	}

	/// <summary>
	/// Writes the version byte, the entity name padded to 32 characters and a flagged short, in
	/// that order.
	/// </summary>
	protected void WriteCommonFields()
	{
		WriteByte(GetVersion());

		WritePaddedString(GetEntityName(), 32);

		WriteShortFlagged(GetShortValue());
	}

	protected override void OnInitialize()
	{
		foreach (HandleEntry reference in GetReactors())
		{
			__n93c0563273cdad678246dfe8(reference);
		}
	}
}

internal class HistoryClassRecord : CadObjectRecord3
{
	private readonly CadAcshHistoryClass acshHistoryClass;
	private System.Collections.Generic.List<HandleEntry> mHandleRef;

	/// <summary>
	/// The history type is fixed here, unlike OwnedObjectRecord, which takes the type from its
	/// caller.
	/// </summary>
	public HistoryClassRecord(BitWriter5 reader, CadAcshHistoryClass acshHistoryClass, DimensionData header)
		: base(AcDbObjectType.HISTORY, header)
	{
		SetBuffer(reader);
		this.acshHistoryClass = acshHistoryClass;
		SetReactorList(new System.Collections.Generic.List<HandleEntry>());
	}

	/// <summary>
	/// After the common prefix and the storage flag, parameters are written in list order: codes
	/// 90, 91 and 92 as integers, and 280 and 281 as one flag that is true only when the value
	/// equals 1. Any other code, or a parameter whose object type does not match its code, is
	/// skipped without output.
	/// </summary>
	public override void Close()
	{
		WriteXData(acshHistoryClass.XdataContainer);

		GetObjectReader().__n05a56aa7f81a8afd4dcc3aaa(0);
		WriteInteger(acshHistoryClass.Numreactors);
		GetObjectReader().__n235b4e91d08112807962a08f(true);

		GetObjectReader().__ne7c4a80647f50e22ac669485(acshHistoryClass.StorageFlag);

		foreach (CadParameter par in acshHistoryClass.AcshHistoryClassParameterList)
		{
			if (par.Type == CadEntityAttribute.Cad90 ||
				par.Type == CadEntityAttribute.Cad91 ||
				par.Type == CadEntityAttribute.Cad92)
			{
				CadIntParameter intPar = par as CadIntParameter;
				if (intPar == null)
					continue;

				WriteInteger(intPar.Value);
			}
			else if (par.Type == CadEntityAttribute.Cad280 ||
				par.Type == CadEntityAttribute.Cad281)
			{
				CadShortParameter shortPar = par as CadShortParameter;
				if (shortPar == null)
					continue;

				WriteFlag(shortPar.Value == 1);
			}

		}
		WriteExtraParameters();
		// Handles gathered by CollectReferences are written last, so CollectReferences must run
		// before Close or no handles appear.
		OnInitialize();
	}

	/// <summary>
	/// Gathers handle references into the reactor list. The soft owner and the first code-360
	/// parameter are parsed as hexadecimal, e.g. "1F" gives 31. Non-hex text makes Convert.ToInt64
	/// throw FormatException.
	/// </summary>
	public override void CollectReferences(ItemCollection12 coll)
	{
		if (!System.String.IsNullOrEmpty(acshHistoryClass.SoftOwner))
		{
			long sub = System.Convert.ToInt64(acshHistoryClass.SoftOwner, 16);
			HandleEntry handleRef = new HandleEntry();
			handleRef.SetCode(4);
			handleRef.SetIndex(CountSignificantBytes(sub));
			handleRef.SetHandle(sub);
			// When Numreactors is positive the same owner entry is added a second time, so the
			// list holds two copies of it.
			GetReactorList().Add(handleRef);
			if (acshHistoryClass.Numreactors > 0)
				GetReactorList().Add(handleRef);
		}

		foreach (CadParameter cadParameter in acshHistoryClass.AcshHistoryClassParameterList)
		{
			if (cadParameter.Type == CadEntityAttribute.Cad360)
			{
				CadStringParameter stringParameter = cadParameter as CadStringParameter;
				if (stringParameter == null)
					continue;

				long handle = System.Convert.ToInt64(stringParameter.Value, 16);
				HandleEntry handleRef = new HandleEntry();
				handleRef.SetCode(3);
				handleRef.SetIndex(CountSignificantBytes(handle));
				handleRef.SetHandle(handle);
				GetReactorList().Add(handleRef);
				// Returning here means only the first code-360 string parameter contributes a
				// handle; later ones are ignored.
				return;
			}
		}
	}

	protected virtual void WriteExtraParameters()
	{
	}

	protected System.Collections.Generic.List<HandleEntry> GetReactorList()
	{
		return mHandleRef;
	}

	protected void SetReactorList(System.Collections.Generic.List<HandleEntry> value)
	{
		mHandleRef = value;
	}

	protected override void OnInitialize()
	{
		foreach (HandleEntry reference in GetReactorList())
		{
			__n93c0563273cdad678246dfe8(reference);
		}
	}
}

internal sealed class CompressedBitStream : CadObjectBase2
{
	/// <summary>
	/// Three bits, most significant first, give a byte count from 0 to 7, and that many bytes are
	/// then read at the current bit offset. For example, bits 0,1,0 mean 2 bytes, and the position
	/// advances 3 + 16 bits.
	/// </summary>
	public long ReadCompressedLong()
	{
		int len = bmul[bmum++] ? 4 : 0;
		len += bmul[bmum++] ? 2 : 0;
		len += bmul[bmum++] ? 1 : 0;

		var bytes = ByteConverter.ReadBytesFromBits(bmul, GetOffset(), len);
		bmum += len * 8;
		return ByteConverter.ReadInt64Sized(bytes, 0, len);
	}

	/// <summary>
	/// BitConverter yields the least significant byte first on little-endian platforms, so the scan
	/// finds the highest non-zero byte. For 0x1234 the bytes are 34 12 00 …, len is 2, the flags
	/// are false, true, false, and two bytes follow.
	/// </summary>
	public void WriteCompressedLong(long num)
	{
		var numBytes = System.BitConverter.GetBytes(num);
		int len = 0;
		for (int i = numBytes.Length - 1; i >= 0; i--)
		{
			if (numBytes[i] > 0)
			{
				len = i + 1;
				break;
			}
		}
		bool flA = (len & 4) > 0;
		bool flB = (len & 2) > 0;
		bool flC = (len & 1) > 0;
		GetOwner().bdkz(new bool[] { flA, flB, flC });

		// Zero produces len 0, so only the three false flag bits are written and no payload
		// follows.
		if (num == 0)
			return;
		BitBuffer bitField = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(numBytes, false), 0L, len), false);
		GetOwner().AppendBits(bitField);
	}
}

internal sealed class TextObjectHandler : DictionaryObjectHandler
{
	/// <summary>
	/// The buffer is cleared before base parsing so nothing from an earlier read is left in it.
	/// </summary>
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	/// <summary>
	/// Positions the reader at the owner handle before the base class reads the tail fields.
	/// </summary>
	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}
}

internal sealed class EllipseCurve2 : DimensionBase
{
	private readonly double majorRadius;
	private readonly double minorRadius;

	internal EllipseCurve2(int kind, Vector3D2 firstPoint, Vector3D2 secondPoint, Vector3D2 thirdPoint, double majorRadiusValue, double minorRadiusValue)
		: base(kind, firstPoint, secondPoint, thirdPoint)
	{
		majorRadius = majorRadiusValue;
		minorRadius = minorRadiusValue;
	}

	internal double MajorRadius()
	{
		return majorRadius;
	}

	internal double MinorRadius()
	{
		return minorRadius;
	}

	/// <summary>
	/// At offset w along the second vector, the radius is w times MinorRadius. With MinorRadius 0.5
	/// and w 2, the point lies 1.0 from the first point plus 2 times the second vector, in the
	/// direction given by t.
	/// </summary>
	internal override Vector3D2 CreatePoint(double t, double w)
	{
		var radius = w * MinorRadius();
		var r = GetThirdPoint() * Math.Cos(t) + GetMidPoint() * Math.Sin(t);
		return GetFirstPoint() + r * radius + GetSecondPoint() * w;
	}

	/// <summary>
	/// MajorRadius is used here as an angle: the radial direction is scaled by its cosine and the
	/// second vector by its sine before the result is normalized.
	/// </summary>
	internal override Vector3D2 CreateVector(double t, double w)
	{
		double thetaCos = Math.Cos(MajorRadius());
		Vector3D2 pmax = (GetThirdPoint() * Math.Cos(t) + GetMidPoint() * Math.Sin(t)) * thetaCos - GetSecondPoint() * Math.Sin(MajorRadius());
		return Vector3D2.Normalize(pmax);
	}

	/// <summary>
	/// t covers one full turn, from 0 to 2π, and w is unbounded in both directions.
	/// </summary>
	internal override BoundingBox4 CreateBounds()
	{
		return new BoundingBox4(0.0, 2.0 * Math.PI, double.NegativeInfinity, double.PositiveInfinity);
	}

	/// <summary>
	/// Projects the point onto the second vector to get t, measures its radial distance from that
	/// axis and subtracts t times MinorRadius. For a radial distance of 1.5, t of 2 and MinorRadius
	/// 0.5, the gap is 0.5, which is then scaled by the cosine of MajorRadius.
	/// </summary>
	internal override double __n0601cefde47c6fc8a4ec2b2e(Vector3D2 point)
	{
		var deltaPoint = point - GetFirstPoint();
		var t = Vector3D2.Dot(deltaPoint, GetSecondPoint());

		var der = Math.Sqrt((deltaPoint - GetSecondPoint() * t).MagnitudeSquared());
		var radius = t * MinorRadius();
		var drder = Math.Abs(der - radius);
		var cosT = Math.Cos(MajorRadius());
		return drder * cosT;
	}
}

internal sealed class PropertyHandler : TiffTagWriter2
{
	protected override string __nfbc6ebc9175afed9c6950c16()
	{
		return ResourceStrings2.GetString(-923775918);
	}

	/// <summary>
	/// Only BezierSegment nodes are handled; WriteValue relies on this, because its cast would give
	/// null for any other node.
	/// </summary>
	public override bool CanHandle(NodeBase5 node)
	{
		return node is BezierSegment;
	}

	protected override void WriteValue(NodeBase5 node, StreamRenderContext context)
	{
		BezierSegment segment = node as BezierSegment;
		context.GetLayerRenderer().WriteAttribute(ResourceStrings2.GetString(-922771635), segment.GetStyle());
		context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-923394867), segment.GetCurve().GetStartPoint());
		context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922799239), segment.GetCurve().GetStartHandle());
		context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922799275), segment.GetCurve().GetEndHandle());
		context.GetLayerRenderer().WriteElement(ResourceStrings2.GetString(-922799612), segment.GetCurve().GetEndPoint());
	}

	/// <summary>
	/// The color is required: without it no segment is built. The four points are read with
	/// short-circuit evaluation, so the first missing point stops the reads and yields a segment
	/// that has a color but no curve.
	/// </summary>
	protected override NodeBase5 CreateEntry(ScopedValueReader reader)
	{
		ArgbColor3 color;
		if (reader.TryGetNodeRef(ResourceStrings2.GetString(-922771635), out color))
		{
			Offset2D startPoint, startHandle, endHandle, endPoint;
			if (reader.TryGetPoint(ResourceStrings2.GetString(-923394867), out startPoint)
				&& reader.TryGetPoint(ResourceStrings2.GetString(-922799239), out startHandle)
				&& reader.TryGetPoint(ResourceStrings2.GetString(-922799275), out endHandle)
				&& reader.TryGetPoint(ResourceStrings2.GetString(-922799612), out endPoint))
			{
				CubicCurve curve = new CubicCurve(Vector3D2.eqis, Vector3D2.eqis, Vector3D2.eqis);
				curve.SetStartPoint((Vector3D2)startPoint);
				curve.SetStartHandle((Vector3D2)startHandle);
				curve.SetEndHandle((Vector3D2)endHandle);
				curve.SetEndPoint((Vector3D2)endPoint);
				return new BezierSegment(curve, color);
			}
			return new BezierSegment(color);
		}
		return null;
	}
}

internal struct ComponentSet2
{
	public ushort first;

	public ushort second;

	public ushort third;

	public ushort fourth;

	public ushort fifth;

	public ushort sixth;

	/// <summary>
	/// Appends the six fields with their own format strings in fixed order, from first to sixth.
	/// </summary>
	public override string ToString()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.AppendFormat(ResourceStrings2.GetString(-923705287), first);
		sb.AppendFormat(ResourceStrings2.GetString(-923705336), second);
		sb.AppendFormat(ResourceStrings2.GetString(-923704858), third);
		sb.AppendFormat(ResourceStrings2.GetString(-923704842), fourth);
		sb.AppendFormat(ResourceStrings2.GetString(-923704892), fifth);
		sb.AppendFormat(ResourceStrings2.GetString(-923704879), sixth);
		return sb.ToString();
	}
}

/// <summary>
/// A single shared instance is built with null base arguments; every mutation takes the same lock
/// and calls OnReset after changing the lists.
/// </summary>
internal sealed class ChunkCollector : FontProvider
{
	private readonly object lck = new object();

	private ChunkCollector() : base(null, null)
	{
	}

	private static readonly ChunkCollector instance = new ChunkCollector();

	public void AddString(string theValue)
	{
		// A null string is rejected before the lock is taken, so the lists are left unchanged.
		if (theValue == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923522563));
		}
		lock (lck)
		{
			GetNameList().Add(theValue);
			OnReset();
		}
	}

	public void AddBytes(byte[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923522622));
		}
		lock (lck)
		{
			// Reads the first four bytes as UTF-8 to detect a marker; a byte array shorter than 4
			// skips the check. Data without the marker is stored unchanged, and data with it is
			// converted first.
			if (value.Length < 4 || System.Text.Encoding.UTF8.GetString(value, 0, 4) != ResourceStrings2.GetString(-923528300))
				GetByteList().Add(value);
			else
				GetByteList().Add(OutlineConverter.ConvertPath(value));

			OnReset();
		}
	}

	/// <summary>
	/// Replaces both lists with new empty ones rather than clearing them, so a list obtained
	/// earlier keeps its old contents.
	/// </summary>
	public void Clear()
	{
		lock (lck)
		{
			SetNameList(new System.Collections.Generic.List<string>());
			SetByteList(new System.Collections.Generic.List<byte[]>());
			OnReset();
		}
	}

	public static ChunkCollector GetInstance()
	{
		return instance;
	}
}

internal sealed class DefaultStyle : CommandFactoryBase
{
	/// <summary>
	/// Returns fixed values: 2.0 and the regular style.
	/// </summary>
	internal override double __n0eedc3885a238fdf3f77b451()
	{
		return 2.0;
	}

	internal override FontStyle3 CreateUnit()
	{
		return FontStyle3.Regular;
	}
}

internal sealed class PlotJobHandler : EnumNameProvider
{
	internal override MessageType GetEnumValue()
	{
		return MessageType.Job;
	}

	/// <summary>
	/// Only validates its argument; this command produces no plot object.
	/// </summary>
	internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties plotProps, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject commandStart)
	{
		if (plotProps == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923455636));
		}

		commandStart = null;
	}
}

internal sealed class PlotScaleHandler : KindBase
{
	internal override OperationCode GetKind()
	{
		return OperationCode.Es;
	}

	/// <summary>
	/// Sets the brush offset from up to two numeric arguments. With none it becomes (0, 0). With
	/// one, x is replaced and the current y is kept. With two, both are set. Nothing is produced
	/// when the scale setting check returns true.
	/// </summary>
	internal override void ParseObject(ref ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties plotProps, out ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject commandStart)
	{
		if (plotProps == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923462611));
		}
		commandStart = null;

		if (plotProps.GetScaleSettings().edrt())
			return;

		if (GetObjectCount() == 0)
		{
			plotProps.GetBrushSettings().dgok(new Vector2Pair(0, 0));
			return;
		}

		int c = 0;
		double x = 0.0;
		double y = 0.0;
		foreach (CacheDescriptorBase token in GetObjects())
		{
			++c;
			if (c == 1)
			{
				NumericValue num = token as NumericValue;
				if (num == null)
				{
					// A non-numeric first or second argument is reported with its position and
					// value, and the brush settings are left unchanged.
					ApplyTitle(String.Format(ResourceStrings2.GetString(-923462771), c, token));
					return;
				}
				x = num.GetValue();
			}
			if (c == 2)
			{
				NumericValue num = token as NumericValue;
				if (num == null)
				{
					ApplyTitle(String.Format(ResourceStrings2.GetString(-923462771), c, token));
					return;
				}
				y = num.GetValue();
			}
		}

		if (c == 1 || c == 2)
		{
			if (c == 1)
				plotProps.GetBrushSettings().dgok(new Vector2Pair(x, plotProps.GetBrushSettings().dgoj().GetY()));
			else
				plotProps.GetBrushSettings().dgok(new Vector2Pair(x, y));
			return;
		}
		// Reached only for three or more arguments. The loop still read the first two, but none
		// are applied, and the count is reported.
		ApplyTitle(String.Format(ResourceStrings2.GetString(-923462698), c));
	}
}

internal sealed class SectionHeader7
{
	public byte tag;

	public int headerSize;

	public int tableSize;

	public int blockSize;

	/// <summary>
	/// Needs at least 10 bytes, otherwise indexing throws IndexOutOfRangeException. The tag must be
	/// 3, and each size is a 24-bit big-endian value: bytes 00 01 00 give 256. The checks require
	/// tableSize ≤ blockSize ≤ buf.Length.
	/// </summary>
	public SectionHeader7(byte[] buf)
	{
		tag = buf[0];
		if (tag != 3) throw new InvalidOperationException(ResourceStrings2.GetString(-923715163));
		headerSize = buf[1] << 16 | buf[2] << 8 | buf[3];
		tableSize = buf[4] << 16 | buf[5] << 8 | buf[6];
		blockSize = buf[7] << 16 | buf[8] << 8 | buf[9];
		if (tableSize > blockSize)
			throw new InvalidOperationException(ResourceStrings2.GetString(-923715171));
		if (blockSize > buf.Length)
			throw new InvalidOperationException(ResourceStrings2.GetString(-923715276));
	}
}
