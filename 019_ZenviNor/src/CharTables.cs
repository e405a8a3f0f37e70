/*
 * Sorts characters into hex digits and name characters, and wraps formatted resource messages in
 * Observer error objects. The name checks use a 128-bit lookup table for ASCII and accept any
 * character at or above 128.
 */
using System;
using System.Text;

internal static class CharTables
{
	public static bool IsHexDigit(char c)
	{
		if (c >= '0' & c <= '9' | (c >= 'a' & c <= 'f' | c >= 'A' & c <= 'F'))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Expects a character that IsHexDigit already accepted. Anything outside 0-9 and A-F is
	/// treated as lowercase, so 'F' gives 15 and 'b' gives (98 - 97) + 10 = 11.
	/// </summary>
	public static int HexValue(char c)
	{
		if (c >= '0' & c <= '9')
		{
			return c - '0';
		}

		if (c >= 'A' & c <= 'F')
		{
			return (c - 'A') + 10;
		}

		return (c - 'a') + 10;
	}

	public static bool IsNameStartChar(char c)
	{
		if (c < 128)
		{
			// c >> 5 picks one of four 32-bit words and c & 31 picks the bit inside it; for 'A'
			// (65) that is word 2, bit 1.
			var result = (NameStartChars[c >> 5] & (1L << (int) (c & 31L))) != 0;
			return result;
		}

		return true;
	}

	private static readonly uint[] NameStartChars;

	public static bool IsNameChar(char c)
	{
		if (c < 128)
		{
			// Uses the same bit layout as IsNameStartChar, but reads the NameChars table.
			var result = (NameChars[c >> 5] & (1L << (int) (c & 31L))) != 0;
			return result;
		}

		return true;
	}

	private static readonly uint[] NameChars;

	public static Observer CreateError(Exception error)
	{
		return new Observer(error.Message);
	}

	public static Observer CreateError(string message)
	{
		return new Observer(message);
	}

	public static Observer CreateFormatError(IDataTable table)
	{
		// Fills the template with the table's label, position and column count as arguments 0, 1
		// and 2.
		var message = string.Format(ResourceStrings2.GetString(-923581513), table.GetLabel(), table.GetPosition(), table.GetColumnCount());
		return new Observer(message);
	}

	public static Observer CreateArgumentError(string name)
	{
		var message = string.Format(ResourceStrings2.GetString(-923581539), name);
		return new Observer(message);
	}

	public static Observer CreateNotFoundError(string name)
	{
		// Uses the same template as CreateArgumentError, so both give the same message for the
		// same name.
		var message = string.Format(ResourceStrings2.GetString(-923581539), name);
		return new Observer(message);
	}

	public static Observer CreateIndexError(IDataTable table)
	{
		// Passes the table's depth as the position and its label as the debug text.
		return CreateIndexError(table.GetDepth(), table.GetLabel());
	}

	public static Observer CreateIndexError(int position, string debug)
	{
		var message = string.Format(ResourceStrings2.GetString(-923581571), debug);
		return new Observer(message);
	}

	public static Observer CreateShortError(short value)
	{
		var message = string.Format(ResourceStrings2.GetString(-923581614), value);
		return new Observer(message);
	}

	public static Observer CreateTokenError(string token)
	{
		var message = string.Format(ResourceStrings2.GetString(-923581699), token);
		return new Observer(message);
	}

	public static Observer CreateValueError(string value)
	{
		var message = string.Format(ResourceStrings2.GetString(-923581689), value);
		return new Observer(message);
	}

	public static Observer CreateRangeError(string value)
	{
		var message = string.Format(ResourceStrings2.GetString(-923581213), value);
		return new Observer(message);
	}

	public static Observer CreateLimitError(string value)
	{
		var message = string.Format(ResourceStrings2.GetString(-923581234), value);
		return new Observer(message);
	}
}
