/*
 * Converts between primitive values and byte arrays in a fixed byte order, and also handles ASCII
 * text, byte slicing, equality and bit tests. Every conversion goes through BitConverter in
 * platform order, then reverses the whole array when NeedsReversal is true. Read methods without
 * the Copy suffix reverse the caller's array in place. The Copy variants leave it untouched and
 * return either a reversed copy or the same array.
 */
using System;

internal class ByteConverter
{
	private readonly bool littleEndian;

	public ByteConverter(bool littleEndian)
	{
		this.littleEndian = littleEndian;
	}

	public bool GetStoredLittleEndian()
	{
		return littleEndian;
	}

	/// <summary>
	/// Reversal happens when the stored flag equals BitConverter.IsLittleEndian: on a little-endian
	/// machine, true yields big-endian bytes and false leaves platform order.
	/// </summary>
	private bool NeedsReversal()
	{
		return littleEndian == BitConverter.IsLittleEndian;
	}

	/// <summary>
	/// Throws on null, returns false on differing lengths, else compares element by element; two
	/// empty arrays count as equal.
	/// </summary>
	public static bool BytesEqual(byte[] first, byte[] second)
	{
		if (first == null)
		{
			throw new ArgumentNullException("first");
		}
		if (second == null)
		{
			throw new ArgumentNullException("second");
		}
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i++)
		{
			if (first[i] != second[i])
			{
				return false;
			}
		}
		return true;
	}

	public byte[] Int16ToBytes(short value)
	{
		byte[] result = BitConverter.GetBytes(value);
		ReverseIfNeeded(result);
		return result;
	}

	public byte[] UInt16ToBytes(ushort value)
	{
		byte[] result = BitConverter.GetBytes(value);
		ReverseIfNeeded(result);
		return result;
	}

	public byte[] Int32ToBytes(int value)
	{
		byte[] result = BitConverter.GetBytes(value);
		ReverseIfNeeded(result);
		return result;
	}

	public byte[] Int64ToBytes(long value)
	{
		byte[] result = BitConverter.GetBytes(value);
		ReverseIfNeeded(result);
		return result;
	}

	public byte[] UInt32ToBytes(uint value)
	{
		byte[] result = BitConverter.GetBytes(value);
		ReverseIfNeeded(result);
		return result;
	}

	public long ReadInt64(byte[] bytes)
	{
		ReverseIfNeeded(bytes);
		return BitConverter.ToInt64(bytes, 0);
	}

	public long ReadInt64Copy(byte[] bytes)
	{
		return BitConverter.ToInt64(ReverseCopyIfNeeded(bytes), 0);
	}

	public uint ReadUInt32(byte[] bytes)
	{
		ReverseIfNeeded(bytes);
		return BitConverter.ToUInt32(bytes, 0);
	}

	public uint ReadUInt32Copy(byte[] bytes)
	{
		return BitConverter.ToUInt32(ReverseCopyIfNeeded(bytes), 0);
	}

	/// <summary>
	/// The whole array is reversed, not just the bytes read, so a longer input changes which bytes
	/// are used: after reversal a 6-byte array read as Int32 takes original bytes 5, 4, 3, 2.
	/// Calling twice on the same array flips it back.
	/// </summary>
	public int ReadInt32(byte[] bytes)
	{
		ReverseIfNeeded(bytes);
		return BitConverter.ToInt32(bytes, 0);
	}

	public int ReadInt32Copy(byte[] bytes)
	{
		return BitConverter.ToInt32(ReverseCopyIfNeeded(bytes), 0);
	}

	public ushort ReadUInt16(byte[] bytes)
	{
		ReverseIfNeeded(bytes);
		return BitConverter.ToUInt16(bytes, 0);
	}

	public ushort ReadUInt16Copy(byte[] bytes)
	{
		return BitConverter.ToUInt16(ReverseCopyIfNeeded(bytes), 0);
	}

	public short ReadInt16(byte[] bytes)
	{
		ReverseIfNeeded(bytes);
		return BitConverter.ToInt16(bytes, 0);
	}

	public short ReadInt16Copy(byte[] bytes)
	{
		return BitConverter.ToInt16(ReverseCopyIfNeeded(bytes), 0);
	}

	public float ReadSingle(byte[] bytes)
	{
		ReverseIfNeeded(bytes);
		return BitConverter.ToSingle(bytes, 0);
	}

	public float ReadSingleCopy(byte[] bytes)
	{
		return BitConverter.ToSingle(ReverseCopyIfNeeded(bytes), 0);
	}

	public double ReadDouble(byte[] bytes)
	{
		ReverseIfNeeded(bytes);
		return BitConverter.ToDouble(bytes, 0);
	}

	public double ReadDoubleCopy(byte[] bytes)
	{
		return BitConverter.ToDouble(ReverseCopyIfNeeded(bytes), 0);
	}

	/// <summary>
	/// Encoding.ASCII decodes bytes above 0x7F as '?'.
	/// </summary>
	public string ReadAsciiString(byte[] bytes)
	{
		return System.Text.Encoding.ASCII.GetString(bytes);
	}

	/// <summary>
	/// Array.Copy throws if offset plus length runs past the source; length 0 yields an empty
	/// array.
	/// </summary>
	public byte[] Slice(byte[] source, int offset, int length)
	{
		byte[] array = new byte[length];
		Array.Copy(source, offset, array, 0, length);
		return array;
	}

	/// <summary>
	/// bit is 1-based: bit 1 tests the lowest bit, and bit 3 tests value &amp; 4. Bit 0 shifts by
	/// -1, which C# masks to 63, so it tests the sign bit.
	/// </summary>
	public bool GetBit(long value, byte bit)
	{
		return (value & (1L << (bit - 1))) != 0L;
	}

	public byte[] SingleToBytes(float value)
	{
		byte[] result = BitConverter.GetBytes(value);
		ReverseIfNeeded(result);
		return result;
	}

	public byte[] DoubleToBytes(double value)
	{
		byte[] result = BitConverter.GetBytes(value);
		ReverseIfNeeded(result);
		return result;
	}

	/// <summary>
	/// Characters outside ASCII encode as '?'.
	/// </summary>
	public byte[] StringToAsciiBytes(string value)
	{
		return System.Text.Encoding.ASCII.GetBytes(value);
	}

	private void ReverseIfNeeded(byte[] bytes)
	{
		if (NeedsReversal())
		{
			Array.Reverse(bytes);
		}
	}

	/// <summary>
	/// Element i lands at Length-1-i, e.g. {1,2,3} becomes {3,2,1}.
	/// </summary>
	private byte[] ReverseCopyIfNeeded(byte[] bytes)
	{
		if (NeedsReversal())
		{
			byte[] array = new byte[bytes.Length];
			for (int i = 0; i < bytes.Length; i++)
			{
				array[bytes.Length - 1 - i] = bytes[i];
			}
			return array;
		}
		return bytes;
	}
}
