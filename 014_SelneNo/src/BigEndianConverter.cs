/*
 * Converts numbers to and from big-endian byte order, with the most significant byte first.
 * Integer types are split and rebuilt with shifts, so host byte order does not affect them. Float
 * and double go through BitConverter with their bytes reversed. The GetBytes methods return new
 * arrays. The WriteBytes methods fill a caller's buffer at an offset without range checks. The
 * Read methods reject a null buffer, or an offset without enough bytes after it, before building
 * the value.
 */
using System;
using System.Collections.Generic;

internal static class BigEndianConverter
{
	/// <summary>
	/// Reverses the four bytes BitConverter returns; when BitConverter.IsLittleEndian is true, this
	/// puts the sign and exponent byte first.
	/// </summary>
	public static byte[] GetBytesBigEndianSingle(float value)
	{
		byte[] bytes = BitConverter.GetBytes(value);
		return new byte[4]
		{
			bytes[3],
			bytes[2],
			bytes[1],
			bytes[0]
		};
	}

	public static byte[] GetBytesBigEndianDouble(double value)
	{
		byte[] bytes = BitConverter.GetBytes(value);
		return new byte[8]
		{
			bytes[7],
			bytes[6],
			bytes[5],
			bytes[4],
			bytes[3],
			bytes[2],
			bytes[1],
			bytes[0]
		};
	}

	/// <summary>
	/// Each shift moves the wanted byte into the low eight bits and the cast drops the rest, so
	/// 0x0102030405060708 gives 01 02 03 04 05 06 07 08.
	/// </summary>
	public static byte[] GetBytesBigEndianUInt64(ulong value)
	{
		return new byte[8]
		{
			(byte)(value >> 56),
			(byte)(value >> 48),
			(byte)(value >> 40),
			(byte)(value >> 32),
			(byte)(value >> 24),
			(byte)(value >> 16),
			(byte)(value >> 8),
			(byte)value
		};
	}

	/// <summary>
	/// The shift is arithmetic, but only the low byte of each shifted value is kept, so negative
	/// values come out as their two's complement bytes: -1 gives eight FF bytes.
	/// </summary>
	public static byte[] GetBytesBigEndianInt64(long value)
	{
		return new byte[8]
		{
			(byte)(value >> 56),
			(byte)(value >> 48),
			(byte)(value >> 40),
			(byte)(value >> 32),
			(byte)(value >> 24),
			(byte)(value >> 16),
			(byte)(value >> 8),
			(byte)value
		};
	}

	/// <summary>
	/// -2 gives FF FF FF FE, its two's complement pattern in big-endian order.
	/// </summary>
	public static byte[] GetBytesBigEndianInt32(int value)
	{
		return new byte[4]
		{
			(byte)(value >> 24),
			(byte)(value >> 16),
			(byte)(value >> 8),
			(byte)value
		};
	}

	public static byte[] GetBytesBigEndianUInt32(uint value)
	{
		return new byte[4]
		{
			(byte)(value >> 24),
			(byte)(value >> 16),
			(byte)(value >> 8),
			(byte)value
		};
	}

	/// <summary>
	/// The short is widened to int before shifting, so -2 gives FF FE.
	/// </summary>
	public static byte[] GetBytesBigEndianInt16(short value)
	{
		return new byte[2]
		{
			(byte)(value >> 8),
			(byte)value
		};
	}

	public static byte[] GetBytesBigEndianUInt16(ushort value)
	{
		return new byte[2]
		{
			(byte)(value >> 8),
			(byte)value
		};
	}

	/// <summary>
	/// No range check: eight bytes must exist from offset, or the array indexer throws
	/// IndexOutOfRangeException partway through the write.
	/// </summary>
	public static void WriteBytesBigEndianUInt64(ulong value, byte[] buffer, int offset)
	{
		buffer[offset] = (byte)(value >> 56);
		buffer[offset + 1] = (byte)(value >> 48);
		buffer[offset + 2] = (byte)(value >> 40);
		buffer[offset + 3] = (byte)(value >> 32);
		buffer[offset + 4] = (byte)(value >> 24);
		buffer[offset + 5] = (byte)(value >> 16);
		buffer[offset + 6] = (byte)(value >> 8);
		buffer[offset + 7] = (byte)value;
	}

	public static void WriteBytesBigEndianInt64(long value, byte[] buffer, int offset)
	{
		buffer[offset] = (byte)(value >> 56);
		buffer[offset + 1] = (byte)(value >> 48);
		buffer[offset + 2] = (byte)(value >> 40);
		buffer[offset + 3] = (byte)(value >> 32);
		buffer[offset + 4] = (byte)(value >> 24);
		buffer[offset + 5] = (byte)(value >> 16);
		buffer[offset + 6] = (byte)(value >> 8);
		buffer[offset + 7] = (byte)value;
	}

	/// <summary>
	/// Takes IList&lt;byte&gt; so a List&lt;byte&gt; can be written in place; it must already hold
	/// four elements from offset, because the indexer does not add elements.
	/// </summary>
	public static void WriteBytesBigEndianInt32(int value, IList<byte> buffer, int offset)
	{
		buffer[offset] = (byte)(value >> 24);
		buffer[offset + 1] = (byte)(value >> 16);
		buffer[offset + 2] = (byte)(value >> 8);
		buffer[offset + 3] = (byte)value;
	}

	public static void WriteBytesBigEndianUInt32(uint value, byte[] buffer, int offset)
	{
		buffer[offset] = (byte)(value >> 24);
		buffer[offset + 1] = (byte)(value >> 16);
		buffer[offset + 2] = (byte)(value >> 8);
		buffer[offset + 3] = (byte)value;
	}

	/// <summary>
	/// The float's bytes are stored at offset to offset+3 in the reverse of BitConverter's order.
	/// </summary>
	public static void WriteBytesBigEndianSingle(float value, byte[] buffer, int offset)
	{
		byte[] bytes = BitConverter.GetBytes(value);
		buffer[offset] = bytes[3];
		buffer[offset + 1] = bytes[2];
		buffer[offset + 2] = bytes[1];
		buffer[offset + 3] = bytes[0];
	}

	public static void WriteBytesBigEndianDouble(double value, byte[] buffer, int offset)
	{
		byte[] bytes = BitConverter.GetBytes(value);
		buffer[offset] = bytes[7];
		buffer[offset + 1] = bytes[6];
		buffer[offset + 2] = bytes[5];
		buffer[offset + 3] = bytes[4];
		buffer[offset + 4] = bytes[3];
		buffer[offset + 5] = bytes[2];
		buffer[offset + 6] = bytes[1];
		buffer[offset + 7] = bytes[0];
	}

	public static void WriteBytesBigEndianInt16(short value, byte[] buffer, int offset)
	{
		buffer[offset] = (byte)(value >> 8);
		buffer[offset + 1] = (byte)value;
	}

	public static void WriteBytesBigEndianUInt16(ushort value, byte[] buffer, int offset)
	{
		buffer[offset] = (byte)(value >> 8);
		buffer[offset + 1] = (byte)value;
	}

	/// <summary>
	/// The range check requires all eight bytes from offset to lie inside the buffer before any
	/// byte is read.
	/// </summary>
	public static long ReadBigEndianInt64(byte[] buffer, int offset)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522898181));
		}
		if (offset < 0 || offset + 8 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522898190), StringTable.GetString(1522898419));
		}
		// Each byte is cast to long before shifting, because an int shift by 32 or more would wrap
		// its count and lose the high bytes.
		return (long)buffer[offset] << 56 | (long)buffer[offset + 1] << 48 | (long)buffer[offset + 2] << 40 | (long)buffer[offset + 3] << 32 | (long)buffer[offset + 4] << 24 | (long)buffer[offset + 5] << 16 | (long)buffer[offset + 6] << 8 | buffer[offset + 7];
	}

	public static ulong ReadBigEndianUInt64(byte[] buffer, int offset)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522898368));
		}
		if (offset < 0 || offset + 8 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522898357), StringTable.GetString(1522898419));
		}
		return (ulong)buffer[offset] << 56 | (ulong)buffer[offset + 1] << 48 | (ulong)buffer[offset + 2] << 40 | (ulong)buffer[offset + 3] << 32 | (ulong)buffer[offset + 4] << 24 | (ulong)buffer[offset + 5] << 16 | (ulong)buffer[offset + 6] << 8 | buffer[offset + 7];
	}

	/// <summary>
	/// Checked against Count instead of Length. A first byte of 0x80 or more lands in the sign bit,
	/// so 80 00 00 01 reads as -2147483647.
	/// </summary>
	public static int ReadBigEndianInt32(IList<byte> buffer, int offset)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522898366));
		}
		if (offset < 0 || offset + 4 > buffer.Count)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522898339), StringTable.GetString(1522898419));
		}
		return buffer[offset] << 24 | buffer[offset + 1] << 16 | buffer[offset + 2] << 8 | buffer[offset + 3];
	}

	public static float ReadBigEndianSingle(byte[] buffer, int offset)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522898324));
		}
		if (offset < 0 || offset + 4 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522898329), StringTable.GetString(1522898419));
		}
		// The bytes are gathered in reverse so that BitConverter.ToSingle can read them in its own
		// order.
		byte[] bytes = new byte[4]
		{
			buffer[offset + 3],
			buffer[offset + 2],
			buffer[offset + 1],
			buffer[offset]
		};
		return BitConverter.ToSingle(bytes, 0);
	}

	public static double ReadBigEndianDouble(byte[] buffer, int offset)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522898306));
		}
		if (offset < 0 || offset + 8 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522898039), StringTable.GetString(1522898419));
		}
		byte[] bytes = new byte[8]
		{
			buffer[offset + 7],
			buffer[offset + 6],
			buffer[offset + 5],
			buffer[offset + 4],
			buffer[offset + 3],
			buffer[offset + 2],
			buffer[offset + 1],
			buffer[offset]
		};
		return BitConverter.ToDouble(bytes, 0);
	}

	public static uint ReadBigEndianUInt32(byte[] buffer, int offset)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522898040));
		}
		if (offset < 0 || offset + 4 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522898029), StringTable.GetString(1522898419));
		}
		// The first byte is cast to uint, so the whole expression is unsigned and FF FF FF FF
		// reads as 4294967295.
		return (uint)buffer[offset] << 24 | (uint)buffer[offset + 1] << 16 | (uint)buffer[offset + 2] << 8 | buffer[offset + 3];
	}

	public static short ReadBigEndianInt16(byte[] buffer, int offset)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522898006));
		}
		if (offset < 0 || offset + 2 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522898011), StringTable.GetString(1522898419));
		}
		// The int result is cut to 16 bits, so FF FE reads as -2.
		return (short)(buffer[offset] << 8 | buffer[offset + 1]);
	}

	public static ushort ReadBigEndianUInt16(byte[] buffer, int offset)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522897996));
		}
		if (offset < 0 || offset + 2 > buffer.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522897969), StringTable.GetString(1522898419));
		}
		// The same bytes FF FE read as 65534 here.
		return (ushort)(buffer[offset] << 8 | buffer[offset + 1]);
	}
}
