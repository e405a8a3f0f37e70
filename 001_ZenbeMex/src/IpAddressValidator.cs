/// <summary>
/// Checks strings as IPv4 or IPv6 addresses, or as address/mask forms, by parsing them by hand. The
/// public checks split the text on dots, colons or the slash. Each piece goes to shared range
/// checkers, which parse decimal or hex digits over an index span under a length limit, a
/// leading-zero rule and a value range.
/// </summary>
internal sealed class IpAddressValidator
{
	public static bool IsValidIpAddress(string address)
	{
		if (!IsIpv4Address(address))
		{
			return IsIpv6Address(address);
		}
		return true;
	}

	public static bool IsValidCidr(string address)
	{
		if (!IsIpv4Cidr(address))
		{
			return IsIpv6Cidr(address);
		}
		return true;
	}

	public static bool IsIpv4Address(string address)
	{
		int length = address.Length;
		if (length < 7 || length > 15)
		{
			return false;
		}
		int start = 0;
		// The first three octets end at a dot. The fourth runs to the end of the string, so an
		// extra dot falls inside it and fails the digit check.
		for (int i = 0; i < 3; i++)
		{
			int end = StringUtil.IndexOfCharFrom(address, '.', start);
			if (!IsValidOctet(address, start, end))
			{
				return false;
			}
			start = end + 1;
		}
		return IsValidOctet(address, start, length);
	}

	public static bool IsIpv4Cidr(string address)
	{
		int separator = StringUtil.IndexOfChar(address, '/');
		if (separator < 1)
		{
			return false;
		}
		string host = address.Substring(0, separator);
		string mask = address.Substring(separator + 1);
		if (IsIpv4Address(host))
		{
			if (!IsIpv4Address(mask))
			{
				return IsValidIpv4MaskLength(mask);
			}
			return true;
		}
		return false;
	}

	public static bool IsIpv6Address(string address)
	{
		if (address.Length == 0)
		{
			return false;
		}
		if (address[0] != ':' && GetHexDigit(address, 0) < 0)
		{
			return false;
		}
		int count = 0;
		string text = address + StringTable.Get(1247032332);
		bool seenDoubleColon = false;
		int i = 0;
		while (i < text.Length)
		{
			int end = StringUtil.IndexOfCharFrom(text, ':', i);
			if (end < i)
			{
				break;
			}
			if (count == 8)
			{
				return false;
			}
			if (i != end)
			{
				string group = text.Substring(i, end - i);
				// A group containing a dot is taken as embedded IPv4 only when its separator is
				// the last character of the padded text. It counts as two 16-bit groups, once here
				// and once at the end of the loop.
				if (end == text.Length - 1 && StringUtil.IndexOfChar(group, '.') > 0)
				{
					if (++count == 8)
					{
						return false;
					}
					if (!IsIpv4Address(group))
					{
						return false;
					}
				}
				else if (!IsValidHexGroup(text, i, end))
				{
					return false;
				}
			}
			else
			{
				// An empty group marks a double colon. A later empty group is allowed only at
				// index 1 or at the last character, which lets a leading or trailing double colon
				// through while two separate double-colon runs fail.
				if ((end != 1 && end != text.Length - 1) & seenDoubleColon)
				{
					return false;
				}
				seenDoubleColon = true;
			}
			i = end + 1;
			count++;
		}
		// Fewer than eight groups is valid only when a double colon stood in for the missing ones.
		if (count != 8)
		{
			return seenDoubleColon;
		}
		return true;
	}

	public static bool IsIpv6Cidr(string address)
	{
		int separator = StringUtil.IndexOfChar(address, '/');
		if (separator < 1)
		{
			return false;
		}
		string host = address.Substring(0, separator);
		string mask = address.Substring(separator + 1);
		if (IsIpv6Address(host))
		{
			if (!IsIpv6Address(mask))
			{
				// The prefix length must be 1 to 128 with no leading zero. A full IPv6 address
				// after the slash is also accepted.
				return IsValidIpv6PrefixLength(mask);
			}
			return true;
		}
		return false;
	}

	private static bool IsValidIpv4MaskLength(string value)
	{
		return IsDecimalInRange(value, 0, value.Length, 2, false, 0, 32);
	}

	private static bool IsValidOctet(string value, int start, int end)
	{
		return IsDecimalInRange(value, start, end, 3, true, 0, 255);
	}

	private static bool IsValidIpv6PrefixLength(string value)
	{
		return IsDecimalInRange(value, 0, value.Length, 3, false, 1, 128);
	}

	private static bool IsValidHexGroup(string value, int start, int end)
	{
		return IsHexInRange(value, start, end, 4, true, 0, 65535);
	}

	private static bool IsDecimalInRange(string value, int start, int end, int maxLength, bool allowLeadingZeros, int minValue, int maxValue)
	{
		int length = end - start;
		// The length caps of 2 to 4 digits keep result far below int overflow, for example 9999
		// decimal or 0xFFFF hex at most.
		if (length < 1 || length > maxLength)
		{
			return false;
		}
		// When leading zeros are disallowed, a lone 0 still passes but 01 fails. Octets allow
		// them, so 010 is read as 10.
		if (!allowLeadingZeros && length > 1 && value[start] == '0')
		{
			return false;
		}
		int result = 0;
		while (start < end)
		{
			int digit = GetDecimalDigit(value, start++);
			if (digit < 0)
			{
				return false;
			}
			result *= 10;
			result += digit;
		}
		if (result >= minValue)
		{
			return result <= maxValue;
		}
		return false;
	}

	private static bool IsHexInRange(string value, int start, int end, int maxLength, bool allowLeadingZeros, int minValue, int maxValue)
	{
		int length = end - start;
		if (length < 1 || length > maxLength)
		{
			return false;
		}
		if (!allowLeadingZeros && length > 1 && value[start] == '0')
		{
			return false;
		}
		int result = 0;
		while (start < end)
		{
			int digit = GetHexDigit(value, start++);
			if (digit < 0)
			{
				return false;
			}
			result *= 16;
			result += digit;
		}
		if (result >= minValue)
		{
			return result <= maxValue;
		}
		return false;
	}

	private static int GetDecimalDigit(string value, int index)
	{
		// Unsigned subtraction wraps characters below '0' to huge values, so one comparison
		// rejects characters on both sides of the digit range.
		uint digit = value[index] - 48u;
		if (digit > 9)
		{
			return -1;
		}
		return (int)digit;
	}

	private static int GetHexDigit(string value, int index)
	{
		// OR-ing 0x20 folds A–F onto a–f and leaves 0–9 unchanged. Letters then subtract 87 and
		// others 48, so 'F' gives 102 − 87 = 15, while 'g' gives 16 and returns −1.
		uint digit = value[index] | 0x20u;
		digit -= ((digit >= 97) ? 87u : 48u);
		if (digit > 15)
		{
			return -1;
		}
		return (int)digit;
	}
}
