/*
 * Helpers for zero-filling right shifts, for reading characters from a TextReader as bytes, and
 * for UTF-8 conversion.
 */
using System.IO;
using System.Text;

internal sealed class ByteConverter
{
	/// <summary>
	/// Casting to unsigned makes the shift fill with zeros, so -1 shifted by 28 gives 15.
	/// </summary>
	public static int ShiftRightUnsigned(int value, int shift)
	{
		return (int)((uint)value >> shift);
	}

	public static long ShiftRightUnsignedLong(long value, int shift)
	{
		return (long)((ulong)value >> shift);
	}

	/// <summary>
	/// Keeps only the low byte of each character. Returns -1 when the reader yields nothing and 0
	/// for an empty buffer; offset plus count must fit in the buffer.
	/// </summary>
	public static int ReadBytes(TextReader reader, byte[] buffer, int offset, int count)
	{
		if (buffer.Length == 0)
		{
			return 0;
		}
		char[] chars = new char[buffer.Length];
		int read = reader.Read(chars, offset, count);
		if (read == 0)
		{
			return -1;
		}
		for (int i = offset; i < offset + read; i++)
		{
			buffer[i] = (byte)chars[i];
		}
		return read;
	}

	internal static byte[] GetUtf8Bytes(string text)
	{
		return Encoding.UTF8.GetBytes(text);
	}

	internal static char[] GetUtf8Chars(byte[] data)
	{
		return Encoding.UTF8.GetChars(data);
	}
}
