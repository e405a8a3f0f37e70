/*
 * Reads a count from a hexadecimal header string of at least 16 characters, and doubles it for
 * type codes 1 and 2. Each failure throws a plain Exception.
 */
using System;
using System.Globalization;

internal sealed class HexStringSizeParser : ICountable2
{
	public int GetMinLength()
	{
		return 16;
	}

	public int IndexOf(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			throw new Exception(ResourceStrings2.GetString(-923307411));
		}
		if (text.Length < GetMinLength())
		{
			throw new Exception(ResourceStrings2.GetString(-923307446));
		}
		// Characters 8 to 15 hold the count and characters 4 to 7 the type code; characters 0 to 3
		// are not read. Example: "xxxx0002000000FF" gives count 255 and code 2, which returns 510.
		if (!int.TryParse(text.Substring(8, 8), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var result))
		{
			throw new Exception(ResourceStrings2.GetString(-923307514));
		}
		if (!short.TryParse(text.Substring(4, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var result2))
		{
			throw new Exception(ResourceStrings2.GetString(-923307040));
		}
		if (result2 == 2)
		{
			return result * 2;
		}
		if (result2 == 1)
		{
			return result * 2;
		}
		return result;
	}
}
