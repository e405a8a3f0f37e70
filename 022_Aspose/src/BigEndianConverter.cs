/*
 * Converts numbers to and from big-endian byte order, with the most significant byte first. The
 * ToBytes overloads return a new array. The WriteBytes overloads store into a caller's byte array,
 * byte list or ChunkedByteArray at a given index. The Read methods rebuild values from those
 * layouts. Integers are split and rebuilt with shifts, so their byte order does not depend on the
 * host. Float and double go through BitConverter and reverse its bytes. Readers check for null and
 * for range before reading; writers do no checks.
 */
using System;
using Aspose.Rendering;
using System.Collections.Generic;

internal static class BigEndianConverter
{
	public static byte[] ToBytes(float value)
	{
		// BitConverter.GetBytes returns bytes in host order, so reading indices 3 down to 0 gives
		// big-endian output on a little-endian host, where b[3] holds the sign bit.
		byte[] b = BitConverter.GetBytes(value);
		byte[] result = new byte[4];
		result[0] = b[3];
		result[1] = b[2];
		result[2] = b[1];
		result[3] = b[0];
		return result;
	}

	public static byte[] ToBytes(double value)
	{
		// Same reversal over eight bytes; ReadDouble undoes it.
		byte[] b = BitConverter.GetBytes(value);
		byte[] result = new byte[8];
		result[0] = b[7];
		result[1] = b[6];
		result[2] = b[5];
		result[3] = b[4];
		result[4] = b[3];
		result[5] = b[2];
		result[6] = b[1];
		result[7] = b[0];
		return result;
	}

	/// <summary>
	/// Convert to big-endian format.
	/// </summary>
	public static byte[] ToBytes(ulong value)
	{
		// Each shift moves the wanted byte into the low eight bits and the cast drops the rest, so
		// 0x0102030405060708 gives {1,2,3,4,5,6,7,8}.
		return new byte[] { (byte)(value >> 56), (byte)(value >> 48),(byte)(value >> 40),
							(byte)(value >> 32), (byte)(value >> 24), (byte)(value >> 16),
							(byte)(value >> 8), (byte)value };

	}

	/// <summary>
	/// Convert to big-endian format.
	/// </summary>
	public static byte[] ToBytes(long value)
	{
		// On negative values >> fills with ones, but each byte cast keeps only the low eight bits,
		// so -1 gives eight 0xFF bytes, the same layout as the ulong overload.
		return new byte[] { (byte)(value >> 56), (byte)(value >> 48),(byte)(value >> 40),
							(byte)(value >> 32), (byte)(value >> 24), (byte)(value >> 16),
							(byte)(value >> 8), (byte)value };

	}

	/// <summary>
	/// Convert to big-endian format.
	/// </summary>
	public static byte[] ToBytes(int value)
	{
		// For example, 0x01020304 gives {1,2,3,4} and -2 gives {0xFF,0xFF,0xFF,0xFE}.
		return new byte[] { (byte)(value >> 24), (byte)(value >> 16),
							(byte)(value >> 8), (byte)value };
	}

	/// <summary>
	/// Convert to big-endian format.
	/// </summary>
	public static byte[] ToBytes(uint value)
	{
		return new byte[] { (byte)(value >> 24), (byte)(value >> 16),
							(byte)(value >> 8), (byte)value };
	}

	/// <summary>
	/// Convert to big-endian format.
	/// </summary>
	public static byte[] ToBytes(short value)
	{
		// The short is promoted to int before the shift, so -2 gives {0xFF,0xFE}.
		return new byte[] { (byte)(value >> 8), (byte)value };
	}

	/// <summary>
	/// Convert to big-endian format.
	/// </summary>
	public static byte[] ToBytes(ushort value)
	{
		return new byte[] { (byte)(value >> 8), (byte)value };
	}

	/// <summary>
	/// Convert to big-endian format and write to array starting with index.
	/// </summary>
	public static void WriteBytes(ulong value, byte[] bytes, int index)
	{
		// Nothing checks bounds: the caller must leave eight bytes from index. The writes go front
		// to back, so an array that is too short takes the leading bytes before
		// IndexOutOfRangeException is thrown.
		bytes[index] = (byte)(value >> 56);
		bytes[index + 1] = (byte)(value >> 48);
		bytes[index + 2] = (byte)(value >> 40);
		bytes[index + 3] = (byte)(value >> 32);
		bytes[index + 4] = (byte)(value >> 24);
		bytes[index + 5] = (byte)(value >> 16);
		bytes[index + 6] = (byte)(value >> 8);
		bytes[index + 7] = (byte)value;
	}

	/// <summary>
	/// Convert to big-endian format and write to array starting with index.
	/// </summary>
	public static void WriteBytes(long value, byte[] bytes, int index)
	{
		bytes[index] = (byte)(value >> 56);
		bytes[index + 1] = (byte)(value >> 48);
		bytes[index + 2] = (byte)(value >> 40);
		bytes[index + 3] = (byte)(value >> 32);
		bytes[index + 4] = (byte)(value >> 24);
		bytes[index + 5] = (byte)(value >> 16);
		bytes[index + 6] = (byte)(value >> 8);
		bytes[index + 7] = (byte)value;
	}

	/// <summary>
	/// Convert to big-endian format and write to array starting with index.
	/// </summary>
	public static void WriteBytes(int value, IList<byte> bytes, int index)
	{
		// Assignment through the IList indexer replaces existing items and does not append, so the
		// list must already hold at least index + 4 elements.
		bytes[index] = (byte)(value >> 24);
		bytes[index + 1] = (byte)(value >> 16);
		bytes[index + 2] = (byte)(value >> 8);
		bytes[index + 3] = (byte)value;
	}

	/// <summary>
	/// Convert to big-endian format and write to array starting with index.
	/// </summary>
	public static void WriteBytes(int value, ChunkedByteArray bytes, int index)
	{
		// Same byte order as the IList overload, written through the ChunkedByteArray indexer.
		bytes[index] = (byte)(value >> 24);
		bytes[index + 1] = (byte)(value >> 16);
		bytes[index + 2] = (byte)(value >> 8);
		bytes[index + 3] = (byte)value;
	}

	/// <summary>
	/// Convert to big-endian format and write to array starting with index.
	/// </summary>
	public static void WriteBytes(uint value, byte[] bytes, long index)
	{
		// The long index is used directly; C# accepts long array indexes.
		bytes[index] = (byte)(value >> 24);
		bytes[index + 1] = (byte)(value >> 16);
		bytes[index + 2] = (byte)(value >> 8);
		bytes[index + 3] = (byte)value;
	}

	/// <summary>
	/// Convert to big-endian format and write to array starting with index.
	/// </summary>
	public static void WriteBytes(uint value, ChunkedByteArray bytes, long index)
	{
		bytes[index] = (byte)(value >> 24);
		bytes[index + 1] = (byte)(value >> 16);
		bytes[index + 2] = (byte)(value >> 8);
		bytes[index + 3] = (byte)value;
	}

	/// <summary>
	/// Convert to big-endian format and write to array starting with index.
	/// </summary>
	public static void WriteBytes(float value, byte[] bytes, int index)
	{
		// Same reversal as ToBytes(float), but written in place instead of into a new array.
		byte[] b = BitConverter.GetBytes(value);
		bytes[index] = b[3];
		bytes[index + 1] = b[2];
		bytes[index + 2] = b[1];
		bytes[index + 3] = b[0];
	}

	/// <summary>
	/// Convert to big-endian format and write to array starting with index.
	/// </summary>
	public static void WriteBytes(double value, byte[] bytes, int index)
	{
		byte[] b = BitConverter.GetBytes(value);
		// Eight host-order bytes are reversed, matching ToBytes(double).
		bytes[index] = b[7];
		bytes[index + 1] = b[6];
		bytes[index + 2] = b[5];
		bytes[index + 3] = b[4];
		bytes[index + 4] = b[3];
		bytes[index + 5] = b[2];
		bytes[index + 6] = b[1];
		bytes[index + 7] = b[0];
	}

	#region short

	/// <summary>
	/// Convert to big-endian format and write to array starting with index.
	/// </summary>
	public static void WriteBytes(short value, byte[] bytes, long index)
	{
		// Writes the same two-byte layout as ToBytes(short).
		bytes[index] = (byte)(value >> 8);
		bytes[index + 1] = (byte)value;
	}

	/// <summary>
	/// Convert to big-endian format and write to array starting with index.
	/// </summary>
	public static void WriteBytes(short value, ChunkedByteArray bytes, long index)
	{
		bytes[index] = (byte)(value >> 8);
		bytes[index + 1] = (byte)value;
	}

	/// <summary>
	/// Convert to big-endian format and write to array starting with index.
	/// </summary>
	public static void WriteBytes(ushort value, byte[] bytes, int index)
	{
		bytes[index] = (byte)(value >> 8);
		bytes[index + 1] = (byte)value;
	}

	/// <summary>
	/// Convert to big-endian format and write to array starting with index.
	/// </summary>
	public static void WriteBytes(ushort value, ChunkedByteArray bytes, int index)
	{
		bytes[index] = (byte)(value >> 8);
		bytes[index + 1] = (byte)value;
	}

	#endregion short

	#region Readers

	public static long ReadInt64(byte[] buffer, int startIndex)
	{
		if (buffer == null)
		{
			// The null and range checks come before any read, so a bad call throws without reading
			// anything. Every range error in this class uses the same message entry.
			throw new ArgumentNullException(StringTable.DecodeString(2109572556));
		}
		else if (startIndex < 0 || startIndex + 8 > buffer.Length)
		{
			// The check requires all eight bytes to lie inside the buffer. With Length 10,
			// startIndex 2 reads bytes 2 to 9 and passes, while startIndex 3 throws.
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572603), StringTable.DecodeString(2109572582));
		}

		// Each byte is cast to long before shifting. A bare byte would promote to int, whose shift
		// counts are masked to five bits, so << 56 would act as << 24. The last byte needs no cast
		// because the OR widens it.
		return (long)buffer[startIndex] << 56 | (long)buffer[startIndex + 1] << 48 |
			(long)buffer[startIndex + 2] << 40 | (long)buffer[startIndex + 3] << 32 |
			(long)buffer[startIndex + 4] << 24 | (long)buffer[startIndex + 5] << 16 |
			(long)buffer[startIndex + 6] << 8 | buffer[startIndex + 7];
	}

	public static ulong ReadUInt64(byte[] buffer, int startIndex)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109572401));
		}
		else if (startIndex < 0 || startIndex + 8 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572412), StringTable.DecodeString(2109572582));
		}

		// Same layout as ReadInt64 but unsigned, so a top byte of 0xFF gives a large positive
		// value, not a negative one.
		return (ulong)buffer[startIndex] << 56 | (ulong)buffer[startIndex + 1] << 48 |
			(ulong)buffer[startIndex + 2] << 40 | (ulong)buffer[startIndex + 3] << 32 |
			(ulong)buffer[startIndex + 4] << 24 | (ulong)buffer[startIndex + 5] << 16 |
			(ulong)buffer[startIndex + 6] << 8 | buffer[startIndex + 7];
	}

	public static Int32 ReadInt32(IList<Byte> buffer, Int32 startIndex)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109572395));
		}
		else if (startIndex < 0 || startIndex + 4 > buffer.Count)
		{
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572438), StringTable.DecodeString(2109572582));
		}

		// Bytes promote to int, so the top byte shifted by 24 lands on the sign bit:
		// {0xFF,0xFF,0xFF,0xFE} reads as -2, the inverse of WriteBytes(int).
		return buffer[startIndex] << 24 | buffer[startIndex + 1] << 16 |
			buffer[startIndex + 2] << 8 | buffer[startIndex + 3];
	}

	public static int ReadInt32(ChunkedByteArray buffer, int startIndex)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109572445));
		}
		else if (startIndex < 0 || startIndex + 4 > buffer.GetLength())
		{
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572424), StringTable.DecodeString(2109572582));
		}

		return buffer[startIndex] << 24 | buffer[startIndex + 1] << 16 |
			buffer[startIndex + 2] << 8 | buffer[startIndex + 3];
	}

	public static float ReadSingle(byte[] buffer, int startIndex)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109572471));
		}
		else if (startIndex < 0 || startIndex + 4 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572450), StringTable.DecodeString(2109572582));
		}

		// BitConverter.ToSingle reads host order, so the four big-endian bytes are copied reversed
		// into a scratch array, undoing WriteBytes(float).
		byte[] b = new byte[4];
		b[0] = buffer[startIndex + 3];
		b[1] = buffer[startIndex + 2];
		b[2] = buffer[startIndex + 1];
		b[3] = buffer[startIndex];

		return BitConverter.ToSingle(b, 0);
	}

	public static double ReadDouble(byte[] buffer, int startIndex)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109572457));
		}
		else if (startIndex < 0 || startIndex + 8 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572244), StringTable.DecodeString(2109572582));
		}

		byte[] b = new byte[8];
		b[0] = buffer[startIndex + 7];
		b[1] = buffer[startIndex + 6];
		b[2] = buffer[startIndex + 5];
		b[3] = buffer[startIndex + 4];
		b[4] = buffer[startIndex + 3];
		b[5] = buffer[startIndex + 2];
		b[6] = buffer[startIndex + 1];
		b[7] = buffer[startIndex];

		return BitConverter.ToDouble(b, 0);
	}

	public static uint ReadUInt32(byte[] buffer, long startIndex)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109572227));
		}
		else if (startIndex < 0 || startIndex + 4 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572238), StringTable.DecodeString(2109572582));
		}

		// The uint casts keep the top term unsigned; without them it would be an int, and an OR
		// with uint would widen the result to long. {0x80,0,0,0} gives 2147483648.
		return (uint)buffer[startIndex] << 24 | (uint)buffer[startIndex + 1] << 16 |
			(uint)buffer[startIndex + 2] << 8 | buffer[startIndex + 3];
	}

	public static uint ReadUInt32(ChunkedByteArray buffer, long startIndex)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109572277));
		}
		else if (startIndex < 0 || startIndex + 4 > buffer.GetLength())
		{
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572256), StringTable.DecodeString(2109572582));
		}

		return (uint)buffer[startIndex] << 24 | (uint)buffer[startIndex + 1] << 16 |
			(uint)buffer[startIndex + 2] << 8 | buffer[startIndex + 3];
	}

	#region Short

	public static short ReadInt16(byte[] buffer, int startIndex)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109572271));
		}
		else if (startIndex < 0 || startIndex + 2 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572314), StringTable.DecodeString(2109572582));
		}

		// The OR is computed as an int and the cast to short keeps the low sixteen bits, so
		// {0xFF,0xFE} becomes 0xFFFE, which is -2.
		return (short)(buffer[startIndex] << 8 | buffer[startIndex + 1]);
	}

	public static short ReadInt16(ChunkedByteArray buffer, int startIndex)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109572289));
		}
		else if (startIndex < 0 || startIndex + 2 > buffer.GetLength())
		{
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572300), StringTable.DecodeString(2109572582));
		}

		return (short)(buffer[startIndex] << 8 | buffer[startIndex + 1]);
	}

	public static ushort ReadUInt16(byte[] buffer, long startIndex)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109572347));
		}
		else if (startIndex < 0 || startIndex + 2 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572326), StringTable.DecodeString(2109572582));
		}

		// The same bytes read as ushort give 65534.
		return (ushort)(buffer[startIndex] << 8 | buffer[startIndex + 1]);
	}

	public static ushort ReadUInt16(ChunkedByteArray buffer, long startIndex)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109572333));
		}
		else if (startIndex < 0 || startIndex + 2 > buffer.GetLength())
		{
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109572120), StringTable.DecodeString(2109572582));
		}

		return (ushort)(buffer[startIndex] << 8 | buffer[startIndex + 1]);
	}

	#endregion Short

	#endregion Readers
}
