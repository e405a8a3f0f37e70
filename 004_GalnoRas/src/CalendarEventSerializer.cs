/*
 * Converts an Event to and from a small iCalendar-style VEVENT text block, with one NAME:value
 * line per field and lines separated by newlines. Serialize writes BEGIN, SUMMARY, optional
 * DESCRIPTION and LOCATION, DTSTART, DTEND and END. Each line goes through FormatLine, which drops
 * any line whose value is null or empty, and dates go through FormatDate. Deserialize splits the
 * text back into lines, lets ParseLine pull out each name and value, and fills the Event's
 * properties, converting date values through ParseDate. Unexpected headers, footers and names are
 * not rejected; they are reported by overwriting Description.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using GalnoRas.Signature.Domain.Extensions;

internal sealed class CalendarEventSerializer : IDataSerializer
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static readonly string BeginTag;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static readonly string EndTag;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static readonly string LineSeparator;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static readonly string DateFormat;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static readonly string TimeFormat;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static readonly string DateTimeFormat;

	/// <summary>
	/// All tags and formats are fixed here. The custom format strings treat T and Z as literal
	/// characters, so the Z suffix is written without converting the value to UTC.
	/// </summary>
	static CalendarEventSerializer()
	{
		BeginTag = "VEVENT";
		EndTag = "VEVENT";
		LineSeparator = "\n";
		DateFormat = "yyyyMMdd";
		TimeFormat = "THHmmssZ";
		DateTimeFormat = "yyyyMMddTHHmmssZ";
	}

	public string Serialize(object data)
	{
		string result = string.Empty;
		// Any object that isn't an Event, including null, yields an empty string rather than an
		// exception.
		Event calendarEvent = data as Event;
		if (calendarEvent != null)
		{
			string text = string.Empty;
			text += FormatLine("BEGIN:{0}", new object[] { BeginTag });
			// A null or empty Title leaves out the SUMMARY line altogether, because FormatLine
			// returns an empty string for it.
			text += FormatLine("SUMMARY:{0}", new object[] { calendarEvent.Title });
			if (!string.IsNullOrEmpty(calendarEvent.Description))
			{
				text += FormatLine("DESCRIPTION:{0}", new object[] { calendarEvent.Description });
			}
			if (!string.IsNullOrEmpty(calendarEvent.Location))
			{
				text += FormatLine("LOCATION:{0}", new object[] { calendarEvent.Location });
			}
			// With no StartDate, FormatDate returns empty and FormatLine leaves DTSTART out as
			// well.
			string start = FormatDate(calendarEvent.StartDate);
			text += FormatLine("DTSTART:{0}", new object[] { start });
			string end = FormatDate(calendarEvent.EndDate);
			if (!string.IsNullOrEmpty(end))
			{
				text += FormatLine("DTEND:{0}", new object[] { end });
			}
			// BeginTag and EndTag hold the same value, so the closing line reads END:VEVENT.
			text += FormatLine("END:{0}", new object[] { BeginTag });
			result = text;
		}
		return result;
	}

	/// <summary>
	/// Returns empty for a null date; otherwise returns the invariant-culture date digits followed
	/// by a time part. Any non-zero hour, minute or second writes the clock time, so 14:30:05 gives
	/// T143005Z after the date, while exact midnight writes the constant T000000Z. Milliseconds are
	/// dropped, and the time part is formatted with the current culture.
	/// </summary>
	private string FormatDate(DateTime? date)
	{
		string text = string.Empty;
		if (date.HasValue)
		{
			text = date.Value.ToString(DateFormat, CultureInfo.InvariantCulture);
		}
		if (date.HasValue)
		{
			DateTime value = date.Value;
			if (value.Hour > 0 || value.Minute > 0 || value.Second > 0)
			{
				text += date.Value.ToString(TimeFormat);
			}
			else
			{
				text += "T000000Z";
			}
		}
		return text;
	}

	/// <summary>
	/// Returns null for null, empty or unrecognised text, and swallows any exception, returning
	/// whatever was set before it. Lengths 16 and 15 are read by position: characters 0–7 as
	/// yyyyMMdd, 8 skipped, 9–10 hours, 11–12 minutes and 13–14 seconds, so a ...T093000Z tail
	/// gives 09:30:00 on the parsed day. If those digits don't parse as integers, the date alone is
	/// kept, at midnight.
	/// </summary>
	private DateTime? ParseDate(string text)
	{
		bool parsed = false;
		DateTime time = default(DateTime);
		DateTime? result = default(DateTime?);
		try
		{
			if (!string.IsNullOrEmpty(text))
			{
				DateTime date;
				if (text.Length == 16)
				{
					parsed = DateTime.TryParseExact(text.Substring(0, 8), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
					if (parsed)
					{
						result = date;
					}
					int hours, minutes, seconds;
					// Hours, minutes and seconds are added rather than validated, so an hour field
					// of 25 rolls into the next day instead of failing.
					if (parsed && int.TryParse(text.Substring(9, 2), out hours) && int.TryParse(text.Substring(11, 2), out minutes) && int.TryParse(text.Substring(13, 2), out seconds))
					{
						time = result.Value;
						time = time.Date;
						time = time.AddHours(hours);
						time = time.AddMinutes(minutes);
						result = time.AddSeconds(seconds);
					}
				}
				if (text.Length == 15)
				{
					parsed = DateTime.TryParseExact(text.Substring(0, 8), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
					if (parsed)
					{
						result = date;
					}
					int hours, minutes, seconds;
					if (parsed && int.TryParse(text.Substring(9, 2), out hours) && int.TryParse(text.Substring(11, 2), out minutes) && int.TryParse(text.Substring(13, 2), out seconds))
					{
						time = result.Value;
						time = time.Date;
						time = time.AddHours(hours);
						time = time.AddMinutes(minutes);
						result = time.AddSeconds(seconds);
					}
				}
				// These exact-format fallbacks run only when neither positional branch parsed a
				// date, which covers other lengths such as a bare eight-digit date.
				if (!parsed && DateTime.TryParseExact(text, DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				{
					result = date;
				}
				if (!parsed && DateTime.TryParseExact(text, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				{
					result = date;
				}
			}
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// T needs a public parameterless constructor, and for a type other than Event the new, empty
	/// instance is returned untouched. Lines are split on the newline character alone, and lines
	/// without a NAME:value shape are skipped.
	/// </summary>
	public T Deserialize<T>(string data) where T : class
	{
		T result = (T)Activator.CreateInstance(typeof(T));
		Event calendarEvent = result as Event;
		if (calendarEvent != null)
		{
			string[] lines = data.Split(new char[] { LineSeparator[0] });
			for (int i = 0; i < lines.Length; i++)
			{
				KeyValuePair<string, string>? entry = ParseLine(lines[i]);
				if (entry.HasValue)
				{
					KeyValuePair<string, string> pair = entry.Value;
					switch (pair.Key)
					{
						case "BEGIN":
							// Unexpected BEGIN or END values and unknown names do not stop
							// parsing. Each one overwrites Description, so the last such message,
							// or a later DESCRIPTION line, wins.
							if (pair.Value != BeginTag)
							{
								calendarEvent.Description = "Unexpected header " + pair.Value;
							}
							break;
						case "SUMMARY":
							calendarEvent.Title = pair.Value;
							break;
						case "DESCRIPTION":
							calendarEvent.Description = pair.Value;
							break;
						case "LOCATION":
							calendarEvent.Location = pair.Value;
							break;
						case "DTSTART":
							// An unparsable date becomes default(DateTime) instead of leaving the
							// property unchanged.
							calendarEvent.StartDate = ParseDate(pair.Value).GetValueOrDefault();
							break;
						case "DTEND":
							calendarEvent.EndDate = ParseDate(pair.Value).GetValueOrDefault();
							break;
						case "END":
							if (pair.Value != EndTag)
							{
								calendarEvent.Description = "Unexpected footer " + pair.Value;
							}
							break;
						default:
							calendarEvent.Description = "Unexpected tag " + pair.Key;
							break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Only the first argument is tested: when it is null or its text is empty, the whole line,
	/// newline included, is dropped. An empty args array also yields an empty string.
	/// </summary>
	private static string FormatLine(string format, object[] args)
	{
		string line = string.Empty;
		if (args.Length != 0)
		{
			if (args[0] != null && !string.IsNullOrEmpty(args[0].ToString()))
			{
				line = string.Format(format, args) + LineSeparator;
			}
		}
		return line;
	}

	private static KeyValuePair<string, string>? ParseLine(string line)
	{
		KeyValuePair<string, string>? result;
		result = default(KeyValuePair<string, string>?);
		// NAME is the run of word characters, possibly none, directly before the first colon, and
		// DATA runs to the next semicolon or the end of the line, so SUMMARY:Review;x gives
		// (SUMMARY, Review). The 100 ms timeout makes a runaway match throw
		// RegexMatchTimeoutException.
		Regex regex = new Regex("(?<NAME>\\w*):(?<DATA>[^;]*)", RegexOptions.None, TimeSpan.FromMilliseconds(100.0));
		Match match = regex.Match(line);
		if (match.Success)
		{
			result = new KeyValuePair<string, string>(match.Groups["NAME"].Value, match.Groups["DATA"].Value);
		}
		return result;
	}
}
