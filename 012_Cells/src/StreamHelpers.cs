/*
 * Static helpers that move bytes between streams in 512-byte chunks: draining, reading whole or
 * bounded contents, filling a block, copying, and writing memory contents or zero padding.
 */
using System.IO;

internal sealed class StreamHelpers
{
	public static void DrainStream(Stream stm)
	{
		byte[] array = new byte[512];
		while (stm.Read(array, 0, array.Length) > 0)
		{
		}
	}

	public static byte[] ReadAllBytes(Stream stm)
	{
		MemoryStream memoryStream = new MemoryStream();
		StreamHelpers.CopyStream(stm, memoryStream);
		return memoryStream.ToArray();
	}

	public static byte[] ReadBytes(Stream stm, int size)
	{
		MemoryStream memoryStream = new MemoryStream();
		StreamHelpers.CopyLimited(stm, (long)size, memoryStream);
		return memoryStream.ToArray();
	}

	public static int ReadInto(Stream stm, byte[] buf)
	{
		return StreamHelpers.ReadBlock(stm, buf, 0, buf.Length);
	}

	public static int ReadBlock(Stream stm, byte[] buf, int startPos, int size)
	{
		int i;
		int num;
		// Stops early at end of stream, so the return can be less than size.
		for (i = 0; i < size; i += num)
		{
			num = stm.Read(buf, startPos + i, size - i);
			if (num < 1)
			{
				break;
			}
		}
		return i;
	}

	public static void CopyStream(Stream stm, Stream targetStm)
	{
		byte[] array = new byte[512];
		int num;
		while ((num = stm.Read(array, 0, array.Length)) > 0)
		{
			targetStm.Write(array, 0, num);
		}
	}

	/// <summary>
	/// Copies until the source ends and throws StreamReadException as soon as a read would push the
	/// total past size. The source must therefore hold at most size bytes: with size 1000, reads of
	/// 512 and 488 pass, while a second read of 512 fails.
	/// </summary>
	public static long CopyLimited(Stream stm, long size, Stream targetStm)
	{
		byte[] array = new byte[512];
		long num = 0L;
		int num2;
		while ((num2 = stm.Read(array, 0, array.Length)) > 0)
		{
			if (size - num < (long)num2)
			{
				throw new StreamReadException(StringPool.Lookup(-188455804));
			}
			num += (long)num2;
			targetStm.Write(array, 0, num2);
		}
		return num;
	}

	public static void WriteMemoryTo(MemoryStream srcMs, Stream targetStm)
	{
		srcMs.WriteTo(targetStm);
	}

	public static int WriteToBuffer(MemoryStream srcMs, byte[] buffer, int index)
	{
		int num = (int)srcMs.Length;
		// buffer needs srcMs.Length bytes available from index, since this stream cannot grow.
		MemoryStream memoryStream = new MemoryStream(buffer, index, num, true);
		srcMs.WriteTo(memoryStream);
		return num;
	}

	/// <summary>
	/// Writes size zero bytes; 1300 becomes writes of 512, 512 and 276.
	/// </summary>
	public static void WritePadding(Stream stm, long size)
	{
		byte[] array = new byte[512];
		while (size > 512L)
		{
			stm.Write(array, 0, 512);
			size -= 512L;
		}
		stm.Write(array, 0, (int)size);
	}
}
