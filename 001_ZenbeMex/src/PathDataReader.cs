/// <summary>
/// Reads path geometry from a record stream into Brush4 objects; the font context supplies the
/// default stream and receives warnings. ReadFilledPath reads a header, a flags block, the points
/// in one of three encodings and one type byte per point, then skips padding to the next four-byte
/// boundary. ReadPoints chooses the encoding: accumulated deltas built from packed integers, 16-bit
/// pairs, or points read with clyf. ReadPathRecords reads a count followed by clyf points and wraps
/// them in a single figure.
/// </summary>
internal sealed class PathDataReader
{
	private readonly IRecordStream reader;

	[ZenbeMex.XAttr.xzi]
	private readonly FontContext context;

	public PathDataReader(FontContext context)
		: this((IRecordStream)context.ecml(), context)
	{
	}

	public PathDataReader(IRecordStream reader, FontContext context)
	{
		this.reader = reader;
		this.context = context;
	}

	public Brush4 ReadFilledPath()
	{
		// The first integer is read and discarded; only the second one is the point count.
		reader.ReadInt32();
		int count = reader.ReadInt32();
		// If the count exceeds the bytes left in the stream, EndOfStreamException is thrown before
		// any array is allocated.
		EnsureAvailable(count);
		// Zero or one point gives an empty brush, and the flags and point data are left unread.
		if (count <= 1)
		{
			return new Brush4();
		}
		PackedFlags flags = new PackedFlags();
		flags.ReadFrom(reader);
		System.Drawing.Drawing2D.FillMode fillMode = (flags.GetBit(2) ? System.Drawing.Drawing2D.FillMode.Winding : System.Drawing.Drawing2D.FillMode.Alternate);
		if (flags.IsFlag3Set())
		{
			WarnUnsupported();
			return new Brush4();
		}
		reader.ReadInt16();
		System.Drawing.PointF[] path = ReadPoints(count, flags.IsFlag4Set(), flags.IsFlag1Set());
		byte[] types = ReadTypes(count);
		// Example: position 13 is advanced by 3 to 16; an already aligned position is left alone.
		if (reader.BaseStream.Position % 4L != 0L)
		{
			reader.BaseStream.Position += 4 - reader.BaseStream.Position % 4;
		}
		Brush4 brush = tpv.egms(path, types);
		brush.cmcr(fillMode);
		return brush;
	}

	public Brush4 ReadPathRecords()
	{
		int count = reader.ReadInt32();
		EnsureAvailable(count);
		PointFCollection points = new PointFCollection(count);
		int i;
		for (i = 0; i < count; i++)
		{
			points.Add(reader.clyf());
		}
		Brush4 brush = new Brush4();
		brush.cmct().Add(PathFigure.eqjr(points, false, true));
		return brush;
	}

	public System.Drawing.PointF[] ReadPoints(int count, bool relative, bool compressed)
	{
		// The relative encoding takes precedence when both the relative and compressed flags are
		// set.
		if (relative)
		{
			return ReadDeltaPoints(count);
		}
		if (!compressed)
		{
			return ReadPlainPoints(count);
		}
		return ReadShortPoints(count);
	}

	/// <summary>
	/// With the high bit clear, two bytes form the value, and anything above 16383 maps to a
	/// negative number (0x40 0x00 gives 16384, returned as -1). With the high bit set, the low
	/// seven bits alone are used, and 64 to 127 map to -1 to -64 (0xC1 gives 65, returned as -2).
	/// </summary>
	internal static int ReadPackedInt(IRecordStream stream)
	{
		int first = stream.ReadByte();
		if ((first & 0x80) == 0)
		{
			int value = stream.ReadByte() + (first << 8);
			if (value > 16383)
			{
				value = 16383 - value;
			}
			return value;
		}
		int shortValue = first & 0x7F;
		if (shortValue > 63)
		{
			shortValue = 63 - shortValue;
		}
		return shortValue;
	}

	private byte[] ReadTypes(int count)
	{
		byte[] array = new byte[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = reader.ReadByte();
		}
		return array;
	}

	public System.Drawing.PointF[] ReadPlainPoints(int count)
	{
		System.Drawing.PointF[] array = new System.Drawing.PointF[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = reader.clyf();
		}
		return array;
	}

	public System.Drawing.PointF[] ReadShortPoints(int count)
	{
		System.Drawing.PointF[] array = new System.Drawing.PointF[count];
		for (int i = 0; i < count; i++)
		{
			short x = reader.ReadInt16();
			short y = reader.ReadInt16();
			array[i] = new System.Drawing.PointF(x, y);
		}
		return array;
	}

	private System.Drawing.PointF[] ReadDeltaPoints(int count)
	{
		System.Drawing.PointF[] array = new System.Drawing.PointF[count];
		// Deltas accumulate from the origin: deltas (1,2) and then (3,-1) give the points (1,2)
		// and (4,1).
		System.Drawing.PointF current = System.Drawing.PointF.Empty;
		for (int i = 0; i < count; i++)
		{
			System.Drawing.SizeF delta = ReadDelta();
			current += delta;
			array[i] = current;
		}
		return array;
	}

	private System.Drawing.SizeF ReadDelta()
	{
		int width = ReadPackedInt(reader);
		int height = ReadPackedInt(reader);
		return new System.Drawing.SizeF(width, height);
	}

	private void EnsureAvailable(int count)
	{
		long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
		if (count > remaining)
		{
			throw new System.IO.EndOfStreamException();
		}
	}

	private void WarnUnsupported()
	{
		context.ecmg(StringTable.cgza(1247098057));
	}
}
