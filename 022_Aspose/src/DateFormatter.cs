/// <summary>
/// Converts DateTime values to and from text and Unix milliseconds. Parsing chooses a reader by the
/// first characters: a leading slash goes to the epoch reader, and a digit with 'T' at position 10
/// goes to the ISO reader; otherwise an exact format is tried when one is given. Each parse ends in
/// NormalizeToKind, which applies the caller's kind rule. Formatting writes into a caller's char
/// buffer and returns the position after the last character.
/// </summary>
[ScopeMarker]
internal static class DateFormatter {
    /// <summary>
    /// Ticks at the Unix epoch; subtracting it and dividing by 10000 turns ticks into Unix
    /// milliseconds.
    /// </summary>
    internal static readonly long UnixEpochTicks;
    /// <summary>
    /// Entry m holds the days in the first m months of a common year; the leap table below adds one
    /// to each entry after January.
    /// </summary>
    private static readonly int[] DaysToMonth365;
    private static readonly int[] DaysToMonth366;
    static DateFormatter() {
        UnixEpochTicks = 621355968000000000L;
        DaysToMonth365 = new int[]{0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334, 365};
        DaysToMonth366 = new int[]{0, 31, 60, 91, 121, 152, 182, 213, 244, 274, 305, 335, 366};
    }
    /// <summary>
    /// Offset of the machine's time zone at this moment, so daylight saving is taken into account
    /// for each value.
    /// </summary>
    [ScopeMarker]
    public static System.TimeSpan GetLocalOffset(System.DateTime value) {
        return System.TimeZone.CurrentTimeZone.GetUtcOffset(value);
    }
    /// <summary>
    /// Any value outside the three defined kinds throws an out-of-range exception.
    /// </summary>
    public static System.Xml.XmlDateTimeSerializationMode ToXmlSerializationMode(System.DateTimeKind kind) {
        switch (kind) {
        case System.DateTimeKind.Local:
            return System.Xml.XmlDateTimeSerializationMode.Local;
        case System.DateTimeKind.Unspecified:
            return System.Xml.XmlDateTimeSerializationMode.Unspecified;
        case System.DateTimeKind.Utc:
            return System.Xml.XmlDateTimeSerializationMode.Utc;
        default:
            throw ValueHelpers.CreateArgumentOutOfRange(StringTable.DecodeString(2109270841), kind, StringTable.DecodeString(2109270820));
        }
    }
    /// <summary>
    /// Local and Utc convert or relabel through the helpers below. Unspecified keeps the ticks but
    /// drops the kind, Preserve returns the value unchanged, and any other value throws.
    /// </summary>
    internal static System.DateTime NormalizeToKind(System.DateTime value, DateConversion conversion) {
        switch (conversion) {
        case DateConversion.Local:
            value = ToLocal(value);
            break;
        case DateConversion.Utc:
            value = ToUtc(value);
            break;
        case DateConversion.Unspecified:
            value = new System.DateTime(value.Ticks, System.DateTimeKind.Unspecified);
            break;
        case DateConversion.Preserve:
            break;
        default:
            throw new System.ArgumentException(StringTable.DecodeString(2109270857));
        }
        return value;
    }
    /// <summary>
    /// An Unspecified value is taken as local time and only relabelled; a UTC value is shifted.
    /// </summary>
    private static System.DateTime ToLocal(System.DateTime value) {
        switch (value.Kind) {
        case System.DateTimeKind.Unspecified:
            return new System.DateTime(value.Ticks, System.DateTimeKind.Local);
        case System.DateTimeKind.Utc:
            return value.ToLocalTime();
        case System.DateTimeKind.Local:
            return value;
        default:
            return value;
        }
    }
    /// <summary>
    /// An Unspecified value is taken as UTC and only relabelled; a Local value is shifted.
    /// </summary>
    private static System.DateTime ToUtc(System.DateTime value) {
        switch (value.Kind) {
        case System.DateTimeKind.Unspecified:
            return new System.DateTime(value.Ticks, System.DateTimeKind.Utc);
        case System.DateTimeKind.Utc:
            return value;
        case System.DateTimeKind.Local:
            return value.ToUniversalTime();
        default:
            return value;
        }
    }
    private static long ToUniversalTicks(System.DateTime value) {
        if (value.Kind == System.DateTimeKind.Utc) {
            return value.Ticks;
        }
        return ToUniversalTicks(value, GetLocalOffset(value));
    }
    /// <summary>
    /// UTC values, MinValue and MaxValue come back unshifted. Otherwise the offset is subtracted
    /// and the result is clamped to the tick range, whose top is DateTime.MaxValue.Ticks: MinValue
    /// plus one hour at an offset of +2 hours would go negative, so it gives 0.
    /// </summary>
    private static long ToUniversalTicks(System.DateTime value, System.TimeSpan offset) {
        if (value.Kind == System.DateTimeKind.Utc || value == System.DateTime.MaxValue || value == System.DateTime.MinValue) {
            return value.Ticks;
        }
        long ticks = value.Ticks - offset.Ticks;
        if (ticks > 3155378975999999999L) {
            return 3155378975999999999L;
        }
        if (ticks < 0L) {
            return 0L;
        }
        return ticks;
    }
    internal static long ToUnixMillisecondsWithOffset(System.DateTime value, System.TimeSpan offset) {
        return TicksToUnixMilliseconds(ToUniversalTicks(value, offset));
    }
    internal static long ToUnixMillisecondsUtc(System.DateTime value) {
        return ToEpochMilliseconds(value, true);
    }
    internal static long ToEpochMilliseconds(System.DateTime value, bool convertToUtc) {
        return TicksToUnixMilliseconds(convertToUtc ? ToUniversalTicks(value) : value.Ticks);
    }
    /// <summary>
    /// Integer division truncates toward zero, so sub-millisecond ticks are dropped and values
    /// before 1970 round toward the epoch; the epoch plus 15000 ticks gives 1.
    /// </summary>
    private static long TicksToUnixMilliseconds(long ticks) {
        return (ticks - UnixEpochTicks) / 10000L;
    }
    internal static System.DateTime FromUnixMilliseconds(long milliseconds) {
        return new System.DateTime(milliseconds * 10000L + UnixEpochTicks, System.DateTimeKind.Utc);
    }
    /// <summary>
    /// Reads an ISO-style timestamp through DateParts. Without a zone the value keeps the
    /// Unspecified kind from CreateDateTime; with an offset it is moved to UTC and then shown in
    /// local time.
    /// </summary>
    internal static bool TryParseSpan(CharSegment text, DateConversion conversion, out System.DateTime result) {
        DateParts parts = default(DateParts);
        if (!parts.Parse(text.GetBuffer(), text.GetOffset(), text.GetCount())) {
            result = default(System.DateTime);
            return false;
        }
        System.DateTime value = CreateDateTime(parts);
        long ticks;
        switch (parts.Zone) {
        case ZoneKind.Utc:
            value = new System.DateTime(value.Ticks, System.DateTimeKind.Utc);
            break;
        // The zone fields hold the offset's size, so a negative offset is added: 10:00 with
        // ZoneHour 5 becomes 15:00 UTC.
        case ZoneKind.NegativeOffset: {
            System.TimeSpan offset = new System.TimeSpan(parts.ZoneHour, parts.ZoneMinute, 0);
            ticks = value.Ticks + offset.Ticks;
            if (ticks <= System.DateTime.MaxValue.Ticks) {
                value = new System.DateTime(ticks, System.DateTimeKind.Utc).ToLocalTime();
            } else {
                // Ticks past MaxValue would make the DateTime constructor throw. Instead the local
                // offset is added to the raw ticks, the result is capped at MaxValue and it is
                // marked Local.
                ticks += GetLocalOffset(value).Ticks;
                if (ticks > System.DateTime.MaxValue.Ticks) {
                    ticks = System.DateTime.MaxValue.Ticks;
                }
                value = new System.DateTime(ticks, System.DateTimeKind.Local);
            }
            break;
        }
        case ZoneKind.PositiveOffset: {
            System.TimeSpan offset = new System.TimeSpan(parts.ZoneHour, parts.ZoneMinute, 0);
            ticks = value.Ticks - offset.Ticks;
            if (ticks >= System.DateTime.MinValue.Ticks) {
                value = new System.DateTime(ticks, System.DateTimeKind.Utc).ToLocalTime();
            } else {
                // Same fallback at the low end, with the result floored at MinValue.
                ticks += GetLocalOffset(value).Ticks;
                if (ticks < System.DateTime.MinValue.Ticks) {
                    ticks = System.DateTime.MinValue.Ticks;
                }
                value = new System.DateTime(ticks, System.DateTimeKind.Local);
            }
            break;
        }
        }
        result = NormalizeToKind(value, conversion);
        return true;
    }
    /// <summary>
    /// DateTime rejects hour 24, so such a time is built as hour 0 and moved one day on: 24:00 on
    /// January 31 becomes February 1 at 00:00. The fraction is added as raw ticks.
    /// </summary>
    private static System.DateTime CreateDateTime(DateParts parts) {
        bool nextDay;
        if (parts.Hour == 24) {
            nextDay = true;
            parts.Hour = 0;
        } else {
            nextDay = false;
        }
        System.DateTime value = new System.DateTime(parts.Year, parts.Month, parts.Day, parts.Hour, parts.Minute, parts.Second);
        value = value.AddTicks(parts.Fraction);
        if (nextDay) {
            value = value.AddDays(1d);
        }
        return value;
    }
    /// <summary>
    /// A failed epoch or ISO attempt still falls through to the exact format. The minimum lengths
    /// of 9 and 19 also keep the position-10 check and the epoch offsets inside the segment, and an
    /// empty segment fails at once.
    /// </summary>
    internal static bool TryParseFlexible(CharSegment text, DateConversion conversion, string format, System.Globalization.CultureInfo culture, out System.DateTime result) {
        if (text.GetCount() > 0) {
            int start = text.GetOffset();
            if (text[start] == '/') {
                if (text.GetCount() >= 9 && SpanMatchExtensions.StartsWith(text, StringTable.DecodeString(2109270673)) && SpanMatchExtensions.EndsWith(text, StringTable.DecodeString(2109270658)) && TryParseEpoch(text, conversion, out result)) {
                    return true;
                }
            } else if (text.GetCount() >= 19 && text.GetCount() <= 40 && char.IsDigit(text[start]) && text[start + 10] == 'T' && TryParseSpan(text, conversion, out result)) {
                return true;
            }
            if (!KeyComparisons.IsNullOrEmpty(format) && TryParseExact(text.ToString(), conversion, format, culture, out result)) {
                return true;
            }
        }
        result = default(System.DateTime);
        return false;
    }
    /// <summary>
    /// Same dispatch for a whole string, except that the ISO branch uses DateTime.TryParseExact
    /// with a fixed pattern and round-trip kind instead of DateParts.
    /// </summary>
    internal static bool TryParseString(string text, DateConversion conversion, string format, System.Globalization.CultureInfo culture, out System.DateTime result) {
        if (text.Length > 0) {
            if (text[0] == '/') {
                if (text.Length >= 9 && text.StartsWith(StringTable.DecodeString(2109270673), System.StringComparison.Ordinal) && text.EndsWith(StringTable.DecodeString(2109270658), System.StringComparison.Ordinal) && TryParseEpoch(new CharSegment(text.ToCharArray(), 0, text.Length), conversion, out result)) {
                    return true;
                }
            } else if (text.Length >= 19 && text.Length <= 40 && char.IsDigit(text[0]) && text[10] == 'T' && System.DateTime.TryParseExact(text, StringTable.DecodeString(2109270667), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out result)) {
                result = NormalizeToKind(result, conversion);
                return true;
            }
            if (!KeyComparisons.IsNullOrEmpty(format) && TryParseExact(text, conversion, format, culture, out result)) {
                return true;
            }
        }
        result = default(System.DateTime);
        return false;
    }
    /// <summary>
    /// Digits start at position 6, and the sign search begins at 7, so a character at 6 is never
    /// taken as an offset sign. With no sign, the digits end two characters before the end and the
    /// kind is UTC. With a sign, they end at the sign and the kind is Local.
    /// </summary>
    private static bool TryParseEpochParts(CharSegment text, out long milliseconds, out System.TimeSpan offset, out System.DateTimeKind kind) {
        kind = System.DateTimeKind.Utc;
        int index = SpanMatchExtensions.IndexOfChar(text, '+', 7, text.GetCount() - 8);
        if (index == -1) {
            index = SpanMatchExtensions.IndexOfChar(text, '-', 7, text.GetCount() - 8);
        }
        if (index != -1) {
            kind = System.DateTimeKind.Local;
            if (!TryParseOffset(text, index + text.GetOffset(), out offset)) {
                milliseconds = 0L;
                return false;
            }
        } else {
            offset = System.TimeSpan.Zero;
            index = text.GetCount() - 2;
        }
        return NumericHelper.TryParseDigits(text.GetBuffer(), 6 + text.GetOffset(), index - 6, out milliseconds) == ParseResult2.Success;
    }
    /// <summary>
    /// The milliseconds give a UTC instant; a literal with an offset is shown in local time, and
    /// one without stays UTC.
    /// </summary>
    private static bool TryParseEpoch(CharSegment text, DateConversion conversion, out System.DateTime result) {
        long milliseconds;
        System.TimeSpan offset;
        System.DateTimeKind kind;
        if (!TryParseEpochParts(text, out milliseconds, out offset, out kind)) {
            result = default(System.DateTime);
            return false;
        }
        System.DateTime utc = FromUnixMilliseconds(milliseconds);
        switch (kind) {
        case System.DateTimeKind.Unspecified:
            result = System.DateTime.SpecifyKind(utc.ToLocalTime(), System.DateTimeKind.Unspecified);
            break;
        case System.DateTimeKind.Local:
            result = utc.ToLocalTime();
            break;
        default:
            result = utc;
            break;
        }
        result = NormalizeToKind(result, conversion);
        return true;
    }
    private static bool TryParseExact(string text, DateConversion conversion, string format, System.Globalization.CultureInfo culture, out System.DateTime result) {
        System.DateTime value;
        if (System.DateTime.TryParseExact(text, format, culture, System.Globalization.DateTimeStyles.RoundtripKind, out value)) {
            value = NormalizeToKind(value, conversion);
            result = value;
            return true;
        }
        result = default(System.DateTime);
        return false;
    }
    /// <summary>
    /// Reads the sign, then two hour digits and, when enough characters remain, two minute digits
    /// directly after them, as in +0530; a non-digit in either field fails.
    /// </summary>
    private static bool TryParseOffset(CharSegment text, int start, out System.TimeSpan offset) {
        bool negative = text[start] == '-';
        int hours;
        if (NumericHelper.TryParseDigits(text.GetBuffer(), start + 1, 2, out hours) != ParseResult2.Success) {
            offset = default(System.TimeSpan);
            return false;
        }
        int minutes = 0;
        if (text.GetCount() - start > 5 && NumericHelper.TryParseDigits(text.GetBuffer(), start + 3, 2, out minutes) != ParseResult2.Success) {
            offset = default(System.TimeSpan);
            return false;
        }
        offset = System.TimeSpan.FromHours(hours) + System.TimeSpan.FromMinutes(minutes);
        if (negative) {
            offset = offset.Negate();
        }
        return true;
    }
    /// <summary>
    /// Without a format, FormatDateTime fills a 64-char buffer using the value's own kind and the
    /// machine's offset.
    /// </summary>
    internal static void WriteDateTime(System.IO.TextWriter writer, System.DateTime value, DateFormatStyle style, string format, System.Globalization.CultureInfo culture) {
        if (KeyComparisons.IsNullOrEmpty(format)) {
            char[] chars = new char[64];
            int length = FormatDateTime(chars, 0, value, default(System.Nullable<System.TimeSpan>), value.Kind, style);
            writer.Write(chars, 0, length);
            return;
        }
        writer.Write(value.ToString(format, culture));
    }
    /// <summary>
    /// Epoch style writes a fixed 7-char prefix and the milliseconds, then an offset for Local
    /// values and for Unspecified ones other than MinValue and MaxValue, then a fixed 3-char
    /// suffix. Other styles write the ISO text, then 'Z' for UTC or an offset for Local;
    /// Unspecified gets neither.
    /// </summary>
    internal static int FormatDateTime(char[] chars, int start, System.DateTime value, System.Nullable<System.TimeSpan> offset, System.DateTimeKind kind, DateFormatStyle style) {
        int position = start;
        if (style == DateFormatStyle.Epoch) {
            // The same offset feeds both the millisecond math and the written suffix.
            System.TimeSpan utcOffset = offset ?? GetLocalOffset(value);
            long milliseconds = ToUnixMillisecondsWithOffset(value, utcOffset);
            StringTable.DecodeString(2109270702).CopyTo(0, chars, position, 7);
            position += 7;
            string digits = milliseconds.ToString(System.Globalization.CultureInfo.InvariantCulture);
            digits.CopyTo(0, chars, position, digits.Length);
            position += digits.Length;
            switch (kind) {
            case System.DateTimeKind.Unspecified:
                if (value != System.DateTime.MaxValue && value != System.DateTime.MinValue) {
                    position = FormatOffset(chars, position, utcOffset, style);
                }
                break;
            case System.DateTimeKind.Local:
                position = FormatOffset(chars, position, utcOffset, style);
                break;
            }
            StringTable.DecodeString(2109270744).CopyTo(0, chars, position, 3);
            position += 3;
        } else {
            position = FormatIsoDateTime(chars, position, value);
            if (kind != System.DateTimeKind.Utc) {
                if (kind == System.DateTimeKind.Local) {
                    position = FormatOffset(chars, position, offset ?? GetLocalOffset(value), style);
                }
            } else {
                chars[position++] = 'Z';
            }
        }
        return position;
    }
    /// <summary>
    /// The base text is 19 chars. A fraction is added only for nonzero sub-second ticks, with
    /// trailing zeros trimmed: 1230000 ticks give .123 and 5 ticks give .0000005.
    /// </summary>
    internal static int FormatIsoDateTime(char[] chars, int start, System.DateTime value) {
        int length = 19;
        int year, month, day;
        GetDateParts(value, out year, out month, out day);
        WriteDigits(chars, start, year, 4);
        chars[start + 4] = '-';
        WriteDigits(chars, start + 5, month, 2);
        chars[start + 7] = '-';
        WriteDigits(chars, start + 8, day, 2);
        chars[start + 10] = 'T';
        WriteDigits(chars, start + 11, value.Hour, 2);
        chars[start + 13] = ':';
        WriteDigits(chars, start + 14, value.Minute, 2);
        chars[start + 16] = ':';
        WriteDigits(chars, start + 17, value.Second, 2);
        int fraction = (int)(value.Ticks % 10000000L);
        if (fraction != 0) {
            int digitCount = 7;
            while (fraction % 10 == 0) {
                digitCount--;
                fraction /= 10;
            }
            chars[start + 19] = '.';
            WriteDigits(chars, start + 20, fraction, digitCount);
            length += digitCount + 1;
        }
        return start + length;
    }
    /// <summary>
    /// Fills exactly the given width from right to left, padded with zeros: 7 at width 2 becomes
    /// 07, and a longer value keeps only its lowest digits.
    /// </summary>
    private static void WriteDigits(char[] chars, int start, int value, int digits) {
        while (digits-- != 0) {
            chars[start + digits] = (char)(value % 10 + 48);
            value /= 10;
        }
    }
    /// <summary>
    /// ISO style puts a colon between hours and minutes, giving +05:30 rather than +0530; a zero
    /// offset gets a plus sign.
    /// </summary>
    internal static int FormatOffset(char[] chars, int start, System.TimeSpan offset, DateFormatStyle style) {
        chars[start++] = offset.Ticks >= 0L ? '+' : '-';
        int hours = System.Math.Abs(offset.Hours);
        WriteDigits(chars, start, hours, 2);
        start += 2;
        if (style == DateFormatStyle.Iso) {
            chars[start++] = ':';
        }
        int minutes = System.Math.Abs(offset.Minutes);
        WriteDigits(chars, start, minutes, 2);
        start += 2;
        return start;
    }
    /// <summary>
    /// Days are split into 400-year blocks of 146097 days, 100-year blocks of 36524, 4-year blocks
    /// of 1461 and years of 365. The last day of a long block gives a quotient of 4, so that
    /// quotient is capped at 3 and the day becomes day index 365 of a leap year, December 31.
    /// </summary>
    private static void GetDateParts(System.DateTime value, out int year, out int month, out int day) {
        int dayNumber = (int)(value.Ticks / 864000000000L);
        int fourCenturies = dayNumber / 146097;
        dayNumber -= fourCenturies * 146097;
        int centuries = dayNumber / 36524;
        if (centuries == 4) {
            centuries = 3;
        }
        dayNumber -= centuries * 36524;
        int fourYears = dayNumber / 1461;
        dayNumber -= fourYears * 1461;
        int years = dayNumber / 365;
        if (years == 4) {
            years = 3;
        }
        year = fourCenturies * 400 + centuries * 100 + fourYears * 4 + years + 1;
        dayNumber -= years * 365;
        // The last year of each 4-year block is a leap year, except for block 24 of a century (the
        // century year), unless it is the fourth century.
        int[] daysToMonth = years == 3 && (fourYears != 24 || centuries == 3) ? DaysToMonth366 : DaysToMonth365;
        // Months have at most 31 days, so day/64 never passes the right month and the scan only
        // moves forward: day index 59 of a common year stops at 3, giving March 1.
        int monthIndex = dayNumber >> 6;
        while (dayNumber >= daysToMonth[monthIndex]) {
            monthIndex++;
        }
        month = monthIndex;
        day = dayNumber - daysToMonth[monthIndex - 1] + 1;
    }
}
