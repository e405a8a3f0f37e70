/// <summary>
/// Rewrites the ASCII digits in a string into one of three digit sets, chosen from a numeral
/// format, a bidi flag and script flags. ShouldConvert reports whether a non-European set applies,
/// and ConvertDigits performs the mapping. Both follow the same format checks, so a caller can test
/// before converting. The three digit arrays are filled once by the static constructor and indexed
/// by digit value.
/// </summary>
internal sealed class NumeralConverter
{
	private static readonly char[] EuropeanDigits;

	private static readonly char[] ArabicIndicDigits;

	private static readonly char[] EasternArabicIndicDigits;

	internal static bool ShouldConvert(ZenbeMex.Saving.NumeralFormat format, bool bidi, int scriptFlags)
	{
		return NeedsConversion(format, bidi, scriptFlags);
	}

	internal static string ConvertDigits(string text, ZenbeMex.Saving.NumeralFormat format, bool bidi, int scriptFlags)
	{
		int index;
		char c;
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		char[] digits = GetDigits(format, bidi, scriptFlags);
		string source = text;
		for (index = 0; index < source.Length; index++)
		{
			c = source[index];
			// Characters the classifier does not report as digits pass through unchanged, and
			// ConvertDigit also leaves any digit outside '0'-'9' as it is. For example, "A12" with
			// ArabicIndic becomes A followed by ١٢.
			char converted = ((!CharClassifier2.IsDigit(c)) ? c : ConvertDigit(c, digits));
			builder.Append(converted);
		}
		return builder.ToString();
	}

	private static bool NeedsConversion(ZenbeMex.Saving.NumeralFormat format, bool bidi, int scriptFlags)
	{
		if (format == ZenbeMex.Saving.NumeralFormat.European)
		{
			return false;
		}
		if (format == ZenbeMex.Saving.NumeralFormat.ArabicIndic || format == ZenbeMex.Saving.NumeralFormat.EasternArabicIndic)
		{
			return true;
		}
		// The Context format converts only for bidi text with at least one of the three tested
		// bits set. Every other case, including Context without bidi, returns false.
		if (format == ZenbeMex.Saving.NumeralFormat.Context && bidi)
		{
			return BitFlags.IsSet(scriptFlags, 41) || BitFlags.IsSet(scriptFlags, 32) || BitFlags.IsSet(scriptFlags, 1);
		}
		return false;
	}

	private static char[] GetDigits(ZenbeMex.Saving.NumeralFormat format, bool bidi, int scriptFlags)
	{
		if (format == ZenbeMex.Saving.NumeralFormat.ArabicIndic)
		{
			return ArabicIndicDigits;
		}
		if (format == ZenbeMex.Saving.NumeralFormat.EasternArabicIndic)
		{
			return EasternArabicIndicDigits;
		}
		if (format == ZenbeMex.Saving.NumeralFormat.Context && bidi)
		{
			// These checks must stay in step with NeedsConversion. Bits 41 and 32 are tested
			// first, so they pick Eastern Arabic-Indic digits even when bit 1 is also set.
			if (BitFlags.IsSet(scriptFlags, 41) || BitFlags.IsSet(scriptFlags, 32))
			{
				return EasternArabicIndicDigits;
			}
			if (BitFlags.IsSet(scriptFlags, 1))
			{
				return ArabicIndicDigits;
			}
		}
		// European digits map each digit to itself, so this fallback leaves the text unchanged.
		return EuropeanDigits;
	}

	private static char ConvertDigit(char c, char[] digits)
	{
		if (c >= '0' && c <= '9')
		{
			// Subtracting the code of '0' gives the array index: '7' yields 7 and returns
			// digits[7].
			int digit = c - 48;
			return digits[digit];
		}
		return c;
	}

	static NumeralConverter()
	{
		ArabicIndicDigits = new char[10] { '٠', '١', '٢', '٣', '٤', '٥', '٦', '٧', '٨', '٩' };
		EasternArabicIndicDigits = new char[10] { '۰', '۱', '۲', '۳', '۴', '۵', '۶', '۷', '۸', '۹' };
		EuropeanDigits = new char[10] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
	}
}
