/*
 * Classifies characters for hex digits and names, and builds CodecException2 instances, mostly
 * with messages formatted from StringTable templates. The factory methods return the exceptions
 * rather than throwing them.
 */
using System;

internal static class ErrorFactory
{
	/// <summary>
	/// Each array is a 128-bit set over ASCII: word ch &gt;&gt; 5 holds 32 characters and bit ch
	/// &amp; 31 marks membership.
	/// </summary>
	private static readonly uint[] NameStartChars = new uint[4] { 0u, 0u, 2281701374u, 134217726u };

	private static readonly uint[] NameChars = new uint[4] { 0u, 67051520u, 2281701374u, 134217726u };

	public static bool IsHexDigit(char ch)
	{
		if (ch < '0' || ch > '9')
		{
			if (ch < 'a' || ch > 'f')
			{
				if (ch >= 'A')
				{
					return ch <= 'F';
				}
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Expects a character that passed IsHexDigit. Anything outside 0-9 and A-F takes the lowercase
	/// formula; for example, 'c' gives 99 - 97 + 10 = 12.
	/// </summary>
	public static int HexValue(char ch)
	{
		if (ch >= '0' && ch <= '9')
		{
			return ch - 48;
		}
		if (ch >= 'A' && ch <= 'F')
		{
			return ch - 65 + 10;
		}
		return ch - 97 + 10;
	}

	public static bool IsNameStartChar(char ch)
	{
		if (ch < '\u0080')
		{
			// In C#, 1 << (int)ch uses only the low five bits of ch as the shift, which picks the
			// bit within the word. Characters from U+0080 up are always accepted.
			return (NameStartChars[ch >> 5] & (1 << (int)ch)) != 0;
		}
		return true;
	}

	public static bool IsNameChar(char ch)
	{
		if (ch < '\u0080')
		{
			return (NameChars[ch >> 5] & (1 << (int)ch)) != 0;
		}
		return true;
	}

	/// <summary>
	/// Only the message text is kept; the exception is not attached as an inner exception.
	/// </summary>
	public static CodecException2 CreateError(Exception exception)
	{
		return new CodecException2(exception.Message);
	}

	public static CodecException2 CreateError(string message)
	{
		return new CodecException2(message);
	}

	/// <summary>
	/// The message is formatted with the array's key, start and end.
	/// </summary>
	public static CodecException2 CreateDetailedError(IVariantArray array)
	{
		return new CodecException2(string.Format(StringTable.GetString(1523000211), array.GetKey(), array.GetStart(), array.GetEnd()));
	}

	public static CodecException2 CreateNameError(string name)
	{
		return new CodecException2(string.Format(StringTable.GetString(1522999909), name));
	}

	public static CodecException2 CreateIdentifierError(string identifier)
	{
		return new CodecException2(string.Format(StringTable.GetString(1522999909), identifier));
	}

	public static CodecException2 CreateItemError(IVariantArray array)
	{
		return CreateItemError(array.GetRank(), array.GetKey());
	}

	public static CodecException2 CreateItemError(int rank, string key)
	{
		return new CodecException2(string.Format(StringTable.GetString(1522999877), key));
	}

	public static CodecException2 CreateShortValueError(short value)
	{
		return new CodecException2(string.Format(StringTable.GetString(1522999870), value));
	}

	public static CodecException2 CreateUnsupportedError(string value)
	{
		return new CodecException2(string.Format(StringTable.GetString(1522999493), value));
	}

	public static CodecException2 CreateInvalidError(string value)
	{
		return new CodecException2(string.Format(StringTable.GetString(1522999811), value));
	}

	public static CodecException2 CreateMissingError(string value)
	{
		return new CodecException2(string.Format(StringTable.GetString(1523000047), value));
	}

	public static CodecException2 CreateDuplicateError(string value)
	{
		return new CodecException2(string.Format(StringTable.GetString(1523000010), value));
	}
}
