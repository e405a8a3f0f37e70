/*
 * Gathers static helpers for DateTime comparison, arithmetic and parsing, plus routines that read
 * and build quoted literal runs in date format strings. The quoting helpers share one rule: a
 * literal run is wrapped in ' or ", and appending to text that already ends in a quote reopens
 * that run instead of starting a new one. Range arguments named length are exclusive end indexes,
 * not counts.
 */
using System;
using System.Globalization;
using System.Text;

internal sealed class TextHelper
{
	internal static bool IsGreaterOrEqual(DateTime a, DateTime b)
	{
		return a >= b;
	}

	internal static bool IsGreater(DateTime a, DateTime b)
	{
		return a > b;
	}

	internal static bool IsLessOrEqual(DateTime a, DateTime b)
	{
		return a <= b;
	}

	internal static bool IsLess(DateTime a, DateTime b)
	{
		return a < b;
	}

	internal static TimeSpan Difference(DateTime a, DateTime b)
	{
		return a - b;
	}

	internal static DateTime AddSpan(DateTime a, TimeSpan b)
	{
		return a + b;
	}

	internal static DateTime ParseCulture(string text, CultureInfo cultureInfo)
	{
		return DateTime.Parse(text, cultureInfo);
	}

	internal static DateTime ParseCultureValue(string text, CultureInfo cultureInfo)
	{
		return DateTime.Parse(text, cultureInfo);
	}

	internal static bool IsDateLike(object value)
	{
		return value is DateTime || value is DateTimeOffset;
	}

	/// <summary>
	/// Only a boxed DateTime converts; every other value, DateTimeOffset included, gives
	/// DateTime.MinValue.
	/// </summary>
	internal static DateTime ToDateTime(object value)
	{
		if (!(value is DateTime))
		{
			return DateTime.MinValue;
		}
		return (DateTime)value;
	}

	/// <summary>
	/// Returns the index after start when the character there is one of the listed date and time
	/// letters, and start itself otherwise: 'y' at index 3 gives 4, 'x' gives 3.
	/// </summary>
	internal static int SkipDateFormatChars(char[] chars, int start, int count)
	{
		char c = chars[start];
		if (c <= 'h')
		{
			switch (c)
			{
			case 'G':
			case 'H':
			case 'M':
			case 'd':
			case 'f':
			case 'g':
			case 'h':
				return start + 1;
			}
		}
		else
		{
			switch (c)
			{
			case 'm':
			case 's':
			case 't':
			case 'y':
			case 'z':
				return start + 1;
			}
		}
		return start;
	}


	internal static string DefaultLabel()
	{
		return StringPool.Lookup(-187821554);
	}

	internal static string LabelForCode(int code, short kind)
	{
		return StringPool.Lookup(-187858868);
	}

	internal static string OpenTag()
	{
		return StringPool.Lookup(-187775743);
	}

	internal static string CloseTag()
	{
		return StringPool.Lookup(-187775733);
	}

	internal static string StartMarker()
	{
		return StringPool.Lookup(-187825315);
	}

	internal static string EndMarker()
	{
		return StringPool.Lookup(-187825336);
	}

	public static string StartMarkerPublic()
	{
		return StringPool.Lookup(-187825315);
	}

	public static string EndMarkerPublic()
	{
		return StringPool.Lookup(-187825336);
	}


	/// <summary>
	/// A double quote goes inside a trailing single-quoted run and a single quote inside a trailing
	/// double-quoted run; when there is no such run, a pooled string is appended. Any other
	/// character joins a trailing run of either kind, so ab'x' plus y becomes ab'xy'; with no run,
	/// it is appended wrapped in single quotes.
	/// </summary>
	internal static void AppendQuotedChar(StringBuilder text, char ch)
	{
		switch (ch)
		{
		case '"':
			if (text.Length > 0 && text[text.Length - 1] == '\'')
			{
				text.Insert(text.Length - 1, '"');
			}
			else
			{
				text.Append(StringPool.Lookup(-187858857));
			}
			return;
		case '\'':
			if (text.Length > 0 && text[text.Length - 1] == '"')
			{
				text.Insert(text.Length - 1, '\'');
			}
			else
			{
				text.Append(StringPool.Lookup(-187858855));
			}
			return;
		}
		if (text.Length > 0)
		{
			char c = text[text.Length - 1];
			if (c == '"' || c == '\'')
			{
				text.Insert(text.Length - 1, ch);
				return;
			}
		}
		text.Append('\'');
		text.Append(ch);
		text.Append('\'');
	}

	/// <summary>
	/// Copies chars[offset..length) as a literal, reopening a trailing run or opening a new one
	/// with the quote that differs from the first char. Each char equal to the current quote closes
	/// the run and opens the other quote, so a'b gives 'a'"'b".
	/// </summary>
	internal static void AppendQuotedRange(StringBuilder text, char[] chars, int offset, int length)
	{
		if (offset >= length)
		{
			return;
		}
		char c = ' ';
		if (text.Length > 0 && (text[text.Length - 1] == '"' || text[text.Length - 1] == '\''))
		{
			c = text[text.Length - 1];
			text.Length = text.Length - 1;
		}
		else
		{
			if (chars[offset] == '\'')
			{
				c = '"';
			}
			else
			{
				c = '\'';
			}
			text.Append(c);
			text.Append(chars[offset]);
			offset++;
		}
		while (offset < length)
		{
			if (chars[offset] == c)
			{
				text.Append(c);
				if (c == '"')
				{
					c = '\'';
				}
				else if (c == '\'')
				{
					c = '"';
				}
				text.Append(c);
			}
			text.Append(chars[offset]);
			offset++;
		}
		text.Append(c);
	}

	/// <summary>
	/// When text ends in the same quote that starts the range, the two runs merge, so x'ab' plus
	/// 'cd'e gives x'abcd'e; otherwise the range is appended as is.
	/// </summary>
	internal static void AppendRangeMerged(StringBuilder text, char[] chars, int offset, int length)
	{
		if (text.Length < 1)
		{
			text.Append(chars, offset, length - offset);
			return;
		}
		char c = text[text.Length - 1];
		if (c == chars[offset] && (c == '"' || c == '\''))
		{
			text.Length = text.Length - 1;
			offset++;
			while (offset < length)
			{
				if (chars[offset] == c)
				{
					offset++;
					break;
				}
				text.Append(chars[offset]);
				offset++;
			}
			text.Append(c);
		}
		if (offset < length)
		{
			text.Append(chars, offset, length - offset);
		}
	}

	/// <summary>
	/// Returns the index after the closing quote that matches a quote at start, or start + 1 for
	/// any other char.
	/// </summary>
	internal static int SkipQuoted(char[] chars, int start, int count)
	{
		char c = chars[start];
		if (c == '"' || c == '\'')
		{
			start++;
			while (start < count)
			{
				if (chars[start] == c)
				{
					break;
				}
				start++;
			}
		}
		return start + 1;
	}

	/// <summary>
	/// Removes each quote pair and keeps what lies between, so a'b'c gives abc. The builder is made
	/// only once a quote is seen, and text with no quotes comes back as a plain substring.
	/// </summary>
	internal static string UnquoteRange(char[] chars, int offset, int length)
	{
		StringBuilder stringBuilder = null;
		for (int index = offset; index < length; index++)
		{
			char c = chars[index];
			if (c == '"' || c == '\'')
			{
				if (stringBuilder == null)
				{
					stringBuilder = new StringBuilder(Math.Max(0, length - offset - 2));
				}
				if (offset < index)
				{
					stringBuilder.Append(chars, offset, index - offset);
				}
				index++;
				offset = index;
				while (index < length)
				{
					if (chars[index] == c)
					{
						break;
					}
					index++;
				}
				if (offset < index)
				{
					stringBuilder.Append(chars, offset, index - offset);
				}
				offset = index + 1;
			}
		}
		if (stringBuilder != null)
		{
			if (offset < length)
			{
				stringBuilder.Append(chars, offset, length - offset);
			}
			return stringBuilder.ToString();
		}
		return new string(chars, offset, length - offset);
	}

	internal static string NormalizeZeroPad(string text)
	{
		int colon = text.IndexOf(':');
		if (colon == -1)
		{
			return text;
		}
		char[] chars = text.ToCharArray();
		StringBuilder stringBuilder = null;
		// A non-digit two places before the first colon marks a one-digit hour, so a 0 is
		// inserted: 2020-01-01 9:30 becomes 2020-01-01 09:30.
		if (!char.IsDigit(chars[colon - 2]))
		{
			stringBuilder = new StringBuilder();
			stringBuilder.Append(chars, 0, colon - 1);
			stringBuilder.Append('0');
			stringBuilder.Append(chars, colon - 1, chars.Length - colon + 1);
		}
		if (stringBuilder == null)
		{
			return text;
		}
		return stringBuilder.ToString();
	}

	internal static DateTime ParseTimestamp(string text)
	{
		string value = text;
		// Shorter inputs use exact pooled formats: length 8 one format, other lengths up to 10
		// another, and length 11 gives DateTime.MinValue.
		if (value.Length < 12)
		{
			if (value.Length == 8)
			{
				return DateTime.ParseExact(value, StringPool.Lookup(-187747816), CultureInfo.InvariantCulture);
			}
			if (value.Length <= 10)
			{
				return DateTime.ParseExact(value, StringPool.Lookup(-187813996), CultureInfo.InvariantCulture);
			}
			return DateTime.MinValue;
		}
		value = NormalizeZeroPad(value);
		// Longer text is zero-padded, parsed with invariant culture, shifted to UTC and marked as
		// Utc.
		return DateTime.SpecifyKind(DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal), DateTimeKind.Utc);
	}
}
