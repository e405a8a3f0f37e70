/*
 * Classifies list numbering text into a NumberingKind and converts it to an integer.
 * ParseValueKind picks a kind by trying its checks in a fixed order, ResolveValueKind lets the
 * previous item's kind settle ambiguous text, and ParseValue converts text with the parser for the
 * given kind. The methods that read text trim it first.
 */
using System.Linq;

internal static class ValueTypeParser
{
	internal static NumberingKind ParseValueKind(string text)
	{
		text = text.Trim();
		if (string.IsNullOrEmpty(text))
		{
			return NumberingKind.None;
		}
		// Roman is tried before Letter, and Arabic before Digits, so text that passes both checks
		// takes the earlier kind unless ResolveValueKind reverts it.
		if (IsRoman(text))
		{
			return NumberingKind.Roman;
		}
		if (IsLetter(text))
		{
			return NumberingKind.Letter;
		}
		if (IsArabic(text))
		{
			return NumberingKind.Arabic;
		}
		if (IsDigits(text))
		{
			return NumberingKind.Digits;
		}
		return NumberingKind.None;
	}

	/// <summary>
	/// kind should come from classifying the same text. int.Parse throws on text that is not an
	/// integer, and None or any other kind gives 0.
	/// </summary>
	internal static int ParseValue(string text, NumberingKind kind)
	{
		text = text.Trim();
		if (string.IsNullOrEmpty(text))
		{
			return 0;
		}
		return kind switch
		{
			NumberingKind.Arabic => int.Parse(text),
			NumberingKind.Digits => DigitParser.ParseDigits(text),
			NumberingKind.Roman => NumberParser2.Parse(text),
			NumberingKind.Letter => LetterToNumber(text),
			_ => 0,
		};
	}

	/// <summary>
	/// Example: a previous kind of Letter and text classified as Roman that IsLetter also accepts
	/// gives Letter. All other combinations return kind unchanged.
	/// </summary>
	internal static NumberingKind ResolveValueKind(string text, NumberingKind kind, NumberingKind previousKind)
	{
		switch (previousKind)
		{
		case NumberingKind.Roman:
			if (kind == NumberingKind.Letter && IsRoman(text))
			{
				return NumberingKind.Roman;
			}
			break;
		case NumberingKind.Letter:
			if (kind == NumberingKind.Roman && IsLetter(text))
			{
				return NumberingKind.Letter;
			}
			break;
		case NumberingKind.Digits:
			if (kind == NumberingKind.Arabic && IsDigits(text))
			{
				return NumberingKind.Digits;
			}
			break;
		case NumberingKind.Any:
			return kind;
		}
		return kind;
	}

	private static bool IsLetter(string text)
	{
		if (text.Length != 1)
		{
			return false;
		}
		char c = char.ToLower(text[0]);
		return c >= 'a' && c <= 'z';
	}

	private static bool IsArabic(string text)
	{
		int result;
		// The letter-or-digit check rejects signs, so "-3" fails even though int.TryParse accepts
		// it.
		return text.All((char m) => char.IsLetterOrDigit(m)) && int.TryParse(text, out result);
	}

	private static bool IsDigits(string text)
	{
		int result;
		return DigitParser.TryParseDigits(text, out result);
	}

	private static bool IsRoman(string text)
	{
		// Values of 100 or more are not accepted here.
		return NumberParser2.TryParse(text, out var value) && value < 100;
	}

	private static int LetterToNumber(string text)
	{
		if (text.Length != 1)
		{
			return 0;
		}
		// 'a' or 'A' gives 1 and 'z' gives 26. A single non-letter still gets a number, for
		// example '1' gives 49 - 97 + 1 = -47.
		return char.ToLower(text[0]) - 97 + 1;
	}
}
