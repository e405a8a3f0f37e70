/*
 * Builds a numbering drawing command from one of three sources: a bit stream, a single start and
 * style, or text specs for format, starts and styles. In the format string, each slot is one of
 * the characters 0 through 8. Slot i has its style at styles[i] and its start at starts[i]. The
 * constructor records command type 1 and the format, then copies every style and start into the
 * command through aoxa. FormatSequences swaps each slot for its formatted number to produce the
 * shown text.
 */
using System;
using System.Text;
using ZenbeMex;


internal sealed class NumberingField : DrawingCommand
{
	private NumberingField(GridCell cell, DrawingMode mode, string text, string format, ChangeList styles, ChangeList starts)
		: base(cell, mode, text)
	{
		aoxa((CommandType)1);
		aoxa(format);
		ChangeList.ValueEnumerator styleEnumerator = styles.evly();
		while (styleEnumerator.evmi())
		{
			NumberStyle style = (NumberStyle)styleEnumerator.evmn();
			aoxa(styleEnumerator.evmm(), style);
		}
		ChangeList.ValueEnumerator startEnumerator = starts.evly();
		while (startEnumerator.evmi())
		{
			aoxa(startEnumerator.evmm(), startEnumerator.evmn());
		}
	}

	internal static NumberingField Read(BitStream stream, string text, int version)
	{
		stream.edyp((BitMode)1, false);
		int count = stream.edyt();
		stream.edyp((BitMode)0, false);
		// A count of zero means there is no field, and the caller gets null.
		if (count == 0)
		{
			return null;
		}
		GridCell cell = new GridCell(version);
		int columns = cell.Column() + 1;
		// Extra and missing compare the count with Column()+1. For example, a count of 5 with
		// Column() 2 gives extra 2 and missing 0; a count of 1 gives extra 0 and missing 2.
		int extra = System.Math.Max(0, count - columns);
		int missing = System.Math.Max(0, columns - count);
		stream.edyp((BitMode)1, false);
		FieldResult2 result = stream.edyp(extra, missing);
		stream.edyp((BitMode)0, false);
		return new NumberingField(cell, (DrawingMode)2, text, result.awgu(), result.awgw(), result.awgv());
	}

	internal static NumberingField Create(int version, int start, NumberStyle style)
	{
		GridCell cell = new GridCell(version);
		string text = NumberFormatter.FormatInt(start, style, true) + StringTable2.Lookup(-2076844885);
		// The format holds exactly one slot, the character for the cell's column, followed by the
		// same table string appended to the shown text.
		string format = new string((char)cell.Column(), 1) + StringTable2.Lookup(-2076844885);
		ChangeList styles = new ChangeList();
		styles.Set(cell.Column(), (int)style);
		ChangeList starts = new ChangeList();
		starts.Set(cell.Column(), start);
		return new NumberingField(cell, (DrawingMode)1, text, format, styles, starts);
	}

	internal static NumberingField CreateFromSpec(string baseString, string startString, string styleString, int version)
	{
		GridCell cell = new GridCell(version);
		// Escaped markers are turned back into characters 0–8 first, because the style and start
		// parsers search the format for those characters.
		string format = Unescape(baseString);
		ChangeList styles = ParseStyles(SplitWords(styleString), format, cell.Column());
		ChangeList starts = ParseStarts(SplitWords(startString), format, styles);
		string text = FormatSequences(format, styles, starts);
		return new NumberingField(cell, (DrawingMode)0, text, format, styles, starts);
	}

	internal override void EmitTo(FieldVisitor visitor)
	{
		int column = aoxa().Column();
		DrawingCommand.aoxa(visitor.dpgb(column).cfib().fgha());
	}

	private static string Unescape(string text)
	{
		StringBuilder stringBuilder = new StringBuilder(text);
		for (int i = 0; i < 9; i++)
		{
			stringBuilder.Replace(CharMap.arkb(i), new string((char)i, 1));
		}
		return stringBuilder.ToString();
	}

	private static ChangeList ParseStyles(string[] words, string format, int column)
	{
		ChangeList styles = new ChangeList();
		int index = 0;
		for (int i = 0; i < 9; i++)
		{
			char c = (char)i;
			// Styles go to each slot present in the format, and to the cell's column even if it is
			// absent, taking words in order; slots beyond the words get style 0. For example,
			// slots 0 and 2, column 1 and words "w1 w2" give 0→w1, 1→w2 and 2→0.
			if (format.IndexOf(c) != -1 || i == column)
			{
				if (index < words.Length)
				{
					styles.Set(i, (int)ParseStyle(words[index]));
				}
				else
				{
					styles.Set(i, 0);
				}
				index++;
			}
		}
		return styles;
	}

	private static ChangeList ParseStarts(string[] words, string format, ChangeList styles)
	{
		ChangeList starts = new ChangeList();
		int index = 0;
		for (int i = 0; i < 9; i++)
		{
			char c = (char)i;
			// Starts are taken only for slots present in the format whose style passes
			// ListLabeler.yip; other slots get no entry. Once the words run out, each remaining
			// start is 1.
			if (format.IndexOf(c) != -1 && ListLabeler.yip((NumberStyle)styles[i]))
			{
				if (index < words.Length)
				{
					starts.Set(i, ParseStart(words[index]));
				}
				else
				{
					starts.Set(i, 1);
				}
				index++;
			}
		}
		return starts;
	}

	private static string[] SplitWords(string text)
	{
		return text.Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
	}

	private static NumberStyle ParseStyle(string text)
	{
		return EnumStringConverter.ParseNumberStyle(text);
	}

	private static int ParseStart(string text)
	{
		// Text that is not a number, or does not fit in an int, falls back to a start of 1.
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

	private static string FormatSequences(string format, ChangeList styles, ChangeList starts)
	{
		StringBuilder stringBuilder = new StringBuilder(format);
		for (int i = 0; i < 9; i++)
		{
			char value = (char)i;
			if (format.IndexOf(value) != -1)
			{
				NumberStyle numberStyle = (NumberStyle)styles[i];
				string value2 = NumberFormatter.FormatInt(starts[i], numberStyle, true);
				// Replace covers every occurrence of the slot character, so a repeated slot shows
				// the same number each time.
				stringBuilder.Replace(value.ToString(), value2);
			}
		}
		return stringBuilder.ToString();
	}
}
