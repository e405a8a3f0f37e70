/*
 * Converts between bytes and text in two ways. One is a one-to-one mapping in which each byte
 * becomes the char with the same code (0 to 255), and back. The other uses the ASCII and UTF-8
 * encodings from System.Text.
 */
using System;
using System.Text;

internal static class TextConverter
{
	internal static void AppendBytes(StringBuilder sb, byte[] buffer, int start, int count)
	{
		// Capacity for all count chars is reserved once, before appending.
		sb.EnsureCapacity(sb.Length + count);
		for (int i = 0; i < count; i++)
		{
			sb.Append(Convert.ToChar(buffer[start + i]));
		}
	}

	/// <summary>
	/// Uses plain string equality, so a null value matches a null entry.
	/// </summary>
	internal static bool ContainsValue(string value, string[] anyOf)
	{
		string[] array = anyOf;
		foreach (string y in array)
		{
			if (value == y)
			{
				return true;
			}
		}
		return false;
	}

	public static string BytesToString(byte[] buffer)
	{
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077835845));
		}
		int num = buffer.Length;
		char[] array = new char[num];
		for (int i = 0; i < num; i++)
		{
			array[i] = Convert.ToChar(buffer[i]);
		}
		return new string(array);
	}

	public static string BytesToStringRange(byte[] buffer, int index, int count)
	{
		ByteArrayHelper.CheckRange<byte>(buffer, index, count);
		char[] array = new char[count];
		for (int i = 0; i < count; i++)
		{
			array[i] = Convert.ToChar(buffer[index + i]);
		}
		return new string(array);
	}

	public static byte[] CharsToBytes(char[] chars)
	{
		byte[] array = new byte[chars.Length];
		for (int i = 0; i < array.Length; i++)
		{
			// Convert.ToByte throws OverflowException for any char above 255.
			array[i] = Convert.ToByte(chars[i]);
		}
		return array;
	}

	public static byte[] StringToBytes(string value)
	{
		byte[] array = new byte[value.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = Convert.ToByte(value[i]);
		}
		return array;
	}

	public static string AsciiBytesToString(byte[] x)
	{
		// Encoding.ASCII turns bytes above 127 into '?' when decoding, and non-ASCII chars into
		// '?' when encoding.
		return Encoding.ASCII.GetString(x);
	}

	public static byte[] CharsToAsciiBytes(char[] x)
	{
		return Encoding.ASCII.GetBytes(x);
	}

	public static byte[] StringToAsciiBytes(string x)
	{
		return Encoding.ASCII.GetBytes(x);
	}

	public static string Utf8BytesToString(byte[] x)
	{
		return Encoding.UTF8.GetString(x);
	}

	public static string Utf8BytesToStringRange(byte[] x, int index, int count)
	{
		return Encoding.UTF8.GetString(x, index, count);
	}

	public static byte[] CharsToUtf8Bytes(char[] x)
	{
		return Encoding.UTF8.GetBytes(x);
	}

	public static byte[] StringToUtf8Bytes(string x)
	{
		return Encoding.UTF8.GetBytes(x);
	}
}
