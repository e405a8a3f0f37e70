/*
 * Wraps a DateTime and its calendar as a field result, formats it through an optional formatter
 * with a built-in fallback, and parses date text into such a value. Parse first hands the whole
 * text to NumberFormatter3.dxgq. If that gives DateTime.MinValue, TryConvert2 scans the regex
 * matches from the last one back. It tries each match as it stands, then with its first capture
 * group cut off the end. DateTime.MinValue is the "no date" marker throughout, so Parse returns
 * null instead of a value holding it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZenbeMex.Fields;

/// <summary>
/// Represents date value.
/// </summary>
internal sealed class DateTimeFieldValue : FieldResult
{
	private readonly DateTime date;
	private readonly ZenbeMex.CalendarType calendarType;
	
	/// <summary>
	/// The calendar defaults to Gregorian.
	/// </summary>
	internal DateTimeFieldValue(DateTime date)
		: this(date, ZenbeMex.CalendarType.Gregorian)
	{
	}

	internal DateTimeFieldValue(DateTime date, ZenbeMex.CalendarType calendarType)
	{
		this.date = date;
		this.calendarType = calendarType;
	}

	/// <summary>
	/// Built once, shared by all instances and compiled; matching ignores case.
	/// </summary>
	private static readonly Regex s_dateTimeSuffixRegExp = new Regex(StringTable2.Lookup(-2076818456), RegexOptions.IgnoreCase | RegexOptions.Compiled);

	internal override string FormatField(string format, int languageId, IFieldResultFormatter resultFormatter)
	{
        string formattedDate = null;
        if (resultFormatter != null)
            formattedDate = resultFormatter.FormatDateTime(date, format, calendarType);

        // If there is no formatter, or it returns null, this falls back to
        // DocumentHelpers.FormatDate with the same date, format and calendar.
        return formattedDate != null ? formattedDate : (DocumentHelpers.FormatDate(date, format, languageId, calendarType));
	}

    internal override ModeFlag2 GetFieldType()
    {
        return ModeFlag2.DateTime;
    }

    internal override string GetFieldCode()
    {
        // DateTime.ToString uses the current culture, so this text varies with the thread culture
        // and leaves out the calendar type.
        return this.date.ToString();
    }

	internal static DateTimeFieldValue Parse(string wordDate)
	{
        DateTime date = NumberFormatter3.dxgq(wordDate);

        if (date == DateTime.MinValue)
            date = TryConvert2(wordDate);
        
        return date == DateTime.MinValue ? null : new DateTimeFieldValue(date);
	}

	private static DateTime TryConvert2(string wordDate)
	{
		MatchCollection col = s_dateTimeSuffixRegExp.Matches(wordDate);
		// Matches are tried from last to first and the first success is returned. With two matches
		// where only the second converts, the second is returned and the first is never tried.
		for (int index = col.Count - 1; index >= 0; index--)
		{
			Match m = col[index];
			DateTime result = TryParse(m);
			if (result != DateTime.MinValue)
				return result;

            result = NumberFormatter3.dxgq(TryGetJsLike2(m));
			if (result != DateTime.MinValue)
				return result;
        }
	    return DateTime.MinValue;
	}

    private static DateTime TryParse(Match dateTime)
    {
        if (!string.IsNullOrEmpty(dateTime.Value))
            return NumberFormatter3.dxgq(dateTime.Value);
        return DateTime.MinValue;
    }

	private static string TryGetJsLike2(Match dateTime)
	{
		Group timeZoneGroup = dateTime.Groups[1];
		// Without a successful first group there is nothing to strip, so null is returned.
		if (!timeZoneGroup.Success)
			return null;
		string originalValue = dateTime.Value;
		string strSuffix = timeZoneGroup.Value;
		// Removes as many trailing characters as the group holds. A 12-character match with a
		// 3-character group keeps its first 9 characters.
		return originalValue.Remove(originalValue.Length - strSuffix.Length);
	}
}
