/// <summary>
/// Holds a marker-coded header record made of a bit depth, two 16-bit offsets and a list of
/// three-byte entries. ReadFrom parses it from a JpegStreamReader, and WriteTo emits it to a
/// BigEndianStreamContainer in the same field order, so the two round-trip. Width, height and depth
/// are neither read nor written by either of them.
/// </summary>
internal sealed class ChunkRecord
{
	private LayerBlendHeader[] entries;

	/// <summary>
	/// Defaults to 8 for records built directly, and ReadFrom overwrites it.
	/// </summary>
	private byte bitDepth = 8;

	private MarkerCode format;

	private int width;

	private int height;

	private int depth;

	private ushort xOffset;

	private ushort yOffset;

	public ChunkRecord(MarkerCode format, LayerBlendHeader[] entries)
	{
		this.format = format;
		this.entries = entries;
	}

	public byte GetBitDepth()
	{
		return bitDepth;
	}

	public void SetBitDepth(byte value)
	{
		bitDepth = value;
	}

	public LayerBlendHeader[] GetEntries()
	{
		return entries;
	}

	internal void SetEntries(LayerBlendHeader[] value)
	{
		entries = value;
	}

	public MarkerCode GetFormat()
	{
		return format;
	}

	public void SetFormat(MarkerCode value)
	{
		format = value;
	}

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	/// <summary>
	/// True only for the SOF2, SOF6, SOF10 and SOF14 marker codes.
	/// </summary>
	public bool HasCustomFormat()
	{
		if (format != MarkerCode.SOF2)
		{
			if (format != MarkerCode.SOF6)
			{
				if (format != MarkerCode.SOF10)
				{
					return format == MarkerCode.SOF14;
				}
				return true;
			}
			return true;
		}
		return true;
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

	public ushort GetXOffset()
	{
		return xOffset;
	}

	public void SetXOffset(ushort value)
	{
		xOffset = value;
	}

	public ushort GetYOffset()
	{
		return yOffset;
	}

	public void SetYOffset(ushort value)
	{
		yOffset = value;
	}

	internal static ChunkRecord ReadFrom(JpegStreamReader reader, MarkerCode marker)
	{
		// Skips the two-byte length field that WriteTo writes, since the entry count byte alone
		// fixes the size.
		reader.Skip(2);
		ChunkRecord record = null;
		LayerBlendHeader[] array = null;
		int bitDepthValue;
		reader.ReadByte(out bitDepthValue);
		int yOffsetValue;
		// The first 16-bit value goes to yOffset and the second to xOffset, the same order WriteTo
		// uses.
		reader.ReadUInt16(out yOffsetValue);
		int xOffsetValue;
		reader.ReadUInt16(out xOffsetValue);
		int count;
		reader.ReadByte(out count);
		array = new LayerBlendHeader[count];
		for (int i = 0; i < count; i++)
		{
			LayerBlendHeader entry = new LayerBlendHeader();
			int kind;
			reader.ReadByte(out kind);
			int packed;
			reader.ReadByte(out packed);
			int flag;
			reader.ReadByte(out flag);
			entry.SetKind((byte)kind);
			// The middle byte is stored raw in packedByte rather than through a setter.
			entry.packedByte = (byte)packed;
			entry.SetFlag((byte)flag);
			array[i] = entry;
		}
		record = new ChunkRecord(marker, array);
		record.SetBitDepth((byte)bitDepthValue);
		record.SetXOffset((ushort)xOffsetValue);
		record.SetYOffset((ushort)yOffsetValue);
		record.SetEntries(array);
		return record;
	}

	internal static void WriteTo(BigEndianStreamContainer stream, ChunkRecord record)
	{
		// A 0xFF byte followed by the format's low byte forms the marker.
		stream.WriteByte(byte.MaxValue);
		stream.WriteByte((byte)record.GetFormat());
		// The length counts itself plus the fixed fields (2 + 1 + 2 + 2 + 1 = 8) and three bytes
		// per entry, so three entries give 17.
		stream.WriteUInt16BigEndian((ushort)(record.GetEntries().Length * 3 + 8));
		stream.WriteByte(record.bitDepth);
		stream.WriteUInt16BigEndian(record.GetYOffset());
		stream.WriteUInt16BigEndian(record.GetXOffset());
		// The count is written as one byte, matching the single byte ReadFrom reads.
		stream.WriteByte((byte)record.GetEntries().Length);
		LayerBlendHeader[] array = record.GetEntries();
		foreach (LayerBlendHeader entry in array)
		{
			stream.WriteByte(entry.GetKind());
			stream.WriteByte(entry.packedByte);
			stream.WriteByte(entry.GetFlag());
		}
	}
}
