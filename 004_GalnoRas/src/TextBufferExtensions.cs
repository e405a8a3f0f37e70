/*
 * Searches and compares text inside a DateTextCursor's azto() character array, treating aztp() as
 * the start offset and aztq() as the length of the window.
 */
using System;

internal static class TextBufferExtensions
{
	public static int IndexOfChar(this DateTextCursor cursor, char value, int startIndex, int count)
	{
		int num = Array.IndexOf(cursor.azto(), value, cursor.aztp() + startIndex, count);
		if (num == -1)
		{
			return -1;
		}
		// Turns the array index back into one relative to aztp(): with aztp() at 5 and a hit at
		// array index 8, the result is 3.
		return num - cursor.aztp();
	}

	public static bool StartsWith(this DateTextCursor cursor, string value)
	{
		if (value.Length > cursor.aztq())
		{
			return false;
		}
		char[] array = cursor.azto();
		for (int i = 0; i < value.Length; i++)
		{
			if (value[i] != array[i + cursor.aztp()])
			{
				return false;
			}
		}
		return true;
	}

	public static bool EndsWith(this DateTextCursor cursor, string value)
	{
		if (value.Length > cursor.aztq())
		{
			return false;
		}
		int num = cursor.aztp() + cursor.aztq() - value.Length;
		char[] array = cursor.azto();
		for (int i = 0; i < value.Length; i++)
		{
			if (value[i] != array[i + num])
			{
				return false;
			}
		}
		return true;
	}
}
