/*
 * Builds numbering-format objects from a reader, from one level's start value and style, or from
 * text fields for format, start numbers and styles. Each factory makes a format string where
 * levels 0 to 8 appear as the characters with those codes, style and start maps keyed by level,
 * and a display string, then hands them to the private constructor.
 */
using System;
using System.Text;
using ZenbeMex;

internal sealed class WQa : nQa
{
	/// <summary>
	/// Copies the format string and each level's style and start value into the base object one
	/// entry at a time; the kind is always Custom.
	/// </summary>
	private WQa(JQa data, OQa type, string displayFormatStr, string numFormatStr, rf numberStyles, rf startingNumbers)
		: base(data, type, displayFormatStr)
	{
		this.l(SQa.Custom);
		this.m(numFormatStr);
		var styleEntries = numberStyles.v();
		while (styleEntries.d())
		{
			NumberStyle value = (NumberStyle)styleEntries.i();
			this.n(styleEntries.h(), value);
		}
		var startEntries = startingNumbers.v();
		while (startEntries.d())
		{
			this.o(startEntries.h(), startEntries.i());
		}
	}

	internal static WQa a(zMa reader, string displayFormatStr, int level)
	{
		reader.m(sNa.Extended, false);
		int num = reader.o();
		reader.m(sNa.Normal, false);
		// The count is read in Extended mode with the reader switched back to Normal; a zero count
		// yields null.
		if (num == 0)
		{
			return null;
		}
		JQa data = new JQa(level);
		int num2 = data.d() + 1;
		// Only one bound is ever nonzero: a count of 3 with d() of 0 gives num2 1, minimum 2,
		// maximum 0.
		int minimum = System.Math.Max(0, num - num2);
		int maximum = System.Math.Max(0, num2 - num);
		reader.m(sNa.Extended, false);
		IMa parsed = reader.p(minimum, maximum);
		reader.m(sNa.Normal, false);
		return new WQa(data, OQa.Parsed, displayFormatStr, parsed.d(), parsed.f(), parsed.e());
	}

	internal static WQa b(int level, int startAt, NumberStyle numberStyle)
	{
		JQa data = new JQa(level);
		string text = Pva.a(startAt, numberStyle, true);
		string displayFormatStr = text + "..";
		// The level's own code is the placeholder, the same form ReplaceLevelPlaceholders
		// produces.
		string numFormatStr = new string((char)data.d(), 1) + "..";
		rf numberStyles = new rf();
		numberStyles.p(data.d(), (int)numberStyle);
		rf startingNumbers = new rf();
		startingNumbers.p(data.d(), startAt);
		return new WQa(data, OQa.Simple, displayFormatStr, numFormatStr, numberStyles, startingNumbers);
	}

	internal static WQa c(string formatText, string startingNumbersText, string numberStylesText, int level)
	{
		JQa data = new JQa(level);
		string numFormatStr = ReplaceLevelPlaceholders(formatText);
		string[] stringArray = SplitWords(numberStylesText);
		rf numberStyles = ParseNumberStyles(stringArray, numFormatStr, data.d());
		string[] stringArray2 = SplitWords(startingNumbersText);
		rf startingNumbers = ParseStartingNumbers(stringArray2, numFormatStr, numberStyles);
		string displayFormatStr = BuildDisplayFormat(numFormatStr, numberStyles, startingNumbers);
		return new WQa(data, OQa.Text, displayFormatStr, numFormatStr, numberStyles, startingNumbers);
	}

	internal override void nQa1RIe(PQa context)
	{
		QQa qQa = context.e(base.i().d());
		nQa.g(qQa.l().oa());
	}

	private static string ReplaceLevelPlaceholders(string format)
	{
		StringBuilder stringBuilder = new StringBuilder(format);
		// Markers become control characters so later steps can find each level with IndexOf.
		for (int i = 0; i < 9; i++)
		{
			stringBuilder.Replace(sTa.U(i), new string((char)i, 1));
		}
		return stringBuilder.ToString();
	}

	private static rf ParseNumberStyles(string[] styleWords, string numFormatStr, int currentLevel)
	{
		rf rf = new rf();
		int num = 0;
		for (int i = 0; i < 9; i++)
		{
			char c = (char)i;
			// Style words go out in level order to levels in the format plus the current level;
			// with current level 2 and levels 0 and 2 in the format, words "a b c" give level 0
			// "a" and level 2 "b". Missing words give style 0.
			if (numFormatStr.IndexOf(c) != -1 || i == currentLevel)
			{
				if (num < styleWords.Length)
				{
					rf.p(i, (int)ParseNumberStyle(styleWords[num]));
				}
				else
				{
					rf.p(i, 0);
				}
				num++;
			}
		}
		return rf;
	}

	private static rf ParseStartingNumbers(string[] startWords, string numFormatStr, rf numberStyles)
	{
		rf rf = new rf();
		int num = 0;
		for (int i = 0; i < 9; i++)
		{
			char c = (char)i;
			// The && short-circuit reads numberStyles only for levels in the format, which
			// ParseNumberStyles always filled; levels whose style fails Ura.r get no start entry.
			if (numFormatStr.IndexOf(c) != -1 && Ura.r((NumberStyle)numberStyles[i]))
			{
				if (num < startWords.Length)
				{
					rf.p(i, ParseStartingNumber(startWords[num]));
				}
				else
				{
					rf.p(i, 1);
				}
				num++;
			}
		}
		return rf;
	}

	private static string[] SplitWords(string text)
	{
		return text.Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
	}

	private static NumberStyle ParseNumberStyle(string text)
	{
		return Gva.N(text);
	}

	private static int ParseStartingNumber(string text)
	{
		try
		{
			return Convert.ToInt32(text);
		}
		catch (FormatException)
		{
			return 1;
		}
		catch (OverflowException)
		{
			return 1;
		}
	}

	private static string BuildDisplayFormat(string numFormatStr, rf numberStyles, rf startingNumbers)
	{
		StringBuilder stringBuilder = new StringBuilder(numFormatStr);
		for (int i = 0; i < 9; i++)
		{
			char c = (char)i;
			if (numFormatStr.IndexOf(c) != -1)
			{
				NumberStyle numberStyle = (NumberStyle)numberStyles[i];
				int startAt = startingNumbers[i];
				string replacement = Pva.a(startAt, numberStyle, true);
				// Each level character becomes its start number rendered in its style.
				stringBuilder.Replace(c.ToString(), replacement);
			}
		}
		return stringBuilder.ToString();
	}
}
