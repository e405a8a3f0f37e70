/*
 * Classifies strings as numbers under several grammars: a regex, a plain format with comma
 * grouping, and culture-dependent separators. It also checks hex and decimal digits, converts
 * boxed values to double, and renders doubles as text. Each validator scans the string once and
 * rejects at the first character that breaks its rules. FormatWithSeparator reshapes the
 * exponent-style text from StringConverter.FormatDoubleSpecB. It picks an integer, scientific,
 * whole-number, split or leading-zero layout from the exponent and maxDigits.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

internal sealed class NumericText
{
	internal static Regex NumberPattern = new Regex(StringPool.Lookup(-187944453));

	/// <summary>
	/// Returns flags with the mask bits set or cleared; for example, flags 0x05 with mask 0x04 and
	/// set false gives 0x01.
	/// </summary>
	internal static short SetFlag(short flags, bool set, short mask)
	{
		if (set)
		{
			flags = (short)(flags | mask);
		}
		else
		{
			flags = (short)(flags & ~mask);
		}
		return flags;
	}

	internal static bool IsValidNumber(string text)
	{
		if (!string.IsNullOrEmpty(text))
		{
			return NumberPattern.IsMatch(text);
		}
		return false;
	}

	/// <summary>
	/// Accepts digits, commas between groups of three, one '.', one 'E' or 'e' with an optional
	/// sign after it, and a leading sign. lastGroup holds the index of the last comma. groupEnd
	/// holds the index where the integer part ends, at '.' or the exponent.
	/// </summary>
	internal static bool IsNumericFormat(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		int decimalPoints = 0;
		int exponents = 0;
		int lastGroup = -1;
		int groupEnd = -1;
		for (int i = 0; i < text.Length; i++)
		{
			switch (text[i])
			{
			case '0':
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
			case '6':
			case '7':
			case '8':
			case '9':
				break;
			case ',':
				// After the first comma, each comma must sit exactly 4 positions past the previous
				// one, leaving three digits between them.
				if (lastGroup == -1 || i - lastGroup == 4)
				{
					lastGroup = i;
					break;
				}
				return false;
			case '.':
				if (++decimalPoints > 1)
				{
					return false;
				}
				if (text.Length == 1)
				{
					return false;
				}
				// A '.' after a comma must also be 4 positions past it. For example, "1,234.5" has
				// its comma at 1 and its '.' at 5.
				if (lastGroup == -1 || i - lastGroup == 4)
				{
					if (groupEnd == -1)
					{
						groupEnd = i;
					}
					break;
				}
				return false;
			default:
				switch (text[i])
				{
				case 'E':
				case 'e':
					if (exponents > 0)
					{
						return false;
					}
					exponents++;
					if (i == 0)
					{
						return false;
					}
					if (groupEnd == -1)
					{
						groupEnd = i;
					}
					if (i + 1 == text.Length)
					{
						return false;
					}
					// A sign right after the exponent letter is consumed here so that the next
					// iteration continues after it.
					if (i + 1 < text.Length)
					{
						switch (text[i + 1])
						{
						case '+':
						case '-':
							i++;
							break;
						}
					}
					break;
				case '+':
				case '-':
					if (i != 0 || text.Length == 1)
					{
						return false;
					}
					break;
				default:
					return false;
				}
				break;
			}
		}
		// Checks that the last group before the end of the integer part has three digits. "12,34"
		// fails because 5 - 2 = 3, while "1,234.5" passes because 5 - 1 = 4.
		if (lastGroup != -1 && (groupEnd == -1 ? text.Length : groupEnd) - lastGroup != 4)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Trims the text and then requires at least one digit. The decimal separator may be the one
	/// from CultureProvider.xxc() or '.'. The group separator comes from
	/// CultureInfo.CurrentCulture.
	/// </summary>
	public static bool IsLocalizedNumber(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		text = text.Trim();
		if (text.Length == 0)
		{
			return false;
		}
		int decimalPoints = 0;
		int exponents = 0;
		bool hasDigit = false;
		char decimalSeparator = CultureProvider.xxc().NumberFormat.NumberDecimalSeparator[0];
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] >= '0' && text[i] <= '9')
			{
				hasDigit = true;
				continue;
			}
			// The decimal test runs before the group test, so a character that matches both counts
			// as a decimal point.
			if (text[i] == decimalSeparator || text[i] == '.')
			{
				decimalPoints++;
				if (decimalPoints <= 1 && text.Length != 1)
				{
					continue;
				}
				return false;
			}
			switch (text[i])
			{
			case '+':
			case '-':
				if (i == 0 && text.Length != 1)
				{
					continue;
				}
				return false;
			case 'E':
			case 'e':
				if (text.Length == 1 || i == 0 || i + 1 >= text.Length)
				{
					return false;
				}
				// The exponent letter must be followed by a digit, or by a sign and then a digit.
				// i++ skips the sign or first digit, so scanning resumes on a digit.
				switch (text[i + 1])
				{
				case '+':
				case '-':
					if (i + 2 >= text.Length)
					{
						return false;
					}
					if (!char.IsDigit(text[i + 2]))
					{
						return false;
					}
					if (++exponents > 1)
					{
						return false;
					}
					i++;
					continue;
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					if (++exponents > 1)
					{
						return false;
					}
					i++;
					continue;
				default:
					return false;
				}
			}
			// Group separators are allowed only before any decimal point.
			if (decimalPoints != 0)
			{
				return false;
			}
			if (text[i] == CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator[0])
			{
				// A group separator needs three more characters, all digits, and i += 3 jumps over
				// them; "1,234" passes, while "1,23" fails because it is too short.
				if (i + 3 >= text.Length)
				{
					return false;
				}
				for (int j = 0; j < 3; j++)
				{
					if (!char.IsDigit(text[i + 1 + j]))
					{
						return false;
					}
				}
				i += 3;
				continue;
			}
			return false;
		}
		return hasDigit;
	}

	/// <summary>
	/// Both separators come from CultureProvider.xxc(). Only an uppercase 'E' is allowed, it must
	/// be followed by a sign, and at least one character must follow that sign.
	/// </summary>
	internal static bool IsInvariantNumber(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		text = text.Trim();
		if (text.Length == 0)
		{
			return false;
		}
		int decimalPoints = 0;
		int exponents = 0;
		int lastGroup = -1;
		bool hasDigit = false;
		char decimalSeparator = CultureProvider.xxc().NumberFormat.NumberDecimalSeparator[0];
		char groupSeparator = CultureProvider.xxc().NumberFormat.NumberGroupSeparator[0];
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] >= '0' && text[i] <= '9')
			{
				hasDigit = true;
				continue;
			}
			if (text[i] == decimalSeparator)
			{
				decimalPoints++;
				if (decimalPoints <= 1 && text.Length != 1)
				{
					continue;
				}
				return false;
			}
			switch (text[i])
			{
			case '+':
			case '-':
				if (i == 0 && text.Length != 1)
				{
					continue;
				}
				return false;
			case 'E':
				if (text.Length == 1 || i == 0 || i > text.Length - 3)
				{
					return false;
				}
				if (text[i + 1] != '+' && text[i + 1] != '-')
				{
					return false;
				}
				if (++exponents > 1)
				{
					return false;
				}
				i++;
				continue;
			}
			if (text[i] != groupSeparator)
			{
				return false;
			}
			// Consecutive group separators must be 4 positions apart. In "1,23,456" the commas are
			// at 1 and 4, so it fails.
			if (lastGroup != -1 && i - lastGroup != 4)
			{
				return false;
			}
			lastGroup = i;
		}
		return hasDigit;
	}

	/// <summary>
	/// An empty string returns true because the loop never runs.
	/// </summary>
	internal static bool IsHexString(string text)
	{
		for (int i = 0; i < text.Length; i++)
		{
			if (!IsHexDigit(text[i]))
			{
				return false;
			}
		}
		return true;
	}

	internal static bool IsHexDigit(char c)
	{
		switch (c)
		{
		case 'a':
		case 'b':
		case 'c':
		case 'd':
		case 'e':
		case 'f':
		case 'A':
		case 'B':
		case 'C':
		case 'D':
		case 'E':
		case 'F':
		case '0':
		case '1':
		case '2':
		case '3':
		case '4':
		case '5':
		case '6':
		case '7':
		case '8':
		case '9':
			return true;
		default:
			return false;
		}
	}

	internal static bool IsDecimalDigit(char c)
	{
		switch (c)
		{
		case '0':
		case '1':
		case '2':
		case '3':
		case '4':
		case '5':
		case '6':
		case '7':
		case '8':
		case '9':
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// c | 0x20 lowercases a letter before subtracting 'a'; for example, 'B' (66) becomes 98, and
	/// 98 - 97 + 10 = 11. Characters that are not hex digits return -1.
	/// </summary>
	internal static int HexDigitValue(char c)
	{
		switch (c)
		{
		case '0':
		case '1':
		case '2':
		case '3':
		case '4':
		case '5':
		case '6':
		case '7':
		case '8':
		case '9':
			return c - 48;
		case 'a':
		case 'b':
		case 'c':
		case 'd':
		case 'e':
		case 'f':
		case 'A':
		case 'B':
		case 'C':
		case 'D':
		case 'E':
		case 'F':
			return (c | 0x20) - 97 + 10;
		default:
			return -1;
		}
	}

	/// <summary>
	/// Boxed double and int values become double, and DateTime goes through DateConverter3.bbyy
	/// with dateOption. Any other type, including long or float, yields null.
	/// </summary>
	internal static object ConvertToNumeric(object value, bool dateOption)
	{
		if (value is double)
		{
			return (double)value;
		}
		if (value is int)
		{
			return (double)(int)value;
		}
		if (value is DateTime)
		{
			return DateConverter3.bbyy((DateTime)value, dateOption);
		}
		return null;
	}

	/// <summary>
	/// With maxDigits at int.MaxValue, none of the length limits in FormatWithSeparator can
	/// trigger, so scientific output never appears here.
	/// </summary>
	internal static string ToText(double value)
	{
		return FormatWithSeparator(value, '.', int.MaxValue);
	}

	internal static string FormatWithSeparator(double value, char separator, int maxDigits)
	{
		// Zero and any magnitude below the smallest normal double return one fixed string from
		// StringPool.
		if (IsNormalDouble(value))
		{
			return StringPool.Lookup(-187721598);
		}
		// Values equal to their int cast, such as 42.0, are printed as integers.
		if ((int)value == value)
		{
			return StringConverter.IntToText((int)value);
		}
		bool negative = value < 0.0;
		// The code expects an optional '-', one digit, '.', fraction digits, 'E' and a signed
		// exponent. A mantissa of the form "d.0" is detected by ePos being 3 (or 4 when negative)
		// with '0' just before it.
		string text = StringConverter.FormatDoubleSpecB(value);
		int ePos = text.IndexOf('E', negative ? 4 : 3);
		int exponent = int.Parse(text.Substring(ePos + 1));
		if (exponent == 0)
		{
			if (ePos == (negative ? 4 : 3) && text[ePos - 1] == '0')
			{
				return text.Substring(0, ePos - 2);
			}
			if (separator != '.')
			{
				char[] chars = text.ToCharArray(0, ePos);
				chars[negative ? 2 : 1] = separator;
				return new string(chars);
			}
			return text.Substring(0, ePos);
		}
		// Here the exponent reaches maxDigits, so the result is scientific with an explicit '+'. A
		// "d.0" mantissa loses its ".0", so "3.0E12" becomes "3E+12". Otherwise "1.5E12" becomes
		// "1.5E+12".
		if (exponent >= maxDigits)
		{
			char[] scientific;
			if (ePos == (negative ? 4 : 3) && text[ePos - 1] == '0')
			{
				scientific = new char[text.Length - 1];
				if (negative)
				{
					scientific[0] = '-';
					scientific[1] = text[1];
					scientific[2] = 'E';
					scientific[3] = '+';
					text.CopyTo(5, scientific, 4, scientific.Length - 4);
				}
				else
				{
					scientific[0] = text[0];
					scientific[1] = 'E';
					scientific[2] = '+';
					text.CopyTo(4, scientific, 3, scientific.Length - 3);
				}
			}
			else
			{
				scientific = new char[text.Length + 1];
				ePos++;
				text.CopyTo(0, scientific, 0, ePos);
				scientific[ePos] = '+';
				text.CopyTo(ePos, scientific, ePos + 1, text.Length - ePos);
				if (separator != '.')
				{
					scientific[negative ? 2 : 1] = separator;
				}
			}
			return new string(scientific);
		}
		// When the exponent covers all fraction digits, the digits are shifted and padded with
		// zeros. For example, "1.25E10" gives "12500000000", a value beyond int range that skipped
		// the integer path.
		if (exponent >= ePos - (negative ? 3 : 2))
		{
			char[] whole;
			if (negative)
			{
				whole = new char[exponent + 2];
				whole[0] = '-';
				whole[1] = text[1];
				text.CopyTo(3, whole, 2, ePos - 3);
				if (exponent > ePos - 3)
				{
					ArrayHelper.Fill(whole, ePos - 1, exponent + 2, '0');
				}
			}
			else
			{
				whole = new char[exponent + 1];
				whole[0] = text[0];
				text.CopyTo(2, whole, 1, ePos - 2);
				if (exponent > ePos - 2)
				{
					ArrayHelper.Fill(whole, ePos - 1, exponent + 1, '0');
				}
			}
			return new string(whole);
		}
		// A positive exponent smaller than the fraction length moves the separator; for example,
		// "1.2345E2" becomes "123.45".
		if (exponent > 0)
		{
			char[] split = new char[ePos];
			if (negative)
			{
				split[0] = '-';
				split[1] = text[1];
				text.CopyTo(3, split, 2, exponent);
				split[2 + exponent] = separator;
				text.CopyTo(3 + exponent, split, 3 + exponent, ePos - exponent - 3);
			}
			else
			{
				split[0] = text[0];
				text.CopyTo(2, split, 1, exponent);
				split[1 + exponent] = separator;
				text.CopyTo(2 + exponent, split, 2 + exponent, ePos - exponent - 2);
			}
			return new string(split);
		}
		// A single-digit mantissa with a negative exponent becomes "0", the separator, zeros, then
		// the digit; for example, "5.0E-3" becomes "0.005". If that would exceed maxDigits, it
		// becomes "5E-3" instead.
		if (ePos == (negative ? 4 : 3) && text[ePos - 1] == '0')
		{
			char[] small;
			if (ePos - exponent - (negative ? 2 : 1) > maxDigits)
			{
				small = new char[text.Length - 2];
				if (negative)
				{
					small[0] = '-';
					small[1] = text[1];
					text.CopyTo(4, small, 2, small.Length - 2);
				}
				else
				{
					small[0] = text[0];
					text.CopyTo(3, small, 1, small.Length - 1);
				}
			}
			else if (negative)
			{
				small = new char[3 - exponent];
				small[0] = '-';
				small[1] = '0';
				small[2] = separator;
				if (exponent < -1)
				{
					ArrayHelper.Fill(small, 3, 2 - exponent, '0');
				}
				small[2 - exponent] = text[1];
			}
			else
			{
				small = new char[2 - exponent];
				small[0] = '0';
				small[1] = separator;
				if (exponent < -1)
				{
					ArrayHelper.Fill(small, 2, 1 - exponent, '0');
				}
				small[1 - exponent] = text[0];
			}
			return new string(small);
		}
		// Multi-digit mantissas that would be too long keep scientific form, with the separator
		// swapped in. Otherwise "1.25E-2" becomes "0.0125".
		if (ePos - exponent - (negative ? 1 : 0) > maxDigits)
		{
			if (separator != '.')
			{
				return text.Replace('.', separator);
			}
			return text;
		}
		char[] padded = new char[ePos - exponent];
		if (negative)
		{
			padded[0] = '-';
			padded[1] = '0';
			padded[2] = separator;
			if (exponent < -1)
			{
				ArrayHelper.Fill(padded, 3, 2 - exponent, '0');
			}
			padded[2 - exponent] = text[1];
			text.CopyTo(3, padded, 3 - exponent, ePos - 3);
		}
		else
		{
			padded[0] = '0';
			padded[1] = separator;
			if (exponent < -1)
			{
				ArrayHelper.Fill(padded, 2, 1 - exponent, '0');
			}
			padded[1 - exponent] = text[0];
			text.CopyTo(2, padded, 2 - exponent, ePos - 2);
		}
		return new string(padded);
	}

	/// <summary>
	/// Returns true for zero and subnormal magnitudes, meaning those strictly inside
	/// ±2.2250738585072014E-308, and false for every other value.
	/// </summary>
	internal static bool IsNormalDouble(double value)
	{
		if (value < 2.2250738585072014E-308)
		{
			return value > -2.2250738585072014E-308;
		}
		return false;
	}

	/// <summary>
	/// Returns true strictly inside the Int32 range widened by 0.000005 on each side.
	/// </summary>
	internal static bool IsInt32Range(double value)
	{
		if (value < 2147483647.000005)
		{
			return value > -2147483648.000005;
		}
		return false;
	}
}
