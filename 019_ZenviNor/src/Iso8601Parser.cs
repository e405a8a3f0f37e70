/// <summary>
/// Parses a date and time from a slice of a char array into public fields: a four-digit year, '-',
/// month, '-', day, 'T', hh:mm:ss, an optional fraction after '.', and an optional zone. The fixed
/// parts are found by adding static offset fields to the slice start. end marks one past the slice,
/// and every character read is checked against it. TryParse runs the date, then the 'T', then the
/// time and zone, and stops at the first failure. It succeeds only if the zone step finishes
/// exactly at end. Fields set before a failure keep their values.
/// </summary>
internal struct Iso8601Parser
{
    public int year;
    public int month;
    public int day;
    public int hour;
    public int minute;
    public int second;
    public int fraction;
    public int offsetHours;
    public int offsetMinutes;
    public CadZoneKind zoneKind;
    private char[] text;
    private int end;
    /// <summary>
    /// Looked up at 7 minus the number of fraction digits read, to scale a short fraction.
    /// </summary>
    private static readonly int[] fractionMultipliers;
    private static readonly int firstDashOffset;
    private static readonly int monthOffset;
    private static readonly int secondDashOffset;
    private static readonly int dayOffset;
    private static readonly int timeSeparatorOffset;
    private static readonly int timeOffset;
    private static readonly int firstColonOffset;
    private static readonly int minuteOffset;
    private static readonly int secondColonOffset;
    private static readonly int secondOffset;
    private static readonly int timeLength;
    private static readonly int zoneHourOffset;
    private static readonly int zoneLength;
    public bool TryParse(char[] a, int b, int c)
    {
        this.text = a;
        // end is exclusive: b is the first index and c the length.
        this.end = b + c;
        if (this.ParseDate(b) && this.IsChar(timeSeparatorOffset + b, 'T') && this.ParseTimeAndZone(timeOffset + b))
        {
            return true;
        }
        return false;
    }
    private bool ParseDate(int a)
    {
        ref Iso8601Parser local = ref this;
        // Each check runs only after the previous one passed. Year at least 1 and month 1 to 12
        // are verified first, which keeps DaysInMonth within the arguments it accepts. Day 29 in
        // month 2 therefore passes only in a leap year.
        if (local.ParseFourDigits(a, out local.year) && 1 <= local.year && this.IsChar(a + firstDashOffset, '-') && this.ParseTwoDigits(a + monthOffset, out local.month) && 1 <= local.month && local.month <= 12 && this.IsChar(a + secondDashOffset, '-') && this.ParseTwoDigits(a + dayOffset, out local.day) && 1 <= local.day)
        {
            return local.day <= System.DateTime.DaysInMonth(local.year, local.month);
        }
        return false;
    }
    private bool ParseTimeAndZone(int a)
    {
        ref Iso8601Parser local = ref this;
        if (!local.ParseTime(ref a))
        {
            return false;
        }
        return local.ParseZone(a);
    }
    private bool ParseTime(ref int a)
    {
        // Hour 24 is accepted only as 24:00:00. Minutes and seconds must be below 60, so a second
        // value of 60 is rejected.
        if (!this.ParseTwoDigits(a, out this.hour) || this.hour > 24 || !this.IsChar(a + firstColonOffset, ':') || !this.ParseTwoDigits(a + minuteOffset, out this.minute) || this.minute >= 60 || !this.IsChar(a + secondColonOffset, ':') || !this.ParseTwoDigits(a + secondOffset, out this.second) || this.second >= 60 || this.hour == 24 && (this.minute != 0 || this.second != 0))
        {
            return false;
        }
        // a now points just past the seconds, where a '.', a zone or the end of the slice may
        // follow.
        a = a + timeLength;
        if (this.IsChar(a, '.'))
        {
            this.fraction = 0;
            int num = 0;
            // Reads at most seven digits. The loop stops at a non-digit, at end, or after the
            // seventh digit, leaving a on the first character not read.
            while (++a < this.end && num < 7)
            {
                int num2 = this.text[a] - 48;
                if (num2 < 0 || num2 > 9)
                {
                    break;
                }
                this.fraction = this.fraction * 10 + num2;
                num++;
            }
            // Example: '.5' reads one digit, so fraction 5 is multiplied by
            // fractionMultipliers[6]. A '.' followed by no digits fails.
            if (num < 7)
            {
                if (num == 0)
                {
                    return false;
                }
                this.fraction *= fractionMultipliers[7 - num];
            }
            // At 24:00:00 only a zero fraction is allowed.
            if (this.hour == 24 && this.fraction != 0)
            {
                return false;
            }
        }
        return true;
    }
    private bool ParseZone(int a)
    {
        // When no characters remain there is no zone, and zoneKind keeps its earlier value.
        if (a < this.end)
        {
            char c = this.text[a];
            if (c == 'Z' || c == 'z')
            {
                this.zoneKind = CadZoneKind.Utc;
                a++;
            }
            else
            {
                // a + 2 < end requires at least three characters to remain; the hour digits are
                // read at zoneHourOffset from a.
                if (a + 2 < this.end && this.ParseTwoDigits(a + zoneHourOffset, out this.offsetHours) && this.offsetHours <= 99)
                {
                    // Only '+' or '-' sets a zone kind and advances a by zoneLength.
                    if (c != '+')
                    {
                        if (c == '-')
                        {
                            this.zoneKind = CadZoneKind.WestOfUtc;
                            a += zoneLength;
                        }
                    }
                    else
                    {
                        this.zoneKind = CadZoneKind.EastOfUtc;
                        a += zoneLength;
                    }
                }
                // Optional offset minutes, with or without a leading ':'.
                if (a < this.end)
                {
                    if (this.IsChar(a, ':'))
                    {
                        a++;
                        if (a + 1 < this.end && this.ParseTwoDigits(a, out this.offsetMinutes) && this.offsetMinutes <= 99)
                        {
                            a += 2;
                        }
                    }
                    else if (a + 1 < this.end && this.ParseTwoDigits(a, out this.offsetMinutes) && this.offsetMinutes <= 99)
                    {
                        a += 2;
                    }
                }
            }
        }
        // Success requires the whole slice to have been consumed.
        return a == this.end;
    }
    private bool ParseFourDigits(int a, out int b)
    {
        // a + 3 < end ensures that all four characters lie inside the slice.
        if (a + 3 < this.end)
        {
            int num = this.text[a] - 48;
            int num2 = this.text[a + 1] - 48;
            int num3 = this.text[a + 2] - 48;
            int num4 = this.text[a + 3] - 48;
            if (0 <= num && num < 10 && 0 <= num2 && num2 < 10 && 0 <= num3 && num3 < 10 && 0 <= num4 && num4 < 10)
            {
                // For example, '1', '2', '3', '4' gives ((1*10+2)*10+3)*10+4 = 1234.
                b = ((num * 10 + num2) * 10 + num3) * 10 + num4;
                return true;
            }
        }
        b = 0;
        return false;
    }
    private bool ParseTwoDigits(int a, out int b)
    {
        if (a + 1 < this.end)
        {
            // Subtracting 48, the code of '0', turns a digit character into its value; any result
            // outside 0 to 9 means the character is not a digit.
            int num = this.text[a] - 48;
            int num2 = this.text[a + 1] - 48;
            if (0 <= num && num < 10 && 0 <= num2 && num2 < 10)
            {
                b = num * 10 + num2;
                return true;
            }
        }
        b = 0;
        return false;
    }
    private bool IsChar(int a, char b)
    {
        int num = a;
        ref Iso8601Parser local = ref this;
        // A position at or past end counts as a mismatch, so no exception is thrown.
        if (num >= local.end)
        {
            return false;
        }
        return local.text[a] == b;
    }
}
