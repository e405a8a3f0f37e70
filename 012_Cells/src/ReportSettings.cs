/*
 * Holds one pivot field's settings (selected index, filter, column definitions and layout) and
 * builds the label arrays used when grouping by a date part or by numeric ranges. GetStatus
 * reports the highest-priority feature that is set, EnsureFilter creates the filter on demand, and
 * CopyFrom deep-copies another instance. Every label array puts a from label first and a to label
 * last, with the group labels between.
 */
using System;



internal sealed class ReportSettings
{
	internal ReportSettings(PivotField field)
	{
		// -1 marks Revision and SelectedIndex as unset; GetStatus treats SelectedIndex -1 as no
		// selection.
		this.Revision = -1;
		this.Source = field;
		this.SelectedIndex = -1;
	}

	/// <summary>
	/// Precedence is Layout, then Filter, then SelectedIndex, so having both a layout and a filter
	/// reports Custom.
	/// </summary>
	internal ColumnKind GetStatus()
	{
		if (this.Layout != null)
		{
			return ColumnKind.Custom;
		}
		if (this.Filter != null)
		{
			return ColumnKind.Filtered;
		}
		if (this.SelectedIndex != -1)
		{
			return ColumnKind.Indexed;
		}
		return ColumnKind.None;
	}

	internal PlaybackWindow EnsureFilter()
	{
		if (this.Filter == null)
		{
			this.Filter = new PlaybackWindow();
		}
		return this.Filter;
	}

	internal bool HasActiveFilter()
	{
		return this.Filter != null && this.Filter.IsModeSet();
	}

	/// <summary>
	/// Only members set on the other instance are copied; a null Filter, Entries or Layout there
	/// leaves this instance's value as it was, and Source is not copied.
	/// </summary>
	internal void CopyFrom(ReportSettings other)
	{
		if (other.Filter != null)
		{
			this.Filter = new PlaybackWindow();
			this.Filter.CopyFrom(other.Filter);
		}
		this.Revision = other.Revision;
		this.SelectedIndex = other.SelectedIndex;
		if (other.Entries != null)
		{
			int count = other.Entries.Count;
			this.Entries = new ColumnDefs();
			this.Entries.CopyFrom(other.Entries, null);
		}
		if (other.Layout != null)
		{
			this.Layout = other.Layout.Clone();
		}
	}

	internal static string[] BuildLabels(DatePart part, double start, double end, double step, TextResources resources)
	{
		string startText = null;
		string endText = null;
		string fromLabel = null;
		string toLabel = null;
		// The from and to labels keep only the text before the first 'T' of each formatted date;
		// for other parts they stay null.
		if (CellLinker.IsDateGrouping(part))
		{
			startText = DateConverter3.ToDateTime(start, false).ToString(StringPool.Lookup(-187994019), System.Globalization.CultureInfo.InvariantCulture);
			endText = DateConverter3.ToDateTime(end, false).ToString(StringPool.Lookup(-187994019), System.Globalization.CultureInfo.InvariantCulture);
			fromLabel = StringPool.Lookup(-187698629) + startText.Split(new char[]
			{
				'T'
			})[0];
			toLabel = StringPool.Lookup(-187698678) + endText.Split(new char[]
			{
				'T'
			})[0];
		}
		switch (part)
		{
		case DatePart.Seconds:
		case DatePart.Minutes:
			return ReportSettings.BuildMinuteLabels(fromLabel, toLabel, step, resources);
		case DatePart.Hours:
			return ReportSettings.BuildHourLabels(fromLabel, toLabel, step, resources);
		case DatePart.Days:
			return ReportSettings.BuildDayLabels(fromLabel, toLabel, step, resources);
		case DatePart.Months:
			return ReportSettings.BuildMonthLabels(fromLabel, toLabel, step, resources);
		case DatePart.Quarters:
			return ReportSettings.BuildQuarterLabels(fromLabel, toLabel, step, resources);
		case DatePart.Years:
			return ReportSettings.BuildYearLabels(startText, endText, step, resources);
		case DatePart.RangeOfValues:
			return ReportSettings.BuildRangeLabels(start, end, step);
		default:
			return null;
		}
	}

	private static string[] BuildDayLabels(string fromLabel, string toLabel, double step, TextResources resources)
	{
		// Slot 0 holds the from label, slot 367 the to label, and slots 1 to 366 one label per day
		// of a 366-day year.
		string[] array = new string[368];
		string[] labels = array;
		labels[0] = fromLabel;
		string[] longMonths = new string[]
		{
			StringPool.Lookup(-188083662),
			StringPool.Lookup(-188083708),
			StringPool.Lookup(-188083698),
			StringPool.Lookup(-188083696),
			StringPool.Lookup(-188083686),
			StringPool.Lookup(-188083476),
			StringPool.Lookup(-188083466)
		};
		int index = 0;
		// Seven 31-day blocks fill slots 1-31, 61-91, 122-152, 183-213, 214-244, 275-305 and
		// 336-366; the jumps of 29 and 30 leave gaps for the shorter blocks below.
		for (int i = 0; i < longMonths.Length; i++)
		{
			if (i == 1)
			{
				index += 29;
			}
			else if (i != 0 && i != 4)
			{
				index += 30;
			}
			for (int j = 1; j <= 31; j++)
			{
				index++;
				labels[index] = j.ToString() + StringPool.Lookup(-187815500) + longMonths[i];
			}
		}
		string[] shortMonths = new string[]
		{
			StringPool.Lookup(-188083464),
			StringPool.Lookup(-188083518),
			StringPool.Lookup(-188083500),
			StringPool.Lookup(-188083490)
		};
		// Four 30-day blocks fill 92-121, 153-182, 245-274 and 306-335; the jump of 62 at k == 2
		// passes two adjoining 31-day blocks.
		index = 60;
		for (int k = 0; k < shortMonths.Length; k++)
		{
			if (k == 2)
			{
				index += 62;
			}
			else
			{
				index += 31;
			}
			for (int day = 1; day <= 30; day++)
			{
				index++;
				labels[index] = day.ToString() + StringPool.Lookup(-187815500) + shortMonths[k];
			}
		}
		// The last block fills slots 32-60 with 29 labels, completing all 366 day slots.
		index = 31;
		for (int m = 1; m <= 29; m++)
		{
			index++;
			labels[index] = m.ToString() + StringPool.Lookup(-188083552);
		}
		labels[367] = toLabel;
		return labels;
	}

	private static string[] BuildHourLabels(string fromLabel, string toLabel, double step, TextResources resources)
	{
		// Slots 1 and 13 take fixed labels, and 2-12 and 14-24 number 1 to 11 with different
		// suffixes, giving two 12-slot halves.
		string[] array = new string[26];
		array[0] = fromLabel;
		array[1] = StringPool.Lookup(-188083531);
		for (int i = 1; i < 12; i++)
		{
			array[i + 1] = i.ToString() + StringPool.Lookup(-188083527);
		}
		array[13] = StringPool.Lookup(-188083581);
		for (int j = 1; j < 12; j++)
		{
			array[j + 13] = j.ToString() + StringPool.Lookup(-188083561);
		}
		array[25] = toLabel;
		return array;
	}

	private static string[] BuildMinuteLabels(string fromLabel, string toLabel, double step, TextResources resources)
	{
		string[] array = new string[62];
		array[0] = fromLabel;
		// Slots 1-60 label minutes 0 to 59; values below 10 take a different prefix from the rest.
		for (int i = 0; i < 60; i++)
		{
			if (i < 10)
			{
				array[i + 1] = StringPool.Lookup(-188083559) + i.ToString();
			}
			else
			{
				array[i + 1] = StringPool.Lookup(-187745934) + i.ToString();
			}
		}
		array[61] = toLabel;
		return array;
	}

	private static string[] BuildMonthLabels(string fromLabel, string toLabel, double step, TextResources resources)
	{
		string[] names = resources.GetColumnNames();
		string[] labels = new string[names.Length + 2];
		labels[0] = fromLabel;
		labels[labels.Length - 1] = toLabel;
		Array.Copy(names, 0, labels, 1, names.Length);
		return labels;
	}

	private static string[] BuildQuarterLabels(string fromLabel, string toLabel, double step, TextResources resources)
	{
		string[] names = resources.GetRowNames();
		string[] labels = new string[6];
		labels[0] = fromLabel;
		labels[5] = toLabel;
		// Exactly four names are copied, so a shorter array makes Array.Copy throw.
		Array.Copy(names, 0, labels, 1, 4);
		return labels;
	}

	private static string[] BuildYearLabels(string startText, string endText, double step, TextResources resources)
	{
		string fromLabel = StringPool.Lookup(-187698629) + startText.Split(new char[]
		{
			'T'
		})[0];
		string toLabel = StringPool.Lookup(-187698678) + endText.Split(new char[]
		{
			'T'
		})[0];
		int startYear = 0;
		int endYear = 0;
		// Any failure to read a four-digit year from the start of either text, such as short or
		// non-numeric text, is rethrown as ArgumentException.
		try
		{
			startYear = int.Parse(startText.Substring(0, 4));
			endYear = int.Parse(endText.Substring(0, 4));
		}
		catch (Exception)
		{
			throw new ArgumentException(StringPool.Lookup(-188082848));
		}
		// One slot per year inclusive plus the two end labels, so equal start and end years give
		// three slots.
		int length = endYear - startYear + 1 + 2;
		string[] array = new string[length];
		array[0] = fromLabel;
		for (int i = 1; i < length - 1; i++)
		{
			array[i] = startYear.ToString();
			startYear++;
		}
		array[length - 1] = toLabel;
		return array;
	}

	private static string[] BuildRangeLabels(double start, double end, double step)
	{
		int length = 0;
		// The remainder is truncated to int, so only a whole-number leftover adds a partial
		// bucket: start 0, end 10, step 3 gives 10 % 3 = 1 and 3 + 1 + 2 = 6 slots, while end 9
		// gives 3 + 2 = 5.
		if ((int)((end - start) % step) != 0)
		{
			length = (int)((end - start) / step) + 1 + 2;
		}
		else
		{
			length = (int)((end - start) / step) + 2;
		}
		string[] array = new string[length];
		array[0] = StringPool.Lookup(-187698629) + start.ToString();
		for (int i = 1; i < length - 1; i++)
		{
			// Each bucket runs from start to start + step - 1; for 0, 10, 3 they are 0-2, 3-5, 6-8
			// and 9-11.
			end = start + step;
			array[i] = start.ToString() + StringPool.Lookup(-187815500) + (end - 1.0).ToString();
			start = end;
		}
		// end now holds the last bucket's upper bound, 12 in that example, rather than the
		// argument, unless no bucket was built.
		array[length - 1] = StringPool.Lookup(-187698678) + end.ToString();
		return array;
	}

	[Tracked]
	internal PivotField Source;

	internal int Revision;

	internal int SelectedIndex;

	internal ColumnDefs Entries;

	internal PlaybackWindow Filter;

	internal IntList Layout;
}
