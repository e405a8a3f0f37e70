/*
 * Collects small internal helpers for CAD and IFC handling: factories that hand out fresh IFC
 * entity and type instances, element and context providers, and several binary and text readers.
 * CadEntityHeader and ChunkHeader5 pull fixed-layout fields from a stream in a set order, so
 * moving any read shifts every later field. EncodingState2 keeps process-wide static settings,
 * plus one per-thread index, and GetLimit combines two of them into a size limit. LinkedNode2
 * builds a doubly linked chain of payloads that is compared by value from a given node forward.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.Primitives;

internal sealed class IfcAirToAirHeatRecoveryFactory : IEntityProvider2
{
	/// <summary>
	/// Builds a new IfcAirToAirHeatRecovery4 on each call, so callers never share one entity
	/// instance.
	/// </summary>
	public IIfcEntity GetEntity()
	{
		return new IfcAirToAirHeatRecovery4();
	}
}

internal sealed class IfcTranslationalStiffnessSelectFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcTranslationalStiffnessSelect4();
	}
}

internal sealed class PointSet : ContentBlock, IContentElement, IChildProvider, IPoint3DProvider, IMeasurable
{
	public IMeshElement[] GetChildren()
	{
		return children;
	}

	public ZenviNor.Primitives.Point3D GetPosition3D()
	{
		return position;
	}

	/// <summary>
	/// Ignores both the scope and the lookup and reports the constant 6.
	/// </summary>
	protected override int ReadValue(ContextScope scope, IStringLookup lookup)
	{
		return 6;
	}

	private IMeshElement[] children;

	private ZenviNor.Primitives.Point3D position;
}

internal sealed class EncodingState2
{
	static EncodingState2()
	{
		ResetDefaults();
	}

	/// <summary>
	/// The static constructor runs this before first use, and it can be called again to restore
	/// defaults; locked is not touched, so it keeps false or whatever SetLocked last stored.
	/// </summary>
	internal static void ResetDefaults()
	{
		mode = 48;
		enabled = true;
		threadIndex = 0;
		threadIndex = 0;
	}

	/// <summary>
	/// Yields 256 only when mode is 128 and enabled is false; every other combination, including
	/// the defaults of mode 48 with enabled true, yields 4096.
	/// </summary>
	internal static int GetLimit()
	{
		if (mode == 128 && !enabled)
		{
			return 256;
		}
		return 4096;
	}

	internal static int GetThreadIndex()
	{
		return threadIndex;
	}

	internal static void SetThreadIndex(int value)
	{
		threadIndex = value;
	}

	internal static int GetMode()
	{
		return mode;
	}

	internal static void SetMode(int value)
	{
		mode = value;
	}

	internal static bool IsEnabled()
	{
		return enabled;
	}

	internal static void SetEnabled(bool value)
	{
		enabled = value;
	}

	internal static bool IsLocked()
	{
		return locked;
	}

	internal static void SetLocked(bool value)
	{
		locked = value;
	}

	private static int mode;

	private static bool enabled;

	private static bool locked;

	/// <summary>
	/// Each thread has its own copy starting at 0, so a ResetDefaults call only resets the calling
	/// thread's index.
	/// </summary>
	[ThreadStatic]
	private static int threadIndex;
}

internal sealed class HexIntListParser : NameValidator
{
	internal int[] GetParsedValues()
	{
		return parsedValues;
	}

	private void SetParsedValues(int[] values)
	{
		parsedValues = values;
	}

	/// <summary>
	/// Accepts only a non-empty string of hex tokens separated by single spaces, e.g. "1F A" gives
	/// {31, 10} and "FFFFFFFF" gives {-1}; a doubled, leading or trailing space yields an empty
	/// token that fails TryParse, as do a "0x" prefix or a sign. parsedValues is replaced only when
	/// every token parses, so a failed call leaves the previous result in place.
	/// </summary>
	internal override bool IsValidName(string text)
	{
		try
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			string[] parts = text.Split(new char[] { ' ' });
			int[] values = new int[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				int value;
				if (!int.TryParse(parts[i], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
				{
					return false;
				}
				values[i] = value;
			}
			SetParsedValues(values);
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}

	private int[] parsedValues;
}

internal abstract class Matrix4Writer : CodecBase4
{
	/// <summary>
	/// Fixed at 16 entries, the flat size of a 4x4 matrix.
	/// </summary>
	internal int GetMatrixSize()
	{
		return 16;
	}

	/// <summary>
	/// A null state throws, while an element that is not a CoefficientBase, a missing header or any
	/// read failure returns false; a failure partway through leaves the target with a partly filled
	/// array.
	/// </summary>
	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			throw new Exception(ResourceStrings2.GetString(-923393497));
		}
		CoefficientBase target = element as CoefficientBase;
		if (target == null)
		{
			return false;
		}
		if (state.GetHeader() == null)
		{
			return false;
		}
		if (GetMatrixSize() < 16)
		{
			return false;
		}
		try
		{
			target.SetCoefficients(new double[GetMatrixSize()]);
			double[] coefficients = target.GetCoefficients();
			// Slots 3, 7, 11 and 15 are preset to 0, 0, 0 and 1 and never read, so the last entry
			// of each group of four is fixed.
			coefficients[11] = 0.0;
			coefficients[7] = 0.0;
			coefficients[3] = 0.0;
			coefficients[15] = 1.0;
			// The loop stops at 14 so slot 15 keeps its 1; of the 15 passes, three are skipped, so
			// exactly 12 doubles are read from the header.
			for (int i = 0; i < 15; i++)
			{
				switch (i)
				{
				case 3:
				case 7:
				case 11:
					break;
				default:
					target.GetCoefficients()[i] = state.GetHeader().ReadDouble();
					break;
				}
			}
		}
		catch (Exception)
		{
			return false;
		}
		return true;
	}
}

internal sealed class XmlEntryEnumerator : XmlElementHandler2
{
	internal override string GetName()
	{
		return ResourceStrings2.GetString(-923390307);
	}

	internal override IEnumerable<ChildElementNode> GetChildNodes(XmlElement element)
	{
		List<ChildElementNode> result = new List<ChildElementNode>();
		// The returned list always holds exactly one node wrapping the given element.
		result.Add(new XmlNamedNode(element));
		return result;
	}
}

internal sealed class DefaultContextProvider2 : ExtendedByteDecoder
{
	internal override StyledElement CreateElement()
	{
		return new DelimiterProvider();
	}
}

internal sealed class DsjContextProvider : ConditionalWriterBase
{
	protected override bool ShouldWriteExtra()
	{
		return true;
	}

	internal override StyledElement CreateElement()
	{
		return new DefaultLineCode();
	}
}

internal sealed class CadEntityHeader : RecordBase6
{
	public FlaggedRecord GetPage()
	{
		return page;
	}

	private void SetPage(FlaggedRecord value)
	{
		page = value;
	}

	/// <summary>
	/// After the FlaggedRecord it reads twelve UInt32 values, a Single, an Int32 and two more
	/// UInt32 values, 64 bytes of little-endian fields, then the record groups; it returns this so
	/// the call can be chained after construction.
	/// </summary>
	public CadEntityHeader ReadFrom(BinaryReader reader)
	{
		FlaggedRecord record = default(FlaggedRecord);
		SetPage(record.ReadFrom(reader));
		value1 = reader.ReadUInt32();
		value2 = reader.ReadUInt32();
		value3 = reader.ReadUInt32();
		objectSize = reader.ReadUInt32();
		value5 = reader.ReadUInt32();
		value6 = reader.ReadUInt32();
		value7 = reader.ReadUInt32();
		value8 = reader.ReadUInt32();
		handleOffset = reader.ReadUInt32();
		value10 = reader.ReadUInt32();
		value11 = reader.ReadUInt32();
		value12 = reader.ReadUInt32();
		scaleFactor = reader.ReadSingle();
		revision = reader.ReadInt32();
		markerOffset = reader.ReadUInt32();
		markerSize = reader.ReadUInt32();
		// The groups are read using the page obtained first, and both names are looked up in those
		// groups, so these three steps must stay last and in this order.
		groups = RecordReader7.ReadRecords(reader, GetPage(), false);
		primaryName = RecordReader7.FindValue(groups, NameKey2.Primary);
		secondaryName = RecordReader7.FindValue(groups, NameKey2.Secondary);
		return this;
	}

	private FlaggedRecord page;

	public uint value1;

	public uint value2;

	public uint value3;

	public uint objectSize;

	public uint value5;

	public uint value6;

	public uint value7;

	public uint value8;

	public uint handleOffset;

	public uint value10;

	public uint value11;

	public uint value12;

	public float scaleFactor;

	public int revision;

	public uint markerOffset;

	public uint markerSize;

	public ColorTable2[] groups;

	public string primaryName;

	public string secondaryName;
}

internal sealed class DisplayName : ResolverBase
{
	internal override string GetAttributeName()
	{
		return ResourceStrings2.GetString(-923395180);
	}
}

internal sealed class PayloadHolder6
{
	public PayloadHolder6(HeaderValues context, byte[] payload)
	{
		this.context = context;
		this.payload = payload;
	}

	public byte[] GetPayload()
	{
		return payload;
	}

	public HeaderValues GetContext()
	{
		return context;
	}

	private byte[] payload;

	private HeaderValues context;
}

internal class CadAngularDimension3PtObject : DimensionRenderer
{
	public CadAngularDimension3PtObject(BitWriter5 context, CadAngularDimension cadDimension, DimensionData document) : base(context, cadDimension, document, AcDbObjectType.DIMENSION_ANG_3Pt)
	{
		angularDimension = cadDimension;
	}

	/// <summary>
	/// The base output comes first, followed by the block translation vector and four points in a
	/// fixed order; the method always reports true.
	/// </summary>
	protected override bool HasExtraData()
	{
		base.HasExtraData();
		base.FillPoint(angularDimension.BlockTranslationVector);
		base.WritePoint3D(angularDimension.DefinitionPoint);
		base.WritePoint3D(angularDimension.RightBottomPoint);
		base.WritePoint3D(angularDimension.RightTopPoint);
		base.WritePoint3D(angularDimension.LeftBottomPoint);
		return true;
	}

	protected override void UpdateStyleIndex()
	{
		// The mask 65530 clears bits 0 and 2 and any bit above 15; e.g. a DimensionType of 37 (32
		// + 4 + 1) gives a styleIndex of 32.
		styleIndex = angularDimension.DimensionType & 65530;
	}

	private readonly CadAngularDimension angularDimension;
}

internal sealed class StateResetHandler2 : RasterVariablesObject
{
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	/// <summary>
	/// Every string is routed into the value list and the base WriteString is not called.
	/// </summary>
	public override void WriteString(string value)
	{
		AddStringValue(value);
	}

	protected override void OnInitialize()
	{
		OnUpdate();
		base.OnInitialize();
	}
}

internal sealed class ChunkHeader5
{
	public ulong GetId()
	{
		return id;
	}

	public void SetId(ulong value)
	{
		id = value;
	}

	public ushort GetTypeCode()
	{
		return typeCode;
	}

	private void SetTypeCode(ushort value)
	{
		typeCode = value;
	}

	/// <summary>
	/// 54700 is the same marker value that ReadFrom scans for.
	/// </summary>
	public bool IsTerminator()
	{
		return GetTypeCode() == 54700;
	}

	public string GetTypeName()
	{
		return typeName;
	}

	private void SetTypeName(string value)
	{
		typeName = value;
	}

	/// <summary>
	/// Call this before GetDefinition, whose dictionary indexer throws KeyNotFoundException on an
	/// unknown name; a null type name, as left when ReadFrom hit the end early, makes ContainsKey
	/// throw ArgumentNullException.
	/// </summary>
	public bool HasDefinition()
	{
		Dictionary<string, EntityCode> dictionary = CadObjectFactory2.KindByName;
		return dictionary.ContainsKey(GetTypeName());
	}

	public EntityCode GetDefinition()
	{
		Dictionary<string, EntityCode> dictionary = CadObjectFactory2.KindByName;
		return dictionary[GetTypeName()];
	}

	public int GetValueA()
	{
		return valueA;
	}

	private void SetValueA(int value)
	{
		valueA = value;
	}

	public int GetValueB()
	{
		return valueB;
	}

	private void SetValueB(int value)
	{
		valueB = value;
	}

	public int GetValueC()
	{
		return valueC;
	}

	private void SetValueC(int value)
	{
		valueC = value;
	}

	public int GetValueD()
	{
		return valueD;
	}

	private void SetValueD(int value)
	{
		valueD = value;
	}

	public int GetValueE()
	{
		return valueE;
	}

	private void SetValueE(int value)
	{
		valueE = value;
	}

	/// <summary>
	/// Reads two bytes at a time until it meets 54700 or the stream runs out, so the marker is
	/// found only at an even offset from the starting position; e.g. a marker read at offsets 10
	/// and 11 leaves the position at 12 and sets id to 10. If the stream ends first, id is still
	/// set to the position minus 2 and every other field keeps its earlier value.
	/// </summary>
	public void ReadFrom(ByteStreamReader2 reader)
	{
		do
		{
			SetTypeCode(reader.ReadUInt16());
		}
		while (GetTypeCode() != 54700 && reader.HasRemaining());
		SetId(reader.GetPosition() - 2UL);
		if (!reader.HasRemaining())
		{
			return;
		}
		// After the marker come a name read with length 6, then A, B and C each followed by 4
		// skipped bytes, then D and E back to back, and finally 8 more skipped bytes.
		SetTypeName(reader.ReadString(6U));
		SetValueA(reader.ReadInt32());
		reader.Skip(4UL);
		SetValueB(reader.ReadInt32());
		reader.Skip(4UL);
		SetValueC(reader.ReadInt32());
		reader.Skip(4UL);
		SetValueD(reader.ReadInt32());
		SetValueE(reader.ReadInt32());
		reader.Skip(8UL);
	}

	private ulong id;

	private ushort typeCode;

	private string typeName;

	private int valueA;

	private int valueB;

	private int valueC;

	private int valueD;

	private int valueE;
}

internal sealed class LinkedNode2
{
	public LinkedNode2(PseudoClassKind payload)
	{
		this.payload = payload;
	}

	public LinkedNode2 GetNext()
	{
		return next;
	}

	/// <summary>
	/// Walks the previous links back to the head of the chain, taking time proportional to its
	/// length on each call.
	/// </summary>
	internal LinkedNode2 GetFirst()
	{
		LinkedNode2 result = this;
		while (result.previous != null)
		{
			result = result.previous;
		}
		return result;
	}

	internal LinkedNode2 GetLast()
	{
		LinkedNode2 result = this;
		while (result.next != null)
		{
			result = result.next;
		}
		return result;
	}

	public bool HasNext()
	{
		return next != null;
	}

	public PseudoClassKind GetPayload()
	{
		return payload;
	}

	/// <summary>
	/// Links both directions and returns the attached node, so calls can chain as
	/// a.AttachNext(b).AttachNext(c); a node that was attached here before keeps its previous link
	/// to this node.
	/// </summary>
	internal LinkedNode2 AttachNext(LinkedNode2 rootNode)
	{
		next = rootNode;
		rootNode.previous = this;
		return next;
	}

	/// <summary>
	/// Works as a prefix test: payloads must match position by position, and the walk succeeds as
	/// soon as node's chain ends, so A→B→C is equivalent to A→B while A→B is not equivalent to
	/// A→B→C.
	/// </summary>
	internal bool IsEquivalent(LinkedNode2 node)
	{
		if (GetPayload() != node.GetPayload())
		{
			return false;
		}
		if (HasNext() != node.HasNext())
		{
			if (!node.HasNext())
			{
				return true;
			}
			return false;
		}
		return !HasNext() || GetNext().IsEquivalent(node.GetNext());
	}

	/// <summary>
	/// Identical references, including two nulls, are equal at once; otherwise the chains are
	/// compared by value from each node forward, with previous links ignored.
	/// </summary>
	public static bool operator ==(LinkedNode2 firstValue, LinkedNode2 secondValue)
	{
		if ((object)firstValue == (object)secondValue)
		{
			return true;
		}
		if ((object)firstValue == null || (object)secondValue == null)
		{
			return false;
		}
		return AreEqual(firstValue, secondValue);
	}

	public static bool operator !=(LinkedNode2 firstValue, LinkedNode2 secondValue)
	{
		return !(firstValue == secondValue);
	}

	/// <summary>
	/// Uses the same forward value comparison as ==, so nodes at different places in separate
	/// chains can be equal.
	/// </summary>
	public override bool Equals(object rootObject)
	{
		if (rootObject == null)
		{
			return false;
		}
		LinkedNode2 other = rootObject as LinkedNode2;
		if (other == null)
		{
			return false;
		}
		return AreEqual(other, this);
	}

	/// <summary>
	/// Copies this node and its successors only; the head of the copy has no previous link even
	/// when this node has one, and recursion depth grows with the remaining chain length.
	/// </summary>
	internal LinkedNode2 Clone()
	{
		LinkedNode2 copy = new LinkedNode2(GetPayload());
		if (HasNext())
		{
			copy.AttachNext(GetNext().Clone());
		}
		return copy;
	}

	/// <summary>
	/// Equal only when both chains have the same length and matching payloads at every position,
	/// checked recursively one node at a time.
	/// </summary>
	private static bool AreEqual(LinkedNode2 rootNodeA, LinkedNode2 rootNodeB)
	{
		if (rootNodeA.GetPayload() != rootNodeB.GetPayload())
		{
			return false;
		}
		if (rootNodeA.HasNext() != rootNodeB.HasNext())
		{
			return false;
		}
		return !rootNodeA.HasNext() || AreEqual(rootNodeA.GetNext(), rootNodeB.GetNext());
	}

	private readonly PseudoClassKind payload;

	private LinkedNode2 next;

	private LinkedNode2 previous;
}
