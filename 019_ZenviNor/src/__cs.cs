/*
 * Gathers small pieces of a drawing and metafile library: stroke offset settings taken from a text
 * layout, binary record readers, a region tree that is either serialized with a checksum or
 * rebuilt into shapes, CAD object writers, and a clear-text CGM exporter. Each class works through
 * its own base class and the objects passed to it. The readers consume fields in a fixed order
 * from a BinaryReader or stream, so the order of their reads is the file layout. The CAD writers
 * depend on the order of base calls around their own steps, such as resetting or seeking before
 * the base writes or reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Wipeout;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cgm;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Export;

/// <summary>
/// Captures stroke settings from a TextLayout3 once, then applies them to any number of geometry
/// pairs through ApplyTo.
/// </summary>
internal sealed class StrokeStyle
{
	/// <summary>
	/// A value of -1 marks that no offset is applied; a positive value becomes the offset scale.
	/// </summary>
	private float thickness;

	private float extent;

	private CapStyle startCap;

	private PathGeometry2 leftGeometry;

	private PathGeometry2 rightGeometry;

	private JoinStyle joinStyle;

	private bool isClosed;

	/// <summary>
	/// ClipMode decides thickness and closure. None gives -1 and open. Open takes the padding as it
	/// is and stays open. Closed takes the padding and closes, but a padding of exactly 0 falls
	/// back to -1 and open. Any other mode throws.
	/// </summary>
	public StrokeStyle(TextLayout3 layout)
	{
	    switch (layout.GetFont())
	    {
		    case ClipMode.None:
			    thickness = -1f;
			    isClosed = false;
			    break;
		    case ClipMode.Open:
			    thickness = layout.GetPadding();
			    isClosed = false;
			    break;
		    case ClipMode.Closed:
			    if (0f == layout.GetPadding())
			    {
				    thickness = -1f;
				    isClosed = false;
			    }
			    else
			    {
				    thickness = layout.GetPadding();
				    isClosed = true;
			    }
			    break;
		    default:
			    throw new InvalidOperationException(ResourceStrings2.GetString(-922952197));
	    }
		// The remaining settings are copied in every mode, even when the stroke is disabled.
		extent = layout.GetBorderWidth();
		startCap = layout.GetBrush();
		leftGeometry = layout.GetOutlinePath();
		rightGeometry = layout.GetFillRegion();
		joinStyle = layout.GetStringFormat();
	}

	/// <summary>
	/// True only for Open mode with zero padding, because the constructor turns Closed mode with
	/// zero padding into -1.
	/// </summary>
	public bool HasZeroThickness()
	{
		return thickness == 0f;
	}

	/// <summary>
	/// Returns false without touching either geometry when thickness is zero or negative. That
	/// covers None, Closed with zero padding, and Open with non-positive padding. Otherwise it
	/// builds a fresh GeoOffsetOperation from the stored settings and runs it.
	/// </summary>
	public bool ApplyTo(PathGeometry2 first, PathGeometry2 second)
	{
		if (thickness <= 0f)
		{
			return false;
		}
		GeoOffsetOperation operation = new GeoOffsetOperation();
		operation.SetStartCap(startCap);
		operation.SetLeftGeometry(leftGeometry);
		operation.SetRightGeometry(rightGeometry);
		operation.SetEndCap(joinStyle);
		operation.SetExtent(extent);
		operation.SetScale(thickness);
		operation.SetIsClosed(isClosed);
		// The argument order is reversed here: second is passed before first.
		operation.Offset(second, first);
		return true;
	}
}

/// <summary>
/// Base for renderers that wrap an inner FrameRenderer. Its values are derived once, in the
/// constructor, from the brush's horizontal span and from bounds.Top.
/// </summary>
internal abstract class IndexedBlock2 : FrameRenderer
{
	private FrameRenderer inner;

	private int lastIndex;

	private int extraCount;

	private int firstValue;

	private int firstValueShifted;

	private int maskBits;

	private int length;

	/// <summary>
	/// Example: a brush span of Left 3 and Right 10 with bounds.Top 16 gives firstValue 3,
	/// firstValueShifted 12, extraCount 7, length 16, lastIndex 15 and maskBits 63. The shifted and
	/// mask values multiply by 4, so a Top above int.MaxValue / 4 wraps.
	/// </summary>
	protected IndexedBlock2(FrameRenderer renderer, IntRect bounds, Brush5 brush)
	{
		SetInner(renderer);
		int left = brush.bzpc().Left;
		int right = brush.bzpc().Right;
		SetFirstValue(left);
		SetFirstValueShifted(left * 4);
		SetExtraCount(right - left);
		SetLength(bounds.Top);
		SetLastIndex(bounds.Top - 1);
		SetMaskBits(bounds.Top * 4 - 1);
	}

	protected FrameRenderer GetInner()
	{
		return inner;
	}

	protected void SetInner(FrameRenderer value)
	{
		inner = value;
	}

	protected int GetLastIndex()
	{
		return lastIndex;
	}

	protected void SetLastIndex(int value)
	{
		lastIndex = value;
	}

	protected int GetExtraCount()
	{
		return extraCount;
	}

	protected void SetExtraCount(int value)
	{
		extraCount = value;
	}

	protected int GetFirstValue()
	{
		return firstValue;
	}

	protected void SetFirstValue(int value)
	{
		firstValue = value;
	}

	protected int GetFirstValueShifted()
	{
		return firstValueShifted;
	}

	protected void SetFirstValueShifted(int value)
	{
		firstValueShifted = value;
	}

	protected int GetMaskBits()
	{
		return maskBits;
	}

	protected void SetMaskBits(int value)
	{
		maskBits = value;
	}

	protected int GetLength()
	{
		return length;
	}

	protected void SetLength(int value)
	{
		length = value;
	}

	/// <summary>
	/// The indexed-row write and the single-value write both throw InvalidOperationException
	/// whenever they are called at this level.
	/// </summary>
	public override void WriteIndexedRow(int x, int y, byte[] indices, short[] values)
	{
		throw new InvalidOperationException(ResourceStrings2.GetString(-922958167));
	}

	public override void WriteSingle(int x, int y, int count, byte value)
	{
		throw new InvalidOperationException(ResourceStrings2.GetString(-922958167));
	}
}

/// <summary>
/// Matches only when the document passes the shared format check and also contains a fixed resource
/// string.
/// </summary>
internal sealed class FlagChecker : FormatMatcher
{
	public override bool Matches(IDrawingDocument document, string value)
	{
		if (!FormatMatcher.IsRecognizedFormat(document))
		{
			return false;
		}
		return document.Contains(ResourceStrings2.GetString(-923506141));
	}
}

/// <summary>
/// A three-part version number compared field by field. The byte count of 12 matches its three
/// 4-byte int fields.
/// </summary>
internal sealed class VersionInfo : ArrayBase
{
	private int major;

	private int minor;

	private int revision;

	internal int GetMajor()
	{
		return major;
	}

	internal void SetMajor(int value)
	{
		major = value;
	}

	internal int GetMinor()
	{
		return minor;
	}

	internal void SetMinor(int value)
	{
		minor = value;
	}

	internal int GetRevision()
	{
		return revision;
	}

	internal void SetRevision(int value)
	{
		revision = value;
	}

	/// <summary>
	/// Two versions are equal only when major, minor and revision all match.
	/// </summary>
	protected bool IsSameVersion(VersionInfo other)
	{
		if (GetMajor() == other.GetMajor() && GetMinor() == other.GetMinor())
		{
			return GetRevision() == other.GetRevision();
		}
		return false;
	}

	/// <summary>
	/// Requires the exact same runtime type before the numbers are compared.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsSameVersion((VersionInfo)obj);
	}

	/// <summary>
	/// Combines the fields by multiplying by 397 and XOR-ing. Example: version 1.2.3 gives 1*397 =
	/// 397, then 397 ^ 2 = 399, then 399*397 = 158403, then 158403 ^ 3 = 158400. Equal versions
	/// hash alike because only the compared fields are used.
	/// </summary>
	public override int GetHashCode()
	{
		int majorHash = GetMajor() * 397;
		int combined = majorHash ^ GetMinor();
		int scaled = combined * 397;
		return scaled ^ GetRevision();
	}

	internal override int GetByteCount()
	{
		return 12;
	}
}

/// <summary>
/// Reads a text style descriptor in three parts: a handle list, then 14 four-byte scalar fields (56
/// bytes), then a nested payload read by an EntityListReader bound to the same descriptor.
/// </summary>
internal sealed class RecordReader5 : RecordParserBase
{
	internal override KindedBase ReadPayload(BinaryReader reader)
	{
		TextStyleDescriptor descriptor = new TextStyleDescriptor();
		// The order of these reads is the on-disk layout; moving any line shifts every later
		// field. BinaryReader reads little-endian.
		descriptor.SetHandle(RecordArrayReaders.ReadIntList(reader));
		descriptor.SetFormatFlags((StringFormatOptions)reader.ReadUInt32());
		descriptor.SetFontSlant(EnumConverter.ToCode(reader.ReadInt32()));
		// The value is read as signed and cast through uint, so in the default unchecked context
		// all 32 bits carry over unchanged.
		descriptor.SetOutlineColor((ColorRecord)(uint)reader.ReadInt32());
		descriptor.SetFillColor((ColorRecord)reader.ReadUInt32());
		descriptor.SetColorValue((DigitSubstitution)reader.ReadUInt32());
		descriptor.SetFontId(EnumConverter.ToCode(reader.ReadInt32()));
		descriptor.SetWidthFactor(reader.ReadSingle());
		descriptor.SetJustification((HotkeyPrefix)reader.ReadInt32());
		descriptor.SetLineSpacing(reader.ReadSingle());
		descriptor.SetHeightScale(reader.ReadSingle());
		descriptor.SetObliqueAngle(reader.ReadSingle());
		descriptor.SetTrimming((TextTrimmingMode)reader.ReadInt32());
		descriptor.SetCharsetCode(reader.ReadInt32());
		descriptor.SetBackgroundMode(reader.ReadInt32());
		// The nested reader's result is cast to MeshBuffers; any other result type throws
		// InvalidCastException.
		descriptor.SetExtendedPayload((MeshBuffers)new EntityListReader(descriptor).ReadPayload(reader));
		return descriptor;
	}
}

/// <summary>
/// Replaces the incoming record with a ShortQuadData built from it and filled from four consecutive
/// Int16 values (8 bytes). It always reports success; a short stream ends in an
/// EndOfStreamException from BinaryReader. The reader is not disposed, so the caller's stream stays
/// open.
/// </summary>
internal sealed class TransformReader2 : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		ShortQuadData quad = new ShortQuadData(record);
		BinaryReader binaryReader = new BinaryReader(stream);
		quad.SetValueA(binaryReader.ReadInt16());
		quad.SetValueB(binaryReader.ReadInt16());
		quad.SetValueC(binaryReader.ReadInt16());
		quad.SetValueD(binaryReader.ReadInt16());
		record = quad;
		return true;
	}
}

/// <summary>
/// A region described by an array of TaggedNode trees. ToShape serializes it into a buffer framed
/// by a length and a checksum, and FirstShape rebuilds it into a StoreHandle by combining node
/// shapes.
/// </summary>
internal sealed class RegionRecord : HandleHolder3
{
	private uint id;

	private TaggedNode[] nodes;

	/// <summary>
	/// A 256-entry lookup table, filled in the static constructor and consulted by ComputeChecksum
	/// once per byte.
	/// </summary>
	private static readonly uint[] crcTable;

	internal uint GetId()
	{
		return id;
	}

	internal void SetId(uint value)
	{
		id = value;
	}

	internal TaggedNode[] GetNodes()
	{
		return nodes;
	}

	internal void SetNodes(TaggedNode[] value)
	{
		nodes = value;
	}

	/// <summary>
	/// Equal only when the base handle comparison, the id and the node arrays all agree.
	/// </summary>
	protected bool IsEqualTo(RegionRecord other)
	{
		if (HandleEquals(other) && id == other.id)
		{
			return TextLayout2.ArraysEqual(nodes, other.nodes);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if ((object)this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((RegionRecord)obj);
	}

	/// <summary>
	/// Mixes the base hash, the id and the array hash with the same multiply-by-397-and-XOR
	/// pattern, so records that are equal field by field hash alike.
	/// </summary>
	public override int GetHashCode()
	{
		int baseHash = base.GetHashCode() * 397;
		int combined = baseHash ^ (int)id;
		return combined * 397 ^ ArrayHelper.GetArrayHashCode(nodes);
	}

	/// <summary>
	/// Size of the serialized body: 8 bytes plus each non-null node's own size, with null entries
	/// adding nothing. Example: nodes of 12 and 20 with a null between them give 8 + 12 + 20 = 40.
	/// </summary>
	internal override int GetKind()
	{
		int size = 8;
		TaggedNode[] array = GetNodes();
		for (int i = 0; i < array.Length; i++)
		{
			TaggedNode node = array[i];
			if (node != null)
			{
				size += node.GetKind();
			}
		}
		return size;
	}

	/// <summary>
	/// Formats every node, nulls included, with one resource pattern, then wraps the base text, the
	/// id and the node text in a second pattern.
	/// </summary>
	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		TaggedNode[] array = GetNodes();
		for (int i = 0; i < array.Length; i++)
		{
			TaggedNode node = array[i];
			stringBuilder.AppendFormat(ResourceStrings2.GetString(-923729997), node);
		}
		return string.Format(ResourceStrings2.GetString(-923733029), base.ToString(), id, stringBuilder);
	}

	/// <summary>
	/// Lays out GetKind() + 8 bytes. Bytes 0–3 hold the body length, bytes 4–7 start at zero and
	/// later receive the checksum, and __ne5c0762881e26772641c6f9a writes the body from byte 8 on.
	/// For a body of 40 the buffer is 48 bytes.
	/// </summary>
	internal StoreHandle ToShape()
	{
		byte[] data = new byte[GetKind() + 8];
		BinaryWriter output = new BinaryWriter(new MemoryStream(data));
		// BinaryWriter writes the int little-endian, which is how ComputeChecksum reads it back.
		output.Write(GetKind());
		output.Write(0);
		new RegionObject().__ne5c0762881e26772641c6f9a(this, output);
		// Must run after the body is written, since it hashes bytes 8 onward.
		ComputeChecksum(data);
		StoreHandle handle = new StoreHandle();
		// When the new handle has no source buffer, the handle is returned without the serialized
		// bytes.
		ByteBuffer buffer = handle.GetSource();
		if (buffer != null)
		{
			buffer.SetData(data);
			return new StoreHandle(buffer);
		}
		return handle;
	}

	/// <summary>
	/// Reads the body length from bytes 0–3 (little-endian) and runs a table-driven, right-shifting
	/// checksum over that many bytes from offset 8. The checksum starts from 0 and has no final
	/// inversion, and the result is stored little-endian in bytes 4–7. The array must hold at least
	/// length + 8 bytes, or indexing throws.
	/// </summary>
	internal void ComputeChecksum(byte[] data)
	{
		uint crc = 0u;
		int length = data[0] | data[1] << 8 | data[2] << 16 | data[3] << 24;
		for (int i = 0; i < length; i++)
		{
			// Each step XORs the byte into the running value, shifts the value right by 8, and
			// XORs in the table entry picked by the low byte of that first XOR.
			uint index = data[i + 8];
			index ^= crc;
			crc >>= 8;
			crc ^= crcTable[(int)index & 255];
		}
		data[4] = (byte)(crc & 255u);
		data[5] = (byte)((crc >> 8) & 255u);
		data[6] = (byte)((crc >> 16) & 255u);
		data[7] = (byte)((crc >> 24) & 255u);
	}

	/// <summary>
	/// Uses only the first non-null node and ignores later ones. An empty or all-null array yields
	/// a fresh, untouched StoreHandle.
	/// </summary>
	internal StoreHandle FirstShape()
	{
		StoreHandle result = new StoreHandle();
		TaggedNode[] array = GetNodes();
		for (int i = 0; i < array.Length; i++)
		{
			TaggedNode node = array[i];
			if (node != null)
			{
				return BuildShape(node);
			}
		}
		return result;
	}

	/// <summary>
	/// Works recursively. Each boolean tag builds its left and right operands first, merges the
	/// right result into the left handle with the method chosen for that tag, and returns the left
	/// handle. Rect and path tags are leaves built from their inner data. Empty and Infinite return
	/// new handles prepared by Commit or Flush. An inner object of the wrong type throws
	/// InvalidCastException, and any other tag throws ArgumentOutOfRangeException.
	/// </summary>
	private StoreHandle BuildShape(TaggedNode node)
	{
		switch (node.GetTag())
		{
			case RegionNodeKind.RegionNodeDataTypeAnd:
			{
				BooleanExpression expression = (BooleanExpression)node.GetInner();
				StoreHandle left = BuildShape(expression.GetLeft());
				StoreHandle right = BuildShape(expression.GetRight());
				left.Add(right);
				return left;
			}
			case RegionNodeKind.RegionNodeDataTypeOr:
			{
				BooleanExpression expression = (BooleanExpression)node.GetInner();
				StoreHandle left = BuildShape(expression.GetLeft());
				StoreHandle right = BuildShape(expression.GetRight());
				left.Remove(right);
				return left;
			}
			case RegionNodeKind.RegionNodeDataTypeXor:
			{
				BooleanExpression expression = (BooleanExpression)node.GetInner();
				StoreHandle left = BuildShape(expression.GetLeft());
				StoreHandle right = BuildShape(expression.GetRight());
				left.Insert(right);
				return left;
			}
			case RegionNodeKind.RegionNodeDataTypeExclude:
			{
				BooleanExpression expression = (BooleanExpression)node.GetInner();
				StoreHandle left = BuildShape(expression.GetLeft());
				StoreHandle right = BuildShape(expression.GetRight());
				left.Set(right);
				return left;
			}
			case RegionNodeKind.RegionNodeDataTypeComplement:
			{
				BooleanExpression expression = (BooleanExpression)node.GetInner();
				StoreHandle left = BuildShape(expression.GetLeft());
				StoreHandle right = BuildShape(expression.GetRight());
				left.Attach(right);
				return left;
			}
			case RegionNodeKind.RegionNodeDataTypeRect:
				return new StoreHandle(((FloatRect3)node.GetInner()).CreateLayer());
			case RegionNodeKind.RegionNodeDataTypePath:
				return new StoreHandle(((TypedCountKey)node.GetInner()).GetKey().cfwj());
			case RegionNodeKind.RegionNodeDataTypeEmpty:
			{
				StoreHandle result = new StoreHandle();
				result.Commit();
				return result;
			}
			case RegionNodeKind.RegionNodeDataTypeInfinite:
			{
				StoreHandle result = new StoreHandle();
				result.Flush();
				return result;
			}
		}
		throw new ArgumentOutOfRangeException();
	}

	/// <summary>
	/// Fills the lookup table once for the type, before any checksum is computed.
	/// </summary>
	static RegionRecord()
	{
		crcTable = new uint[]
		{
			0u,
			1996959894u,
			3993919788u,
			2567524794u,
			124634137u,
			1886057615u,
			3915621685u,
			2657392035u,
			249268274u,
			2044508324u,
			3772115230u,
			2547177864u,
			162941995u,
			2125561021u,
			3887607047u,
			2428444049u,
			498536548u,
			1789927666u,
			4089016648u,
			2227061214u,
			450548861u,
			1843258603u,
			4107580753u,
			2211677639u,
			325883990u,
			1684777152u,
			4251122042u,
			2321926636u,
			335633487u,
			1661365465u,
			4195302755u,
			2366115317u,
			997073096u,
			1281953886u,
			3579855332u,
			2724688242u,
			1006888145u,
			1258607687u,
			3524101629u,
			2768942443u,
			901097722u,
			1119000684u,
			3686517206u,
			2898065728u,
			853044451u,
			1172266101u,
			3705015759u,
			2882616665u,
			651767980u,
			1373503546u,
			3369554304u,
			3218104598u,
			565507253u,
			1454621731u,
			3485111705u,
			3099436303u,
			671266974u,
			1594198024u,
			3322730930u,
			2970347812u,
			795835527u,
			1483230225u,
			3244367275u,
			3060149565u,
			1994146192u,
			31158534u,
			2563907772u,
			4023717930u,
			1907459465u,
			112637215u,
			2680153253u,
			3904427059u,
			2013776290u,
			251722036u,
			2517215374u,
			3775830040u,
			2137656763u,
			141376813u,
			2439277719u,
			3865271297u,
			1802195444u,
			476864866u,
			2238001368u,
			4066508878u,
			1812370925u,
			453092731u,
			2181625025u,
			4111451223u,
			1706088902u,
			314042704u,
			2344532202u,
			4240017532u,
			1658658271u,
			366619977u,
			2362670323u,
			4224994405u,
			1303535960u,
			984961486u,
			2747007092u,
			3569037538u,
			1256170817u,
			1037604311u,
			2765210733u,
			3554079995u,
			1131014506u,
			879679996u,
			2909243462u,
			3663771856u,
			1141124467u,
			855842277u,
			2852801631u,
			3708648649u,
			1342533948u,
			654459306u,
			3188396048u,
			3373015174u,
			1466479909u,
			544179635u,
			3110523913u,
			3462522015u,
			1591671054u,
			702138776u,
			2966460450u,
			3352799412u,
			1504918807u,
			783551873u,
			3082640443u,
			3233442989u,
			3988292384u,
			2596254646u,
			62317068u,
			1957810842u,
			3939845945u,
			2647816111u,
			81470997u,
			1943803523u,
			3814918930u,
			2489596804u,
			225274430u,
			2053790376u,
			3826175755u,
			2466906013u,
			167816743u,
			2097651377u,
			4027552580u,
			2265490386u,
			503444072u,
			1762050814u,
			4150417245u,
			2154129355u,
			426522225u,
			1852507879u,
			4275313526u,
			2312317920u,
			282753626u,
			1742555852u,
			4189708143u,
			2394877945u,
			397917763u,
			1622183637u,
			3604390888u,
			2714866558u,
			953729732u,
			1340076626u,
			3518719985u,
			2797360999u,
			1068828381u,
			1219638859u,
			3624741850u,
			2936675148u,
			906185462u,
			1090812512u,
			3747672003u,
			2825379669u,
			829329135u,
			1181335161u,
			3412177804u,
			3160834842u,
			628085408u,
			1382605366u,
			3423369109u,
			3138078467u,
			570562233u,
			1426400815u,
			3317316542u,
			2998733608u,
			733239954u,
			1555261956u,
			3268935591u,
			3050360625u,
			752459403u,
			1541320221u,
			2607071920u,
			3965973030u,
			1969922972u,
			40735498u,
			2617837225u,
			3943577151u,
			1913087877u,
			83908371u,
			2512341634u,
			3803740692u,
			2075208622u,
			213261112u,
			2463272603u,
			3855990285u,
			2094854071u,
			198958881u,
			2262029012u,
			4057260610u,
			1759359992u,
			534414190u,
			2176718541u,
			4139329115u,
			1873836001u,
			414664567u,
			2282248934u,
			4279200368u,
			1711684554u,
			285281116u,
			2405801727u,
			4167216745u,
			1634467795u,
			376229701u,
			2685067896u,
			3608007406u,
			1308918612u,
			956543938u,
			2808555105u,
			3495958263u,
			1231636301u,
			1047427035u,
			2932959818u,
			3654703836u,
			1088359270u,
			936918000u,
			2847714899u,
			3736837829u,
			1202900863u,
			817233897u,
			3183342108u,
			3401237130u,
			1404277552u,
			615818150u,
			3134207493u,
			3453421203u,
			1423857449u,
			601450431u,
			3009837614u,
			3294710456u,
			1567103746u,
			711928724u,
			3020668471u,
			3272380065u,
			1510334235u,
			755167117u
		};
	}
}

/// <summary>
/// Parses a record stream into a GlbNode: an optional leading file header, a required object
/// header, then records until one of three things happens: the size limit is reached, a record has
/// link 0, or too little space remains.
/// </summary>
internal sealed class RecordStreamReader : StreamHolder2
{
	internal override DocumentFile CreateHandler()
	{
		GlbNode node = new GlbNode();
		// Saved so the stream can be rewound when the optional file header is absent.
		long position = GetStream().Position;
		BinaryHeader header = new BinaryHeader();
		FileHeaderParser2 fileHeaderParser = new FileHeaderParser2();
		if (fileHeaderParser.TryReadFileHeader(ref header, GetStream()))
		{
			IntRectangle bounds = header.GetHeader().bfsc();
			// A file header with zero width or height is read but not kept as the body. The stream
			// is not rewound in that case, so those bytes stay consumed.
			if (bounds.GetWidth() != 0 && bounds.GetHeight() != 0)
			{
				node.SetBody(header);
			}
		}
		else
		{
			GetStream().Seek(position, SeekOrigin.Begin);
		}
		ObjectHeaderData2 objectHeader = new ObjectHeaderData2();
		HeaderParser4 headerParser = new HeaderParser4();
		// The object header is mandatory; without it parsing stops with ReaderStateError.
		if (!headerParser.TryReadHeader(ref objectHeader, GetStream()))
		{
			throw new ReaderStateError();
		}
		node.SetHeader(objectHeader);
		MetaFileBuffer buffer = new MetaFileBuffer();
		// The limit is the header count in 2-byte units, plus the body record size when a body was
		// kept. Example: a count of 500 and no body stop reading at byte 1000.
		while (GetStream().Position < (long)(node.GetHeader().GetCount() * 2u) + (node.GetBody() == null ? 0 : node.GetBody().GetRecordSize()))
		{
			ShapeRecord5 record = new ShapeRecord5();
			long recordStart = GetStream().Position;
			if (!RecordReaderBase.TryReadHeader(ref record, GetStream()))
			{
				throw new ReaderIoError(ResourceStrings2.GetString(-922806097));
			}
			// The handler chosen by the record's link reads the payload and may replace the record
			// object by ref. Only records the handler accepts are stored.
			if (HandlerRegistry10.GetHandler(record.GetLink()).ReadFrom(ref record, GetStream()))
			{
				BitmapHeaderData bitmapHeader = record as BitmapHeaderData;
				// Bitmap header records are also collected in the current MetaFileBuffer. Once the
				// buffer reports complete, it is added to state ahead of the record itself, and a
				// new buffer starts.
				if (bitmapHeader != null)
				{
					buffer.AddRecord(bitmapHeader);
					if (buffer.IsComplete())
					{
						node.GetState().Add(buffer);
						buffer = new MetaFileBuffer();
					}
				}
				node.GetState().Add(record);
			}
			// A link of 0 ends the stream even if bytes remain before the limit.
			if (record.GetLink() == 0)
			{
				break;
			}
			// GetFlags gives the record's length in 2-byte units, measured from recordStart.
			// Example: flags 10 means 20 bytes; if the handler consumed 14, the remaining 6 are
			// skipped. Consuming more than 20 throws CorruptDataException.
			long consumed = (long)((int)(GetStream().Position - recordStart));
			long remaining = record.GetFlags() * 2u - consumed;
			if (remaining > 0L)
			{
				GetStream().Seek(remaining, SeekOrigin.Current);
			}
			else if (remaining < 0L)
			{
				throw new CorruptDataException(ResourceStrings2.GetString(-923691125));
			}
			// Stops when fewer than 6 bytes would remain before the limit after this record.
			long nextPosition = GetStream().Position + 6L;
			ulong headerSize = node.GetHeader().GetCount() * 2u;
			int bodySize;
			if (node.GetBody() == null)
			{
				bodySize = 0;
			}
			else
			{
				bodySize = node.GetBody().GetRecordSize();
			}
			if (nextPosition > (long)headerSize + (long)bodySize)
			{
				break;
			}
		}
		return node;
	}

	/// <summary>
	/// Probes without consuming. It returns false only when the object header cannot be read. The
	/// finally block restores the starting position even when a parser throws, and the exception
	/// still propagates.
	/// </summary>
	internal override bool IsValid()
	{
		bool result = true;
		long position = GetStream().Position;
		try
		{
			BinaryHeader header = new BinaryHeader();
			FileHeaderParser2 fileHeaderParser = new FileHeaderParser2();
			if (!fileHeaderParser.TryReadFileHeader(ref header, GetStream()))
			{
				GetStream().Seek(position, SeekOrigin.Begin);
			}
			ObjectHeaderData2 objectHeader = new ObjectHeaderData2();
			HeaderParser4 headerParser = new HeaderParser4();
			if (!headerParser.TryReadHeader(ref objectHeader, GetStream()))
			{
				result = false;
			}
		}
		finally
		{
			GetStream().Seek(position, SeekOrigin.Begin);
		}
		return result;
	}
}

/// <summary>
/// Holds the owner DimensionData and a DwgDocumentState context, alongside plain index, flag and
/// size values set by callers.
/// </summary>
internal sealed class ObjectHeader : HeaderBase
{
	private DwgDocumentState context;

	private DimensionData owner;

	private int index;

	private short flags;

	private int width;

	private int height;

	private int depth;

	/// <summary>
	/// Without a supplied context, a new DwgDocumentState is created, so this header shares no
	/// context object with others.
	/// </summary>
	public ObjectHeader(DimensionData owner)
	{
		context = new DwgDocumentState();
		this.owner = owner;
	}

	public ObjectHeader(DimensionData owner, DwgDocumentState context)
	{
		this.context = context;
		this.owner = owner;
	}

	public DimensionData GetOwner()
	{
		return owner;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public short GetFlags()
	{
		return flags;
	}

	public void SetFlags(short value)
	{
		flags = value;
	}

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	public int GetHeight()
	{
		return height;
	}

	public void SetHeight(int value)
	{
		height = value;
	}

	public int GetDepth()
	{
		return depth;
	}

	public void SetDepth(int value)
	{
		depth = value;
	}

	public DwgDocumentState GetContext()
	{
		return context;
	}
}

/// <summary>
/// Light entity handler that always reports extended data, skips reading common data, and routes
/// text through its base's label read and write.
/// </summary>
internal class LightObject : CadEntityHandler2
{
	protected readonly CadLight light;

	public LightObject(CadLight light, AcDbObjectType objectType, DimensionData data) : base(light, objectType, data)
	{
		this.light = light;
	}

	public override bool HasExtendedData()
	{
		return true;
	}

	public override void ReadCommonData(CadDocument2 document)
	{
	}

	internal override string ReadText()
	{
		return ReadLabel();
	}

	internal override void WriteText(string text)
	{
		WriteLabel(text);
	}

	/// <summary>
	/// The owner handle position is set before the base reads the tail.
	/// </summary>
	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}

	/// <summary>
	/// The handle base is reset before the base class writes its fields, so those writes start from
	/// the reset state.
	/// </summary>
	protected override void WriteFields(BitWriter5 writer)
	{
		ResetHandleBase();
		base.WriteFields(writer);
	}
}

/// <summary>
/// Xdata writer that puts explicit length prefixes and an optional code-page byte before strings.
/// End-of-xdata and handle entries write nothing, and handle strings throw NotSupportedException.
/// </summary>
internal sealed class StringRecordWriter : XdataWriter
{
	/// <summary>
	/// The name length goes out as a flagged short. The name then goes through WriteString, which
	/// adds its own one-byte length, so the length appears twice.
	/// </summary>
	protected override void WriteName2(string name)
	{
		WriteShortFlagged((short)name.Length);
		WriteString(name, CodePages.Default);
	}

	protected override void WriteString(string text, CodePages codePage)
	{
		// Only the low 8 bits of the character count are kept; for example, 300 characters store
		// 44. The count is in characters, not encoded bytes.
		byte length = (byte)text.Length;
		WriteByte(length);
		WriteWithCodePage(text, codePage);
	}

	protected void WriteWithCodePage(string text, CodePages codePage)
	{
		CodePages effectiveCodePage = CodePages.Default;
		// When cctu.GetLabel() equals the fixed resource string, no code-page byte is written and
		// the default code page is used. Otherwise the given code page is written as one byte and
		// used for encoding.
		if (cctu.GetLabel() != ResourceStrings2.GetString(-923302077))
		{
			effectiveCodePage = codePage;
			WriteByte((byte)CodePageMapper2.ToCodePageValue(effectiveCodePage));
		}
		byte[] bytes = ByteConverter.EncodeString(text, cctu.GetStyle(), effectiveCodePage);
		// The encoded bytes are appended to the buffer as a bit run.
		GetBuffer().AppendBits(new BitBuffer(bytes, false));
	}

	protected override void __nd186c8d1bb727ebfe0ad5d76(short value)
	{
		WriteShortFlagged(value);
	}

	protected override void WriteEndXdata(short value)
	{
	}

	protected override void WriteHandleString(string value)
	{
		throw new NotSupportedException();
	}

	public override void __n93c0563273cdad678246dfe8(HandleEntry entry)
	{
	}
}

/// <summary>
/// Close initializes the data list before the base closes and syncs context state afterwards.
/// Strings are collected through AddStringValue instead of being written, and OnUpdate runs before
/// base initialization.
/// </summary>
internal sealed class EditedTextEntity : AcshBoxWriter
{
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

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

/// <summary>
/// Writes the line's endpoints behind a leading flag that tells whether both Z values are 0; when
/// they are, Z data is omitted. For each axis, the first point's value is written as a real, then
/// the second point's value goes through WriteDouble2D with the first point's value as its second
/// argument. Example: (1, 2, 0) to (4, 5, 0) writes true, then X as 1 and 4 against 1, Y as 2 and 5
/// against 2, and no Z.
/// </summary>
internal class LineEntityData : LineEntity2, IFlushable2
{
	protected override void WriteEndFields()
	{
		bool isFlat = GetLine().FirstPoint.Z == 0.0 && GetLine().SecondPoint.Z == 0.0;
		WriteFlag(isFlat);
		WriteReal(GetLine().FirstPoint.X);
		WriteDouble2D(GetLine().SecondPoint.X, GetLine().FirstPoint.X);
		WriteReal(GetLine().FirstPoint.Y);
		WriteDouble2D(GetLine().SecondPoint.Y, GetLine().FirstPoint.Y);
		if (!isFlat)
		{
			WriteReal(GetLine().FirstPoint.Z);
			WriteDouble2D(GetLine().SecondPoint.Z, GetLine().FirstPoint.Z);
		}
	}
}

/// <summary>
/// Ordinate dimension writer. After the base extra data it writes the definition point, points 13
/// and 14, and Flag2, and it always reports that extra data is present.
/// </summary>
internal class OrdinateDimensionObject : DimensionRenderer
{
	private readonly CadDimensionOrdinate dimension;

	public OrdinateDimensionObject(BitWriter5 writer, CadDimensionOrdinate dimension, DimensionData data) : base(writer, dimension, data, AcDbObjectType.DIMENSION_ORDINATE)
	{
		this.dimension = dimension;
	}

	protected override bool HasExtraData()
	{
		base.HasExtraData();
		WritePoint3D(dimension.DefinitionPoint);
		WritePoint3D(dimension.Definition13);
		WritePoint3D(dimension.Definition14);
		WriteByte(dimension.Flag2);
		return true;
	}

	/// <summary>
	/// Sets the style index from the dimension type.
	/// </summary>
	protected override void __n95c61bfee17215a6f0db9191()
	{
		styleIndex = dimension.DimensionType;
	}
}

/// <summary>
/// Follows the same close, string and initialization order as EditedTextEntity, on a
/// VisualStyleObject base.
/// </summary>
internal sealed class TextEntityRecord : VisualStyleObject
{
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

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

/// <summary>
/// Each call creates a new CadFieldList; nothing is cached. The two factories below behave the same
/// way.
/// </summary>
internal sealed class FieldListFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadFieldList();
	}
}

internal sealed class ScaleFactory : IBaseObjectProvider
{
	public CadBaseObject GetBaseObject()
	{
		return new CadScale();
	}
}

internal sealed class WipeoutFactory : ICadEntityProvider
{
	public CadEntityBase GetCadEntity()
	{
		return new CadWipeoutRasterImage();
	}
}

/// <summary>
/// CGM file that serializes its command list as clear text.
/// </summary>
internal sealed class ClearTextCgmFile : CgmFile
{
	public ClearTextCgmFile()
	{
		// The default constructor starts with meta definitions reset; the copy constructor instead
		// takes its values from source.
		ResetMetaDefinitions();
	}

	public ClearTextCgmFile(CgmFile source)
	{
		ApplyValues(source);
	}

	/// <summary>
	/// Resets meta definitions, then writes each command of fshf in list order through a
	/// DefaultClearTextWriter. Afterwards it appends the writer's messages to fshg, so every call
	/// adds another batch.
	/// </summary>
	public void WriteCommands(Stream stream)
	{
		ResetMetaDefinitions();
		using (DefaultClearTextWriter writer = new DefaultClearTextWriter(stream))
		{
			using (List<Command>.Enumerator enumerator = fshf.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Command current = enumerator.Current;
					writer.WriteCommand(current);
				}
			}
			fshg.AddRange(writer.Messages);
		}
	}

	/// <summary>
	/// Renders into an in-memory stream and decodes it with Encoding.Default. That is the system
	/// ANSI code page on .NET Framework and UTF-8 on .NET Core and later, so the text can differ by
	/// runtime.
	/// </summary>
	public string GetClearText()
	{
		string result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			WriteCommands(memoryStream);
			string text = Encoding.Default.GetString(memoryStream.ToArray());
			result = text;
		}
		return result;
	}
}
