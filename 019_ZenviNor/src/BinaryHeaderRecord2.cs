/*
 * Holds the fields of a fixed-layout binary header and converts between them and bytes. The
 * byte-array constructor reads big-endian 16-bit fields at offsets 0, 2, 4 and 14 into byte order,
 * size, kind and checksum. GetPayloadBytes writes size, kind and checksum back at the same
 * offsets. One bool stores byte order, so the little- and big-endian accessors always return
 * opposite answers.
 */
using System;

[StringValue]
internal sealed class BinaryHeaderRecord2 : SerializableBlock
{
	private ushort flags;
	private bool littleEndian;
	private int size;
	private GroupKind kind;
	private ushort checksum;

	public BinaryHeaderRecord2(byte[] data)
	{
		// An unrecognised byte-order field throws ArgumentException before any other field is
		// read.
		var byteOrder = (BlockKind3)BigEndianConverter.ReadInt16BigEndian(data, 0);
		if (byteOrder == BlockKind3.LittleEndian)
		{
			SetLittleEndian(true);
		}
		else if (byteOrder == BlockKind3.BigEndian)
		{
			SetBigEndian(true);
		}
		else
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923692647));
		}

		SetSize(ReadSizeField(data));
		SetKind((GroupKind)BigEndianConverter.ReadInt16BigEndian(data, 4));
		SetChecksum((ushort)BigEndianConverter.ReadInt16BigEndian(data, 14));
	}

	/// <summary>
	/// A record built this way is big-endian, since the bool starts false, with zero size and
	/// checksum.
	/// </summary>
	public BinaryHeaderRecord2()
	{
		SetKind(GroupKind.Default);
	}

	public bool IsLittleEndian()
	{
		return littleEndian;
	}

	public void SetLittleEndian(bool value)
	{
		littleEndian = value;
	}

	public bool IsBigEndian()
	{
		return !IsLittleEndian();
	}

	public void SetBigEndian(bool value)
	{
		SetLittleEndian(!value);
	}

	public ushort GetFlags()
	{
		return flags;
	}

	public void SetFlags(ushort value)
	{
		flags = value;
	}

	public override BlockKind3 Data
	{
		get
		{
			if (!IsLittleEndian())
			{
				return BlockKind3.BigEndian;
			}

			return BlockKind3.LittleEndian;
		}
	}

	public int GetSize()
	{
		return size;
	}

	public void SetSize(int value)
	{
		size = value;
	}

	public GroupKind GetKind()
	{
		return kind;
	}

	public void SetKind(GroupKind value)
	{
		kind = value;
	}

	public ushort GetChecksum()
	{
		return checksum;
	}

	public void SetChecksum(ushort value)
	{
		checksum = value;
	}

	internal override byte[] GetPayloadBytes()
	{
		// GetHeaderSize must be at least 16, since the checksum is copied into bytes 14 and 15.
		var header = new byte[GetHeaderSize()];
		header[1] = IsLittleEndian() ? (byte) 0 : (byte) 0x3;
		// Only the low 16 bits of the size are written: 70000 (0x11170) is stored as 0x1170.
		var chunk = BigEndianConverter.Int16ToBigEndianBytes((short) GetSize());
		Buffer.BlockCopy(chunk, 0, header, 2, chunk.Length);
		chunk = BigEndianConverter.Int16ToBigEndianBytes((short) GetKind());
		Buffer.BlockCopy(chunk, 0, header, 4, chunk.Length);
		header[7] = 1;
		chunk = BigEndianConverter.Int16ToBigEndianBytes((short) GetChecksum());
		Buffer.BlockCopy(chunk, 0, header, 14, chunk.Length);
		return header;
	}

	private static ushort ReadSizeField(byte[] input)
	{
		return BigEndianConverter.ReadUInt16BigEndian(input, 2);
	}

	private static void WriteSizeField(ushort value, byte[] output)
	{
		BigEndianConverter.WriteUInt16BigEndian(value, output, 2);
	}
}
