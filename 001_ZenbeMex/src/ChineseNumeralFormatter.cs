/*
 * Turns a long into a Chinese numeral string. FormatNumber sends the financial and counting kinds
 * to FormatCounting, which walks the digits from the highest place down, writes one zero for each
 * run of inner zeros, and adds place units and myriad characters. It sends the two digital kinds
 * to FormatDigital. The Get...Char helpers pick characters for each kind and throw
 * ArgumentOutOfRangeException for kinds they have no case for.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Utility class for converting decimal numbers into Chinese numbering system strings.
///
/// Example: 2958 = 二千九百五十八
/// </summary>
internal static class ChineseNumeralFormatter
{
	/// <summary>
	/// Index 0 holds the digits one to nine, looked up by digit minus one; index 1 holds the units
	/// for tens, hundreds and thousands.
	/// </summary>
	private static readonly char[][] TraditionalFinancialChars = new char[2][]
	{
		new char[9] { '壹', '貳', '參', '肆', '伍', '陸', '柒', '捌', '玖' },
		new char[3] { '拾', '佰', '仟' }
	};

	private static readonly char[][] SimplifiedFinancialChars = new char[2][]
	{
		new char[9] { '壹', '贰', '叁', '肆', '伍', '陆', '柒', '捌', '玖' },
		new char[3] { '拾', '佰', '仟' }
	};

	private static readonly char[][] CountingChars = new char[2][]
	{
		new char[9] { '一', '二', '三', '四', '五', '六', '七', '八', '九' },
		new char[3] { '十', '百', '千' }
	};

	internal static string FormatNumber(long d, NumeralKind e)
	{
		switch (e)
		{
		case NumeralKind.TraditionalFinancial:
		case NumeralKind.TraditionalCounting:
		case NumeralKind.SimplifiedFinancial:
		case NumeralKind.SimplifiedCounting:
			return FormatCounting(d, e);
		case NumeralKind.TraditionalDigital:
		case NumeralKind.SimplifiedDigital:
			return FormatDigital(d, e);
		default:
			throw new ArgumentOutOfRangeException(StringTable.Get(1247121756));
		}
	}

	/// <summary>
	/// Zero gives an empty string. Trailing zeros are never written, because pendingZero only
	/// flushes before a later non-zero digit: in TraditionalCounting, 105 gives 一百零五 and 20 gives
	/// 二十.
	/// </summary>
	private static string FormatCounting(long d, NumeralKind e)
	{
		if (d == 0)
		{
			return string.Empty;
		}
		List<int> digits = DigitSplitter.Split(d, 1);
		StringBuilder builder = new StringBuilder();
		bool pendingZero = false;
		for (int i = digits.Count - 1; i >= 0; i--)
		{
			int digit = digits[i];
			if (digit == 0)
			{
				pendingZero = true;
				continue;
			}
			if (pendingZero)
			{
				builder.Append(GetZeroChar(e));
				pendingZero = false;
			}
			builder.Append(FormatDigitWithUnit(digit, i, d, e));
		}
		return builder.ToString();
	}

	/// <summary>
	/// 11 to 19 drop the leading one (十五), and 20 to 99 leave off a zero ones digit (三十). From 100
	/// up, each digit is written alone with no units, so 305 gives 三○五.
	/// </summary>
	private static string FormatDigital(long d, NumeralKind e)
	{
		if (d == 0)
		{
			return GetZeroChar(e).ToString();
		}
		if (d < 10)
		{
			return GetDigitChar((int)d, e).ToString();
		}
		if (d == 10)
		{
			return "十";
		}
		List<int> digits = DigitSplitter.Split(d, 1);
		StringBuilder builder = new StringBuilder();
		if (d < 20)
		{
			builder.Append('十');
			builder.Append(GetDigitChar(digits[0], e));
		}
		else if (d < 100)
		{
			builder.Append(GetDigitChar(digits[1], e));
			builder.Append('十');
			if (digits[0] != 0)
			{
				builder.Append(GetDigitChar(digits[0], e));
			}
		}
		else
		{
			for (int i = digits.Count - 1; i >= 0; i--)
			{
				builder.Append(GetDigitChar(digits[i], e));
			}
		}
		return builder.ToString();
	}

	private static string FormatDigitWithUnit(int digit, int position, long number, NumeralKind kind)
	{
		StringBuilder builder = new StringBuilder();
		bool isCounting = kind == NumeralKind.TraditionalCounting || kind == NumeralKind.SimplifiedCounting;
		// Counting kinds omit 一 before 十 below 20, so 15 gives 十五; financial kinds keep it and
		// give 壹拾伍.
		bool omitLeadingOne = isCounting && number < 20 && position == 1;
		if (!omitLeadingOne)
		{
			builder.Append(GetDigitChar(digit, kind));
		}
		// Place 5 gives unit 十. The last non-zero digit of a group of four places adds the group's
		// myriad characters: one for places 4 to 7, and two for place 8.
		int unit = position % 4;
		if (unit != 0)
		{
			builder.Append(GetUnitChar(unit, kind));
		}
		// The test checks the digits between this place and the last multiple of four at or below
		// it; if they are all zero, this digit closes its group. In SimplifiedCounting, for 12000,
		// place 4 always passes (modulo 1) and adds one 万, giving 一万二千.
		int myriads = (number / (long)Math.Pow(10, position - unit)) % (long)Math.Pow(10, unit) == 0 ? position / 4 : 0;
		builder.Append(GetMyriadChar(kind), myriads);
		return builder.ToString();
	}

	private static char GetDigitChar(int d, NumeralKind e)
	{
		if (d == 0)
		{
			return GetZeroChar(e);
		}
		switch (e)
		{
		case NumeralKind.TraditionalFinancial:
			return TraditionalFinancialChars[0][d - 1];
		case NumeralKind.SimplifiedFinancial:
			return SimplifiedFinancialChars[0][d - 1];
		case NumeralKind.TraditionalDigital:
		case NumeralKind.TraditionalCounting:
		case NumeralKind.SimplifiedDigital:
		case NumeralKind.SimplifiedCounting:
			return CountingChars[0][d - 1];
		default:
			throw new ArgumentOutOfRangeException(StringTable.Get(1247121737));
		}
	}

	/// <summary>
	/// FormatDigitWithUnit passes only 1 to 3 here; the digital kinds have no unit characters and
	/// throw.
	/// </summary>
	private static char GetUnitChar(int d, NumeralKind e)
	{
		if (d == 4)
		{
			return GetMyriadChar(e);
		}
		switch (e)
		{
		case NumeralKind.TraditionalFinancial:
			return TraditionalFinancialChars[1][d - 1];
		case NumeralKind.SimplifiedFinancial:
			return SimplifiedFinancialChars[1][d - 1];
		case NumeralKind.TraditionalCounting:
		case NumeralKind.SimplifiedCounting:
			return CountingChars[1][d - 1];
		default:
			throw new ArgumentOutOfRangeException(StringTable.Get(1247121734));
		}
	}

	private static char GetMyriadChar(NumeralKind d)
	{
		switch (d)
		{
		case NumeralKind.TraditionalFinancial:
		case NumeralKind.TraditionalCounting:
			return '萬';
		case NumeralKind.SimplifiedFinancial:
		case NumeralKind.SimplifiedCounting:
			return '万';
		default:
			throw new ArgumentOutOfRangeException(StringTable.Get(1247121715));
		}
	}

	/// <summary>
	/// SimplifiedCounting and the digital kinds each have their own zero character; the other three
	/// kinds share 零.
	/// </summary>
	private static char GetZeroChar(NumeralKind d)
	{
		switch (d)
		{
		case NumeralKind.TraditionalFinancial:
		case NumeralKind.TraditionalCounting:
		case NumeralKind.SimplifiedFinancial:
			return '零';
		case NumeralKind.SimplifiedCounting:
			return '〇';
		case NumeralKind.TraditionalDigital:
		case NumeralKind.SimplifiedDigital:
			return '○';
		default:
			throw new ArgumentOutOfRangeException(StringTable.Get(1247121704));
		}
	}
}
