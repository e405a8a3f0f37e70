/*
 * Splits and unescapes backslash-escaped text. The split helpers find separators not preceded by a
 * backslash but leave the escapes in the pieces, so callers run Unescape or UnescapeAll afterwards
 * to drop them and turn \n or \N into a newline.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static class EscapedStrings
{
	/// <summary>
	/// Needs at least two characters, so a lone "=" gives false; "a=" gives true and "a\=" gives
	/// false.
	/// </summary>
	public static bool IsUnescapedTrailingEquals(string value)
	{
		if (value.Length <= 1)
		{
			return false;
		}
		if (value[value.Length - 1] != '=')
		{
			return false;
		}
		return value[value.Length - 2] != '\\';
	}

	public static string[] SplitOnFirstColon(string value)
	{
		for (int i = 0; i < value.Length; i++)
		{
			if (value[i] != ':')
			{
				continue;
			}
			if (i != 0)
			{
				if (value[i - 1] == '\\')
				{
					continue;
				}
			}
			string item = value.Substring(0, i);
			string item2 = value.Substring(i + 1, value.Length - (i + 1));
			return new string[2] { item, item2 };
		}
		// With no unescaped colon, the whole value becomes the first part and the second part is
		// empty.
		return new string[2] { value, "" };
	}

	public static string[] SplitUnescaped(string value, char separator)
	{
		List<string> list = new List<string>();
		int num = -1;
		for (int i = 0; i < value.Length; i++)
		{
			if (value[i] != separator)
			{
				continue;
			}
			if (i != 0)
			{
				if (value[i - 1] == '\\')
				{
					continue;
				}
			}
			string item = value.Substring(num + 1, i - (num + 1));
			list.Add(item);
			num = i;
		}
		// The tail after the last separator is always added, so n separators give n+1 pieces:
		// "a;b\;c" split on ';' gives "a" and "b\;c".
		string item2 = value.Substring(num + 1, value.Length - (num + 1));
		list.Add(item2);
		return list.ToArray();
	}

	public static void UnescapeAll(string[] values)
	{
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = Unescape(values[i]);
		}
	}

	public static string Unescape(string value)
	{
		StringBuilder stringBuilder = new StringBuilder(value);
		int num = value.Length - 1;
		// Walks backwards so that removing the character at num2-1 only shifts builder characters
		// above it, which keeps lower builder indices aligned with the unchanged value.
		for (int num2 = num; num2 >= 0; num2--)
		{
			switch (value[num2])
			{
			case '<':
				continue;
			case ',':
			case ':':
			case ';':
			case '=':
				if (num2 > 0 && value[num2 - 1] == '\\')
				{
					stringBuilder.Remove(num2 - 1, 1);
					num2--;
				}
				continue;
			case '\\':
				break;
			default:
				continue;
			}
			if (num2 < num && (value[num2 + 1] == 'n' || value[num2 + 1] == 'N'))
			{
				stringBuilder[num2] = '\n';
				stringBuilder.Remove(num2 + 1, 1);
			}
			else if (num2 > 0 && value[num2 - 1] == '\\')
			{
				// A doubled backslash collapses to one, and stepping past its partner stops that
				// backslash from being used again, so "a\\\\" becomes "a\\".
				stringBuilder.Remove(num2 - 1, 1);
				num2--;
			}
		}
		return stringBuilder.ToString();
	}

	public static void ToUpperAll(string[] values)
	{
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = values[i].ToUpper();
		}
	}
}
