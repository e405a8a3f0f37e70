/*
 * Parses decimal Int32 and Int64 values and hexadecimal Int32 values from a slice of a char array.
 * The decimal parsers accumulate the number as a negative value, which can also hold the minimum
 * value, and negate it at the end for input without a minus. They return Invalid for empty input,
 * a lone minus or any non-digit. They return Overflow when every character is a digit but the
 * value does not fit, and they scan the remaining characters first so that Invalid takes priority.
 */
using System.Runtime.CompilerServices;

internal static class NumberParser
{
	public static ParseResult ParseInt32(char[] chars, int start, int length, out int value)
	{
		value = 0;
		if (length == 0)
		{
			return ParseResult.Invalid;
		}
		bool isNegative = chars[start] == '-';
		if (isNegative)
		{
			if (length == 1)
			{
				return ParseResult.Invalid;
			}
			start++;
			length--;
		}
		int end = start + length;
		// More than 10 digits, or 10 digits led by 3 or more (e.g. 3000000000), cannot fit, so
		// this branch only checks for non-digits before reporting Overflow.
		if (length > 10 || (length == 10 && chars[start] - 48 > 2))
		{
			int i = start;
			while (i < end)
			{
				int digit = chars[i] - 48;
				if (digit < 0 || digit > 9)
				{
					return ParseResult.Invalid;
				}
				i++;
			}
			return ParseResult.Overflow;
		}
		int index = start;
		while (index < end)
		{
			int digit = chars[index] - 48;
			if (digit < 0 || digit > 9)
			{
				return ParseResult.Invalid;
			}
			// Digits are subtracted: '123' runs 0, -1, -12, -123. A product that wraps past the
			// range turns positive, so a result above the current value is taken as overflow.
			int next = 10 * value - digit;
			if (next > value)
			{
				int rest = index + 1;
				while (rest < end)
				{
					digit = chars[rest] - 48;
					if (digit < 0 || digit > 9)
					{
						return ParseResult.Invalid;
					}
					rest++;
				}
				return ParseResult.Overflow;
			}
			value = next;
			index++;
		}
		if (!isNegative)
		{
			// Accumulation reaches int.MinValue for '2147483648', which has no positive
			// counterpart. Without a minus that input is Overflow, while '-2147483648' succeeds.
			if (value == int.MinValue)
			{
				return ParseResult.Overflow;
			}
			value = -value;
		}
		return ParseResult.Success;
	}

	public static ParseResult ParseInt64(char[] chars, int start, int length, out long value)
	{
		value = 0L;
		if (length == 0)
		{
			return ParseResult.Invalid;
		}
		bool isNegative = chars[start] == '-';
		if (isNegative)
		{
			if (length == 1)
			{
				return ParseResult.Invalid;
			}
			start++;
			length--;
		}
		int end = start + length;
		// There is no first-digit check here; a 19-digit value that is too large is caught by the
		// wrap test below.
		if (length > 19)
		{
			int i = start;
			while (i < end)
			{
				int digit = chars[i] - 48;
				if (digit < 0 || digit > 9)
				{
					return ParseResult.Invalid;
				}
				i++;
			}
			return ParseResult.Overflow;
		}
		int index = start;
		while (index < end)
		{
			int digit = chars[index] - 48;
			if (digit < 0 || digit > 9)
			{
				return ParseResult.Invalid;
			}
			long next = 10 * value - digit;
			if (next > value)
			{
				int rest = index + 1;
				while (rest < end)
				{
					digit = chars[rest] - 48;
					if (digit < 0 || digit > 9)
					{
						return ParseResult.Invalid;
					}
					rest++;
				}
				return ParseResult.Overflow;
			}
			value = next;
			index++;
		}
		if (!isNegative)
		{
			if (value == long.MinValue)
			{
				return ParseResult.Overflow;
			}
			value = -value;
		}
		return ParseResult.Success;
	}

	/// <summary>
	/// Reads chars from start up to end, exclusive, as an unsigned hex number, placing each digit
	/// by its distance from end. For example, '1A' gives (1 &lt;&lt; 4) + 10 = 26. Any other
	/// character resets the value to 0 and returns false.
	/// </summary>
	public static bool ParseHex(char[] chars, int start, int end, out int value)
	{
		value = 0;
		for (int i = start; i < end; i++)
		{
			char ch = chars[i];
			int digit;
			if (ch <= '9' && ch >= '0')
			{
				digit = ch - 48;
			}
			else if (ch <= 'F' && ch >= 'A')
			{
				digit = ch - 55;
			}
			else if (ch <= 'f' && ch >= 'a')
			{
				digit = ch - 87;
			}
			else
			{
				value = 0;
				return false;
			}
			value += digit << (end - 1 - i) * 4;
		}
		return true;
	}
}
