/*
 * Reads and writes 16- and 32-bit integers in big-endian order by reversing the BitConverter bytes
 * on little-endian hosts, so results don't depend on the host's byte order; bytes 00 00 01 02 read
 * as 258.
 */
using System;
internal static class EndianConverter
{
	internal static int ReadBigEndianInt32(byte[] arr, int start)
	{
		// Copying first leaves the caller's array unreversed; Array.Copy throws when fewer than
		// four bytes follow start.
		byte[] array = new byte[4];
		System.Array.Copy(arr, start, array, 0, 4);
		if (BitConverter.IsLittleEndian)
		{
			System.Array.Reverse(array);
		}
		return BitConverter.ToInt32(array, 0);
	}

	internal static short ReadBigEndianInt16(byte[] arr, int start)
	{
		byte[] array = new byte[2];
		System.Array.Copy(arr, start, array, 0, 2);
		if (BitConverter.IsLittleEndian)
		{
			System.Array.Reverse(array);
		}
		return BitConverter.ToInt16(array, 0);
	}

	internal static byte[] GetBigEndianInt32Bytes(int intValue)
	{
		byte[] bytes = BitConverter.GetBytes(intValue);
		if (BitConverter.IsLittleEndian)
		{
			System.Array.Reverse(bytes);
		}
		return bytes;
	}

	internal static byte[] GetBigEndianInt16Bytes(short val)
	{
		byte[] bytes = BitConverter.GetBytes(val);
		if (BitConverter.IsLittleEndian)
		{
			System.Array.Reverse(bytes);
		}
		return bytes;
	}
}
