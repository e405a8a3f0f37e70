using System;
using System.IO;
using System.Text;

///<summary>A static helper methods container</summary>
///<exclude/>
internal static class EndianReader
{
	#region ReadHelper

	/// <summary>
	/// Runs func over a BinaryReader built on stream; leaveOpen decides whether disposing the
	/// reader also closes stream, so pass true when the caller keeps using it.
	/// </summary>
	internal static T ReadWith<T>(Func<BinaryReader, T> func, Stream stream, bool leaveOpen)
	{
		using (var br = new BinaryReader(stream, Encoding.UTF8, leaveOpen))
		{
			return func(br);
		}
	}

	///<summary>Reads the specified number of bytes from binary reader, and returns them as byte array
	///Resulting byte array is never null; and if the num bytes arg is 0, byte array containing 0 elements is returned</summary>
	///<param name="br">Stream for reading</param>
	///<param name="numBytes">How many bytes to read from stream</param>
	///<returns>Bytes from stream</returns>
	///<exception cref="EndOfStreamException">The end of the underlying stream is reached unexpectedly</exception>
	public static byte[] ReadExactBytes(BinaryReader br, int numBytes)
	{
		//Note that a byte array containing zero elements is returned if the num bytes is 0
		byte[] res = br.ReadBytes(numBytes);
		// ReadBytes returns fewer bytes at end of stream instead of throwing, so a short result is
		// turned into EndOfStreamException here.
		if (res == null || res.Length != numBytes)
		{
			throw new EndOfStreamException();
		}
		return res;
	}

	/// <summary>
	/// BinaryReader always decodes little-endian, so on a little-endian host the value is already
	/// right and only a big-endian host needs a swap.
	/// </summary>
	public static short ReadInt16Le(BinaryReader br)
	{
		short value = br.ReadInt16();
		if (!BitConverter.IsLittleEndian)
		{
			return ShortByteSwapper.RotateLeft(value);
		}
		return value;
	}

	/// <summary>
	/// The reader yields little-endian values, so a big-endian read must swap on a little-endian
	/// host; e.g. bytes 01 02 give 0x0201 before the swap and 0x0102 after.
	/// </summary>
	public static short ReadInt16Be(BinaryReader br)
	{
		short value = br.ReadInt16();
		if (!BitConverter.IsLittleEndian)
		{
			return value;
		}
		return ShortByteSwapper.RotateLeft(value);
	}

	/// <summary>
	/// Same rule as the 16-bit readers: swap only when the host is big-endian.
	/// </summary>
	public static int ReadInt32Le(BinaryReader br)
	{
		int value = br.ReadInt32();
		if (!BitConverter.IsLittleEndian)
		{
			return BitOperations.ReverseBytes(value);
		}
		return value;
	}

	/// <summary>
	/// Bytes 00 00 00 01 read as 0x01000000 on a little-endian host, and reversing gives 1.
	/// </summary>
	public static int ReadInt32Be(BinaryReader br)
	{
		int value = br.ReadInt32();
		if (!BitConverter.IsLittleEndian)
		{
			return value;
		}
		return BitOperations.ReverseBytes(value);
	}

	public static long ReadInt64Le(BinaryReader br)
	{
		long value = br.ReadInt64();
		if (!BitConverter.IsLittleEndian)
		{
			return LongByteSwapper.Swap(value);
		}
		return value;
	}
	public static long ReadInt64Be(BinaryReader br)
	{
		long value = br.ReadInt64();
		if (!BitConverter.IsLittleEndian)
		{
			return value;
		}
		return LongByteSwapper.Swap(value);
	}

	/// <summary>
	/// Unsigned variants are marked non-CLS-compliant because ushort, uint and ulong are outside
	/// the CLS.
	/// </summary>
	[System.CLSCompliant(false)]
	public static ushort ReadUInt16Le(BinaryReader br)
	{
		ushort value = br.ReadUInt16();
		if (!BitConverter.IsLittleEndian)
		{
			return ShortByteSwapper.RotateLeft(value);
		}
		return value;
	}
	[System.CLSCompliant(false)]
	public static ushort ReadUInt16Be(BinaryReader br)
	{
		ushort value = br.ReadUInt16();
		if (!BitConverter.IsLittleEndian)
		{
			return value;
		}
		return ShortByteSwapper.RotateLeft(value);
	}
	[System.CLSCompliant(false)]
	public static uint ReadUInt32Le(BinaryReader br)
	{
		uint value = br.ReadUInt32();
		if (!BitConverter.IsLittleEndian)
		{
			return BitOperations.ReverseBytes(value);
		}
		return value;
	}
	[System.CLSCompliant(false)]
	public static uint ReadUInt32Be(BinaryReader br)
	{
		uint value = br.ReadUInt32();
		if (!BitConverter.IsLittleEndian)
		{
			return value;
		}
		return BitOperations.ReverseBytes(value);
	}
	[System.CLSCompliant(false)]
	public static ulong ReadUInt64Le(BinaryReader br)
	{
		ulong value = br.ReadUInt64();
		if (!BitConverter.IsLittleEndian)
		{
			return LongByteSwapper.Swap(value);
		}
		return value;
	}
	[System.CLSCompliant(false)]
	public static ulong ReadUInt64Be(BinaryReader br)
	{
		ulong value = br.ReadUInt64();
		if (!BitConverter.IsLittleEndian)
		{
			return value;
		}
		return LongByteSwapper.Swap(value);
	}

	#endregion
}
