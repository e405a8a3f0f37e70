/*
 * Converts DateTime values to and from text in three forms: an ISO 8601 style timestamp, a
 * '/'-delimited millisecond count from UnixEpochTicks with an optional offset, and any
 * caller-supplied exact format. Parsing picks the form from the text's first character and length.
 * Every successful parse ends in ConvertKind, which sets the DateTimeKind the caller's
 * DateTimeConversion asks for. Writing fills a caller-supplied char buffer and returns the
 * position after the last character, so the caller must size the buffer. Year, month and day are
 * derived from ticks with Gregorian cycle arithmetic.
 */
using System;


internal static class DateFormatter
{
  internal static readonly long UnixEpochTicks;
  private static readonly int[] DaysToMonth365;
  private static readonly int[] DaysToMonth366;

  /// <summary>
  /// Uses the machine's current time zone, so the result depends on where the code runs.
  /// </summary>
  public static TimeSpan GetLocalUtcOffset(this DateTime dateTime) => TimeZone.CurrentTimeZone.GetUtcOffset(dateTime);

  /// <summary>
  /// RoundtripKind returns the value untouched, Unspecified keeps the ticks and only drops the
  /// kind, and any other enum value throws ArgumentException.
  /// </summary>
  internal static DateTime ConvertKind(DateTime value, DateTimeConversion conversion)
  {
    switch (conversion)
    {
      case DateTimeConversion.Local:
        value = DateFormatter.SwitchToLocalTime(value);
        break;
      case DateTimeConversion.Utc:
        value = DateFormatter.SwitchToUtcTime(value);
        break;
      case DateTimeConversion.Unspecified:
        value = new DateTime(value.Ticks, DateTimeKind.Unspecified);
        break;
      case DateTimeConversion.RoundtripKind:
        break;
      default:
        throw new ArgumentException(ResourceStrings2.GetString(-922958869));
    }
    return value;
  }

  /// <summary>
  /// An Unspecified value is relabelled Local with the same ticks rather than shifted; only a Utc
  /// value is actually converted. SwitchToUtcTime mirrors this.
  /// </summary>
  private static DateTime SwitchToLocalTime(DateTime value)
  {
    switch (value.Kind)
    {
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

  private static DateTime SwitchToUtcTime(DateTime value)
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

  /// <summary>
  /// Utc values and the two DateTime extremes ignore the offset. Otherwise the offset is subtracted
  /// and the result clamped to DateTime's tick range, where 3155378975999999999 is
  /// DateTime.MaxValue.Ticks. For example, 10:00 at +02:00 yields the ticks of 08:00.
  /// </summary>
  private static long ToUniversalTicks(DateTime dateTime, TimeSpan offset)
  {
    if (dateTime.Kind == DateTimeKind.Utc || dateTime == DateTime.MaxValue || dateTime == DateTime.MinValue)
      return dateTime.Ticks;
    long ticks = dateTime.Ticks - offset.Ticks;
    if (ticks > 3155378975999999999L)
      return 3155378975999999999L;
    return ticks < 0L ? 0L : ticks;
  }

  internal static long GetUnixMilliseconds(DateTime dateTime, TimeSpan offset) => DateFormatter.UniversalTicksToUnixMilliseconds(DateFormatter.ToUniversalTicks(dateTime, offset));

  /// <summary>
  /// There are ten thousand ticks per millisecond, and the division truncates toward zero, so 15000
  /// ticks before UnixEpochTicks give -1, not -2.
  /// </summary>
  private static long UniversalTicksToUnixMilliseconds(long universalTicks) => (universalTicks - DateFormatter.UnixEpochTicks) / 10000L;

  /// <summary>
  /// Reverses the conversion above and always labels the result Utc. Ticks outside DateTime's range
  /// make the constructor throw.
  /// </summary>
  internal static DateTime FromUnixMilliseconds(long milliseconds) => new DateTime(milliseconds * 10000L + DateFormatter.UnixEpochTicks, DateTimeKind.Utc);

  internal static bool TryParseIsoDateTime(CharSegment text, DateTimeConversion conversion, out DateTime dateTime)
  {
    Iso8601Parser parser = default(Iso8601Parser);
    if (!parser.TryParse(text.GetChars(), text.GetOffset(), text.GetLength()))
    {
      dateTime = new DateTime();
      return false;
    }
    DateTime parsed = DateFormatter.CreateDateTime(parser);
    // Any other zone kind leaves the value as CreateDateTime built it, with Unspecified kind. A
    // west offset is added and an east offset subtracted to reach UTC, and the result is then made
    // local: 10:00 five hours west becomes 15:00 UTC. If that step leaves DateTime's range, the
    // local offset is applied to the out-of-range ticks instead, and the result is clamped and
    // labelled Local.
    switch (parser.zoneKind)
    {
      case CadZoneKind.Utc:
        parsed = new DateTime(parsed.Ticks, DateTimeKind.Utc);
        break;
      case CadZoneKind.LocalWestOfUtc:
        TimeSpan westOffset = new TimeSpan(parser.offsetHours, parser.offsetMinutes, 0);
        long westTicks = parsed.Ticks + westOffset.Ticks;
        if (westTicks <= DateTime.MaxValue.Ticks)
        {
          parsed = new DateTime(westTicks, DateTimeKind.Utc);
          parsed = parsed.ToLocalTime();
          break;
        }
        westTicks += DateFormatter.GetLocalUtcOffset(parsed).Ticks;
        if (westTicks > DateTime.MaxValue.Ticks)
          westTicks = DateTime.MaxValue.Ticks;
        parsed = new DateTime(westTicks, DateTimeKind.Local);
        break;
      case CadZoneKind.LocalEastOfUtc:
        TimeSpan eastOffset = new TimeSpan(parser.offsetHours, parser.offsetMinutes, 0);
        long eastTicks = parsed.Ticks - eastOffset.Ticks;
        if (eastTicks >= DateTime.MinValue.Ticks)
        {
          parsed = new DateTime(eastTicks, DateTimeKind.Utc);
          parsed = parsed.ToLocalTime();
          break;
        }
        eastTicks += DateFormatter.GetLocalUtcOffset(parsed).Ticks;
        if (eastTicks < DateTime.MinValue.Ticks)
          eastTicks = DateTime.MinValue.Ticks;
        parsed = new DateTime(eastTicks, DateTimeKind.Local);
        break;
    }
    dateTime = DateFormatter.ConvertKind(parsed, conversion);
    return true;
  }

  private static DateTime CreateDateTime(Iso8601Parser parser)
  {
    bool isEndOfDay;
    // Hour 24 means the end of the day. The value is built at hour 0, and one day is added after
    // the fraction, so 24:00 equals 00:00 on the next day.
    if (parser.hour == 24)
    {
      isEndOfDay = true;
      parser.hour = 0;
    }
    else
      isEndOfDay = false;
    DateTime dateTime = new DateTime(parser.year, parser.month, parser.day, parser.hour, parser.minute, parser.second);
    DateTime withFraction = dateTime.AddTicks(parser.fraction);
    return isEndOfDay ? withFraction.AddDays(1.0) : withFraction;
  }

  internal static bool TryParseDateTime(CharSegment text, DateTimeConversion conversion, string format, System.Globalization.CultureInfo culture, out DateTime dateTime)
  {
    if (text.GetLength() > 0)
    {
      // Indexes are absolute in the underlying array, so position 10 is counted from the segment's
      // offset. A '/' start tries the millisecond form, and a digit start with 'T' at position 10
      // tries ISO. If either of these fails, a non-empty format is still tried.
      int index = text.GetOffset();
      if (text[index] == '/')
      {
        if (text.GetLength() >= 9 && SegmentExtensions.StartsWithAt(text, ResourceStrings2.GetString(-922958893)) && SegmentExtensions.EndsWithAt(text, ResourceStrings2.GetString(-922958938)) && DateFormatter.TryParseMicrosoftDateTime(text, conversion, out dateTime))
          return true;
      }
      else if (text.GetLength() >= 19 && text.GetLength() <= 40 && char.IsDigit(text[index]) && text[index + 10] == 'T' && DateFormatter.TryParseIsoDateTime(text, conversion, out dateTime))
        return true;
      if (!StringHelpers.IsNullOrEmpty(format) && DateFormatter.TryParseExact(text.ToString(), conversion, format, culture, out dateTime))
        return true;
    }
    dateTime = new DateTime();
    return false;
  }

  internal static bool TryParseDateTime(string text, DateTimeConversion conversion, string format, System.Globalization.CultureInfo culture, out DateTime dateTime)
  {
    if (text.Length > 0)
    {
      // Uses the same dispatch as the CharSegment overload, but the ISO branch calls
      // DateTime.TryParseExact with RoundtripKind instead of Iso8601Parser.
      if (text[0] == '/')
      {
        if (text.Length >= 9 && text.StartsWith(ResourceStrings2.GetString(-922958893), StringComparison.Ordinal) && text.EndsWith(ResourceStrings2.GetString(-922958938), StringComparison.Ordinal) && DateFormatter.TryParseMicrosoftDateTime(new CharSegment(text.ToCharArray(), 0, text.Length), conversion, out dateTime))
          return true;
      }
      else if (text.Length >= 19 && text.Length <= 40 && char.IsDigit(text[0]) && text[10] == 'T' && DateTime.TryParseExact(text, ResourceStrings2.GetString(-922958931), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out dateTime))
      {
        dateTime = DateFormatter.ConvertKind(dateTime, conversion);
        return true;
      }
      if (!StringHelpers.IsNullOrEmpty(format) && DateFormatter.TryParseExact(text, conversion, format, culture, out dateTime))
        return true;
    }
    dateTime = new DateTime();
    return false;
  }

  private static bool TryParseMicrosoftDate(
    CharSegment text,
    out long milliseconds,
    out TimeSpan offset,
    out DateTimeKind kind)
  {
    kind = DateTimeKind.Utc;
    // The sign search starts at position 7, one past the first digit position, so a minus at
    // position 6 stays part of the number. A sign that is found marks the value Local and ends the
    // digits; without one, the digits end two characters before the end of the text.
    int index = SegmentExtensions.IndexOfChar(text, '+', 7, text.GetLength() - 8);
    if (index == -1)
      index = SegmentExtensions.IndexOfChar(text, '-', 7, text.GetLength() - 8);
    if (index != -1)
    {
      kind = DateTimeKind.Local;
      if (!DateFormatter.TryReadOffset(text, index + text.GetOffset(), out offset))
      {
        milliseconds = 0L;
        return false;
      }
    }
    else
    {
      offset = TimeSpan.Zero;
      index = text.GetLength() - 2;
    }
    return TypeCodes.ParseInt64(text.GetChars(), 6 + text.GetOffset(), index - 6, out milliseconds) == ParseResult.Success;
  }

  private static bool TryParseMicrosoftDateTime(CharSegment text, DateTimeConversion conversion, out DateTime dateTime)
  {
    long milliseconds;
    TimeSpan offset;
    DateTimeKind kind;
    if (!DateFormatter.TryParseMicrosoftDate(text, out milliseconds, out offset, out kind))
    {
      dateTime = new DateTime();
      return false;
    }
    // The instant is always built as UTC; a Local kind then converts it to the machine's local
    // time with ToLocalTime.
    DateTime utcDateTime = DateFormatter.FromUnixMilliseconds(milliseconds);
    DateTime converted;
    switch (kind)
    {
      case DateTimeKind.Unspecified:
        converted = DateTime.SpecifyKind(utcDateTime.ToLocalTime(), DateTimeKind.Unspecified);
        break;
      case DateTimeKind.Local:
        converted = utcDateTime.ToLocalTime();
        break;
      default:
        converted = utcDateTime;
        break;
    }
    dateTime = DateFormatter.ConvertKind(converted, conversion);
    return true;
  }

  private static bool TryParseExact(
    string text,
    DateTimeConversion conversion,
    string format,
    System.Globalization.CultureInfo culture,
    out DateTime dateTime)
  {
    DateTime parsed;
    if (DateTime.TryParseExact(text, format, culture, System.Globalization.DateTimeStyles.RoundtripKind, out parsed))
    {
      parsed = DateFormatter.ConvertKind(parsed, conversion);
      dateTime = parsed;
      return true;
    }
    dateTime = new DateTime();
    return false;
  }

  /// <summary>
  /// Expects a sign at startIndex followed by two hour digits. Two minute digits, with no colon,
  /// are read only when more than five characters remain, so -0130 gives minus 1 hour 30 minutes.
  /// </summary>
  private static bool TryReadOffset(CharSegment text, int startIndex, out TimeSpan offset)
  {
    bool isNegative = text[startIndex] == '-';
    int hours;
    if (TypeCodes.ParseInt32(text.GetChars(), startIndex + 1, 2, out hours) != ParseResult.Success)
    {
      offset = new TimeSpan();
      return false;
    }
    int minutes = 0;
    if (text.GetLength() - startIndex > 5 && TypeCodes.ParseInt32(text.GetChars(), startIndex + 3, 2, out minutes) != ParseResult.Success)
    {
      offset = new TimeSpan();
      return false;
    }
    offset = TimeSpan.FromHours((double) hours) + TimeSpan.FromMinutes((double) minutes);
    if (isNegative)
      offset = offset.Negate();
    return true;
  }

  internal static int WriteDateTime(
    char[] buffer,
    int start,
    DateTime value,
    TimeSpan? offset,
    DateTimeKind kind,
    DateTimeFormat format)
  {
    int position = start;
    // The Microsoft form is a 7-character prefix, the millisecond count, an offset for Local
    // values and for Unspecified values other than the extremes, and a 3-character suffix. When no
    // offset is passed, the machine's offset for the value is used both for the count and for the
    // written offset.
    if (format == DateTimeFormat.MicrosoftDateFormat)
    {
      TimeSpan utcOffset = offset ?? DateFormatter.GetLocalUtcOffset(value);
      long milliseconds = DateFormatter.GetUnixMilliseconds(value, utcOffset);
      ResourceStrings2.GetString(-922958966).CopyTo(0, buffer, position, 7);
      position += 7;
      string text = milliseconds.ToString(System.Globalization.CultureInfo.InvariantCulture);
      text.CopyTo(0, buffer, position, text.Length);
      position += text.Length;
      switch (kind)
      {
        case DateTimeKind.Unspecified:
          if (value != DateTime.MaxValue && value != DateTime.MinValue)
            position = DateFormatter.WriteOffset(buffer, position, utcOffset, format);
          break;
        case DateTimeKind.Local:
          position = DateFormatter.WriteOffset(buffer, position, utcOffset, format);
          break;
      }
      ResourceStrings2.GetString(-922958948).CopyTo(0, buffer, position, 3);
      position += 3;
    }
    else
    {
      // In the ISO form, Utc gets 'Z', Local gets an offset and Unspecified gets nothing.
      position = DateFormatter.WriteIsoDateTime(buffer, position, value);
      if (kind != DateTimeKind.Utc)
      {
        if (kind == DateTimeKind.Local)
          position = DateFormatter.WriteOffset(buffer, position, offset ?? DateFormatter.GetLocalUtcOffset(value), format);
      }
      else
        buffer[position++] = 'Z';
    }
    return position;
  }

  internal static int WriteIsoDateTime(char[] buffer, int start, DateTime value)
  {
    // Always writes the 19 characters of date and time to whole seconds; a fraction is appended
    // only when it is non-zero.
    int length = 19;
    int year;
    int month;
    int day;
    DateFormatter.GetDateValues(value, out year, out month, out day);
    DateFormatter.CopyIntToCharArray(buffer, start, year, 4);
    buffer[start + 4] = '-';
    DateFormatter.CopyIntToCharArray(buffer, start + 5, month, 2);
    buffer[start + 7] = '-';
    DateFormatter.CopyIntToCharArray(buffer, start + 8, day, 2);
    buffer[start + 10] = 'T';
    DateFormatter.CopyIntToCharArray(buffer, start + 11, value.Hour, 2);
    buffer[start + 13] = ':';
    DateFormatter.CopyIntToCharArray(buffer, start + 14, value.Minute, 2);
    buffer[start + 16] = ':';
    DateFormatter.CopyIntToCharArray(buffer, start + 17, value.Second, 2);
    // Sub-second ticks take up to 7 digits, and trailing zeros are dropped, so 1230000 becomes 123
    // with 3 digits and is written as .123.
    int fraction = (int) (value.Ticks % 10000000L);
    if (fraction != 0)
    {
      int digits;
      for (digits = 7; fraction % 10 == 0; fraction /= 10)
        --digits;
      buffer[start + 19] = '.';
      DateFormatter.CopyIntToCharArray(buffer, start + 20, fraction, digits);
      length += digits + 1;
    }
    return start + length;
  }

  private static void CopyIntToCharArray(char[] buffer, int start, int value, int digits)
  {
    // Fills the digits right to left with zero padding and drops higher digits that do not fit: 7
    // with 2 digits gives 07, and 123 with 2 digits gives 23.
    for (int index = digits - 1; index >= 0; --index)
    {
      buffer[start + index] = (char) (value % 10 + 48);
      value /= 10;
    }
  }

  internal static int WriteOffset(char[] buffer, int start, TimeSpan offset, DateTimeFormat format)
  {
    // The sign comes from the whole offset, so -00:30 keeps its minus even though the hour part is
    // 0. The colon is written only for IsoDateFormat, and seconds are ignored.
    buffer[start++] = offset.Ticks < 0L ? '-' : '+';
    int hours = Math.Abs(offset.Hours);
    DateFormatter.CopyIntToCharArray(buffer, start, hours, 2);
    start += 2;
    if (format == DateTimeFormat.IsoDateFormat)
      buffer[start++] = ':';
    int minutes = Math.Abs(offset.Minutes);
    DateFormatter.CopyIntToCharArray(buffer, start, minutes, 2);
    return start + 2;
  }

  private static void GetDateValues(DateTime value, out int year, out int month, out int day)
  {
    // There are 864000000000 ticks per day, and the day count is reduced by whole cycles of 146097
    // days per 400 years, 36524 per century and 1461 per four years.
    int days = (int) (value.Ticks / 864000000000L);
    int periods400 = days / 146097;
    days -= periods400 * 146097;
    int periods100 = days / 36524;
    // The last day of a 400-year cycle would count as a fifth century, so the clamp keeps it in
    // the fourth. The years == 4 clamp does the same for the last day of a leap year.
    if (periods100 == 4)
      periods100 = 3;
    days -= periods100 * 36524;
    int periods4 = days / 1461;
    days -= periods4 * 1461;
    int years = days / 365;
    if (years == 4)
      years = 3;
    year = periods400 * 400 + periods100 * 100 + periods4 * 4 + years + 1;
    days -= years * 365;
    // The fourth year of a four-year block is a leap year unless it is the 100th year of a century
    // (periods4 of 24). The exception is the fourth century, where that year is the 400th.
    int[] daysToMonth = years == 3 && (periods4 != 24 || periods100 == 3) ? DateFormatter.DaysToMonth366 : DateFormatter.DaysToMonth365;
    // Starts the scan at days / 64 and steps forward to the first table entry greater than days.
    // That index is the month, and the entry before it gives the day.
    int index = days >> 6;
    while (days >= daysToMonth[index])
      ++index;
    month = index;
    day = days - daysToMonth[index - 1] + 1;
  }
}
