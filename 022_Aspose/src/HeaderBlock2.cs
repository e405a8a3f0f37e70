/// <summary>
/// Parses a fixed binary header block and keeps each field both in memory and in the underlying
/// byte array. The constructor reads the fields in sequence, and every setter writes its value at
/// that field's fixed byte offset through WriteValues before updating the cached field. The layout
/// covers offsets 0 to 77 for version 0, up to 85 for version 1 and up to 95 for version 2 or
/// higher.
/// </summary>
internal sealed class HeaderBlock2 : StreamResourceBase
{
	private ushort version;

	private short mode;

	private ushort channels;

	private ushort height;

	private ushort width;

	private short left;

	private short top;

	private short right;

	private short bottom;

	private short shift;

	private short gain;

	private short bias;

	private short spacing;

	private short stride;

	private short step;

	private short margin;

	private byte[] palette;

	private uint total;

	private uint count;

	private uint limit;

	private uint ceiling;

	private byte[] signature;

	private ushort identifier;

	private ushort group;

	private ushort index;

	private short scale;

	private short bound;

	private short origin;

	private ushort code;

	private ushort tag;

	private uint extent;

	private uint span;

	private short weight;

	private short level;

	private ushort mark;

	private ushort tint;

	private ushort shade;

	public HeaderBlock2(byte[] data)
		: base(FourCcTags.KnownTag08, data)
	{
		// Fields are read strictly in offset order. Reordering these calls would shift every later
		// field away from the offsets the setters write to.
		BigEndianReader5 reader = new BigEndianReader5(data);
		version = reader.atyd();
		mode = reader.atye();
		channels = reader.atyd();
		height = reader.atyd();
		width = reader.atyd();
		left = reader.atye();
		top = reader.atye();
		right = reader.atye();
		bottom = reader.atye();
		shift = reader.atye();
		gain = reader.atye();
		bias = reader.atye();
		spacing = reader.atye();
		stride = reader.atye();
		step = reader.atye();
		margin = reader.atye();
		// The ten palette bytes occupy offsets 32 to 41 and are read one at a time.
		palette = new byte[10];
		for (int i = 0; i < palette.Length; i++)
		{
			palette[i] = reader.atyf();
		}
		// Four 32-bit values follow at offsets 42, 46, 50 and 54, then four signature bytes at 58
		// to 61.
		total = reader.atyc();
		count = reader.atyc();
		limit = reader.atyc();
		ceiling = reader.atyc();
		signature = new byte[4];
		for (int j = 0; j < signature.Length; j++)
		{
			signature[j] = reader.atyf();
		}
		identifier = reader.atyd();
		group = reader.atyd();
		index = reader.atyd();
		scale = reader.atye();
		bound = reader.atye();
		origin = reader.atye();
		code = reader.atyd();
		tag = reader.atyd();
		// The version decides how much tail is read. Version 0 stops after tag, version 1 adds
		// extent and span, and version 2 or higher also adds weight through shade; fields that are
		// not read keep their default of zero.
		if (Version() > 0)
		{
			extent = reader.atyc();
			span = reader.atyc();
			if (Version() > 1)
			{
				weight = reader.atye();
				level = reader.atye();
				mark = reader.atyd();
				tint = reader.atyd();
				shade = reader.atyd();
			}
		}
		// After the version-dependent fields, the reader's afrw() must equal data.Length, or
		// InvalidOperationException is thrown with a message from the string table.
		if (reader.afrw() != data.Length)
		{
			throw new System.InvalidOperationException(StringTable.DecodeString(2109476641));
		}
	}

	public ushort Version()
	{
		return version;
	}

	/// <summary>
	/// Each setter writes the bytes first and updates the cached field second, so if WriteValues
	/// throws, the getter still returns the old value. Setting Version rewrites only offset 0 and
	/// does not add or remove the version-dependent tail.
	/// </summary>
	public void Version(ushort value)
	{
		WriteValues(0, value);
		version = value;
	}

	public short Mode()
	{
		return mode;
	}

	public void Mode(short value)
	{
		WriteValues(2, value);
		mode = value;
	}

	public ushort Channels()
	{
		return channels;
	}

	public void Channels(ushort value)
	{
		WriteValues(4, value);
		channels = value;
	}

	public ushort Height()
	{
		return height;
	}

	public void Height(ushort value)
	{
		WriteValues(6, value);
		height = value;
	}

	public ushort Width()
	{
		return width;
	}

	public void Width(ushort value)
	{
		WriteValues(8, value);
		width = value;
	}

	public short Left()
	{
		return left;
	}

	public void Left(short value)
	{
		WriteValues(10, value);
		left = value;
	}

	public short Top()
	{
		return top;
	}

	public void Top(short value)
	{
		WriteValues(12, value);
		top = value;
	}

	public short Right()
	{
		return right;
	}

	public void Right(short value)
	{
		WriteValues(14, value);
		right = value;
	}

	public short Bottom()
	{
		return bottom;
	}

	public void Bottom(short value)
	{
		WriteValues(16, value);
		bottom = value;
	}

	public short Shift()
	{
		return shift;
	}

	public void Shift(short value)
	{
		WriteValues(18, value);
		shift = value;
	}

	public short Gain()
	{
		return gain;
	}

	public void Gain(short value)
	{
		WriteValues(20, value);
		gain = value;
	}

	public short Bias()
	{
		return bias;
	}

	public void Bias(short value)
	{
		WriteValues(22, value);
		bias = value;
	}

	public short Spacing()
	{
		return spacing;
	}

	public void Spacing(short value)
	{
		WriteValues(24, value);
		spacing = value;
	}

	public short Stride()
	{
		return stride;
	}

	public void Stride(short value)
	{
		WriteValues(26, value);
		stride = value;
	}

	public short Step()
	{
		return step;
	}

	public void Step(short value)
	{
		WriteValues(28, value);
		step = value;
	}

	public short Margin()
	{
		return margin;
	}

	public void Margin(short value)
	{
		WriteValues(30, value);
		margin = value;
	}

	public byte[] Palette()
	{
		return palette;
	}

	/// <summary>
	/// Null and any length other than 10 are rejected before anything is written, so a bad array
	/// leaves both the bytes and the field untouched. The bytes go one by one to offsets 32 to 41,
	/// and then the caller's array instance itself is kept, so Palette() returns that same array.
	/// </summary>
	public void Palette(byte[] value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109476680));
		}
		if (value.Length != 10)
		{
			throw new System.ArgumentException(StringTable.DecodeString(2109476727));
		}
		for (int i = 0; i < 10; i++)
		{
			WriteValues(32 + i, value[i]);
		}
		palette = value;
	}

	public uint Total()
	{
		return total;
	}

	public void Total(uint value)
	{
		WriteValues(42, value);
		total = value;
	}

	public uint Count()
	{
		return count;
	}

	public void Count(uint value)
	{
		WriteValues(46, value);
		count = value;
	}

	public uint Limit()
	{
		return limit;
	}

	public void Limit(uint value)
	{
		WriteValues(50, value);
		limit = value;
	}

	public uint Ceiling()
	{
		return ceiling;
	}

	public void Ceiling(uint value)
	{
		WriteValues(54, value);
		ceiling = value;
	}

	public byte[] Signature()
	{
		return signature;
	}

	/// <summary>
	/// Applies the same checks as Palette but for exactly 4 bytes, written to offsets 58 to 61; the
	/// caller's array is stored as given.
	/// </summary>
	public void Signature(byte[] value)
	{
		if (value == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109476719));
		}
		if (value.Length != 4)
		{
			throw new System.ArgumentException(StringTable.DecodeString(2109476506));
		}
		for (int i = 0; i < 4; i++)
		{
			WriteValues(58 + i, value[i]);
		}
		signature = value;
	}

	public ushort Identifier()
	{
		return identifier;
	}

	public void Identifier(ushort value)
	{
		WriteValues(62, value);
		identifier = value;
	}

	public ushort Group()
	{
		return group;
	}

	public void Group(ushort value)
	{
		WriteValues(64, value);
		group = value;
	}

	public ushort Index()
	{
		return index;
	}

	public void Index(ushort value)
	{
		WriteValues(66, value);
		index = value;
	}

	public short Scale()
	{
		return scale;
	}

	public void Scale(short value)
	{
		WriteValues(68, value);
		scale = value;
	}

	public short Bound()
	{
		return bound;
	}

	public void Bound(short value)
	{
		WriteValues(70, value);
		bound = value;
	}

	public short Origin()
	{
		return origin;
	}

	public void Origin(short value)
	{
		WriteValues(72, value);
		origin = value;
	}

	public ushort Code()
	{
		return code;
	}

	public void Code(ushort value)
	{
		WriteValues(74, value);
		code = value;
	}

	public ushort Tag()
	{
		return tag;
	}

	public void Tag(ushort value)
	{
		WriteValues(76, value);
		tag = value;
	}

	public uint Extent()
	{
		return extent;
	}

	/// <summary>
	/// Extent and Span sit at offsets 78 and 82 and are read at construction only for version 1 or
	/// higher; Weight through Shade, at 86 to 94, are read only for version 2 or higher.
	/// </summary>
	public void Extent(uint value)
	{
		WriteValues(78, value);
		extent = value;
	}

	public uint Span()
	{
		return span;
	}

	public void Span(uint value)
	{
		WriteValues(82, value);
		span = value;
	}

	public short Weight()
	{
		return weight;
	}

	public void Weight(short value)
	{
		WriteValues(86, value);
		weight = value;
	}

	public short Level()
	{
		return level;
	}

	public void Level(short value)
	{
		WriteValues(88, value);
		level = value;
	}

	public ushort Mark()
	{
		return mark;
	}

	public void Mark(ushort value)
	{
		WriteValues(90, value);
		mark = value;
	}

	public ushort Tint()
	{
		return tint;
	}

	public void Tint(ushort value)
	{
		WriteValues(92, value);
		tint = value;
	}

	public ushort Shade()
	{
		return shade;
	}

	public void Shade(ushort value)
	{
		WriteValues(94, value);
		shade = value;
	}
}
