/// <summary>
/// Wraps a DateTime kept in encoded form: every constructor and setter passes the value through
/// DateTimeStore.Encode. Every member that reads the value decodes it first and then delegates to
/// the matching DateTime member, so results follow DateTime's own rules. Only GetFenced and
/// SetFenced add a full memory barrier; Get and Set do not. Members returning a DateTime, TimeSpan
/// or text work on the decoded copy and never change the stored value.
/// </summary>
internal struct VolatileDateTime
{
    /// <summary>
    /// A default(VolatileDateTime) holds null here, unlike Reset, which stores an encoded default
    /// DateTime.
    /// </summary>
    private System.Nullable<long> value;

    /// <summary>
    /// Parses the text through DateTimeStore.Parse, then encodes the result.
    /// </summary>
    public VolatileDateTime(string text) => value = DateTimeStore.Encode(DateTimeStore.Parse(text));

    /// <summary>
    /// The ticks form a DateTime of Unspecified kind. The DateTime constructor throws for ticks
    /// outside its range.
    /// </summary>
    public VolatileDateTime(long ticks) => value = DateTimeStore.Encode(new System.DateTime(ticks));

    public VolatileDateTime(long ticks, System.DateTimeKind kind) => value = DateTimeStore.Encode(new System.DateTime(ticks, kind));

    public VolatileDateTime(int year, int month, int day) => value = DateTimeStore.Encode(new System.DateTime(year, month, day));

    /// <summary>
    /// The calendar overloads read year, month and day in that calendar and convert them to the
    /// Gregorian ticks that DateTime stores.
    /// </summary>
    public VolatileDateTime(int year, int month, int day, System.Globalization.Calendar calendar) => value = DateTimeStore.Encode(new System.DateTime(year, month, day, calendar));

    public VolatileDateTime(int year, int month, int day, int hour, int minute, int second) => value = DateTimeStore.Encode(new System.DateTime(year, month, day, hour, minute, second));

    public VolatileDateTime(int year, int month, int day, int hour, int minute, int second, System.DateTimeKind kind) => value = DateTimeStore.Encode(new System.DateTime(year, month, day, hour, minute, second, kind));

    public VolatileDateTime(int year, int month, int day, int hour, int minute, int second, System.Globalization.Calendar calendar) => value = DateTimeStore.Encode(new System.DateTime(year, month, day, hour, minute, second, calendar));

    public VolatileDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond, System.DateTimeKind kind) => value = DateTimeStore.Encode(new System.DateTime(year, month, day, hour, minute, second, millisecond, kind));

    public VolatileDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond, System.Globalization.Calendar calendar) => value = DateTimeStore.Encode(new System.DateTime(year, month, day, hour, minute, second, millisecond, calendar));

    public VolatileDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond, System.Globalization.Calendar calendar, System.DateTimeKind kind) => value = DateTimeStore.Encode(new System.DateTime(year, month, day, hour, minute, second, millisecond, calendar, kind));

    /// <summary>
    /// A plain read with no fence.
    /// </summary>
    public System.DateTime Get() => DateTimeStore.Decode(value);

    public void Set(System.DateTime dateTime) => value = DateTimeStore.Encode(dateTime);

    /// <summary>
    /// The barrier after the decode keeps later memory operations from moving ahead of this read.
    /// </summary>
    public System.DateTime GetFenced()
    {
        System.DateTime result = DateTimeStore.Decode(value);
        System.Threading.Thread.MemoryBarrier();
        return result;
    }

    public void SetFenced(System.DateTime dateTime)
    {
        // The barrier before the write keeps earlier memory operations from moving after it.
        System.Threading.Thread.MemoryBarrier();
        value = DateTimeStore.Encode(dateTime);
    }

    /// <summary>
    /// Stores the encoded default DateTime (zero ticks), not null.
    /// </summary>
    public void Reset() => value = DateTimeStore.Encode(default(System.DateTime));

    /// <summary>
    /// Hash, equality and comparison all come from the decoded DateTime, which uses ticks only.
    /// Values that differ just in Kind are therefore equal and hash alike.
    /// </summary>
    public int HashValue() => DateTimeStore.Decode(value).GetHashCode();

    public bool EqualsValue(System.DateTime other) => DateTimeStore.Decode(value).Equals(other);

    /// <summary>
    /// DateTime.Equals(object) returns false for anything that isn't a boxed DateTime.
    /// </summary>
    public bool Matches(object other) => DateTimeStore.Decode(value).Equals(other);

    public int CompareValue(System.DateTime other) => DateTimeStore.Decode(value).CompareTo(other);

    /// <summary>
    /// DateTime.CompareTo(object) ranks null as smaller and throws ArgumentException for a
    /// non-DateTime argument.
    /// </summary>
    public int CompareObject(object other) => DateTimeStore.Decode(value).CompareTo(other);

    /// <summary>
    /// A constant, so no decode is needed.
    /// </summary>
    public System.TypeCode GetTypeCode() => System.TypeCode.DateTime;

    /// <summary>
    /// Uses the current culture's default format.
    /// </summary>
    public string ToText() => DateTimeStore.Decode(value).ToString();

    public string ToFormatted(string format) => DateTimeStore.Decode(value).ToString(format);

    public string ToCultured(System.IFormatProvider provider) => DateTimeStore.Decode(value).ToString(provider);

    public string ToFormattedCultured(string format, System.IFormatProvider provider) => DateTimeStore.Decode(value).ToString(format, provider);

    /// <summary>
    /// The Add and Subtract members return a new DateTime and leave the stored value unchanged;
    /// call Set to keep the result. A result outside DateTime's range throws.
    /// </summary>
    public System.DateTime AddSpan(System.TimeSpan span) => DateTimeStore.Decode(value).Add(span);

    public System.DateTime AddTicks2(long ticks) => DateTimeStore.Decode(value).AddTicks(ticks);

    /// <summary>
    /// AddYears and AddMonths clamp the day to the target month's length, so day 31 plus one month
    /// into a 30-day month gives day 30.
    /// </summary>
    public System.DateTime AddYears2(int years) => DateTimeStore.Decode(value).AddYears(years);

    public System.DateTime AddMonths2(int months) => DateTimeStore.Decode(value).AddMonths(months);

    /// <summary>
    /// Fractional amounts are converted to ticks before adding.
    /// </summary>
    public System.DateTime AddDays2(double days) => DateTimeStore.Decode(value).AddDays(days);

    public System.DateTime AddHours2(double hours) => DateTimeStore.Decode(value).AddHours(hours);

    public System.DateTime AddMinutes2(double minutes) => DateTimeStore.Decode(value).AddMinutes(minutes);

    public System.DateTime AddSeconds2(double seconds) => DateTimeStore.Decode(value).AddSeconds(seconds);

    public System.DateTime AddMilliseconds2(double milliseconds) => DateTimeStore.Decode(value).AddMilliseconds(milliseconds);

    public string[] GetDateFormats() => DateTimeStore.Decode(value).GetDateTimeFormats();

    public string[] GetDateFormatsByChar(char format) => DateTimeStore.Decode(value).GetDateTimeFormats(format);

    public string[] GetDateFormatsCulture(System.IFormatProvider provider) => DateTimeStore.Decode(value).GetDateTimeFormats(provider);

    public string[] GetDateFormatsByCharCulture(char format, System.IFormatProvider provider) => DateTimeStore.Decode(value).GetDateTimeFormats(format, provider);

    /// <summary>
    /// Uses the local time zone, and a Utc-kind value gives false.
    /// </summary>
    public bool IsDaylightTime() => DateTimeStore.Decode(value).IsDaylightSavingTime();

    public System.DateTime SubtractSpan(System.TimeSpan span) => DateTimeStore.Decode(value).Subtract(span);

    /// <summary>
    /// Subtracts ticks without regard to Kind.
    /// </summary>
    public System.TimeSpan SubtractValue(System.DateTime other) => DateTimeStore.Decode(value).Subtract(other);

    /// <summary>
    /// ToBinary keeps Kind in the result, unlike TicksValue.
    /// </summary>
    public long ToBinaryValue() => DateTimeStore.Decode(value).ToBinary();

    /// <summary>
    /// Converts to UTC first, treating an Unspecified kind as local time, and throws for values
    /// before the file-time epoch.
    /// </summary>
    public long ToFileTimeValue() => DateTimeStore.Decode(value).ToFileTime();

    /// <summary>
    /// Treats an Unspecified kind as already being UTC.
    /// </summary>
    public long ToFileTimeUtcValue() => DateTimeStore.Decode(value).ToFileTimeUtc();

    /// <summary>
    /// Unspecified is treated as UTC, and a Local value comes back unchanged.
    /// </summary>
    public System.DateTime ToLocalValue() => DateTimeStore.Decode(value).ToLocalTime();

    /// <summary>
    /// Unspecified is treated as local time, and a Utc value comes back unchanged.
    /// </summary>
    public System.DateTime ToUniversalValue() => DateTimeStore.Decode(value).ToUniversalTime();

    public string ToLongDateText() => DateTimeStore.Decode(value).ToLongDateString();

    public string ToLongTimeText() => DateTimeStore.Decode(value).ToLongTimeString();

    public string ToShortDateText() => DateTimeStore.Decode(value).ToShortDateString();

    public string ToShortTimeText() => DateTimeStore.Decode(value).ToShortTimeString();

    /// <summary>
    /// OLE Automation form: whole days plus the time as a fraction of a day.
    /// </summary>
    public double ToOleDate() => DateTimeStore.Decode(value).ToOADate();

    public long TicksValue() => DateTimeStore.Decode(value).Ticks;

    /// <summary>
    /// The same date with the time of day set to zero; Kind is kept.
    /// </summary>
    public System.DateTime DatePart() => DateTimeStore.Decode(value).Date;

    public int YearPart() => DateTimeStore.Decode(value).Year;

    public int MonthPart() => DateTimeStore.Decode(value).Month;

    public int DayPart() => DateTimeStore.Decode(value).Day;

    public int HourPart() => DateTimeStore.Decode(value).Hour;

    public int MinutePart() => DateTimeStore.Decode(value).Minute;

    public int SecondPart() => DateTimeStore.Decode(value).Second;

    public int MillisecondPart() => DateTimeStore.Decode(value).Millisecond;

    public System.DayOfWeek DayOfWeekValue() => DateTimeStore.Decode(value).DayOfWeek;

    public int DayOfYearValue() => DateTimeStore.Decode(value).DayOfYear;

    public System.TimeSpan TimeOfDayValue() => DateTimeStore.Decode(value).TimeOfDay;

    public System.DateTimeKind KindValue() => DateTimeStore.Decode(value).Kind;
}
