/*
 * Converts and parses DateTime values. TryParseWithFormat tries three forms in order: a
 * slash-delimited millisecond count, then an ISO-style timestamp recognized by a leading digit and
 * a 'T' at offset 10, then an exact custom format under DateTimeStyles.RoundtripKind. Every parsed
 * value passes through ConvertToKind last, so the requested ProcessingKind decides the final Kind.
 */
using System;
using System.Globalization;
using System.Xml;

internal static class DateTimeHelper2
{
	public static TimeSpan GetLocalUtcOffset(DateTime d)
	{
		return TimeZoneInfo.Local.GetUtcOffset(d);
	}

	public static XmlDateTimeSerializationMode ToXmlSerializationMode(DateTimeKind d) => d switch
	{
		DateTimeKind.Local => XmlDateTimeSerializationMode.Local,
		DateTimeKind.Unspecified => XmlDateTimeSerializationMode.Unspecified,
		DateTimeKind.Utc => XmlDateTimeSerializationMode.Utc,
		_ => throw ErrorHelper.ArgumentOutOfRange(StringTable.GetString(1247189249), d, StringTable.GetString(1247189246)),
	};

	/// <summary>
	/// Local and Utc shift the clock time when the input kind differs, and Unspecified keeps the
	/// ticks and only relabels them. RoundtripKind returns the value untouched, and any other value
	/// throws.
	/// </summary>
	internal static DateTime ConvertToKind(DateTime d, ProcessingKind e)
	{
		switch (e)
		{
		case ProcessingKind.Local:
			d = ToLocalKind(d);
			break;
		case ProcessingKind.Utc:
			d = ToUtcKind(d);
			break;
		case ProcessingKind.Unspecified:
			d = new DateTime(d.Ticks, DateTimeKind.Unspecified);
			break;
		default:
			throw new ArgumentException(StringTable.GetString(1247189201));
		case ProcessingKind.RoundtripKind:
			break;
		}
		return d;
	}

	private static DateTime ToLocalKind(DateTime d)
	{
		// An Unspecified value is taken as already local, so its ticks are kept; a Utc value is
		// shifted by the local offset. ToUtcKind mirrors this.
		return d.Kind switch
		{
			DateTimeKind.Unspecified => new DateTime(d.Ticks, DateTimeKind.Local),
			DateTimeKind.Utc => d.ToLocalTime(),
			DateTimeKind.Local => d,
			_ => d,
		};
	}

	private static DateTime ToUtcKind(DateTime d)
	{
		return d.Kind switch
		{
			DateTimeKind.Unspecified => new DateTime(d.Ticks, DateTimeKind.Utc),
			DateTimeKind.Utc => d,
			DateTimeKind.Local => d.ToUniversalTime(),
			_ => d,
		};
	}

	internal static DateTime FromUnixMilliseconds(long d)
	{
		// 621355968000000000 is the tick count of the Unix epoch, and 10000 ticks make one
		// millisecond. So 0 maps to the epoch in UTC, and 1500 maps to 1.5 seconds after it.
		return new DateTime(d * 10000 + 621355968000000000L, DateTimeKind.Utc);
	}

	internal static bool TryParseTimestamp(CharSegment d, ProcessingKind e, out DateTime x)
	{
		IsoDateTimeParser val = default(IsoDateTimeParser);
		if (!val.TryParse(d.GetChars(), d.GetStart(), d.GetLength()))
		{
			x = default(DateTime);
			return false;
		}
		DateTime dateTime = BuildDateTime(val);
		switch (val.Zone)
		{
		case TimeZoneDesignator.Utc:
			dateTime = new DateTime(dateTime.Ticks, DateTimeKind.Utc);
			break;
		case TimeZoneDesignator.Minus:
		{
			// A negative offset is added to reach UTC, so 10:00-05:00 becomes 15:00 UTC, which is
			// then shown in local time.
			long num = dateTime.Ticks + new TimeSpan(val.ZoneHour, val.ZoneMinute, 0).Ticks;
			if (num <= DateTime.MaxValue.Ticks)
			{
				dateTime = new DateTime(num, DateTimeKind.Utc);
				dateTime = dateTime.ToLocalTime();
				break;
			}
			// When the UTC ticks would pass DateTime.MaxValue, the local offset is added to the
			// raw sum instead, and the result is clamped so the DateTime constructor stays in
			// range.
			long num2 = num + GetLocalUtcOffset(dateTime).Ticks;
			if (num2 > DateTime.MaxValue.Ticks)
			{
				num2 = DateTime.MaxValue.Ticks;
			}
			dateTime = new DateTime(num2, DateTimeKind.Local);
			break;
		}
		case TimeZoneDesignator.Plus:
		{
			// A positive offset is subtracted, so 10:00+02:00 becomes 08:00 UTC. Underflow below
			// MinValue is handled the same way and clamped to MinValue.
			long num = dateTime.Ticks - new TimeSpan(val.ZoneHour, val.ZoneMinute, 0).Ticks;
			if (num >= DateTime.MinValue.Ticks)
			{
				dateTime = new DateTime(num, DateTimeKind.Utc);
				dateTime = dateTime.ToLocalTime();
				break;
			}
			long num2 = num + GetLocalUtcOffset(dateTime).Ticks;
			if (num2 < DateTime.MinValue.Ticks)
			{
				num2 = DateTime.MinValue.Ticks;
			}
			dateTime = new DateTime(num2, DateTimeKind.Local);
			break;
		}
		}
		x = ConvertToKind(dateTime, e);
		return true;
	}

	private static DateTime BuildDateTime(IsoDateTimeParser d)
	{
		bool flag = false;
		// ISO 8601 allows hour 24 for the end of a day. It is built as 00:00 with one day added,
		// so day 5 at 24:00 becomes day 6 at 00:00.
		if (d.Hour == 24)
		{
			flag = true;
			d.Hour = 0;
		}
		DateTime result = new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second);
		result = result.AddTicks(d.Fraction);
		if (flag)
		{
			result = result.AddDays(1.0);
		}
		return result;
	}

	internal static DateTime ParseDateTimeWithFormat(string d, string e)
	{
		// A null string and any parse failure both yield DateTime.MinValue, so callers cannot tell
		// a failure from a genuine MinValue.
		if (d != null && TryParseWithFormat(new CharSegment(d), ProcessingKind.RoundtripKind, e, CultureHelper.invariantCulture, out var x))
		{
			return x;
		}
		return DateTime.MinValue;
	}

	internal static bool TryParseWithFormat(CharSegment d, ProcessingKind e, string x, CultureInfo y, out DateTime z)
	{
		if (d.GetLength() > 0)
		{
			int num = d.GetStart();
			if (TryParseJsonDate(d, e, out z))
			{
				return true;
			}
			if (d.GetLength() >= 19 && d.GetLength() <= 40 && char.IsDigit(d[num]) && d[num + 10] == 'T' && TryParseTimestamp(d, e, out z))
			{
				return true;
			}
			if (!string.IsNullOrEmpty(x) && TryParseExactFormat(d.ToString(), e, x, y, out z))
			{
				return true;
			}
		}
		z = default(DateTime);
		return false;
	}

	internal static DateTime ParseIsoDateTime(string d)
	{
		// Only the slash-delimited millisecond form is accepted here; ISO text returns MinValue.
		if (TryParseJsonDate(new CharSegment(d), ProcessingKind.RoundtripKind, out var x))
		{
			return x;
		}
		return DateTime.MinValue;
	}

	private static bool TryParseJsonDate(CharSegment d, ProcessingKind e, out DateTime x)
	{
		int num = d.GetStart();
		if (d.GetLength() >= 9 && d[num] == '/' && CharSpanExtensions.StartsWith(d, StringTable.GetString(1247189161)) && CharSpanExtensions.EndsWith(d, StringTable.GetString(1247189156)) && TryParseJsonDateValue(d, e, out x))
		{
			return true;
		}
		x = default(DateTime);
		return false;
	}

	private static bool TryParseJsonDateParts(CharSegment d, out long e, out TimeSpan x, out DateTimeKind y)
	{
		y = DateTimeKind.Utc;
		// The offset sign is searched from index 7 over length minus 8 characters, trying '+'
		// first and then '-'.
		int num = CharSpanExtensions.IndexOf(d, '+', 7, d.GetLength() - 8);
		if (num == -1)
		{
			num = CharSpanExtensions.IndexOf(d, '-', 7, d.GetLength() - 8);
		}
		if (num != -1)
		{
			// A signed offset marks the value Local, so the caller converts it to local time.
			// Without an offset the value stays UTC, and its digits end two characters before the
			// end of the segment.
			y = DateTimeKind.Local;
			if (!TryParseOffset(d, num + d.GetStart(), out x))
			{
				e = 0L;
				return false;
			}
		}
		else
		{
			x = TimeSpan.Zero;
			num = d.GetLength() - 2;
		}
		return NumberParser.TryParse(d.GetChars(), 6 + d.GetStart(), num - 6, out e) == ParseResult.Success;
	}

	private static bool TryParseJsonDateValue(CharSegment d, ProcessingKind e, out DateTime x)
	{
		if (!TryParseJsonDateParts(d, out var e2, out var x2, out var y))
		{
			x = default(DateTime);
			return false;
		}
		DateTime dateTime = FromUnixMilliseconds(e2);
		switch (y)
		{
		case DateTimeKind.Unspecified:
			x = DateTime.SpecifyKind(dateTime.ToLocalTime(), DateTimeKind.Unspecified);
			break;
		case DateTimeKind.Local:
			x = dateTime.ToLocalTime();
			break;
		default:
			x = dateTime;
			break;
		}
		x = ConvertToKind(x, e);
		return true;
	}

	private static bool TryParseExactFormat(string d, ProcessingKind e, string x, CultureInfo y, out DateTime z)
	{
		if (DateTime.TryParseExact(d, x, y, DateTimeStyles.RoundtripKind, out var result))
		{
			result = ConvertToKind(result, e);
			z = result;
			return true;
		}
		z = default(DateTime);
		return false;
	}

	private static bool TryParseOffset(CharSegment d, int e, out TimeSpan x)
	{
		// Hours come from the two digits after the sign. Minutes are read from the next two digits
		// only when enough characters remain; otherwise they stay 0. A leading '-' negates the
		// result, so "-0130" gives minus one hour thirty minutes.
		bool flag = d[e] == '-';
		if (NumberParser.TryParse(d.GetChars(), e + 1, 2, out int e2) != ParseResult.Success)
		{
			x = default(TimeSpan);
			return false;
		}
		int e3 = 0;
		if (d.GetLength() - e > 5 && NumberParser.TryParse(d.GetChars(), e + 3, 2, out e3) != ParseResult.Success)
		{
			x = default(TimeSpan);
			return false;
		}
		x = TimeSpan.FromHours(e2) + TimeSpan.FromMinutes(e3);
		if (flag)
		{
			x = x.Negate();
		}
		return true;
	}
}
