/*
 * Reads and writes big-endian integers on a stream and steps over PNG-style chunks. The typed
 * readers raise a PngImageException on a short read, while ReadHeaderLength and SkipChunk take a
 * length from an 8-byte header.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class PngStream : StreamContainer
{
	/// <summary>Reads a big-endian unsigned 16-bit value.</summary>
	/// <returns>The value read.</returns>
	public ushort ReadUInt16()
	{
		byte[] array = new byte[2];
		if (Read(array, 0, array.Length) < array.Length)
		{
			throw new PngImageException(StringDecoder.DecodeString(312969863));
		}
		// The first byte is the high byte; bytes 0x01 0x02 give 258.
		return (ushort)((array[0] << 8) | array[1]);
	}

	/// <summary>Reads a big-endian 32-bit integer.</summary>
	/// <returns>Int32</returns>
	public int ReadInt32()
	{
		byte[] array = new byte[4];
		if (Read(array, 0, array.Length) < array.Length)
		{
			throw new PngImageException(StringDecoder.DecodeString(312969863));
		}
		// The high bit of byte 0 lands in the sign bit, so values above int.MaxValue come back
		// negative.
		return (array[0] << 24) | (array[1] << 16) | (array[2] << 8) | array[3];
	}

	public void WriteUInt16(ushort y)
	{
		byte[] array = new byte[2];
		array[0] = (byte)(y >> 8);
		array[1] = (byte)y;
		Write(array, 0, array.Length);
	}

	public void WriteUInt32(uint y)
	{
		byte[] array = new byte[4];
		array[0] = (byte)(y >> 24);
		array[1] = (byte)(y >> 16);
		array[2] = (byte)(y >> 8);
		array[3] = (byte)y;
		Write(array, 0, array.Length);
	}

	public int ReadHeaderLength()
	{
		byte[] array2;
		// The read count isn't checked; the value comes from bytes 4 to 7 of the 8 read.
		Read(array2 = new byte[8], 0, array2.Length);
		return ConvertFourBytes(array2, 4);
	}

	public long SkipChunk()
	{
		byte[] array = new byte[8];
		if (Read(array) < array.Length)
		{
			return Position;
		}
		long position = Position;
		long length = Length;
		// Length from the first four header bytes; a negative value seeks to the stream's end
		// instead, and a short header returns the position without seeking.
		int y = ConvertFourBytes(array, 0);
		int num = 4;
		// The target is the position after the header plus the length plus 4 more bytes.
		return Seek((y >= 0) ? (position + y + num) : length, SeekOrigin.Begin);
	}

	private static int ConvertFourBytes(byte[] x, int astart)
	{
		if (astart < 0 || x.Length - astart < 4)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312969898));
		}
		return (x[astart] << 24) | (x[astart + 1] << 16) | (x[astart + 2] << 8) | x[astart + 3];
	}
}
