/*
 * Converts DateTime values to and from text in two layouts, an XSD date-time with optional
 * fraction and zone and the MicrosoftDateFormat layout holding Unix milliseconds between a fixed
 * prefix and suffix. Parsing checks the shape of the text cheaply, dispatches to the matching
 * parser and falls back to an exact custom format. Every successful parse ends in ConvertKind, so
 * the caller's DateParseMode decides the kind of the result. Writing fills a caller-supplied char
 * array and returns the end position, and local offsets come from the machine's current zone.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

[MarkerAttribute4]
internal static class XmlDateTimeHelper
{
	/// <summary>
	/// Tick count of the Unix epoch, the zero point for every millisecond conversion below.
	/// </summary>
	internal static readonly long UnixEpochTicks;

	/// <summary>
	/// Days before each month in a common year; index 12 is the year length, which bounds the month
	/// scan in GetDateValues.
	/// </summary>
	private static readonly int[] DaysToMonth365 = new int[]
	{
		0,
		31,
		59,
		90,
		120,
		151,
		181,
		212,
		243,
		273,
		304,
		334,
		365
	};

	/// <summary>
	/// Same table for leap years, one day more from March on.
	/// </summary>
	private static readonly int[] DaysToMonth366 = new int[]
	{
		0,
		31,
		60,
		91,
		121,
		152,
		182,
		213,
		244,
		274,
		305,
		335,
		366
	};

	static XmlDateTimeHelper()
	{
		XmlDateTimeHelper.UnixEpochTicks = 621355968000000000L;
	}

	[MarkerAttribute4]
	public static TimeSpan GetTimeZoneOffset(DateTime value)
	{
		// The offset depends on the date passed in as well as on the host's zone.
		return System.TimeZone.CurrentTimeZone.GetUtcOffset(value);
	}

	public static XmlDateTimeSerializationMode ToXmlSerializationMode(DateTimeKind kind)
	{
		switch (kind)
		{
		case DateTimeKind.Local:
			return XmlDateTimeSerializationMode.Local;
		case DateTimeKind.Unspecified:
			return XmlDateTimeSerializationMode.Unspecified;
		case DateTimeKind.Utc:
			return XmlDateTimeSerializationMode.Utc;
		default:
			throw ObjectHelpers.CreateOutOfRange(StringTable.GetString(1523573703), kind, StringTable.GetString(1523573704));
		}
	}

	internal static DateTime ConvertKind(DateTime value, DateParseMode mode)
	{
		switch (mode)
		{
		case DateParseMode.Local:
			value = XmlDateTimeHelper.ToLocal(value);
			break;
		case DateParseMode.UTC:
			value = XmlDateTimeHelper.ToUtc(value);
			break;
		case DateParseMode.Unspecified:
			// Relabels the same clock ticks as Unspecified without shifting them; RoundtripKind
			// keeps the kind as parsed.
			value = new DateTime(value.Ticks, DateTimeKind.Unspecified);
			break;
		case DateParseMode.RoundtripKind:
			break;
		default:
			throw new System.ArgumentException(StringTable.GetString(1523573655));
		}
		return value;
	}

	private static DateTime ToLocal(DateTime value)
	{
		switch (value.Kind)
		{
		// Unspecified is taken to be local clock time already, so only the label changes.
		case DateTimeKind.Unspecified:
			return new DateTime(value.Ticks, DateTimeKind.Local);
		case DateTimeKind.Utc:
			return value.ToLocalTime();
		case DateTimeKind.Local:
			return value;
		default:
			return value;
		}
	}

	private static DateTime ToUtc(DateTime value)
	{
		switch (value.Kind)
		{
		case DateTimeKind.Unspecified:
			return new DateTime(value.Ticks, DateTimeKind.Utc);
		case DateTimeKind.Utc:
			return value;
		case DateTimeKind.Local:
			return value.ToUniversalTime();
		default:
			return value;
		}
	}

	private static long ToUniversalTicks(DateTime value)
	{
		// Non-UTC values, Unspecified included, are shifted by the local zone offset for that
		// date.
		var result = ((value.Kind != DateTimeKind.Utc) ? XmlDateTimeHelper.ToUniversalTicks(value, XmlDateTimeHelper.GetTimeZoneOffset(value)) : value.Ticks);
		return result;
	}

	private static long ToUniversalTicks(DateTime value, TimeSpan offset)
	{
		// MinValue and MaxValue are returned unshifted; other results are clamped into the
		// DateTime tick range instead of overflowing. E.g. 10:00 at offset +02:00 yields the ticks
		// of 08:00.
		if (value.Kind == DateTimeKind.Utc || value == DateTime.MaxValue || value == DateTime.MinValue)
		{
			return value.Ticks;
		}
		long ticks = value.Ticks - offset.Ticks;
		if (ticks > 3155378975999999999L)
		{
			return 3155378975999999999L;
		}
		if (ticks < 0L)
		{
			return 0L;
		}
		return ticks;
	}

	internal static long ToUnixMilliseconds(DateTime value, TimeSpan offset)
	{
		return XmlDateTimeHelper.TicksToUnixMilliseconds(XmlDateTimeHelper.ToUniversalTicks(value, offset));
	}

	internal static long ToUnixMilliseconds(DateTime value)
	{
		return XmlDateTimeHelper.ToUnixMilliseconds(value, true);
	}

	internal static long ToUnixMilliseconds(DateTime value, bool convertToUtc)
	{
		return XmlDateTimeHelper.TicksToUnixMilliseconds((!convertToUtc) ? value.Ticks : XmlDateTimeHelper.ToUniversalTicks(value));
	}

	private static long TicksToUnixMilliseconds(long ticks)
	{
		// 10,000 ticks per millisecond; integer division truncates toward zero, dropping
		// sub-millisecond parts toward the epoch.
		return (ticks - XmlDateTimeHelper.UnixEpochTicks) / 10000L;
	}

	internal static DateTime FromUnixMilliseconds(long milliseconds)
	{
		return new DateTime(milliseconds * 10000L + XmlDateTimeHelper.UnixEpochTicks, DateTimeKind.Utc);
	}

	internal static bool TryParseBinaryDateTime(CharSpan text, DateParseMode mode, out DateTime result)
	{
		// Text the parts parser rejects yields false and a default value.
		DateTimeParts parts = default(DateTimeParts);
		if (!parts.djme(text.GetBuffer(), text.GetOffset(), text.GetLength()))
		{
			result = default(DateTime);
			return false;
		}
		DateTime dateTime = XmlDateTimeHelper.CreateDateTime(parts);
		long ticks;
		// Any other offset kind leaves the Unspecified value from CreateDateTime as it is.
		switch (parts.djln)
		{
		case DateTimeOffsetKind.Utc:
			dateTime = new DateTime(dateTime.Ticks, DateTimeKind.Utc);
			break;
		case DateTimeOffsetKind.LocalWestOfUtc:
			{
				// West of UTC the offset is added to reach UTC, e.g. 10:00 at -05:00 is 15:00 UTC,
				// then shown in machine local time. On overflow the machine's zone offset is added
				// instead and the sum clamped to MaxValue.
				TimeSpan offset = new TimeSpan(parts.djll, parts.djlm, 0);
				ticks = dateTime.Ticks + offset.Ticks;
				if (ticks <= DateTime.MaxValue.Ticks)
				{
					dateTime = new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
				}
				else
				{
					ticks += XmlDateTimeHelper.GetTimeZoneOffset(dateTime).Ticks;
					if (ticks > DateTime.MaxValue.Ticks)
					{
						ticks = DateTime.MaxValue.Ticks;
					}
					dateTime = new DateTime(ticks, DateTimeKind.Local);
				}
				break;
			}
		case DateTimeOffsetKind.LocalEastOfUtc:
			{
				// East of UTC the offset is subtracted, e.g. 10:00 at +02:00 is 08:00 UTC;
				// underflow is handled the mirror way, clamping to MinValue.
				TimeSpan offset = new TimeSpan(parts.djll, parts.djlm, 0);
				ticks = dateTime.Ticks - offset.Ticks;
				if (ticks >= DateTime.MinValue.Ticks)
				{
					dateTime = new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
				}
				else
				{
					ticks += XmlDateTimeHelper.GetTimeZoneOffset(dateTime).Ticks;
					if (ticks < DateTime.MinValue.Ticks)
					{
						ticks = DateTime.MinValue.Ticks;
					}
					dateTime = new DateTime(ticks, DateTimeKind.Local);
				}
				break;
			}
		}
		result = XmlDateTimeHelper.ConvertKind(dateTime, mode);
		return true;
	}

	private static DateTime CreateDateTime(DateTimeParts parts)
	{
		bool nextDay;
		// The DateTime constructor rejects hour 24, so midnight of the same day is built and one
		// day added afterward; e.g. day 5 at 24:00 becomes day 6 at 00:00.
		if (parts.djlh == 24)
		{
			nextDay = true;
			parts.djlh = 0;
		}
		else
		{
			nextDay = false;
		}
		DateTime result = new DateTime(parts.djle, parts.djlf, parts.djlg, parts.djlh, parts.djli, parts.djlj);
		result = result.AddTicks(parts.djlk);
		if (nextDay)
		{
			result = result.AddDays(1.0);
		}
		return result;
	}

	internal static bool TryParseXsdDateTime(CharSpan text, DateParseMode mode, string format, CultureInfo culture, out DateTime result)
	{
		// The ISO fast path needs the shape WriteXsdDateTime produces: 19 to 40 chars, a leading
		// digit and 'T' at position 10. When a fast path declines or fails, a non-empty custom
		// format is still tried.
		if (text.GetLength() > 0)
		{
			int offset = text.GetOffset();
			if (text[offset] == '/')
			{
				if (text.GetLength() >= 9 && XmlStringMatcher.StartsWithAt(text, StringTable.GetString(1523573375)) && XmlStringMatcher.EndsWithAt(text, StringTable.GetString(1523573346)) && XmlDateTimeHelper.TryParseMicrosoftDate(text, mode, out result))
				{
					return true;
				}
			}
			else if (text.GetLength() >= 19 && text.GetLength() <= 40 && char.IsDigit(text[offset]) && text[offset + 10] == 'T' && XmlDateTimeHelper.TryParseBinaryDateTime(text, mode, out result))
			{
				return true;
			}
			if (!StringHelper.IsEmpty(format) && XmlDateTimeHelper.TryParseExactDateTime(text.ToString(), mode, format, culture, out result))
			{
				return true;
			}
		}
		result = default(DateTime);
		return false;
	}

	/// <summary>
	/// String twin of the span overload; its ISO path uses DateTime.TryParseExact with a fixed
	/// format and RoundtripKind instead of the parts parser.
	/// </summary>
	internal static bool TryParseXsdDateTime(string text, DateParseMode mode, string format, CultureInfo culture, out DateTime result)
	{
		if (text.Length > 0)
		{
			if (text[0] == '/')
			{
				if (text.Length >= 9 && text.StartsWith(StringTable.GetString(1523573375), StringComparison.Ordinal) && text.EndsWith(StringTable.GetString(1523573346), StringComparison.Ordinal) && XmlDateTimeHelper.TryParseMicrosoftDate(new CharSpan(text.ToCharArray(), 0, text.Length), mode, out result))
				{
					return true;
				}
			}
			else if (text.Length >= 19 && text.Length <= 40 && char.IsDigit(text[0]) && text[10] == 'T' && DateTime.TryParseExact(text, StringTable.GetString(1523573333), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out result))
			{
				result = XmlDateTimeHelper.ConvertKind(result, mode);
				return true;
			}
			if (!StringHelper.IsEmpty(format) && XmlDateTimeHelper.TryParseExactDateTime(text, mode, format, culture, out result))
			{
				return true;
			}
		}
		result = default(DateTime);
		return false;
	}

	private static bool TryParseDateComponents(CharSpan text, out long milliseconds, out TimeSpan offset, out DateTimeKind kind)
	{
		kind = DateTimeKind.Utc;
		// Millisecond digits start at relative index 6; searching from 7 keeps the minus sign of a
		// negative count from being taken as an offset sign. A '+' is looked for before a '-'.
		int index = XmlStringMatcher.IndexOfChar(text, '+', 7, text.GetLength() - 8);
		if (index == -1)
		{
			index = XmlStringMatcher.IndexOfChar(text, '-', 7, text.GetLength() - 8);
		}
		if (index != -1)
		{
			kind = DateTimeKind.Local;
			if (!XmlDateTimeHelper.TryParseTimeZone(text, index + text.GetOffset(), out offset))
			{
				milliseconds = 0L;
				return false;
			}
		}
		else
		{
			offset = TimeSpan.Zero;
			// Without an offset the digits are taken to end two chars before the end.
			index = text.GetLength() - 2;
		}
		return TypeCodeResolver.ParseInt64(text.GetBuffer(), 6 + text.GetOffset(), index - 6, out milliseconds) == ParseResult.Success;
	}

	private static bool TryParseMicrosoftDate(CharSpan text, DateParseMode mode, out DateTime result)
	{
		long milliseconds;
		TimeSpan offset;
		DateTimeKind kind;
		if (!XmlDateTimeHelper.TryParseDateComponents(text, out milliseconds, out offset, out kind))
		{
			result = default(DateTime);
			return false;
		}
		DateTime dateTime = XmlDateTimeHelper.FromUnixMilliseconds(milliseconds);
		// With an offset present the UTC instant is shown in machine local time; otherwise it
		// stays UTC.
		switch (kind)
		{
		case DateTimeKind.Unspecified:
			result = DateTime.SpecifyKind(dateTime.ToLocalTime(), DateTimeKind.Unspecified);
			break;
		case DateTimeKind.Local:
			result = dateTime.ToLocalTime();
			break;
		default:
			result = dateTime;
			break;
		}
		result = XmlDateTimeHelper.ConvertKind(result, mode);
		return true;
	}

	private static bool TryParseExactDateTime(string text, DateParseMode mode, string format, CultureInfo culture, out DateTime result)
	{
		DateTime d;
		if (DateTime.TryParseExact(text, format, culture, DateTimeStyles.RoundtripKind, out d))
		{
			d = XmlDateTimeHelper.ConvertKind(d, mode);
			result = d;
			return true;
		}
		result = default(DateTime);
		return false;
	}

	private static bool TryParseTimeZone(CharSpan text, int start, out TimeSpan offset)
	{
		bool negative = text[start] == '-';
		int hours;
		if (TypeCodeResolver.ParseInt32(text.GetBuffer(), start + 1, 2, out hours) != ParseResult.Success)
		{
			offset = default(TimeSpan);
			return false;
		}
		int minutes = 0;
		// Minutes are read only when more than five chars remain from the sign: with 7 chars,
		// digits 0530 give 5 h 30 min; with 5, only the hours count.
		if (text.GetLength() - start > 5 && TypeCodeResolver.ParseInt32(text.GetBuffer(), start + 3, 2, out minutes) != ParseResult.Success)
		{
			offset = default(TimeSpan);
			return false;
		}
		offset = TimeSpan.FromHours((double)hours) + TimeSpan.FromMinutes((double)minutes);
		if (negative)
		{
			offset = offset.Negate();
		}
		return true;
	}

	internal static void WriteDateTime(TextWriter writer, DateTime value, DateHandlingMode mode, string format, CultureInfo culture)
	{
		if (StringHelper.IsEmpty(format))
		{
			// An empty format takes the fast writer with the value's own kind and the machine zone
			// offset; any other format goes through DateTime.ToString with the given culture.
			char[] array = new char[64];
			int length = XmlDateTimeHelper.WriteDateTime(array, 0, value, null, value.Kind, mode);
			writer.Write(array, 0, length);
		}
		else
		{
			writer.Write(value.ToString(format, culture));
		}
	}

	internal static int WriteDateTime(char[] chars, int start, DateTime value, TimeSpan? offset, DateTimeKind kind, DateHandlingMode mode)
	{
		int pos = start;
		if (mode == DateHandlingMode.MicrosoftDateFormat)
		{
			// Milliseconds count from the UTC instant; an explicit offset overrides the machine
			// zone only for non-UTC values.
			TimeSpan utcOffset = offset ?? XmlDateTimeHelper.GetTimeZoneOffset(value);
			long milliseconds = XmlDateTimeHelper.ToUnixMilliseconds(value, utcOffset);
			StringTable.GetString(1523573302).CopyTo(0, chars, pos, 7);
			pos += 7;
			string text = milliseconds.ToString(CultureInfo.InvariantCulture);
			text.CopyTo(0, chars, pos, text.Length);
			pos += text.Length;
			DateTimeKind dateTimeKind = kind;
			// UTC writes no offset and Local writes one; Unspecified writes one too unless the
			// value is MinValue or MaxValue.
			if (dateTimeKind != DateTimeKind.Unspecified)
			{
				if (dateTimeKind == DateTimeKind.Local)
				{
					pos = XmlDateTimeHelper.WriteTimeZone(chars, pos, offset ?? XmlDateTimeHelper.GetTimeZoneOffset(value), mode);
				}
			}
			else
			{
				if (value != DateTime.MaxValue && value != DateTime.MinValue)
				{
					pos = XmlDateTimeHelper.WriteTimeZone(chars, pos, utcOffset, mode);
				}
			}
			StringTable.GetString(1523573284).CopyTo(0, chars, pos, 3);
			pos += 3;
		}
		else
		{
			pos = XmlDateTimeHelper.WriteXsdDateTime(chars, pos, value);
			// In XSD form UTC gets 'Z', Local a numeric offset and Unspecified nothing.
			DateTimeKind dateTimeKind = kind;
			if (dateTimeKind != DateTimeKind.Utc)
			{
				if (dateTimeKind == DateTimeKind.Local)
				{
					pos = XmlDateTimeHelper.WriteTimeZone(chars, pos, offset ?? XmlDateTimeHelper.GetTimeZoneOffset(value), mode);
				}
			}
			else
			{
				chars[pos++] = 'Z';
			}
		}
		return pos;
	}

	internal static int WriteXsdDateTime(char[] chars, int start, DateTime value)
	{
		int length = 19;
		int year;
		int month;
		int day;
		XmlDateTimeHelper.GetDateValues(value, out year, out month, out day);
		XmlDateTimeHelper.WriteDigits(chars, start, year, 4);
		chars[start + 4] = '-';
		XmlDateTimeHelper.WriteDigits(chars, start + 5, month, 2);
		chars[start + 7] = '-';
		XmlDateTimeHelper.WriteDigits(chars, start + 8, day, 2);
		chars[start + 10] = 'T';
		XmlDateTimeHelper.WriteDigits(chars, start + 11, value.Hour, 2);
		chars[start + 13] = ':';
		XmlDateTimeHelper.WriteDigits(chars, start + 14, value.Minute, 2);
		chars[start + 16] = ':';
		XmlDateTimeHelper.WriteDigits(chars, start + 17, value.Second, 2);
		// Sub-second part in 100 ns units with trailing zeros dropped, e.g. 1230000 is written as
		// '.123'; a zero fraction writes nothing, keeping the 19-char form.
		int fraction = (int)(value.Ticks % 10000000L);
		if (fraction != 0)
		{
			int digits = 7;
			for (; fraction % 10 == 0; fraction /= 10)
			{
				digits--;
			}
			chars[start + 19] = '.';
			XmlDateTimeHelper.WriteDigits(chars, start + 20, fraction, digits);
			length += digits + 1;
		}
		return start + length;
	}

	private static void WriteDigits(char[] chars, int start, int value, int digits)
	{
		while (digits-- != 0)
		{
			// Fills right to left with leading zeros and keeps only the lowest digits; 48 is the
			// code of '0'.
			chars[start + digits] = (char)(value % 10 + 48);
			value /= 10;
		}
	}

	internal static int WriteTimeZone(char[] chars, int start, TimeSpan offset, DateHandlingMode mode)
	{
		// Zero counts as '+'; e.g. -05:30 gives '-05:30' in IsoDateFormat and '-0530' otherwise.
		chars[start++] = ((offset.Ticks >= 0L) ? '+' : '-');
		int hours = Math.Abs(offset.Hours);
		XmlDateTimeHelper.WriteDigits(chars, start, hours, 2);
		start += 2;
		if (mode == DateHandlingMode.IsoDateFormat)
		{
			chars[start++] = ':';
		}
		int minutes = Math.Abs(offset.Minutes);
		XmlDateTimeHelper.WriteDigits(chars, start, minutes, 2);
		start += 2;
		return start;
	}

	private static void GetDateValues(DateTime value, out int year, out int month, out int day)
	{
		// Gregorian breakdown of the day count since year 1: 146097 days per 400 years, 36524 per
		// century, 1461 per 4 years, 365 per year.
		int days = (int)(value.Ticks / 864000000000L);
		int fourCenturies = days / 146097;
		days -= fourCenturies * 146097;
		int centuries = days / 36524;
		// A quotient of 4 only arises on the last day of a 400-year cycle, which belongs to the
		// century before; the year step below clamps the last day of a 4-year block the same way.
		if (centuries == 4)
		{
			centuries = 3;
		}
		days -= centuries * 36524;
		int fourYears = days / 1461;
		days -= fourYears * 1461;
		int years = days / 365;
		if (years == 4)
		{
			years = 3;
		}
		year = fourCenturies * 400 + centuries * 100 + fourYears * 4 + years + 1;
		days -= years * 365;
		// A leap year is the fourth year of its block, unless it is the last block of a century
		// other than the fourth.
		int[] array = (years == 3 && (fourYears != 24 || centuries == 3)) ? XmlDateTimeHelper.DaysToMonth366 : XmlDateTimeHelper.DaysToMonth365;
		int i;
		// days >> 6 never exceeds the month index, so the scan takes few steps; e.g. zero-based
		// day 59 of a common year stops at i 3, giving March 1.
		for (i = days >> 6; days >= array[i]; i++)
		{
		}
		month = i;
		day = days - array[i - 1] + 1;
	}
}
