/// <summary>
/// Static predicates that each classify one char, several built on others: IsBlank accepts the
/// newline set plus tab and space, and IsIdentifierPart accepts everything IsIdentifierStart does
/// plus digits and the hyphen.
/// </summary>
internal static class CharTests
{
	internal static bool IsNewLine(char c)
	{
		if (c == '\n')
		{
			return true;
		}
		if (c == '\r')
		{
			return true;
		}
		return c == '\f';
	}

	internal static bool IsBlank(char c)
	{
		if (IsNewLine(c))
		{
			return true;
		}
		if (c == '\t')
		{
			return true;
		}
		return c == ' ';
	}

	/// <summary>
	/// char.IsDigit accepts any Unicode decimal digit, not only '0' to '9', so IsIdentifierPart and
	/// IsHexDigit inherit that wider set.
	/// </summary>
	internal static bool IsDecimalDigit(char c)
	{
		return char.IsDigit(c);
	}

	internal static bool IsHexDigit(char c)
	{
		if (char.IsDigit(c))
		{
			return true;
		}
		if (c >= 'A' && c <= 'F')
		{
			return true;
		}
		return c >= 'a' && c <= 'f';
	}

	internal static bool IsUpperAsciiLetter(char c)
	{
		return c >= 'A' && c <= 'Z';
	}

	internal static bool IsLowerAsciiLetter(char c)
	{
		return c >= 'a' && c <= 'z';
	}

	internal static bool IsAsciiLetter(char c)
	{
		if (c >= 'A' && c <= 'Z')
		{
			return true;
		}
		return c >= 'a' && c <= 'z';
	}

	internal static bool IsNonAsciiChar(char c)
	{
		// The upper bound is exclusive, so U+0080 through U+FFFE count and U+FFFF itself does not.
		return c >= '\u0080' && c < '\uffff';
	}

	internal static bool IsSpecialChar(char c)
	{
		// The QuoteType2 members are cast to char, so the result depends on those members' numeric
		// values.
		if (c == (char)QuoteType2.DoubleQuote)
		{
			return true;
		}
		return c == (char)QuoteType2.SingleQuote;
	}

	internal static bool IsIdentifierStart(char c)
	{
		if (IsAsciiLetter(c))
		{
			return true;
		}
		if (IsNonAsciiChar(c))
		{
			return true;
		}
		return c == '_';
	}

	internal static bool IsIdentifierPart(char c)
	{
		if (IsIdentifierStart(c))
		{
			return true;
		}
		if (IsDecimalDigit(c))
		{
			return true;
		}
		return c == '-';
	}

	/// <summary>
	/// Covers U+0000 to U+0008, U+000B, U+000E to U+001F and U+007F, leaving out tab, line feed,
	/// form feed and carriage return, which IsBlank handles.
	/// </summary>
	internal static bool IsControlChar(char c)
	{
		if (c <= '\b')
		{
			return true;
		}
		if (c == '\u000b')
		{
			return true;
		}
		if (c >= '\u000e' && c <= '\u001f')
		{
			return true;
		}
		return c == '\u007f';
	}
}
