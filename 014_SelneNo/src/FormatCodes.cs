/*
 * Maps a format string to an integer code by comparing it with fixed decoded strings: one string
 * gives 3, another gives 4, and two give 1.
 */
using System;

[Api]
internal static class FormatCodes
{
	[Api]
	public static int ParseFormatCode(string code, bool throwIfUnsupported)
	{
		if (string.IsNullOrEmpty(code))
		{
			// Null or empty input throws whatever throwIfUnsupported says.
			throw new ArgumentException(StringDecoder.DecodeString(312943647));
		}
		if (code == StringDecoder.DecodeString(312943955))
		{
			return 3;
		}
		if (code == StringDecoder.DecodeString(312943971))
		{
			return 4;
		}
		if (code == StringDecoder.DecodeString(312942942) || code == StringDecoder.DecodeString(312943656))
		{
			return 1;
		}
		if (throwIfUnsupported)
		{
			throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312943674), code));
		}
		// Unrecognized codes fall back to 3 when throwing is turned off.
		return 3;
	}

	[Api]
	public static bool IsSupportedFormat(string code)
	{
		// Accepts only the first three strings that ParseFormatCode checks; null matches none of
		// them and gives false.
		if (!(code == StringDecoder.DecodeString(312943955)) && !(code == StringDecoder.DecodeString(312943971)) && !(code == StringDecoder.DecodeString(312942942)))
		{
			return false;
		}
		return true;
	}
}
