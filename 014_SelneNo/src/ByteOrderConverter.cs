using System;
using System.Collections.Generic;

/// <summary>
/// Represents helpful methods for converting data.
/// </summary>
internal static class ByteOrderConverter
{
	/// <summary>
	/// Converts the specified single-precision floating point number to a byte array.
	/// Note - the bytes are in big endian order, i.e. always the same endianness regardless of processor architecture.
	/// </summary>
	/// <param name="f">Floating point number.</param>
	/// <returns>Byte array.</returns>
	public static byte[] FloatToBigEndianBytes(float f)
	{
		var bytes = BitConverter.GetBytes(f);
		// Reverses the four bytes from BitConverter so the most significant byte comes first; 1.0f
		// gives 3F 80 00 00.
		return new[] { bytes[3], bytes[2], bytes[1], bytes[0] };
	}

	/// <summary>
	/// Converts the specified double-precision floating point number to a byte array.
	/// Note - the bytes are in big endian order, i.e. always the same endianness regardless of processor architecture.
	/// </summary>
	/// <param name="d">Floating point number.</param>
	/// <returns>Byte array.</returns>
	public static byte[] DoubleToBigEndianBytes(double d)
	{
		var bytes = BitConverter.GetBytes(d);
		// 1.0 gives 3F F0 00 00 00 00 00 00.
		return new[] { bytes[7], bytes[6], bytes[5], bytes[4], bytes[3], bytes[2], bytes[1], bytes[0] };
	}

	/// <summary>
	/// Converts the specified 64-bit unsigned integer to a big endian byte array.
	/// </summary>
	/// <param name="ul">Unsigned integer.</param>
	/// <returns>Byte array.</returns>
	public static byte[] UInt64ToBigEndianBytes(ulong ul)
	{
		var bytes = new byte[8];
		// Each shift moves the wanted byte into the low eight bits and the cast drops the rest;
		// 0x0102030405060708 gives 01 02 03 04 05 06 07 08.
		bytes[0] = (byte)(ul >> 56);
		bytes[1] = (byte)(ul >> 48);
		bytes[2] = (byte)(ul >> 40);
		bytes[3] = (byte)(ul >> 32);
		bytes[4] = (byte)(ul >> 24);
		bytes[5] = (byte)(ul >> 16);
		bytes[6] = (byte)(ul >> 8);
		bytes[7] = (byte)ul;
		return bytes;
	}

	/// <summary>
	/// Converts the specified 64-bit signed integer to a big endian byte array.
	/// </summary>
	/// <param name="l">Signed integer.</param>
	/// <returns>Byte array.</returns>
	public static byte[] Int64ToBigEndianBytes(long l)
	{
		var bytes = new byte[8];
		// The right shift of a negative long fills with sign bits, but only the low byte survives
		// each cast, so -1 gives eight FF bytes.
		bytes[0] = (byte)(l >> 56);
		bytes[1] = (byte)(l >> 48);
		bytes[2] = (byte)(l >> 40);
		bytes[3] = (byte)(l >> 32);
		bytes[4] = (byte)(l >> 24);
		bytes[5] = (byte)(l >> 16);
		bytes[6] = (byte)(l >> 8);
		bytes[7] = (byte)l;
		return bytes;
	}

	/// <summary>
	/// Converts the specified 32-bit signed integer to a big endian byte array.
	/// </summary>
	/// <param name="i">Signed integer.</param>
	/// <returns>Byte array.</returns>
	public static byte[] Int32ToBigEndianBytes(int i)
	{
		var bytes = new byte[4];
		// 0x12345678 gives 12 34 56 78; -2 gives FF FF FF FE.
		bytes[0] = (byte)(i >> 24);
		bytes[1] = (byte)(i >> 16);
		bytes[2] = (byte)(i >> 8);
		bytes[3] = (byte)i;
		return bytes;
	}

	/// <summary>
	/// Converts the specified 32-bit unsigned integer to a big endian byte array.
	/// </summary>
	/// <param name="ui">The unsigned integer.</param>
	/// <returns>Byte array.</returns>
	public static byte[] UInt32ToBigEndianBytes(uint ui)
	{
		var bytes = new byte[4];
		bytes[0] = (byte)(ui >> 24);
		bytes[1] = (byte)(ui >> 16);
		bytes[2] = (byte)(ui >> 8);
		bytes[3] = (byte)ui;
		return bytes;
	}

	/// <summary>
	/// Converts the specified 16-bit signed integer to a big endian byte array.
	/// </summary>
	/// <param name="s">Short.</param>
	/// <returns>Byte array.</returns>
	public static byte[] Int16ToBigEndianBytes(short s)
	{
		var bytes = new byte[2];
		// -2 gives FF FE.
		bytes[0] = (byte)(s >> 8);
		bytes[1] = (byte)s;
		return bytes;
	}

	/// <summary>
	/// Converts the specified 16-bit unsigned integer to a big endian byte array.
	/// </summary>
	/// <param name="us">Unsigned short.</param>
	/// <returns>Byte array.</returns>
	public static byte[] UInt16ToBigEndianBytes(ushort us)
	{
		var bytes = new byte[2];
		bytes[0] = (byte)(us >> 8);
		bytes[1] = (byte)us;
		return bytes;
	}

	/// <summary>
	/// There is no bounds check. The array must hold startIndex + 8 bytes, or
	/// IndexOutOfRangeException is thrown after the earlier bytes are written.
	/// </summary>
	public static void WriteUInt64BigEndian(ulong ul, byte[] data, int startIndex)
	{
		data[startIndex] = (byte)(ul >> 56);
		data[startIndex + 1] = (byte)(ul >> 48);
		data[startIndex + 2] = (byte)(ul >> 40);
		data[startIndex + 3] = (byte)(ul >> 32);
		data[startIndex + 4] = (byte)(ul >> 24);
		data[startIndex + 5] = (byte)(ul >> 16);
		data[startIndex + 6] = (byte)(ul >> 8);
		data[startIndex + 7] = (byte)ul;
	}

	public static void WriteInt64BigEndian(long l, byte[] data, int startIndex)
	{
		data[startIndex] = (byte)(l >> 56);
		data[startIndex + 1] = (byte)(l >> 48);
		data[startIndex + 2] = (byte)(l >> 40);
		data[startIndex + 3] = (byte)(l >> 32);
		data[startIndex + 4] = (byte)(l >> 24);
		data[startIndex + 5] = (byte)(l >> 16);
		data[startIndex + 6] = (byte)(l >> 8);
		data[startIndex + 7] = (byte)l;
	}

	/// <summary>
	/// Accepts IList&lt;byte&gt;, so a List&lt;byte&gt; works too, but the four elements must
	/// already exist because the indexer does not grow the list.
	/// </summary>
	public static void WriteInt32BigEndian(int i, IList<byte> data, int startIndex)
	{
		data[startIndex] = (byte)(i >> 24);
		data[startIndex + 1] = (byte)(i >> 16);
		data[startIndex + 2] = (byte)(i >> 8);
		data[startIndex + 3] = (byte)i;
	}

	public static void WriteUInt32BigEndian(uint ui, byte[] data, int startIndex)
	{
		data[startIndex] = (byte)(ui >> 24);
		data[startIndex + 1] = (byte)(ui >> 16);
		data[startIndex + 2] = (byte)(ui >> 8);
		data[startIndex + 3] = (byte)ui;
	}

	/// <summary>
	/// Same byte reversal as FloatToBigEndianBytes, written in place from startIndex.
	/// </summary>
	public static void WriteSingleBigEndian(float f, byte[] data, int startIndex)
	{
		var bytes = BitConverter.GetBytes(f);
		data[startIndex] = (bytes[3]);
		data[startIndex + 1] = (bytes[2]);
		data[startIndex + 2] = (bytes[1]);
		data[startIndex + 3] = (bytes[0]);
	}

	public static void WriteDoubleBigEndian(double d, byte[] data, int startIndex)
	{
		var bytes = BitConverter.GetBytes(d);
		data[startIndex] = (bytes[7]);
		data[startIndex + 1] = (bytes[6]);
		data[startIndex + 2] = (bytes[5]);
		data[startIndex + 3] = (bytes[4]);
		data[startIndex + 4] = (bytes[3]);
		data[startIndex + 5] = (bytes[2]);
		data[startIndex + 6] = (bytes[1]);
		data[startIndex + 7] = (bytes[0]);
	}

	public static void WriteInt16BigEndian(short s, byte[] data, int startIndex)
	{
		data[startIndex] = (byte)(s >> 8);
		data[startIndex + 1] = (byte)s;
	}

	public static void WriteUInt16BigEndian(ushort us, byte[] data, int startIndex)
	{
		data[startIndex] = (byte)(us >> 8);
		data[startIndex + 1] = (byte)us;
	}

	/// <summary>
	/// Converts the specified byte array to a 64-bit signed integer.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="startIndex">Start index.</param>
	/// <returns>A 64-bit signed integer.</returns>
	/// <exception cref="System.ArgumentNullException">Data is null.</exception>
	/// <exception cref="System.ArgumentOutOfRangeException">Startindex is less than zero.</exception>
	public static long ReadInt64BigEndian(byte[] data, int startIndex)
	{
		if (data == null)
		{
			throw new ArgumentNullException(nameof(data));
		}

		// Eight bytes must be available from startIndex; a short buffer throws instead of
		// returning a partial value.
		if (startIndex < 0 || (startIndex + 8) > data.Length)
		{
			throw new ArgumentOutOfRangeException();
		}

		// Each byte is widened to long before shifting. A shift on an int takes its count modulo
		// 32, so a shift by 56 would land the byte at bit 24.
		return ((long)data[startIndex] << 56) | ((long)data[startIndex + 1] << 48) | ((long)data[startIndex + 2] << 40)
			   | ((long)data[startIndex + 3] << 32) | ((long)data[startIndex + 4] << 24) | ((long)data[startIndex + 5] << 16)
			   | ((long)data[startIndex + 6] << 8) | ((long)data[startIndex + 7]);
	}

	/// <summary>
	/// Converts the specified byte array to 64-bit unsigned integer.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="startIndex">Start index.</param>
	/// <returns>A 64-bit unsigned integer.</returns>
	/// <exception cref="System.ArgumentNullException">Data is null.</exception>
	/// <exception cref="System.ArgumentOutOfRangeException">Startindex is less than zero.</exception>
	public static ulong ReadUInt64BigEndian(byte[] data, int startIndex)
	{
		if (data == null)
		{
			throw new ArgumentNullException(nameof(data));
		}

		if (startIndex < 0 || (startIndex + 8) > data.Length)
		{
			throw new ArgumentOutOfRangeException();
		}

		return ((ulong)data[startIndex] << 56) | ((ulong)data[startIndex + 1] << 48) | ((ulong)data[startIndex + 2] << 40)
			   | ((ulong)data[startIndex + 3] << 32) | ((ulong)data[startIndex + 4] << 24) | ((ulong)data[startIndex + 5] << 16)
			   | ((ulong)data[startIndex + 6] << 8) | ((ulong)data[startIndex + 7]);
	}

	/// <summary>
	/// Converts the specified byte array to a 32-bit signed integer.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="startIndex">Start index.</param>
	/// <returns>A 32-bit signed integer.</returns>
	/// <exception cref="System.ArgumentNullException">Data is null.</exception>
	/// <exception cref="System.ArgumentOutOfRangeException">Startindex is less than zero</exception>
	public static int ReadInt32BigEndian(IList<byte> data, int startIndex)
	{
		if (data == null)
		{
			throw new ArgumentNullException(nameof(data));
		}

		if (startIndex < 0 || (startIndex + 4) > data.Count)
		{
			throw new ArgumentOutOfRangeException();
		}

		// A first byte of 0x80 or more sets the sign bit, so FF FF FF FE reads as -2.
		return ((int)data[startIndex] << 24) | ((int)data[startIndex + 1] << 16) | ((int)data[startIndex + 2] << 8)
			   | ((int)data[startIndex + 3]);
	}

	/// <summary>
	/// Converts the specified byte array to a single-precision floating point number.
	/// </summary>
	/// <param name="data">Byte array.</param>
	/// <param name="startIndex">Start index.</param>
	/// <returns>A single-precision floating point number.</returns>
	/// <exception cref="System.ArgumentNullException">Data is null.</exception>
	/// <exception cref="System.ArgumentOutOfRangeException">Startindex is less than zero</exception>
	public static float ReadSingleBigEndian(byte[] data, int startIndex)
	{
		if (data == null)
		{
			throw new ArgumentNullException(nameof(data));
		}

		if (startIndex < 0 || (startIndex + 4) > data.Length)
		{
			throw new ArgumentOutOfRangeException();
		}

		// The bytes are reversed into a new array before BitConverter.ToSingle, matching the order
		// the writers produce; 3F 80 00 00 reads as 1.0f.
		return BitConverter.ToSingle(new[] { data[startIndex + 3], data[startIndex + 2], data[startIndex + 1], data[startIndex] }, 0);
	}

	/// <summary>
	/// Converts the specified byte array to a double-precision floating point number.
	/// </summary>
	/// <param name="data">Byte array.</param>
	/// <param name="startIndex">Start index.</param>
	/// <returns>A double-precision floating point number.</returns>
	/// <exception cref="System.ArgumentNullException">Data is null.</exception>
	/// <exception cref="System.ArgumentOutOfRangeException">Startindex is less than zero</exception>
	public static double ReadDoubleBigEndian(byte[] data, int startIndex)
	{
		if (data == null)
		{
			throw new ArgumentNullException(nameof(data));
		}

		if (startIndex < 0 || (startIndex + 8) > data.Length)
		{
			throw new ArgumentOutOfRangeException();
		}

		return BitConverter.ToDouble(new[] { data[startIndex + 7], data[startIndex + 6], data[startIndex + 5], data[startIndex + 4], data[startIndex + 3], data[startIndex + 2], data[startIndex + 1], data[startIndex] }, 0);
	}

	/// <summary>
	/// Converts the specified byte array to a 32-bit unsigned integer.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="startIndex">Start index.</param>
	/// <returns>32-bit unsigned integer.</returns>
	/// <exception cref="System.ArgumentNullException">Data is null.</exception>
	/// <exception cref="System.ArgumentOutOfRangeException">Startindex is less than zero</exception>
	public static UInt32 ReadUInt32BigEndian(byte[] data, int startIndex)
	{
		if (data == null)
		{
			throw new ArgumentNullException(nameof(data));
		}

		if (startIndex < 0 || (startIndex + 4) > data.Length)
		{
			throw new ArgumentOutOfRangeException();
		}

		// FF FF FF FE reads as 4294967294.
		return ((UInt32)data[startIndex] << 24) | ((UInt32)data[startIndex + 1] << 16) | ((UInt32)data[startIndex + 2] << 8)
			   | ((UInt32)data[startIndex + 3]);
	}

	/// <summary>
	/// Converts the specified byte array to a 16-bit signed integer.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="startIndex">Start index.</param>
	/// <returns>A 16-bit signed integer.</returns>
	/// <exception cref="System.ArgumentNullException">Data is null.</exception>
	/// <exception cref="System.ArgumentOutOfRangeException">Startindex is less than zero</exception>
	public static Int16 ReadInt16BigEndian(byte[] data, int startIndex)
	{
		if (data == null)
		{
			throw new ArgumentNullException(nameof(data));
		}

		if (startIndex < 0 || (startIndex + 2) > data.Length)
		{
			throw new ArgumentOutOfRangeException();
		}

		// The shift is done in int, and the cast to Int16 keeps the low 16 bits, so FF FE reads as
		// -2.
		return (Int16)((data[startIndex] << 8) | data[startIndex + 1]);
	}

	/// <summary>
	/// Converts the specified byte array to a 16-bit unsigned integer.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="startIndex">Start index.</param>
	/// <returns>A 16-bit unsigned integer.</returns>
	/// <exception cref="System.ArgumentNullException">Data is null.</exception>
	/// <exception cref="System.ArgumentOutOfRangeException">Startindex is less than zero</exception>
	public static UInt16 ReadUInt16BigEndian(byte[] data, int startIndex)
	{
		if (data == null)
		{
			throw new ArgumentNullException(nameof(data));
		}

		if (startIndex < 0 || (startIndex + 2) > data.Length)
		{
			throw new ArgumentOutOfRangeException();
		}

		// Same layout as ReadInt16BigEndian, but FF FE reads as 65534.
		return (UInt16)((data[startIndex] << 8) | data[startIndex + 1]);
	}
}
