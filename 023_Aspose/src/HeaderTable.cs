/*
 * Parses a fixed binary header from a byte array into typed fields and lets each field be changed
 * afterward. The constructor walks a ByteCursor2 from the start, taking ushort, short, byte or
 * uint values in layout order. It then reads optional trailing groups whose presence depends on
 * the version just read. Every setter first calls the base d with the field's fixed byte offset
 * and then updates the cached field, so getters and the underlying bytes change together. The
 * setter offsets follow the read order, from version at 0 to block at 98.
 */
using System;

internal sealed class HeaderTable : TableBase
{
	private ushort version;
	private short flags;
	private ushort width;
	private ushort height;
	private ushort stride;
	private short depth;
	private short ordinal;
	private short left;
	private short top;
	private short right;
	private short bottom;
	private short weight;
	private short scale;
	private short offset;
	private short extent;
	private short margin;
	private byte[] tag;
	private uint identifier;
	private uint length;
	private uint capacity;
	private uint timestamp;
	private byte[] signature;
	private ushort mode;
	private ushort count;
	private ushort limit;
	private short origin;
	private short span;
	private short shift;
	private ushort index;
	private ushort rank;
	private uint checksum;
	private uint epoch;
	private short bias;
	private short gain;
	private ushort group;
	private ushort bank;
	private ushort slot;
	private ushort page;
	private ushort block;

	/// <summary>
	/// Hands the raw bytes and TableFormat.m to the base, then decodes the fields in the same order
	/// as their byte offsets.
	/// </summary>
	public HeaderTable(byte[] data) : base(TableFormat.m, data)
	{
		ByteCursor2 cursor = new ByteCursor2(data);
		this.version = cursor.kxn();
		this.flags = cursor.kxo();
		this.width = cursor.kxn();
		this.height = cursor.kxn();
		this.stride = cursor.kxn();
		this.depth = cursor.kxo();
		this.ordinal = cursor.kxo();
		this.left = cursor.kxo();
		this.top = cursor.kxo();
		this.right = cursor.kxo();
		this.bottom = cursor.kxo();
		this.weight = cursor.kxo();
		this.scale = cursor.kxo();
		this.offset = cursor.kxo();
		this.extent = cursor.kxo();
		this.margin = cursor.kxo();
		// Tag fills the ten bytes at offsets 32 to 41, read one at a time; signature below takes
		// the four bytes at 58 to 61.
		this.tag = new byte[10];
		for (int i = 0; i < this.tag.Length; i++)
		{
			this.tag[i] = cursor.kxp();
		}
		this.identifier = cursor.kxm();
		this.length = cursor.kxm();
		this.capacity = cursor.kxm();
		this.timestamp = cursor.kxm();
		this.signature = new byte[4];
		for (int j = 0; j < this.signature.Length; j++)
		{
			this.signature[j] = cursor.kxp();
		}
		this.mode = cursor.kxn();
		this.count = cursor.kxn();
		this.limit = cursor.kxn();
		this.origin = cursor.kxo();
		this.span = cursor.kxo();
		this.shift = cursor.kxo();
		this.index = cursor.kxn();
		this.rank = cursor.kxn();
		// The fields read depend on the version, so the accepted size is fixed by it: 78 bytes for
		// version 0, 86 for version 1 (adds checksum and epoch), 96 for versions 2 to 4 (adds bias
		// through slot), and 100 for version 5 or later (adds page and block).
		if (this.Version2() > 0)
		{
			this.checksum = cursor.kxm();
			this.epoch = cursor.kxm();
			if (this.Version2() > 1)
			{
				this.bias = cursor.kxo();
				this.gain = cursor.kxo();
				this.group = cursor.kxn();
				this.bank = cursor.kxn();
				this.slot = cursor.kxn();
				if (this.Version2() >= 5)
				{
					this.page = cursor.kxn();
					this.block = cursor.kxn();
				}
			}
		}
		// Throws when the cursor's end point differs from the array length, so trailing bytes are
		// rejected; for example, a version-1 table of 90 bytes fails because reading stops at 86.
		if (cursor.d() != data.Length)
		{
			throw new InvalidOperationException(ResourceStrings.GetString(-1405645544));
		}
	}

	public ushort Version2()
	{
		return this.version;
	}

	/// <summary>
	/// Writes the new version at offset 0 and caches it, but does not read, drop or add the
	/// version-dependent fields, so their cached values stay as they were.
	/// </summary>
	public void Version2(ushort value)
	{
		this.d(0, value);
		this.version = value;
	}

	public short Flags2()
	{
		return this.flags;
	}

	public void Flags2(short value)
	{
		this.d(2, value);
		this.flags = value;
	}

	public ushort Width2()
	{
		return this.width;
	}

	public void Width2(ushort value)
	{
		this.d(4, value);
		this.width = value;
	}

	public ushort Height()
	{
		return this.height;
	}

	public void Height(ushort value)
	{
		this.d(6, value);
		this.height = value;
	}

	public ushort Stride2()
	{
		return this.stride;
	}

	public void Stride2(ushort value)
	{
		this.d(8, value);
		this.stride = value;
	}

	public short Depth2()
	{
		return this.depth;
	}

	public void Depth2(short value)
	{
		this.d(10, value);
		this.depth = value;
	}

	public short Ordinal()
	{
		return this.ordinal;
	}

	public void Ordinal(short value)
	{
		this.d(12, value);
		this.ordinal = value;
	}

	public short Left2()
	{
		return this.left;
	}

	public void Left2(short value)
	{
		this.d(14, value);
		this.left = value;
	}

	public short Top2()
	{
		return this.top;
	}

	public void Top2(short value)
	{
		this.d(16, value);
		this.top = value;
	}

	public short Right()
	{
		return this.right;
	}

	public void Right(short value)
	{
		this.d(18, value);
		this.right = value;
	}

	public short Bottom()
	{
		return this.bottom;
	}

	public void Bottom(short value)
	{
		this.d(20, value);
		this.bottom = value;
	}

	public short Weight2()
	{
		return this.weight;
	}

	public void Weight2(short value)
	{
		this.d(22, value);
		this.weight = value;
	}

	public short Scale()
	{
		return this.scale;
	}

	public void Scale(short value)
	{
		this.d(24, value);
		this.scale = value;
	}

	public short Offset2()
	{
		return this.offset;
	}

	public void Offset2(short value)
	{
		this.d(26, value);
		this.offset = value;
	}

	public short Extent2()
	{
		return this.extent;
	}

	public void Extent2(short value)
	{
		this.d(28, value);
		this.extent = value;
	}

	public short Margin2()
	{
		return this.margin;
	}

	public void Margin2(short value)
	{
		this.d(30, value);
		this.margin = value;
	}

	/// <summary>
	/// Returns the cached array itself, so changing its elements alters what this getter reports
	/// without touching the bytes written through d.
	/// </summary>
	public byte[] Tag2()
	{
		return this.tag;
	}

	/// <summary>
	/// Requires a non-null array of exactly ten bytes; each byte is written to offset 32 plus its
	/// index before the caller's array becomes the cached value.
	/// </summary>
	public void Tag2(byte[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405645501));
		}
		if (value.Length != 10)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405645482));
		}
		for (int i = 0; i < 10; i++)
		{
			this.d(32 + i, value[i]);
		}
		this.tag = value;
	}

	public uint Identifier2()
	{
		return this.identifier;
	}

	public void Identifier2(uint value)
	{
		this.d(42, value);
		this.identifier = value;
	}

	public uint Length2()
	{
		return this.length;
	}

	public void Length2(uint value)
	{
		this.d(46, value);
		this.length = value;
	}

	public uint Capacity2()
	{
		return this.capacity;
	}

	public void Capacity2(uint value)
	{
		this.d(50, value);
		this.capacity = value;
	}

	public uint Timestamp2()
	{
		return this.timestamp;
	}

	public void Timestamp2(uint value)
	{
		this.d(54, value);
		this.timestamp = value;
	}

	public byte[] Signature2()
	{
		return this.signature;
	}

	/// <summary>
	/// Follows the same rules as Tag2, with four bytes written at offsets 58 to 61.
	/// </summary>
	public void Signature2(byte[] value)
	{
		if (value == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(-1405645458));
		}
		if (value.Length != 4)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405645451));
		}
		for (int i = 0; i < 4; i++)
		{
			this.d(58 + i, value[i]);
		}
		this.signature = value;
	}

	public ushort Mode2()
	{
		return this.mode;
	}

	public void Mode2(ushort value)
	{
		this.d(62, value);
		this.mode = value;
	}

	public ushort Count()
	{
		return this.count;
	}

	public void Count(ushort value)
	{
		this.d(64, value);
		this.count = value;
	}

	public ushort Limit()
	{
		return this.limit;
	}

	public void Limit(ushort value)
	{
		this.d(66, value);
		this.limit = value;
	}

	public short Origin()
	{
		return this.origin;
	}

	public void Origin(short value)
	{
		this.d(68, value);
		this.origin = value;
	}

	public short Span2()
	{
		return this.span;
	}

	public void Span2(short value)
	{
		this.d(70, value);
		this.span = value;
	}

	public short Shift()
	{
		return this.shift;
	}

	public void Shift(short value)
	{
		this.d(72, value);
		this.shift = value;
	}

	public ushort Index2()
	{
		return this.index;
	}

	public void Index2(ushort value)
	{
		this.d(74, value);
		this.index = value;
	}

	public ushort Rank()
	{
		return this.rank;
	}

	public void Rank(ushort value)
	{
		this.d(76, value);
		this.rank = value;
	}

	public uint Checksum2()
	{
		return this.checksum;
	}

	/// <summary>
	/// Checksum sits at offset 78, which the constructor reads only when the version is above 0.
	/// </summary>
	public void Checksum2(uint value)
	{
		this.d(78, value);
		this.checksum = value;
	}

	public uint Epoch()
	{
		return this.epoch;
	}

	public void Epoch(uint value)
	{
		this.d(82, value);
		this.epoch = value;
	}

	public short Bias()
	{
		return this.bias;
	}

	/// <summary>
	/// Bias starts the group at offsets 86 to 95, which the constructor reads only for versions
	/// above 1.
	/// </summary>
	public void Bias(short value)
	{
		this.d(86, value);
		this.bias = value;
	}

	public short Gain2()
	{
		return this.gain;
	}

	public void Gain2(short value)
	{
		this.d(88, value);
		this.gain = value;
	}

	public ushort Group()
	{
		return this.group;
	}

	public void Group(ushort value)
	{
		this.d(90, value);
		this.group = value;
	}

	public ushort Bank()
	{
		return this.bank;
	}

	public void Bank(ushort value)
	{
		this.d(92, value);
		this.bank = value;
	}

	public ushort Slot()
	{
		return this.slot;
	}

	public void Slot(ushort value)
	{
		this.d(94, value);
		this.slot = value;
	}

	public ushort Page()
	{
		return this.page;
	}

	/// <summary>
	/// Page and Block, at offsets 96 and 98, are read only for version 5 or later.
	/// </summary>
	public void Page(ushort value)
	{
		this.d(96, value);
		this.page = value;
	}

	public ushort Block()
	{
		return this.block;
	}

	public void Block(ushort value)
	{
		this.d(98, value);
		this.block = value;
	}

	/// <summary>
	/// Tests bit 0x80 of mode: a mode of 0x0081 gives true, while 0x0001 gives false.
	/// </summary>
	public bool IsCompact()
	{
		return (this.mode & 128) != 0;
	}
}
