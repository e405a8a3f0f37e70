/*
 * Converts and parses DateTime values written as text. TryParseWithFallbacks tries three forms in
 * order: the "/Date(ms)/" form with an optional sign and offset, an ISO-like form with 'T' at
 * position 10, and finally DateTime.TryParseExact with a caller-supplied format. Every successful
 * path passes through ApplyHandling, which sets the result's Kind according to DateParseHandling.
 * ParseDate and ParseDateString return DateTime.MinValue when parsing fails.
 */
using System;
using System.Globalization;
using System.Xml;

internal static class DateTimeConversion
{
    public static TimeSpan GetLocalUtcOffset(DateTime dateTime)
    {
        // Uses the machine's current time zone, so the result depends on where the code runs and
        // on daylight saving at the given date.
        return TimeZone.CurrentTimeZone.GetUtcOffset(dateTime);
    }

    public static XmlDateTimeSerializationMode ToXmlMode(DateTimeKind kind)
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
            // A DateTimeKind outside the three defined values reaches this throw.
            throw foc.aqig("kind", kind, "Unexpected DateTimeKind value.");
        }
    }

    internal static DateTime ApplyHandling(DateTime value, DateParseHandling handling)
    {
        // Unspecified keeps the ticks and only relabels the Kind, with no shift. RoundtripKind
        // returns the value exactly as parsed.
        return handling switch
        {
            DateParseHandling.Local => ToLocalKind(value), 
            DateParseHandling.Utc => ToUtcKind(value), 
            DateParseHandling.Unspecified => new DateTime(value.Ticks, DateTimeKind.Unspecified), 
            DateParseHandling.RoundtripKind => value, 
            _ => throw new ArgumentException("Invalid date time handling value."), 
        };
    }

    private static DateTime ToLocalKind(DateTime value)
    {
        // An Unspecified value is relabelled as Local with its clock time unchanged. A Utc value
        // is shifted to machine local time.
        return value.Kind switch
        {
            DateTimeKind.Unspecified => new DateTime(value.Ticks, DateTimeKind.Local), 
            DateTimeKind.Utc => value.ToLocalTime(), 
            DateTimeKind.Local => value, 
            _ => value, 
        };
    }

    private static DateTime ToUtcKind(DateTime value)
    {
        // This mirrors ToLocalKind. An Unspecified value is relabelled as Utc without shifting,
        // and a Local value is converted.
        return value.Kind switch
        {
            DateTimeKind.Unspecified => new DateTime(value.Ticks, DateTimeKind.Utc), 
            DateTimeKind.Local => value.ToUniversalTime(), 
            DateTimeKind.Utc => value, 
            _ => value, 
        };
    }

    internal static DateTime FromUnixMilliseconds(long milliseconds)
    {
        // A millisecond is 10000 ticks, and 621355968000000000 is the tick count of
        // 1970-01-01T00:00:00 UTC. So 0 gives the Unix epoch, and 1000 gives one second after it.
        return new DateTime(milliseconds * 10000 + 621355968000000000L, DateTimeKind.Utc);
    }

    internal static bool TryParseJsonDate(DateTextCursor text, DateParseHandling handling, out DateTime result)
    {
        var parts = new DateParts();
        if (!parts.aojh(text.azto(), text.aztp(), text.aztq()))
        {
            result = default(DateTime);
            return false;
        }

        DateTime dateTime = CreateDateTime(parts);
        // OffsetKind values other than the three handled cases leave dateTime as built by
        // CreateDateTime, with Unspecified kind.
        switch (parts.aoiq)
        {
        case OffsetKind.Utc:
            dateTime = new DateTime(dateTime.Ticks, DateTimeKind.Utc);
            break;
        case OffsetKind.LocalWestOfUtc:
        {
            // A west-of-UTC offset is added to reach UTC. For example, 10:00 at -05:00 becomes
            // 15:00 UTC, which is then converted to machine local time.
            long ticks = dateTime.Ticks + new TimeSpan(parts.aoio, parts.aoip, 0).Ticks;
            if (ticks <= DateTime.MaxValue.Ticks)
            {
                dateTime = new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
            }
            else
            {
                // If adding the offset would pass DateTime.MaxValue, the code instead adds the
                // machine's local offset, clamps the total to MaxValue, and labels the result
                // Local directly.
                ticks += GetLocalUtcOffset(dateTime).Ticks;
                if (ticks > DateTime.MaxValue.Ticks)
                {
                    ticks = DateTime.MaxValue.Ticks;
                }

                dateTime = new DateTime(ticks, DateTimeKind.Local);
            }

            break;
        }
        case OffsetKind.LocalEastOfUtc:
        {
            // An east-of-UTC offset is subtracted. For example, 10:00 at +02:00 becomes 08:00 UTC.
            // Underflow below MinValue is handled the same way as the overflow case above, with
            // clamping to MinValue.
            long ticks = dateTime.Ticks - new TimeSpan(parts.aoio, parts.aoip, 0).Ticks;
            if (ticks >= DateTime.MinValue.Ticks)
            {
                dateTime = new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
            }
            else
            {
                ticks += GetLocalUtcOffset(dateTime).Ticks;
                if (ticks < DateTime.MinValue.Ticks)
                {
                    ticks = DateTime.MinValue.Ticks;
                }

                dateTime = new DateTime(ticks, DateTimeKind.Local);
            }

            break;
        }
        }

        result = ApplyHandling(dateTime, handling);
        return true;
    }

    private static DateTime CreateDateTime(DateParts parts)
    {
        int num;
        // DateTime rejects hour 24, so the hour is set to 0 and one day is added after
        // construction. For example, 2020-01-31 24:00 becomes 2020-02-01 00:00.
        if (parts.aoik == 24)
        {
            num = 1;
            parts.aoik = 0;
        }
        else
        {
            num = 0;
        }

        var dateTime = new DateTime(parts.aoih, parts.aoii, parts.aoij, parts.aoik, parts.aoil, parts.aoim);
        // aoin is added as extra ticks after construction, on top of the whole seconds.
        dateTime = dateTime.AddTicks(parts.aoin);
        if (num != 0)
        {
            dateTime = dateTime.AddDays(1.0);
        }

        return dateTime;
    }

    internal static DateTime ParseDate(string text, string format)
    {
        // A null text, or any parse failure, gives DateTime.MinValue. Parsing uses RoundtripKind
        // and the invariant culture.
        return (text == null || !TryParseWithFallbacks(new DateTextCursor(text), DateParseHandling.RoundtripKind, format, InvariantCultureHolder.Culture, out var result)) ? DateTime.MinValue : result;
    }

    internal static bool TryParseWithFallbacks(DateTextCursor text, DateParseHandling handling, string format, CultureInfo culture, out DateTime result)
    {
        if (text.aztq() > 0)
        {
            int start = text.aztp();
            if (TryParseMsDate(text, handling, out result))
            {
                return true;
            }

            // Requiring a length of 19 or more makes text[start + 10] safe to read. The
            // digit-then-'T' test matches shapes such as 2020-01-31T10:00:00 before the full JSON
            // date parse runs.
            if (text.aztq() >= 19 && text.aztq() <= 40 && char.IsDigit(text[start]) && text[start + 10] == 'T' && TryParseJsonDate(text, handling, out result))
            {
                return true;
            }

            // The exact-format attempt runs last, and only when a format is supplied.
            if (!string.IsNullOrEmpty(format) && TryParseExact(text.ToString(), handling, format, culture, out result))
            {
                return true;
            }
        }

        result = default;
        return false;
    }

    internal static DateTime ParseDateString(string text)
    {
        return TryParseMsDate(new DateTextCursor(text), DateParseHandling.RoundtripKind, out var result) ? result : DateTime.MinValue;
    }

    private static bool TryParseMsDate(DateTextCursor text, DateParseHandling handling, out DateTime result)
    {
        int start = text.aztp();
        // Nine characters is the shortest possible input: "/Date(" (6), at least one digit, and
        // ")/" (2).
        if (text.aztq() >= 9 && text[start] == '/' && TextBufferExtensions.StartsWith(text, "/Date(") && TextBufferExtensions.EndsWith(text, ")/") && TryParseMsDateCore(text, handling, out result))
        {
            return true;
        }

        result = default;
        return false;
    }

    private static bool TryReadMsDateParts(DateTextCursor text, out long milliseconds, out TimeSpan offset, out DateTimeKind kind)
    {
        kind = DateTimeKind.Utc;
        // The sign search starts at index 7, so a leading minus right after "/Date(" is read as
        // part of a negative millisecond count rather than as an offset. The returned index is
        // relative to the text's start.
        int index = TextBufferExtensions.IndexOfChar(text, '+', 7, text.aztq() - 8);
        if (index == -1)
        {
            index = TextBufferExtensions.IndexOfChar(text, '-', 7, text.aztq() - 8);
        }

        if (index != -1)
        {
            // A '+' or '-' offset marks the result as Local kind. For example, in
            // "/Date(1000+0200)/" the sign is at index 10, so "1000" is parsed as milliseconds and
            // "+0200" as the offset.
            kind = DateTimeKind.Local;
            if (!TryReadOffset(text, index + text.aztp(), out offset))
            {
                milliseconds = 0L;
                return false;
            }
        }
        else
        {
            offset = TimeSpan.Zero;
            // Without an offset, the number ends where ")/" begins, at length minus 2.
            index = text.aztq() - 2;
        }

        // The millisecond digits run from index 6 up to the sign or to ")/", so the count is index
        // minus 6.
        return NumberParser.ParseInt64(text.azto(), 6 + text.aztp(), index - 6, out milliseconds) == ParseResult.Success;
    }

    private static bool TryParseMsDateCore(DateTextCursor text, DateParseHandling handling, out DateTime result)
    {
        if (!TryReadMsDateParts(text, out var milliseconds, out var offset, out var kind))
        {
            result = default;
            return false;
        }

        var dateTime = FromUnixMilliseconds(milliseconds);
        // TryReadMsDateParts only yields Utc or Local. Local converts the UTC instant to machine
        // local time, and Utc is returned as is.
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

        result = ApplyHandling(result, handling);
        return true;
    }

    private static bool TryParseExact(string text, DateParseHandling handling, string format, CultureInfo culture, out DateTime result)
    {
        if (DateTime.TryParseExact(text, format, culture, DateTimeStyles.RoundtripKind, out var parsed))
        {
            parsed = ApplyHandling(parsed, handling);
            result = parsed;
            return true;
        }

        result = default;
        return false;
    }

    private static bool TryReadOffset(DateTextCursor text, int index, out TimeSpan offset)
    {
        // The offset is a sign, two hour digits, and two optional minute digits, read only when
        // more than five characters remain. For example, "-0530" gives 5 h + 30 min, negated to
        // -05:30.
        bool negative = text[index] == '-';
        if (NumberParser.ParseInt32(text.azto(), index + 1, 2, out var hours) != ParseResult.Success)
        {
            offset = default;
            return false;
        }

        int minutes = 0;
        if (text.aztq() - index > 5 && NumberParser.ParseInt32(text.azto(), index + 3, 2, out minutes) != ParseResult.Success)
        {
            offset = default;
            return false;
        }

        offset = TimeSpan.FromHours(hours) + TimeSpan.FromMinutes(minutes);
        if (negative)
        {
            offset = offset.Negate();
        }

        return true;
    }
}
