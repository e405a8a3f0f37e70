/*
 * Converts DateTime values between kinds and parses date text in three forms. TryParseWithFormat
 * tries them in order: first a slash-delimited tick form through TryParseTicksDate, then a
 * timestamp with 'T' at position 10 through TryParseWithOffset, then an exact .NET format string.
 * Each successful path ends in ConvertKind, which gives the result the kind that the caller's
 * ModeKind asks for. ParseWithFormat and ParseDate return DateTime.MinValue instead of reporting
 * failure.
 */
using System;
using System.Globalization;
using System.Xml;

internal static class DateTimeHelpers
{
    /// <summary>
    /// Tick count of the Unix epoch in UTC. It turns milliseconds since the epoch into DateTime
    /// ticks.
    /// </summary>
    private const long TICKS_1970 = 621355968000000000L;

    public static TimeSpan GetLocalOffset(DateTime value)
    {
        return TimeZoneInfo.Local.GetUtcOffset(value);
    }

    public static XmlDateTimeSerializationMode ToXmlMode(DateTimeKind kind)
    {
        switch (kind)
        {
            case DateTimeKind.Local: return XmlDateTimeSerializationMode.Local;
            case DateTimeKind.Unspecified: return XmlDateTimeSerializationMode.Unspecified;
            case DateTimeKind.Utc: return XmlDateTimeSerializationMode.Utc;
            default: throw QualifiedNameHelper.CreateOutOfRange(StringTable2.Lookup(-2076722892), kind, StringTable2.Lookup(-2076722911));
        }
    }

    internal static DateTime ConvertKind(DateTime value, ModeKind mode)
    {
        switch (mode)
        {
            case ModeKind.Local: value = ToLocalKind(value); break;
            case ModeKind.Utc: value = ToUtcKind(value); break;
            // Keeps the same clock reading and only relabels the kind. No time-zone shift is
            // applied.
            case ModeKind.Unspecified: value = new DateTime(value.Ticks, DateTimeKind.Unspecified); break;
            case ModeKind.RoundtripKind: break;
            default: throw new ArgumentException(StringTable2.Lookup(-2076722876));
        }
        return value;
    }

    private static DateTime ToLocalKind(DateTime value)
    {
        switch (value.Kind)
        {
            case DateTimeKind.Local: return value;
            // An unspecified value is taken as already local, so its ticks are kept unchanged.
            case DateTimeKind.Unspecified: return new DateTime(value.Ticks, DateTimeKind.Local);
            case DateTimeKind.Utc: return value.ToLocalTime();
            default: return value;
        }
    }

    private static DateTime ToUtcKind(DateTime value)
    {
        switch (value.Kind)
        {
            case DateTimeKind.Local: return value.ToUniversalTime();
            // An unspecified value is taken as already UTC, so its ticks are kept unchanged.
            case DateTimeKind.Unspecified: return new DateTime(value.Ticks, DateTimeKind.Utc);
            case DateTimeKind.Utc: return value;
            default: return value;
        }
    }

    internal static DateTime FromJavaTime(long milliseconds)
    {
        // For example, 1500 ms adds 15,000,000 ticks, giving 1.5 seconds after the epoch as UTC.
        // Negative input lands before the epoch.
        return new DateTime((milliseconds * TimeSpan.TicksPerMillisecond) + TICKS_1970, DateTimeKind.Utc);
    }

    internal static bool TryParseWithOffset(CharSegment text, ModeKind mode, out DateTime result)
    {
        ptd parser = new ptd();
        if (!parser.dltz(text.GetArray(), text.GetOffset(), text.GetCount()))
        {
            result = default(DateTime);
            return false;
        }
        
        DateTime date = BuildDateTime(parser);
        // Any value not handled below leaves the date with the Unspecified kind that BuildDateTime
        // produces.
        switch (parser.dlti)
        {
            case kdb.bvks:
                date = new DateTime(date.Ticks, DateTimeKind.Utc);
                break;

            case kdb.bvkv:
            {
                // Adds the parsed hours and minutes to the clock reading, treats the sum as UTC
                // and converts it to machine local time. For example, 10:00 with 5 hours and 30
                // minutes becomes 15:30 UTC before the conversion.
                var offset = new TimeSpan(parser.dltg, parser.dlth, 0);
                long ticks = date.Ticks + offset.Ticks;
                if (ticks <= DateTime.MaxValue.Ticks)
                {
                    date = new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();    
                }
                else
                {
                    // When the sum would pass DateTime.MaxValue, the local offset is added
                    // instead. The result is clamped to MaxValue and labelled Local.
                    ticks += GetLocalOffset(date).Ticks;
                    if (ticks > DateTime.MaxValue.Ticks)
                        ticks = DateTime.MaxValue.Ticks;

                    date = new DateTime(ticks, DateTimeKind.Local);
                }
                break;
            }

            case kdb.bvkw:
            {
                var offset = new TimeSpan(parser.dltg, parser.dlth, 0);
                // Mirrors the branch above: it subtracts the offset, and near DateTime.MinValue it
                // adds the local offset and clamps at MinValue.
                long ticks = date.Ticks - offset.Ticks;
                if (ticks >= DateTime.MinValue.Ticks)
                {
                    date = new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
                }
                else
                {
                    ticks += GetLocalOffset(date).Ticks;
                    if (ticks < DateTime.MinValue.Ticks)
                        ticks = DateTime.MinValue.Ticks;

                    date = new DateTime(ticks, DateTimeKind.Local);
                }
                break;
            }
        }

        result = ConvertKind(date, mode);
        return true;
    }

    private static DateTime BuildDateTime(ptd parts)
    {
        bool nextDay;
        // Hour 24 is built as hour 0 and a day is added afterwards, so day D at 24:00 becomes day
        // D+1 at 00:00. As a side effect, the parser's hour field is changed to 0.
        if (parts.dltc == 24)
        {
            nextDay = true;
            parts.dltc = 0;
        }
        else
        {
            nextDay = false;
        }
        
        var date = new DateTime(parts.dlsz, parts.dlta, parts.dltb, parts.dltc, parts.dltd, parts.dlte);
        // The fractional part is added as raw ticks because the constructor used takes whole
        // seconds only.
        date = date.AddTicks(parts.dltf);
        if (nextDay)
            date = date.AddDays(1);

        return date;
    }

    internal static DateTime ParseWithFormat(string text, string format)
    {
        if (text != null && TryParseWithFormat(new CharSegment(text), ModeKind.RoundtripKind, format, Cultures.InvariantCulture, out var result))
            return result;

        return DateTime.MinValue;
    }

    internal static bool TryParseWithFormat(CharSegment text, ModeKind mode, string format, CultureInfo culture, out DateTime result)
    {
        // An empty segment fails at once.
        if (text.GetCount() > 0)
        {
            int offset = text.GetOffset();
            if (TryParseTicksDate(text, mode, out result))
                return true;

            // A cheap shape check before full parsing: 19 to 40 characters, a leading digit and
            // 'T' at position 10. This fits a pattern such as yyyy-MM-ddTHH:mm:ss, which is 19
            // characters, plus an optional fraction and offset.
            if (text.GetCount() >= 19 && text.GetCount() <= 40 && char.IsDigit(text[offset]) && text[offset + 10] == 'T' && TryParseWithOffset(text, mode, out result))
                return true;

            if (!string.IsNullOrEmpty(format) && TryParseExactFormat(text.ToString(), mode, format, culture, out result))
                return true;
        }

        result = default(DateTime);
        return false;
    }

    internal static DateTime ParseDate(string text)
    {
        if (!string.IsNullOrEmpty(text) && TryParseTicksDate(new CharSegment(text), ModeKind.RoundtripKind, out DateTime result))
            return result;

        return DateTime.MinValue;
    }

    private static bool TryParseTicksDate(CharSegment text, ModeKind mode, out DateTime result)
    {
        int offset = text.GetOffset();
        // Requires a leading '/', at least 9 characters, and passing the kvd.cmnn and kvd.cmno
        // checks against two looked-up strings.
        if (text[offset] == '/' && text.GetCount() >= 9 && kvd.cmnn(text, StringTable2.Lookup(-2076722788)) && kvd.cmno(text, StringTable2.Lookup(-2076722801)) && TryReadTicksDate(text, mode, out result))
            return true;

        result = default(DateTime);
        return false;
    }

    private static bool TryReadTicks(CharSegment text, out long ticks, out TimeSpan offset, out DateTimeKind kind)
    {
        kind = DateTimeKind.Utc;
        // The search starts at position 7, so a minus right after the six-character prefix is read
        // as a negative count, not an offset. It stops before the last character.
        int signIndex = kvd.cmnn(text, '+', 7, text.GetCount() - 8);
        if (signIndex == -1)
            signIndex = kvd.cmnn(text, '-', 7, text.GetCount() - 8);

        if (signIndex != -1)
        {
            kind = DateTimeKind.Local;
            if (!TryParseOffset(text, signIndex + text.GetOffset(), out offset))
            {
                ticks = 0L;
                return false;
            }
        }
        else
        {
            offset = TimeSpan.Zero;
            // Without an offset, the digits end two characters before the end. For example, a
            // 21-character segment gives digits from position 6 with length 13.
            signIndex = text.GetCount() - 2;
        }

        return bnx.amas(text.GetArray(), 6 + text.GetOffset(), signIndex - 6, out ticks) == gqg.bsqp;
    }

    private static bool TryReadTicksDate(CharSegment text, ModeKind mode, out DateTime result)
    {
        if (TryReadTicks(text, out long ticks, out TimeSpan offset, out DateTimeKind kind))
        {
            switch (kind)
            {
                case DateTimeKind.Unspecified:
                    result = DateTime.SpecifyKind(FromJavaTime(ticks).ToLocalTime(), DateTimeKind.Unspecified);
                    break;
                case DateTimeKind.Local:
                    // A value that carried an offset is converted from UTC to machine local time.
                    result = FromJavaTime(ticks).ToLocalTime();
                    break;
                default:
                    result = FromJavaTime(ticks);
                    break;
            }
            
            result = ConvertKind(result, mode);
            return true;
        }

        result = default(DateTime);
        return false;
    }
    
    private static bool TryParseExactFormat(string text, ModeKind mode, string format, CultureInfo culture, out DateTime result)
    {
        if (DateTime.TryParseExact(text, format, culture, DateTimeStyles.RoundtripKind, out var parsed))
        {
            parsed = ConvertKind(parsed, mode);
            result = parsed;
            return true;
        }

        result = default(DateTime);
        return false;
    }

    private static bool TryParseOffset(CharSegment text, int index, out TimeSpan offset)
    {
        bool negative = text[index] == '-';
        int hours;
        if (bnx.amas(text.GetArray(), index + 1, 2, out hours) != gqg.bsqp)
        {
            offset = default(TimeSpan);
            return false;
        }

        int minutes = 0;
        // Minutes are read only when more than five characters remain from the sign. '+0530'
        // followed by two characters leaves seven, giving 5:30. '+05' followed by two leaves five,
        // giving 5:00.
        if (text.GetCount() - index > 5 && bnx.amas(text.GetArray(), index + 3, 2, out minutes) != gqg.bsqp)
        {
            offset = default(TimeSpan);
            return false;
        }

        offset = TimeSpan.FromHours(hours) + TimeSpan.FromMinutes(minutes);
        // Negation covers hours and minutes together, so '-0530' gives minus 5:30.
        if (negative)
            offset = offset.Negate();

        return true;
    }
}
