/*
 * Derives from a CultureInfo's short date and short time patterns the order of the date fields, a
 * format token for each field, the date and time separators and a rewritten pattern, and keeps
 * them in read-only fields that the accessor methods return. The main constructor scans each
 * pattern once, character by character. As it goes it tracks quoted text, the current run of
 * pattern letters and the first separator that ends a run. The date pass replaces a separator that
 * recurs unchanged with '/', while the time pass keeps its separators. The copy constructor reuses
 * another instance's date and time results and only recomputes the flags for new decimal and group
 * separators. All fields are readonly, so nothing changes after construction.
 */
using System.Globalization;
using System.Text;

internal sealed class DateTimeFormatParser
{
	/// <summary>
	/// Copies the culture and all date and time results from format, then derives each number flag
	/// from format's flag. If format's flag was set, it stays set when the separator is unchanged;
	/// otherwise it becomes whether the new separator differs from the culture's own. If format's
	/// flag was clear, it becomes whether the new separator differs from format's separator.
	/// Example: format has a ',' decimal separator and a clear flag; passing '.' sets the flag,
	/// passing ',' leaves it clear.
	/// </summary>
	internal DateTimeFormatParser(DateTimeFormatParser format, char decimalSeparator, char groupSeparator)
	{
		this.culture = format.culture;
		this.dateOrder = format.dateOrder;
		this.dateSeparator = format.dateSeparator;
		this.timeSeparator = format.timeSeparator;
		this.originalYear = format.originalYear;
		this.originalMonth = format.originalMonth;
		this.originalDay = format.originalDay;
		this.longDatePattern = format.longDatePattern;
		this.originalHour = format.originalHour;
		this.originalMinute = format.originalMinute;
		this.originalSecond = format.originalSecond;
		this.longTimePattern = format.longTimePattern;
		this.hasAmPm = format.hasAmPm;
		if (format.decimalStandlized)
		{
			if (decimalSeparator == format.decimalSeparator)
			{
				this.decimalStandlized = true;
			}
			else
			{
				this.decimalStandlized = (decimalSeparator != DateTimeFormatParser.GetDecimalSeparator(this.culture));
			}
		}
		else
		{
			this.decimalStandlized = (decimalSeparator != format.decimalSeparator);
		}
		if (format.groupStandlized)
		{
			if (groupSeparator == format.groupSeparator)
			{
				this.groupStandlized = true;
			}
			else
			{
				this.groupStandlized = (groupSeparator != DateTimeFormatParser.GetGroupSeparator(this.culture));
			}
		}
		else
		{
			this.groupStandlized = (groupSeparator != format.groupSeparator);
		}
		this.decimalSeparator = decimalSeparator;
		this.groupSeparator = groupSeparator;
		// This is recomputed because the number separators may have changed; the date separator
		// comes from format unchanged.
		this.standlized = (this.decimalSeparator == '.' && this.groupSeparator == ',' && this.dateSeparator == '/');
	}

	/// <summary>
	/// The two flags are stored as given; only culture.DateTimeFormat's patterns are analysed.
	/// order starts as month-day-year and changes only when a field starts while exactly one other
	/// field is already known.
	/// </summary>
	internal DateTimeFormatParser(CultureInfo culture, char decimalSeparator, char groupSeparator, bool decimalStandlized, bool groupStandlized)
	{
		this.culture = culture;
		this.decimalStandlized = decimalStandlized;
		this.groupStandlized = groupStandlized;
		this.decimalSeparator = decimalSeparator;
		this.groupSeparator = groupSeparator;
		FieldKind order = FieldKind.order_month_day_year;
		string year = null;
		string month = null;
		string day = null;
		string pattern = culture.DateTimeFormat.ShortDatePattern;
		StringBuilder builder = null;
		char[] chars = pattern.ToCharArray();
		// last holds the letter of the current run ('X' before any run), and runLength counts that
		// run. A runLength of 0 means the previous character was not a pattern letter.
		char last = 'X';
		// separatorIndex holds the separator state. 0 means no separator yet, a positive value is
		// the position of the first separator, -1 means two different separators were seen and
		// tracking stops, and -(p+1) means the first separator at p was seen again. It never marks
		// position 0, because a character counts as a separator only when it ends a run.
		int separatorIndex = 0;
		int runLength = 0;
		bool inDoubleQuote = false;
		bool inSingleQuote = false;
		// copiedUpTo stays 0 until a double quote turns up inside single-quoted text. From then on
		// the output is built in builder, and copiedUpTo marks the first char of chars not yet
		// appended.
		int copiedUpTo = 0;
		bool changed = false;
		int i = 0;
		for (; i < chars.Length; i++)
		{
			char c = chars[i];
			if (c == '\'')
			{
				if (inDoubleQuote)
				{
					continue;
				}
				// Single quotes are turned into double quotes in place. A single quote inside
				// double-quoted text is left alone.
				chars[i] = '"';
				changed = true;
				if (inSingleQuote)
				{
					inSingleQuote = false;
					continue;
				}
				inSingleQuote = true;
			}
			else if (c == '"')
			{
				if (inSingleQuote)
				{
					// Because the enclosing quotes become double quotes, this quote is not kept as
					// it is: pending text moves into builder and an escape string from the pool
					// takes the quote's place. When the char just before it is itself a quote,
					// that char is overwritten with a backslash and a quote follows.
					if (copiedUpTo > 0)
					{
						if (i > copiedUpTo)
						{
							builder.Append(chars, copiedUpTo, i - copiedUpTo);
							if (chars[i - 1] == '"')
							{
								builder[builder.Length - 1] = '\\';
								builder.Append('"');
							}
							else
							{
								builder.Append(StringPool.Lookup(-187799183));
							}
						}
						else
						{
							builder.Append(StringPool.Lookup(-187799183));
						}
					}
					else
					{
						// The capacity leaves room for a few escape characters; StringBuilder
						// grows if more are needed.
						builder = new StringBuilder(chars.Length + 3);
						builder.Append(chars, 0, i);
						builder.Append(StringPool.Lookup(-187799183));
					}
					copiedUpTo = i + 1;
				}
				else
				{
					if (inDoubleQuote)
					{
						inDoubleQuote = false;
						continue;
					}
					inDoubleQuote = true;
				}
			}
			else if (c == 'y')
			{
				if (inDoubleQuote || inSingleQuote)
				{
					continue;
				}
				// A letter different from last ends the previous run, which is turned into its
				// field's token before the new run starts.
				if (runLength > 0)
				{
					if (last == 'y')
					{
						runLength++;
						continue;
					}
					if (last == 'M')
					{
						if (month == null)
						{
							// A month keeps the run's literal text. A run longer than five is cut
							// to its last four letters, because the substring ends at i.
							if (runLength > 5)
							{
								runLength = 4;
							}
							month = new string(chars, i - runLength, runLength);
						}
					}
					else if (last == 'd' && day == null)
					{
						day = ((runLength == 1) ? StringPool.Lookup(-187799174) : StringPool.Lookup(-187825233));
					}
				}
				runLength = 1;
				last = 'y';
				// Example: a year that starts after only a month gives month-year-day, and after
				// only a day it gives day-year-month.
				if (month != null)
				{
					if (day == null)
					{
						order = FieldKind.order_month_year_day;
					}
				}
				else if (day != null)
				{
					order = FieldKind.order_day_year_month;
				}
				continue;
			}
			else if (c == 'M')
			{
				if (inDoubleQuote || inSingleQuote)
				{
					continue;
				}
				if (runLength > 0)
				{
					if (last == 'M')
					{
						runLength++;
						continue;
					}
					if (last == 'y')
					{
						if (year == null)
						{
							year = ((runLength < 3) ? StringPool.Lookup(-187825207) : StringPool.Lookup(-187825212));
						}
					}
					else if (last == 'd' && day == null)
					{
						day = ((runLength == 1) ? StringPool.Lookup(-187799174) : StringPool.Lookup(-187825233));
					}
				}
				runLength = 1;
				last = 'M';
				if (year != null)
				{
					if (day == null)
					{
						order = FieldKind.order_year_month_day;
					}
				}
				else if (day != null)
				{
					order = FieldKind.order_day_month_year;
				}
				continue;
			}
			else if (c == 'd')
			{
				if (inDoubleQuote || inSingleQuote)
				{
					continue;
				}
				if (runLength > 0)
				{
					if (last == 'd')
					{
						runLength++;
						continue;
					}
					if (last == 'M')
					{
						if (month == null)
						{
							if (runLength > 5)
							{
								runLength = 4;
							}
							month = new string(chars, i - runLength, runLength);
						}
					}
					else if (last == 'y' && year == null)
					{
						year = ((runLength < 3) ? StringPool.Lookup(-187825207) : StringPool.Lookup(-187825212));
					}
				}
				runLength = 1;
				last = 'd';
				if (month != null)
				{
					if (year == null)
					{
						order = FieldKind.order_month_day_year;
					}
				}
				else if (year != null)
				{
					order = FieldKind.order_year_day_month;
				}
				continue;
			}
			else if (inDoubleQuote || inSingleQuote)
			{
				continue;
			}
			// Any other unquoted character ends the current run. The run becomes its token, and
			// the character becomes a separator candidate.
			if (runLength > 0)
			{
				bool complete = false;
				if (last == 'y')
				{
					if (year == null)
					{
						year = ((runLength < 3) ? StringPool.Lookup(-187825207) : StringPool.Lookup(-187825212));
						// complete means this run was the third field. The loop breaks, and the
						// rest of chars after that point stays as it is.
						complete = (month != null && day != null);
					}
				}
				else if (last == 'M')
				{
					if (month == null)
					{
						if (runLength > 5)
						{
							runLength = 4;
						}
						month = new string(chars, i - runLength, runLength);
						complete = (year != null && day != null);
					}
				}
				else if (last == 'd' && day == null)
				{
					day = ((runLength == 1) ? StringPool.Lookup(-187799174) : StringPool.Lookup(-187825233));
					complete = (year != null && month != null);
				}
				if (complete)
				{
					break;
				}
				// Example: in "dd.MM.yyyy" the '.' at 2 sets separatorIndex to 2. The '.' at 5
				// matches, is rewritten to '/', and separatorIndex becomes -3. After the loop
				// chars[2] is rewritten too and dateSeparator keeps '.', so the stored pattern is
				// "dd/MM/yyyy".
				if (!inSingleQuote && !inDoubleQuote && separatorIndex != -1)
				{
					if (copiedUpTo > 0)
					{
						// The comparison is i > copiedUpTo, so this copy runs only when characters
						// before i are still pending.
						if (i > copiedUpTo)
						{
							builder.Append(chars, copiedUpTo, i - copiedUpTo);
							copiedUpTo = i + 1;
						}
						if (separatorIndex == 0)
						{
							separatorIndex = builder.Length;
							builder.Append(chars[i]);
						}
						else if (separatorIndex > 0)
						{
							if (builder[separatorIndex] != chars[i])
							{
								separatorIndex = -1;
								builder.Append(chars[i]);
							}
							else
							{
								// In builder mode a matching separator is appended as '/' instead
								// of being written back into chars.
								builder.Append('/');
								separatorIndex = -separatorIndex - 1;
							}
						}
						else if (builder[-separatorIndex - 1] == chars[i])
						{
							builder.Append('/');
						}
						else
						{
							builder.Append(chars[i]);
						}
					}
					else if (separatorIndex == 0)
					{
						separatorIndex = i;
					}
					else if (separatorIndex > 0)
					{
						if (chars[separatorIndex] != chars[i])
						{
							// A second, different separator sets -1. No later separator is
							// rewritten, and after the loop the date separator comes from the
							// culture.
							separatorIndex = -1;
						}
						else
						{
							if (chars[separatorIndex] != '/')
							{
								chars[i] = '/';
								changed = true;
							}
							separatorIndex = -separatorIndex - 1;
						}
					}
					else if (chars[-separatorIndex - 1] == chars[i] && chars[i] != '/')
					{
						chars[i] = '/';
						changed = true;
					}
				}
				runLength = 0;
			}
		}
		// A run that ends the pattern is turned into its token here. After a break, the run's
		// field was already set and is given the same value again.
		if (runLength > 0)
		{
			if (last == 'M')
			{
				if (runLength > 5)
				{
					runLength = 4;
				}
				month = new string(chars, i - runLength, runLength);
			}
			else if (last == 'd')
			{
				day = ((runLength == 1) ? StringPool.Lookup(-187799174) : StringPool.Lookup(-187825233));
			}
			else if (last == 'y')
			{
				year = ((runLength < 3) ? StringPool.Lookup(-187825207) : StringPool.Lookup(-187825212));
			}
		}
		// A missing field gets a default token. With no month, day-year-month falls back to
		// month-day-year; with no day, month-year-day falls back to day-month-year.
		if (month == null)
		{
			month = StringPool.Lookup(-187799230);
			if (order == FieldKind.order_day_year_month)
			{
				order = FieldKind.order_month_day_year;
			}
		}
		if (day == null)
		{
			day = StringPool.Lookup(-187799174);
			if (order == FieldKind.order_month_year_day)
			{
				order = FieldKind.order_day_month_year;
			}
		}
		if (year == null)
		{
			year = StringPool.Lookup(-187825212);
		}
		this.dateOrder = order;
		this.originalYear = year;
		this.originalMonth = month;
		this.originalDay = day;
		// Only the first separator still needs '/', because later matches were rewritten in the
		// loop. With state -1 or 0, the pattern's separators stay as they are, and the first char
		// of the culture's DateSeparator, or '/', is used.
		if (copiedUpTo > 0)
		{
			if (chars.Length > copiedUpTo)
			{
				builder.Append(chars, copiedUpTo, chars.Length - copiedUpTo);
			}
			if (separatorIndex > 0)
			{
				this.dateSeparator = builder[separatorIndex];
				if (this.dateSeparator != '/')
				{
					builder[separatorIndex] = '/';
				}
			}
			else if (separatorIndex < -1)
			{
				this.dateSeparator = builder[-separatorIndex - 1];
				if (this.dateSeparator != '/')
				{
					builder[-separatorIndex - 1] = '/';
				}
			}
			else
			{
				this.dateSeparator = DateTimeFormatParser.FirstCharOrDefault(culture.DateTimeFormat.DateSeparator, '/');
			}
			this.longDatePattern = builder.ToString();
		}
		else
		{
			if (separatorIndex > 0)
			{
				this.dateSeparator = chars[separatorIndex];
				if (this.dateSeparator != '/')
				{
					chars[separatorIndex] = '/';
					changed = true;
				}
			}
			else if (separatorIndex < -1)
			{
				this.dateSeparator = chars[-separatorIndex - 1];
				if (this.dateSeparator != '/')
				{
					chars[-separatorIndex - 1] = '/';
					changed = true;
				}
			}
			else
			{
				this.dateSeparator = DateTimeFormatParser.FirstCharOrDefault(culture.DateTimeFormat.DateSeparator, '/');
			}
			// The original string is reused when nothing was rewritten.
			this.longDatePattern = (changed ? new string(chars) : pattern);
		}
		// Only the decimal, group and date separators are checked; the time separator plays no
		// part.
		this.standlized = (this.decimalSeparator == '.' && this.groupSeparator == ',' && this.dateSeparator == '/');
		string hour = null;
		string minute = null;
		string second = null;
		pattern = culture.DateTimeFormat.ShortTimePattern;
		chars = pattern.ToCharArray();
		last = 'X';
		separatorIndex = 0;
		runLength = 0;
		inDoubleQuote = false;
		inSingleQuote = false;
		copiedUpTo = 0;
		changed = false;
		builder = null;
		// The time pass runs the same state machine on ShortTimePattern, so all scan state is
		// reset first. amPm records any unquoted 't'.
		bool amPm = false;
		i = 0;
		for (; i < chars.Length; i++)
		{
			char c = chars[i];
			if (c == '\'')
			{
				if (inDoubleQuote)
				{
					continue;
				}
				chars[i] = '"';
				changed = true;
				if (inSingleQuote)
				{
					inSingleQuote = false;
					continue;
				}
				inSingleQuote = true;
			}
			else if (c == '"')
			{
				if (inSingleQuote)
				{
					if (copiedUpTo > 0)
					{
						if (i > copiedUpTo)
						{
							builder.Append(chars, copiedUpTo, i - copiedUpTo);
							if (chars[i - 1] == '"')
							{
								builder[builder.Length - 1] = '\\';
								builder.Append('"');
							}
							else
							{
								builder.Append(StringPool.Lookup(-187799183));
							}
						}
						else
						{
							builder.Append(StringPool.Lookup(-187799183));
						}
					}
					else
					{
						builder = new StringBuilder(chars.Length + 3);
						builder.Append(chars, 0, i);
						builder.Append(StringPool.Lookup(-187799183));
					}
					copiedUpTo = i + 1;
				}
				else
				{
					if (inDoubleQuote)
					{
						inDoubleQuote = false;
						continue;
					}
					inDoubleQuote = true;
				}
			}
			else if (c == 'H' || c == 'h')
			{
				if (inDoubleQuote || inSingleQuote)
				{
					continue;
				}
				if (runLength > 0)
				{
					// H and h form one run, named by its first letter, because last is set only
					// when a run starts.
					if (last == 'H' || last == 'h')
					{
						runLength++;
						continue;
					}
					if (last == 'm')
					{
						if (minute == null)
						{
							minute = ((runLength == 1) ? StringPool.Lookup(-187799222) : StringPool.Lookup(-187825174));
						}
					}
					else if (last == 's' && second == null)
					{
						second = ((runLength == 1) ? StringPool.Lookup(-187799214) : StringPool.Lookup(-187825155));
					}
				}
				runLength = 1;
				last = chars[i];
				continue;
			}
			else if (c == 'm')
			{
				if (inDoubleQuote || inSingleQuote)
				{
					continue;
				}
				if (runLength > 0)
				{
					if (last == 'm')
					{
						runLength++;
						continue;
					}
					if (last == 'H')
					{
						if (hour == null)
						{
							// 'H' (24-hour) and 'h' (12-hour) runs map to different tokens, chosen
							// by whether the run is one letter long.
							hour = ((runLength == 1) ? StringPool.Lookup(-187799251) : StringPool.Lookup(-187799206));
						}
					}
					else if (last == 'h')
					{
						if (hour == null)
						{
							hour = ((runLength == 1) ? StringPool.Lookup(-187711458) : StringPool.Lookup(-187825181));
						}
					}
					else if (last == 's' && second == null)
					{
						second = ((runLength == 1) ? StringPool.Lookup(-187799214) : StringPool.Lookup(-187825155));
					}
				}
				runLength = 1;
				last = 'm';
				continue;
			}
			else if (c == 's')
			{
				if (inDoubleQuote || inSingleQuote)
				{
					continue;
				}
				if (runLength > 0)
				{
					if (last == 's')
					{
						runLength++;
						continue;
					}
					if (last == 'H')
					{
						if (hour == null)
						{
							hour = ((runLength == 1) ? StringPool.Lookup(-187799251) : StringPool.Lookup(-187799206));
						}
					}
					else if (last == 'h')
					{
						if (hour == null)
						{
							hour = ((runLength == 1) ? StringPool.Lookup(-187711458) : StringPool.Lookup(-187825181));
						}
					}
					else if (last == 'm' && minute == null)
					{
						minute = ((runLength == 1) ? StringPool.Lookup(-187799222) : StringPool.Lookup(-187825174));
					}
				}
				runLength = 1;
				last = 's';
				continue;
			}
			else if (c == 't')
			{
				if (inDoubleQuote || inSingleQuote)
				{
					continue;
				}
				// 't' has no continue, so it falls through and ends any pending run. The separator
				// check below then excludes it.
				amPm = true;
			}
			else if (inDoubleQuote || inSingleQuote)
			{
				continue;
			}
			if (runLength > 0)
			{
				if (last == 'H')
				{
					if (hour == null)
					{
						hour = ((runLength == 1) ? StringPool.Lookup(-187799251) : StringPool.Lookup(-187799206));
					}
				}
				else if (last == 'h')
				{
					if (hour == null)
					{
						hour = ((runLength == 1) ? StringPool.Lookup(-187711458) : StringPool.Lookup(-187825181));
					}
				}
				else if (last == 'm')
				{
					if (minute == null)
					{
						minute = ((runLength == 1) ? StringPool.Lookup(-187799222) : StringPool.Lookup(-187825174));
					}
				}
				else if (last == 's' && second == null)
				{
					second = ((runLength == 1) ? StringPool.Lookup(-187799214) : StringPool.Lookup(-187825155));
				}
				// Unlike the date pass, separators are kept unchanged here, both in chars and in
				// builder; timeSeparator takes the first one tracked.
				if (!inSingleQuote && !inDoubleQuote && separatorIndex != -1 && chars[i] != 't')
				{
					if (copiedUpTo > 0)
					{
						if (i > copiedUpTo)
						{
							builder.Append(chars, copiedUpTo, i - copiedUpTo);
							copiedUpTo = i + 1;
						}
						if (separatorIndex == 0)
						{
							separatorIndex = builder.Length;
							builder.Append(chars[i]);
						}
						else if (separatorIndex > 0)
						{
							if (builder[separatorIndex] != chars[i])
							{
								separatorIndex = -1;
								builder.Append(chars[i]);
							}
							else
							{
								builder.Append(chars[i]);
								separatorIndex = -separatorIndex - 1;
							}
						}
						else if (builder[-separatorIndex - 1] == chars[i])
						{
							builder.Append(chars[i]);
						}
						else
						{
							builder.Append(chars[i]);
						}
					}
					else if (separatorIndex == 0)
					{
						separatorIndex = i;
					}
					else if (separatorIndex > 0)
					{
						if (chars[separatorIndex] != chars[i])
						{
							separatorIndex = -1;
						}
						else
						{
							if (chars[separatorIndex] != '/')
							{
								chars[i] = chars[separatorIndex];
								changed = true;
							}
							separatorIndex = -separatorIndex - 1;
						}
					}
					else if (chars[-separatorIndex - 1] == chars[i] && chars[i] != '/')
					{
						chars[i] = chars[-separatorIndex - 1];
						changed = true;
					}
				}
				runLength = 0;
			}
		}
		if (runLength > 0)
		{
			if (last == 'H')
			{
				if (hour == null)
				{
					hour = ((runLength == 1) ? StringPool.Lookup(-187799251) : StringPool.Lookup(-187799206));
				}
			}
			else if (last == 'h')
			{
				if (hour == null)
				{
					hour = ((runLength == 1) ? StringPool.Lookup(-187711458) : StringPool.Lookup(-187825181));
				}
			}
			else if (last == 'm')
			{
				if (minute == null)
				{
					minute = ((runLength == 1) ? StringPool.Lookup(-187799222) : StringPool.Lookup(-187825174));
				}
			}
			else if (last == 's' && second == null)
			{
				second = ((runLength == 1) ? StringPool.Lookup(-187799214) : StringPool.Lookup(-187825155));
			}
		}
		// A missing hour gets the token a one-letter 'h' run gives when an AM/PM marker exists,
		// otherwise the token a one-letter 'H' run gives.
		if (hour == null)
		{
			hour = (amPm ? StringPool.Lookup(-187711458) : StringPool.Lookup(-187799251));
		}
		if (minute == null)
		{
			minute = StringPool.Lookup(-187825174);
		}
		if (second == null)
		{
			second = StringPool.Lookup(-187825155);
		}
		this.hasAmPm = amPm;
		this.originalHour = hour;
		this.originalMinute = minute;
		this.originalSecond = second;
		if (copiedUpTo > 0)
		{
			if (chars.Length > copiedUpTo)
			{
				builder.Append(chars, copiedUpTo, chars.Length - copiedUpTo);
			}
			if (separatorIndex > 0)
			{
				this.timeSeparator = builder[separatorIndex];
			}
			else if (separatorIndex < -1)
			{
				this.timeSeparator = builder[-separatorIndex - 1];
			}
			else
			{
				this.timeSeparator = DateTimeFormatParser.FirstCharOrDefault(culture.DateTimeFormat.TimeSeparator, ':');
			}
			this.longTimePattern = builder.ToString();
			return;
		}
		if (separatorIndex > 0)
		{
			this.timeSeparator = chars[separatorIndex];
		}
		else if (separatorIndex < -1)
		{
			this.timeSeparator = chars[-separatorIndex - 1];
		}
		else
		{
			this.timeSeparator = DateTimeFormatParser.FirstCharOrDefault(culture.DateTimeFormat.TimeSeparator, ':');
		}
		this.longTimePattern = (changed ? new string(chars) : pattern);
	}

	/// <summary>
	/// The copy constructor compares against this value when format's decimal flag was set.
	/// </summary>
	internal static char GetDecimalSeparator(CultureInfo culture)
	{
		return DateTimeFormatParser.FirstCharOrDefault(culture.NumberFormat.NumberDecimalSeparator, '.');
	}

	/// <summary>
	/// Returns the first char of the string, or defaultSeparator when the string is null or empty;
	/// any later chars of a longer separator are dropped.
	/// </summary>
	private static char FirstCharOrDefault(string decimalSeparator, char defaultSeparator)
	{
		if (!string.IsNullOrEmpty(decimalSeparator))
		{
			return decimalSeparator[0];
		}
		return defaultSeparator;
	}

	internal static char GetGroupSeparator(CultureInfo culture)
	{
		return DateTimeFormatParser.FirstCharOrDefault(culture.NumberFormat.NumberGroupSeparator, ',');
	}

	internal CultureInfo GetCulture()
	{
		return this.culture;
	}

	/// <summary>
	/// Returns the stored flag from the constructor rules, not a fresh comparison with the culture.
	/// </summary>
	public bool DecimalMatches()
	{
		return this.decimalStandlized;
	}

	public bool GroupMatches()
	{
		return this.groupStandlized;
	}

	public char DecimalSeparator()
	{
		return this.decimalSeparator;
	}

	public char GroupSeparator()
	{
		return this.groupSeparator;
	}

	public FieldKind DateOrder()
	{
		return this.dateOrder;
	}

	public char DateSeparator()
	{
		return this.dateSeparator;
	}

	public char TimeSeparator()
	{
		return this.timeSeparator;
	}

	public string YearPattern()
	{
		return this.originalYear;
	}

	public string MonthPattern()
	{
		return this.originalMonth;
	}

	public string DayPattern()
	{
		return this.originalDay;
	}

	/// <summary>
	/// Returns the short date pattern after its quotes were converted and, when separators were
	/// consistent, replaced by '/'.
	/// </summary>
	public string ShortDatePattern()
	{
		return this.longDatePattern;
	}

	public string HourPattern()
	{
		return this.originalHour;
	}

	public string MinutePattern()
	{
		return this.originalMinute;
	}

	public string SecondPattern()
	{
		return this.originalSecond;
	}

	public string TimePattern()
	{
		return this.longTimePattern;
	}

	public bool HasStandardSeparators()
	{
		return this.standlized;
	}

	public bool HasAmPm()
	{
		return this.hasAmPm;
	}

	private readonly CultureInfo culture;

	private readonly char decimalSeparator;

	private readonly char groupSeparator;

	/// <summary>
	/// These flags are passed in, or derived by the copy constructor from its source's flags.
	/// </summary>
	private readonly bool decimalStandlized;

	private readonly bool groupStandlized;

	private readonly FieldKind dateOrder;

	/// <summary>
	/// Holds the separator char as found in the pattern before rewriting, or the culture's first
	/// char when no separator was tracked.
	/// </summary>
	private readonly char dateSeparator;

	private readonly char timeSeparator;

	private readonly string originalMonth;

	private readonly string originalDay;

	private readonly string originalYear;

	private readonly string longDatePattern;

	private readonly string originalHour;

	private readonly string originalMinute;

	private readonly string originalSecond;

	private readonly string longTimePattern;

	/// <summary>
	/// True only when the separators are '.', ',' and '/' together.
	/// </summary>
	private readonly bool standlized;

	private readonly bool hasAmPm;
}
