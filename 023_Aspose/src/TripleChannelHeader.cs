/*
 * Holds two flags and exactly three Extent pairs, stored big-endian. Parsing reads a 2-byte kind
 * into the flags, then three pairs of 4-byte integers, 26 bytes in all; Mode derives the kind back
 * from the flags, and SerializeBytes writes it at byte 1 with the pairs after it.
 */
using System;

[Category(CategoryKind.Serializable)]
[Marker]
internal sealed class TripleChannelHeader : ILayoutItem
{
	[ArrayProperty]
	private bool primary;

	[ArrayProperty]
	private bool secondary;

	[ArrayProperty]
	private Extent[] entries;

	[ConstructorMarker]
	public TripleChannelHeader()
	{
	}

	public TripleChannelHeader(byte[] data)
	{
		// Any other kind throws ArgumentException before entries are read.
		RecordKind kind = (RecordKind)BigEndianConverter.ReadInt16(data, 0);
		switch (kind)
		{
			case RecordKind.PrimaryAndSecondary:
			{
				this.primary = true;
				this.secondary = true;
				break;
			}
			case RecordKind.PrimaryOnly:
			{
				this.primary = true;
				this.secondary = false;
				break;
			}
			case RecordKind.SecondaryOnly:
			{
				this.primary = false;
				this.secondary = true;
				break;
			}
			case RecordKind.None:
			{
				this.primary = false;
				this.secondary = false;
				break;
			}
			default:
			{
				throw new ArgumentException(ResourceStrings.GetString(-1405862883));
			}
		}

		this.SetEntries(new Extent[3]);
		// Entry i starts at 2 + 8i, so entry 2 uses bytes 18 to 25.
		int offset = 2;
		for (int i = 0; i < this.entries.Length; i++)
		{
			int first = BigEndianConverter.ReadInt32(data, offset);
			offset = offset + 4;
			int second = BigEndianConverter.ReadInt32(data, offset);
			this.entries[i] = new Extent(first, second);
			offset = offset + 4;
		}
	}

	public Offset[] ExportEntries()
	{
		return ConversionHelper.ToJdArray(this.GetEntries());
	}

	public void ImportEntries(Offset[] offsets)
	{
		// Assigns the converted array directly, without the three-entry check in SetEntries.
		this.entries = ConversionHelper.ToJdArray(offsets);
	}

	public Extent[] GetEntries()
	{
		return this.entries;
	}

	public void SetEntries(Extent[] extents)
	{
		if (extents.Length != 3)
		{
			throw new ArgumentException(ResourceStrings.GetString(-1405862510));
		}
		this.entries = extents;
	}

	public bool GetPrimary()
	{
		return this.primary;
	}

	public void SetPrimary(bool flag)
	{
		this.primary = flag;
	}

	public bool GetSecondary()
	{
		return this.secondary;
	}

	public void SetSecondary(bool flag)
	{
		this.secondary = flag;
	}

	public bool GetNotPrimary()
	{
		return !this.primary;
	}

	public void SetNotPrimary(bool flag)
	{
		this.primary = !flag;
	}

	internal override byte[] SerializeBytes()
	{
		// Byte 0 stays zero; GetX goes at 2 + 8i and v() at 6 + 8i.
		byte[] buffer = new byte[base.d()];
		buffer[1] = (byte)this.Mode;
		for (int i = 0; i < 3; i++)
		{
			byte[] bytes = BigEndianConverter.GetBytes(this.entries[i].GetX());
			Buffer.BlockCopy(bytes, 0, buffer, 2 + 8 * i, bytes.Length);
			byte[] secondBytes = BigEndianConverter.GetBytes(this.entries[i].v());
			Buffer.BlockCopy(secondBytes, 0, buffer, 2 + (4 + 8 * i), secondBytes.Length);
		}
		return buffer;
	}

	public override RecordKind Mode
	{
		get
		{
			// Flags map to kinds exactly as the byte constructor maps kinds to flags.
			if (!this.primary)
			{
				if (!this.secondary)
				{
					return RecordKind.None;
				}
				return RecordKind.SecondaryOnly;
			}
			if (!this.secondary)
			{
				return RecordKind.PrimaryOnly;
			}
			return RecordKind.PrimaryAndSecondary;
		}
	}
}
