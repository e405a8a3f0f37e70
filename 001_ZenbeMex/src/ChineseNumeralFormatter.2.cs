/*
 * Turns a long into Chinese numeral text in one of six styles. ToNumeralText sends the four legal
 * and counting styles to FormatPositional, which writes each non-zero digit with its place sign
 * through FormatDigit. It sends the two digit styles to FormatDigits, which mostly writes bare
 * digit characters. The Get…Char helpers map digits, place signs, the ten-thousand sign and zero
 * for each style, and throw ArgumentOutOfRangeException for a style they do not cover.
 * DigitGrouping.SplitDigits supplies the digits, with index 0 as the ones digit, as the use in
 * FormatDigits shows.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal static class ChineseNumeralFormatter
{
	/// <summary>
	/// In each table, row 0 holds the characters for digits 1 to 9, read at digit - 1, and row 1
	/// holds the signs for ten, hundred and thousand, read at unit - 1.
	/// </summary>
	private static readonly char[][] TraditionalFinancialDigits = new char[][] { new char[] { '壹', '貳', '參', '肆', '伍', '陸', '柒', '捌', '玖' }, new char[] { '拾', '佰', '仟' } };
	private static readonly char[][] SimplifiedFinancialDigits = new char[][] { new char[] { '壹', '贰', '叁', '肆', '伍', '陆', '柒', '捌', '玖' }, new char[] { '拾', '佰', '仟' } };
	private static readonly char[][] PlainDigits = new char[][] { new char[] { '一', '二', '三', '四', '五', '六', '七', '八', '九' }, new char[] { '十', '百', '千' } };
	internal static string ToNumeralText(long number, NumberStyleCode style)
	{
		switch (style)
		{
		case NumberStyleCode.TraditionalChineseLegal:
		case NumberStyleCode.TraditionalChineseCounting:
		case NumberStyleCode.SimplifiedChineseLegal:
		case NumberStyleCode.SimplifiedChineseCounting:
			return FormatPositional(number, style);
		case NumberStyleCode.TraditionalChineseDigits:
		case NumberStyleCode.SimplifiedChineseDigits:
			return FormatDigits(number, style);
		default:
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076921063));
		}
	}
	private static string FormatPositional(long number, NumberStyleCode style)
	{
		// Zero gives an empty string here, while FormatDigits returns the zero character for it.
		if (number == 0)
		{
			return string.Empty;
		}
		List<int> digits = DigitGrouping.SplitDigits(number, 1);
		StringBuilder builder = new StringBuilder();
		// A run of zeros is kept as one pending zero and written only before the next non-zero
		// digit, so trailing zeros produce nothing; 1005 in TraditionalChineseCounting gives one,
		// thousand, zero, five.
		bool pendingZero = false;
		// Walks from the highest place down to the ones digit.
		for (int position = digits.Count - 1; position >= 0; position--)
		{
			int digit = digits[position];
			if (digit == 0)
			{
				pendingZero = true;
			}
			else
			{
				if (pendingZero)
				{
					builder.Append(GetZeroChar(style));
					pendingZero = false;
				}
				builder.Append(FormatDigit(digit, position, number, style));
			}
		}
		return builder.ToString();
	}
	private static string FormatDigits(long number, NumberStyleCode style)
	{
		if (number == 0)
		{
			char ch = GetZeroChar(style);
			return ch.ToString();
		}
		if (number < 10)
		{
			char ch = GetDigitChar((int)number, style);
			return ch.ToString();
		}
		// Ten is the plain ten sign alone in both digit styles.
		if (number == 10)
		{
			char ch = '十';
			return ch.ToString();
		}
		List<int> digits = DigitGrouping.SplitDigits(number, 1);
		StringBuilder builder = new StringBuilder();
		// 11 to 19 start with the ten sign and drop the leading one, so 14 gives ten, four.
		if (number < 20)
		{
			builder.Append('十');
			builder.Append(GetDigitChar(digits[0], style));
		}
		else if (number < 100)
		{
			// 20 to 99 write the tens digit, the ten sign, and the ones digit unless it is zero,
			// so 30 gives three, ten.
			builder.Append(GetDigitChar(digits[1], style));
			builder.Append('十');
			if (digits[0] != 0)
			{
				builder.Append(GetDigitChar(digits[0], style));
			}
		}
		else
		{
			// From 100 up, every digit is written with no place signs and zeros become the zero
			// character, so 205 gives two, zero, five.
			for (int position = digits.Count - 1; position >= 0; position--)
			{
				builder.Append(GetDigitChar(digits[position], style));
			}
		}
		return builder.ToString();
	}
	private static string FormatDigit(int digit, int position, long number, NumberStyleCode style)
	{
		StringBuilder builder = new StringBuilder();
		// The digit is left out only in counting styles, at the tens place, for numbers below 20.
		// So 15 gives ten, five in a counting style and one, ten, five in a legal style.
		if ((style != NumberStyleCode.TraditionalChineseCounting && style != NumberStyleCode.SimplifiedChineseCounting) || number >= 20 || position != 1)
		{
			builder.Append(GetDigitChar(digit, style));
		}
		// Position modulo 4 picks ten, hundred or thousand; the last non-zero digit of a group of
		// four adds one ten-thousand sign per full group, e.g. 500000 gives five, ten, one sign.
		int unit = position % 4;
		if (unit != 0)
		{
			builder.Append(GetUnitChar(unit, style));
		}
		// This checks that the lower digits of this group of four are zero. For 510000 at position
		// 5, 510000 / 10^4 = 51 and 51 % 10 = 1, so no sign is added. At position 4, 51 % 1 = 0,
		// so one sign is added there.
		int tenThousands = (number / (long)Math.Pow(10, position - unit)) % (long)Math.Pow(10, unit) == 0 ? position / 4 : 0;
		builder.Append(GetTenThousandChar(style), tenThousands);
		return builder.ToString();
	}
	private static char GetDigitChar(int digit, NumberStyleCode style)
	{
		if (digit == 0)
		{
			return GetZeroChar(style);
		}
		char result;
		switch (style)
		{
		case NumberStyleCode.TraditionalChineseLegal:
			result = TraditionalFinancialDigits[0][digit - 1];
			break;
		case NumberStyleCode.SimplifiedChineseLegal:
			result = SimplifiedFinancialDigits[0][digit - 1];
			break;
		case NumberStyleCode.TraditionalChineseDigits:
		case NumberStyleCode.TraditionalChineseCounting:
		case NumberStyleCode.SimplifiedChineseDigits:
		case NumberStyleCode.SimplifiedChineseCounting:
			result = PlainDigits[0][digit - 1];
			break;
		default:
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076921066));
		}
		return result;
	}
	private static char GetUnitChar(int unit, NumberStyleCode style)
	{
		// position % 4 in FormatDigit never gives 4, but a unit of 4 here maps to the ten-thousand
		// sign.
		if (unit == 4)
		{
			return GetTenThousandChar(style);
		}
		char result;
		switch (style)
		{
		case NumberStyleCode.TraditionalChineseLegal:
			result = TraditionalFinancialDigits[1][unit - 1];
			break;
		case NumberStyleCode.SimplifiedChineseLegal:
			result = SimplifiedFinancialDigits[1][unit - 1];
			break;
		// The digit styles have no place signs and throw here. FormatDigit, reached only from the
		// positional styles, is the only caller.
		case NumberStyleCode.TraditionalChineseCounting:
		case NumberStyleCode.SimplifiedChineseCounting:
			result = PlainDigits[1][unit - 1];
			break;
		default:
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076921085));
		}
		return result;
	}
	private static char GetTenThousandChar(NumberStyleCode style)
	{
		// The digit styles throw. FormatDigit calls this even when the count is zero, so it must
		// be reached only for positional styles.
		switch (style)
		{
		case NumberStyleCode.TraditionalChineseLegal:
		case NumberStyleCode.TraditionalChineseCounting:
			return '萬';
		case NumberStyleCode.SimplifiedChineseLegal:
		case NumberStyleCode.SimplifiedChineseCounting:
			return '万';
		default:
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076921032));
		}
	}
	private static char GetZeroChar(NumberStyleCode style)
	{
		char result;
		switch (style)
		{
		case NumberStyleCode.TraditionalChineseLegal:
		case NumberStyleCode.TraditionalChineseCounting:
		case NumberStyleCode.SimplifiedChineseLegal:
			result = '零';
			break;
		// SimplifiedChineseCounting uses a different zero character from the other positional
		// styles, and the two digit styles share a third.
		case NumberStyleCode.SimplifiedChineseCounting:
			result = '〇';
			break;
		case NumberStyleCode.TraditionalChineseDigits:
		case NumberStyleCode.SimplifiedChineseDigits:
			result = '○';
			break;
		default:
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076921035));
		}
		return result;
	}
}
