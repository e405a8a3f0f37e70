/*
 * Writes a single-letter month initial for a date. It first asks a calendar writer for the
 * formatted text and takes its first character. Only when that text is empty does it fall back to
 * a fixed table of English month initials.
 */
using System;
using System.Text;

internal sealed class MonthInitialFormatter : DateTimeStringValue
{
	internal MonthInitialFormatter(FormatContext dc, string pattern, string customLongPattern, int dtFlag) : base(dc, pattern, customLongPattern)
	{
		// The calendar writer gets the time marker for dtFlag and the flag value with bit 4 set in
		// addition.
		this.dateWriter = new Calendar(dc, DateTimeTokenWriter.GetTimeMarker(dtFlag), dtFlag | 4);
	}

	protected override void AppendValue(RenderContext3 locale, DateTime dt, double dblValue, StringBuilder result)
	{
		char[] monthName = this.dateWriter.WriteDateTimeWithOffset(locale, dt, dblValue, false).ofl();
		// A non-empty result from the calendar writer always wins, so the switch below runs only
		// when that result is empty.
		if (monthName.Length != 0)
		{
			result.Append(monthName[0]);
			return;
		}
		switch (dt.Month)
		{
		case 1:
		case 6:
		case 7:
			result.Append('J');
			return;
		case 2:
			result.Append('F');
			return;
		case 3:
		case 5:
			result.Append('M');
			return;
		case 4:
		case 8:
			result.Append('A');
			return;
		case 9:
			result.Append('S');
			return;
		case 10:
			result.Append('O');
			return;
		case 11:
			result.Append('N');
			return;
		case 12:
			// 31 December 1899 is the one date that prints 'J' in December. Every other December
			// date prints 'D'.
			if (dt.Year == 1899 && dt.Day == 31)
			{
				result.Append('J');
				return;
			}
			result.Append('D');
			return;
		default:
			return;
		}
	}

	private readonly Calendar dateWriter;
}
