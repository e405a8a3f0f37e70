/*
 * Checks and reads identifier-like names inside a string, starting at a given index.
 * ValidateIdentifier returns a message describing the first bad character, or a null result when
 * up to maxLength characters are valid. ReadIdentifier appends the longest valid name to a
 * StringBuilder and returns its length. Both rely on IsNameChar: a name starts with a letter,
 * underscore or colon, and may continue with those plus digits, hyphen, period or middle dot.
 */
using System;
using System.Text;

internal static class CssIdentifierParser
{
	internal static OptionalText2 ValidateIdentifier(string text, int start, int maxLength)
	{
		if (text == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678652351));
		}
		if (start < 0 || start >= text.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678652340), (object)start, string.Format(StringTable.Lookup(678652289), (object)start, (object)(text.Length - 1)));
		}
		if (maxLength < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678652174), (object)maxLength, StringTable.Lookup(678610505));
		}
		char c = text[start];
		if (!IsNameChar(c, true))
		{
			return new OptionalText2(string.Format(StringTable.Lookup(678652187), (object)c, (object)(int)c, (object)start));
		}
		// A single valid first character meets a one-character limit.
		if (maxLength == 1)
		{
			return OptionalText2.Null;
		}
		int num = start + 1;
		int num2 = 1;
		// The loop ends at the end of text or after maxLength characters, so a name shorter than
		// the limit still passes; for example, "ab" from 0 with limit 5 returns the null result.
		while (num < text.Length && num2 < maxLength)
		{
			char c2 = text[num];
			if (!IsNameChar(c2, false))
			{
				// The message also carries the valid prefix read so far, taken from start for num2
				// characters.
				return new OptionalText2(string.Format(StringTable.Lookup(678652248), new object[] { c2, (int)c2, num, num2, text.Substring(start, num2) }));
			}
			num++;
			num2++;
		}
		return OptionalText2.Null;
	}

	internal static int ReadIdentifier(string text, int start, StringBuilder builder)
	{
		if (text == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678652098));
		}
		if (start < 0 || start >= text.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678652127), (object)start, string.Format(StringTable.Lookup(678652289), (object)start, (object)(text.Length - 1)));
		}
		if (builder == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678652116));
		}
		char c = text[start];
		if (!IsNameChar(c, true))
		{
			// A return of 0 means no name starts here, and nothing was appended.
			return 0;
		}
		builder.Append(c);
		int num = 1;
		for (int num2 = start + 1; num2 < text.Length; num2++)
		{
			char c2 = text[num2];
			if (!IsNameChar(c2, false))
			{
				// Reading stops at the first character that cannot continue a name; for example,
				// "ab-c d" from 0 appends "ab-c" and returns 4.
				return num;
			}
			builder.Append(c2);
			num++;
		}
		return num;
	}

	private static bool IsNameChar(char c, bool isFirst)
	{
		bool result;
		if (isFirst)
		{
			result = c == ':' || char.IsLetter(c) || c == '_';
		}
		else
		{
			result = c == ':' || char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '.' || c == '\u00B7';
		}
		return result;
	}
}
