using System.IO;

/// <summary>
/// Pen record body: 4 bytes of dash data, flags, then twelve further 16-bit fields, read and
/// written in one fixed order.
/// </summary>
internal sealed class PenRecord : ResourceSerializer
{
	private float penWidth;

	private ushort flags;

	private ushort sizeX;

	private ushort sizeY;

	private ushort miterLimit;

	private ushort dashCount;

	private ushort startCap;

	private ushort endCap;

	private ushort style;

	private ushort lineJoin;

	private ushort compoundCount;

	private ushort customStartCap;

	private ushort customEndCap;

	private ushort dashOffset;

	private ushort dashStyleValue;

	private DashData dashData = new DashData();

	internal PenRecord(ElementContext context, FontFile5 fontFile)
		: base(context, fontFile)
	{
		// These defaults apply only to records made through this constructor. The factory
		// constructor leaves every ushort field and the width at zero, and dashData keeps the
		// default instance from its field initializer.
		penWidth = 1f;
		dashData = new DashData(1, 0);
		startCap = 2;
		sizeY = 1024;
		sizeX = 4096;
		lineJoin = 255;
		compoundCount = 255;
		customEndCap = 8192;
		endCap = 16;
		customStartCap = 4096;
		style = 255;
		miterLimit = 255;
		dashCount = 255;
		dashOffset = 255;
		dashStyleValue = 30;
	}

	internal PenRecord(ElementFactory4 factory, uint left, uint top, uint right)
		: base(factory, left, top, right)
	{
	}

	/// <summary>
	/// Gets the record name.
	/// </summary>
	public static string GetRecordName()
	{
		return StringDecoder.DecodeString(312653308);
	}

	/// <summary>
	/// Gets the pen width.
	/// </summary>
	public float GetPenWidth()
	{
		return penWidth;
	}

	/// <summary>
	/// Gets the dash data.
	/// </summary>
	public DashData GetDashData()
	{
		return dashData;
	}

	/// <summary>
	/// Gets the flags.
	/// </summary>
	public ushort GetFlags()
	{
		return flags;
	}

	/// <summary>
	/// Sets the flags.
	/// </summary>
	internal void SetFlags(ushort value)
	{
		flags = value;
	}

	/// <summary>
	/// Gets the horizontal size.
	/// </summary>
	public ushort GetSizeX()
	{
		return sizeX;
	}

	/// <summary>
	/// Gets the vertical size.
	/// </summary>
	public ushort GetSizeY()
	{
		return sizeY;
	}

	/// <summary>
	/// Gets the miter limit.
	/// </summary>
	public ushort GetMiterLimit()
	{
		return miterLimit;
	}

	/// <summary>
	/// Gets the dash count.
	/// </summary>
	public ushort GetDashCount()
	{
		return dashCount;
	}

	/// <summary>
	/// Gets the start cap.
	/// </summary>
	public ushort GetStartCap()
	{
		return startCap;
	}

	/// <summary>
	/// Gets the end cap.
	/// </summary>
	public ushort GetEndCap()
	{
		return endCap;
	}

	/// <summary>
	/// Sets the end cap.
	/// </summary>
	internal void SetEndCap(ushort value)
	{
		endCap = value;
	}

	/// <summary>
	/// Gets the style.
	/// </summary>
	public ushort GetStyle()
	{
		return style;
	}

	/// <summary>
	/// Sets the style.
	/// </summary>
	internal void SetStyle(ushort value)
	{
		style = value;
	}

	/// <summary>
	/// Gets the line join.
	/// </summary>
	public ushort GetLineJoin()
	{
		return lineJoin;
	}

	/// <summary>
	/// Sets the line join.
	/// </summary>
	internal void SetLineJoin(ushort value)
	{
		lineJoin = value;
	}

	/// <summary>
	/// Gets the compound count.
	/// </summary>
	public ushort GetCompoundCount()
	{
		return compoundCount;
	}

	/// <summary>
	/// Sets the compound count.
	/// </summary>
	internal void SetCompoundCount(ushort value)
	{
		compoundCount = value;
	}

	/// <summary>
	/// Gets the custom start cap.
	/// </summary>
	public ushort GetCustomStartCap()
	{
		return customStartCap;
	}

	/// <summary>
	/// Sets the custom start cap.
	/// </summary>
	internal void SetCustomStartCap(ushort value)
	{
		customStartCap = value;
	}

	/// <summary>
	/// Gets the custom end cap.
	/// </summary>
	public ushort GetCustomEndCap()
	{
		return customEndCap;
	}

	/// <summary>
	/// Sets the custom end cap.
	/// </summary>
	internal void SetCustomEndCap(ushort value)
	{
		customEndCap = value;
	}

	/// <summary>
	/// Gets the dash offset.
	/// </summary>
	public ushort GetDashOffset()
	{
		return dashOffset;
	}

	/// <summary>
	/// Sets the dash offset.
	/// </summary>
	internal void SetDashOffset(ushort value)
	{
		dashOffset = value;
	}

	/// <summary>
	/// Gets the dash style value.
	/// </summary>
	public ushort GetDashStyleValue()
	{
		return dashStyleValue;
	}

	/// <summary>
	/// Deserializes the specified stream.
	/// </summary>
	/// <param name="stream">The stream.</param>
	internal override void WriteBody(BinaryStreamReader stream)
	{
		// Skips the bytes the base header occupies before the pen body.
		stream.Seek(GetByteCount());
		dashData.bpgl(stream.ReadBytes(4));
		// The pen width comes from the 4 bytes just loaded into the dash data, not from a separate
		// field.
		penWidth = dashData.bpgm();
		flags = stream.ReadUInt16();
		// The other twelve fields are read only if the dash-data test passes and the chunk size
		// exceeds 6. Otherwise they keep their constructor values. The dash data and flags already
		// took 6 bytes.
		if (dashData.bpgg() != 0 || dashData.bpgi() != 20480)
		{
			if (GetChunkSize() > 6)
			{
				sizeX = stream.ReadUInt16();
				sizeY = stream.ReadUInt16();
				miterLimit = stream.ReadUInt16();
				dashCount = stream.ReadUInt16();
				startCap = stream.ReadUInt16();
				endCap = stream.ReadUInt16();
				style = stream.ReadUInt16();
				lineJoin = stream.ReadUInt16();
				compoundCount = stream.ReadUInt16();
				customStartCap = stream.ReadUInt16();
				customEndCap = stream.ReadUInt16();
				dashOffset = stream.ReadUInt16();
				dashStyleValue = stream.ReadUInt16();
			}
		}
		// The base runs only after the pen fields have been consumed from the stream.
		base.WriteBody(stream);
	}

	/// <summary>
	/// Serializes the record content.
	/// </summary>
	/// <param name="result">byte array.</param>
	/// <param name="length">length.</param>
	/// <param name="checksum">checksum.</param>
	internal override void SerializeAndChecksum(out byte[] result, out uint length, out uint checksum)
	{
		BinaryStreamWriter2 writer;
		// Only new records are encoded from the fields. Loaded records go through the base
		// serialization.
		if (IsNew())
		{
			using MemoryStream stream = new MemoryStream();
			using (writer = new BinaryStreamWriter2(stream, true))
			{
				// This must follow the read order in WriteBody. Unlike the read path, all fields
				// are always written here.
				writer.WriteBytes(dashData.bpgk());
				writer.WriteUInt16(flags);
				writer.WriteUInt16(sizeX);
				writer.WriteUInt16(sizeY);
				writer.WriteUInt16(miterLimit);
				writer.WriteUInt16(dashCount);
				writer.WriteUInt16(startCap);
				writer.WriteUInt16(endCap);
				writer.WriteUInt16(style);
				writer.WriteUInt16(lineJoin);
				writer.WriteUInt16(compoundCount);
				writer.WriteUInt16(customStartCap);
				writer.WriteUInt16(customEndCap);
				writer.WriteUInt16(dashOffset);
				writer.WriteUInt16(dashStyleValue);
				PadAndFinish(writer, stream, out result, out length, out checksum);
				return;
			}
		}
		base.SerializeAndChecksum(out result, out length, out checksum);
	}

	/// <summary>
	/// Copies content from the source record.
	/// </summary>
	/// <param name="source">The source record.</param>
	internal override void CopyFrom(ResourceSerializer source)
	{
		// A null source leaves this record unchanged. A source that is not a PenRecord throws
		// ParseException2.
		if (source == null)
		{
			return;
		}
		PenRecord other = source as PenRecord;
		if (other == null)
		{
			throw new ParseException2(StringDecoder.DecodeString(312478625));
		}
		// The dash data is cloned so the two records never share one instance.
		DashData dashDataCopy = other.GetDashData().Clone() as DashData;
		penWidth = other.penWidth;
		flags = other.flags;
		sizeX = other.sizeX;
		sizeY = other.sizeY;
		miterLimit = other.GetMiterLimit();
		dashCount = other.dashCount;
		startCap = other.startCap;
		endCap = other.endCap;
		style = other.style;
		lineJoin = other.lineJoin;
		compoundCount = other.compoundCount;
		customStartCap = other.customStartCap;
		customEndCap = other.customEndCap;
		dashOffset = other.dashOffset;
		dashStyleValue = other.dashStyleValue;
		dashData = dashDataCopy;
	}
}
