/*
 * Evaluates spreadsheet date functions on cell arguments: date parts, month and week arithmetic,
 * differences between two serials, workday offsets and counts, and 30-day-month and year-fraction
 * day counts. Each internal entry point fills typed arrays from its arguments through
 * ValueFactory2 and returns the first error cell it gets. It then converts between serial numbers
 * and DateTime through the EvalContext. Weekends are a seven-bit mask where bit 6 is Sunday and
 * bit 0 is Saturday, tested as mask & (64 >> DayOfWeek), so 65 means Saturday plus Sunday. Holiday
 * ranges are read into sorted, deduplicated serials before AddWorkdays or the day counts walk the
 * calendar, and the class keeps no state.
 */
using System;
using System.Linq;

internal sealed class DateFunctions
{
    /// <summary>
    /// Returns one calendar or clock field of a single date argument, chosen by function; a
    /// function id not listed gives null rather than an error cell.
    /// </summary>
    internal static Cell2 DatePart(FunctionId function, Cell2[] args, EvalContext context)
    {
        DateTime[] dates = new DateTime[1];
        Cell2 error = ValueFactory2.FillDateArgs(args, context, 0, dates, ArgFlags.Standard);
        if (error != null)
        {
            return error;
        }
        DateTime dateTime;
        // Half a second is added before the fields are read, so a time within 500 ms of the next
        // second rounds up; 23:59:59.6 rolls the hour, minute, second and even the day over.
        dateTime = dates[0].AddMilliseconds(500.0);
        // Dates that land in 1899 after rounding report year 1900, month 1 and day 0 instead of
        // their own fields; HOUR, MINUTE and SECOND fall through to the normal switch.
        if (dateTime.Year == 1899)
        {
            switch (function)
            {
                case FunctionId.YEAR:
                    return new NumberValue(1900.0);
                case FunctionId.MONTH:
                    return NumberValue.One;
                case FunctionId.DAY:
                    return NumberValue.Zero;
            }
        }
        switch (function)
        {
            case FunctionId.YEAR:
                return new NumberValue(dateTime.Year);
            case FunctionId.MONTH:
                return new NumberValue(dateTime.Month);
            case FunctionId.DAY:
                return new NumberValue(dateTime.Day);
            case FunctionId.HOUR:
                return new NumberValue(dateTime.Hour);
            case FunctionId.MINUTE:
                return new NumberValue(dateTime.Minute);
            case FunctionId.SECOND:
                return new NumberValue(dateTime.Second);
            default:
                return null;
        }
    }

    /// <summary>
    /// Shared handler for EDATE, EOMONTH, WEEKDAY, WEEKNUM and ISOWEEKNUM. The first dateCount
    /// arguments are read as dates and any further ones as doubles into numbers, which stays null
    /// when there are none. EDATE and EOMONTH read numbers[0], so their callers must pass a month
    /// count; any other function id returns null.
    /// </summary>
    internal static Cell2 CalendarFunction(FunctionId function, Cell2[] args, EvalContext context, int dateCount, ArgFlags flags)
    {
        DateTime start;
        double[] numbers;
        DateTime[] dates = new DateTime[dateCount];
        Cell2 error = ValueFactory2.FillDateArgs(args, context, 0, dates, flags);
        if (error != null)
        {
            return error;
        }
        numbers = null;
        if (args.Length > dateCount)
        {
            numbers = new double[args.Length - dateCount];
            error = ValueFactory2.FillDoubleArgs(args, context, dateCount, numbers, flags);
            if (error != null)
            {
                return error;
            }
        }
        switch (function)
        {
            case FunctionId.EDATE:
                {
                    // Rounds to the nearest second, then drops the time so the result is a whole
                    // day. AddMonths keeps the day of month where it can and clamps it to the
                    // target month's last day, so 31 January plus one month gives the last day of
                    // February.
                    DateTime dateTime = dates[0].AddMilliseconds(500.0);
                    start = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
                    // The (int) cast truncates the month count toward zero, so 1.9 adds one month
                    // and -1.9 subtracts one.
                    NumberValue result = context.ToNumber(start.AddMonths((int)numbers[0]));
                    // A result whose serial is negative is reported as NumberInvalid rather than
                    // returned.
                    if (result.ToDouble() < 0.0)
                    {
                        return ErrorValue.NumberInvalid;
                    }
                    return result;
                }
            case FunctionId.EOMONTH:
                {
                    DateTime dateTime = dates[0].AddMilliseconds(500.0);
                    DateTime nextMonth;
                    // The month end is found as the first day of the month after the start, moved
                    // by the month count, minus one day: 15 January 2021 with count 1 gives 1
                    // February, then 1 March, then 28 February.
                    if (dateTime.Month != 12)
                    {
                        nextMonth = new DateTime(dateTime.Year, dateTime.Month + 1, 1);
                    }
                    else if (dateTime.Year == 1899)
                    {
                        if ((int)numbers[0] < 0)
                        {
                            return ErrorValue.NumberInvalid;
                        }
                        nextMonth = new DateTime(1900, 2, 1);
                    }
                    else
                    {
                        // December 9999 has no following month that DateTime can hold, so it is
                        // rejected before the constructor would throw.
                        if (dateTime.Year == 9999)
                        {
                            return ErrorValue.NumberInvalid;
                        }
                        nextMonth = new DateTime(dateTime.Year + 1, 1, 1);
                    }
                    NumberValue monthEnd = context.ToNumber(nextMonth.AddMonths((int)numbers[0]).AddDays(-1.0));
                    if (monthEnd.ToDouble() < 0.0)
                    {
                        return ErrorValue.NumberInvalid;
                    }
                    return monthEnd;
                }
            case FunctionId.WEEKDAY:
                {
                    DateTime date = dates[0].AddMilliseconds(500.0);
                    // Dates before LeapDayCutoff are moved back one serial day through ToSerial
                    // and ToDate before their day of week is taken.
                    if (date < LocaleConstants.LeapDayCutoff)
                    {
                        date = context.ToDate(context.ToSerial(date) - 1.0);
                    }
                    // Without a return-type argument the weekday uses type 1.
                    if (numbers != null)
                    {
                        return DateFunctions.WeekdayNumber((int)numbers[0], (int)date.DayOfWeek);
                    }
                    return DateFunctions.WeekdayNumber(1, (int)date.DayOfWeek);
                }
            case FunctionId.WEEKNUM:
                {
                    // firstDay is the DayOfWeek number (Sunday 0 to Saturday 6) on which each week
                    // starts. It stays Sunday when no return type is given, and types 12 to 16 map
                    // to Tuesday through Saturday by subtracting 10.
                    int firstDay = 0;
                    if (numbers != null)
                    {
                        switch ((int)numbers[0])
                        {
                            case 1:
                            case 17:
                                break;
                            case 2:
                            case 11:
                                firstDay = 1;
                                break;
                            case 12:
                            case 13:
                            case 14:
                            case 15:
                            case 16:
                                firstDay = (int)numbers[0] - 10;
                                break;
                            // Type 21 returns at once with an ISO-style week. It finds the
                            // Thursday of the date's Monday-to-Sunday week, counts days from 3
                            // January of that Thursday's year, and adds that day's DayOfWeek
                            // before dividing by seven. For Monday 4 January 2021 the Thursday is
                            // 7 January, 3 January 2021 is a Sunday (0) and one day has elapsed,
                            // so (1 + 0 + 6) / 7 gives week 1.
                            case 21:
                                {
                                    DateTime isoDate = dates[0];
                                    int thursdayOffset = 3;
                                    // Taking the weekday of the previous day makes a Sunday find
                                    // the Thursday three days before it and a Monday the one three
                                    // days after, so weeks run Monday to Sunday.
                                    DateTime thursday = isoDate.AddDays(-1.0);
                                    thursday = isoDate.AddDays((double)(thursdayOffset - (int)thursday.DayOfWeek));
                                    DateTime januaryThird = new DateTime(thursday.Year, 1, 3);
                                    TimeSpan elapsed = isoDate - januaryThird;
                                    return new NumberValue((elapsed.Days + (int)januaryThird.DayOfWeek + 6) / 7);
                                }
                            default:
                                return ErrorValue.NumberInvalid;
                        }
                    }
                    // Otherwise week 1 runs from 1 January up to the day before the first firstDay
                    // of the year, and later weeks are full seven-day blocks; firstWeekLength is
                    // the number of days in that first week.
                    DateTime yearStart = new DateTime(dates[0].Year, 1, 1);
                    TimeSpan sinceYearStart = dates[0] - yearStart;
                    int dayOfYear = (int)sinceYearStart.TotalDays + 1;
                    int yearStartDay = (int)yearStart.DayOfWeek;
                    int firstWeekLength = 0;
                    if (firstDay == yearStartDay)
                    {
                        firstWeekLength = 7;
                    }
                    else if (firstDay < yearStartDay)
                    {
                        firstWeekLength = 7 - (yearStartDay - firstDay);
                    }
                    else
                    {
                        firstWeekLength = firstDay - yearStartDay;
                    }
                    // Example: 1 January 2021 is a Friday (5), so with firstDay Sunday (0) the
                    // first week is 7 - 5 = 2 days long. 3 January is day 3, so (3 - 2 + 6) / 7 +
                    // 1 = 2.
                    if (dayOfYear <= firstWeekLength)
                    {
                        return NumberValue.One;
                    }
                    return new NumberValue((dayOfYear - firstWeekLength + 6) / 7 + 1);
                }
            case FunctionId.ISOWEEKNUM:
                {
                    // weekBase becomes the Sunday just before the Monday that opens week 1 of the
                    // date's week-year, so whole weeks since it, rounded up, give the week number.
                    DateTime date = dates[0];
                    DateTime weekBase;
                    if (date.Year > 1900)
                    {
                        // A 1 January that is a Sunday belongs to the previous week-year, so that
                        // year's base is used.
                        if (date.Month == 1 && date.Day == 1 && (int)date.DayOfWeek == 0)
                        {
                            weekBase = date.AddYears(-1);
                        }
                        else
                        {
                            weekBase = new DateTime(date.Year, 1, 1);
                            int dayOfWeek = (int)weekBase.DayOfWeek;
                            // When 1 January is a Friday or Saturday, the January days before the
                            // first Monday (day < 9 - dayOfWeek, so days 1 to 3 for Friday and 1
                            // to 2 for Saturday) use the previous year's base.
                            if (dayOfWeek > 4)
                            {
                                if (date.Month == 1 && date.Day < 9 - dayOfWeek)
                                {
                                    weekBase = weekBase.AddYears(-1);
                                }
                            }
                        }
                        // Moves 1 January to the chosen Sunday. The offsets are 0 for Sunday, -1
                        // to -4 for Monday to Thursday, and +2 and +1 for Friday and Saturday; a
                        // Thursday 1 January thus gets the Sunday four days earlier.
                        weekBase = weekBase.AddDays((double)(2 - (((int)weekBase.DayOfWeek + 2) % 7)));
                        // From 29 December on, a date in the week that holds the next year's first
                        // Thursday is counted from the next year's base.
                        if (date.Month == 12 && date.Day >= 29 && date.Year < 9999)
                        {
                            // The year-below-9999 guard keeps this constructor from being given
                            // year 10000.
                            DateTime nextBase = new DateTime(date.Year + 1, 1, 1);
                            nextBase = nextBase.AddDays((double)(2 - (((int)nextBase.DayOfWeek + 2) % 7)));
                            if (date >= nextBase.AddDays(1.0))
                            {
                                weekBase = nextBase;
                            }
                        }
                    }
                    else
                    {
                        // Dates in 1900 or earlier count from the fixed Epoch1899End instead of a
                        // computed base.
                        weekBase = LocaleConstants.Epoch1899End;
                    }
                    TimeSpan sinceWeekBase = date - weekBase;
                    // Whole days since the base plus six, divided by seven. The Monday after the
                    // base (1 day) and the Sunday a week after it (7 days) both give week 1, and
                    // the next Monday (8 days) gives week 2.
                    return new NumberValue(((int)sinceWeekBase.TotalDays + 6) / 7);
                }
        }
        return null;
    }

    /// <summary>
    /// Maps a DayOfWeek number (Sunday 0 to Saturday 6) onto the numbering chosen by returnType;
    /// unknown types give NumberInvalid. Types 1 and 17 give Sunday 1 to Saturday 7, type 2 gives
    /// Monday 1 to Sunday 7, and type 3 gives Monday 0 to Sunday 6.
    /// </summary>
    private static Cell2 WeekdayNumber(int returnType, int dayOfWeek)
    {
        switch (returnType)
        {
            case 1:
            case 17:
                dayOfWeek++;
                break;
            case 2:
                if (dayOfWeek == 0)
                {
                    dayOfWeek = 7;
                }
                break;
            case 3:
                if (dayOfWeek == 0)
                {
                    dayOfWeek = 6;
                }
                else
                {
                    dayOfWeek--;
                }
                break;
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
                // Types 11 to 16 start the week on Monday through Saturday. The start day's number
                // (returnType % 10 - 1) is subtracted and non-positive results wrap by seven, so
                // for type 13 a Monday gives 1 - 2 = -1, wrapped to 6.
                dayOfWeek -= returnType % 10 - 1;
                if (dayOfWeek <= 0)
                {
                    dayOfWeek += 7;
                }
                break;
            default:
                return ErrorValue.NumberInvalid;
        }
        return new NumberValue(dayOfWeek);
    }

    /// <summary>
    /// Gives the difference between two serials in a unit named by the third argument. Both serials
    /// are truncated to whole days and the unit is compared in upper case against pooled strings. A
    /// start after the end, a negative start or an unmatched unit gives NumberInvalid.
    /// </summary>
    internal static Cell2 DateDifference(Cell2[] args, EvalContext context)
    {
        double[] serials = new double[2];
        Cell2 error = ValueFactory2.FillDoubleArgs(args, context, 0, serials, ArgFlags.Standard);
        if (error != null)
        {
            return error;
        }
        int start = (int)serials[0];
        int end = (int)serials[1];
        string[] units = new string[1];
        error = ValueFactory2.FillStringArgs(args, context, 2, units);
        if (error != null)
        {
            return error;
        }
        string unit = units[0].ToUpper();
        if (start > end || start < 0)
        {
            return ErrorValue.NumberInvalid;
        }
        if (unit.Equals(StringPool.Lookup(-187799626)))
        {
            // Plain day difference of the truncated serials.
            return new NumberValue(end - start);
        }
        if (unit.Equals(StringPool.Lookup(-187799618)))
        {
            // Whole years: the year difference, less one when the end's month and day come before
            // the start's, so 10 May 2020 to 9 May 2022 gives 1.
            DateTime startDate = context.ToDate((double)start);
            DateTime endDate = context.ToDate((double)end);
            int correction = 0;
            if (startDate.Month > endDate.Month)
            {
                correction = -1;
            }
            else if (startDate.Month == endDate.Month && startDate.Day > endDate.Day)
            {
                correction = -1;
            }
            return new NumberValue((double)(endDate.Year - startDate.Year) + (double)correction);
        }
        if (unit.Equals(StringPool.Lookup(-187799230)))
        {
            // Whole months: the months between the two dates, less one when the end's day of month
            // is smaller, so 31 January 2020 to 15 March 2020 gives 2 - 1 = 1.
            DateTime startDate = context.ToDate((double)start);
            DateTime endDate = context.ToDate((double)end);
            int correction = (endDate.Day < startDate.Day) ? -1 : 0;
            return new NumberValue((double)((endDate.Year - startDate.Year) * 12 + endDate.Month - startDate.Month) + (double)correction);
        }
        if (unit.Equals(StringPool.Lookup(-187799674)))
        {
            // Days left after whole years: start is moved to its latest anniversary on or before
            // the end, in the end's year or in the year before when the end's month and day are
            // earlier, and the day difference is taken from there.
            DateTime startDate = context.ToDate((double)start);
            DateTime endDate = context.ToDate((double)end);
            bool nextYear = startDate.Year + 1 == endDate.Year;
            if (startDate.Month > endDate.Month || (startDate.Month == endDate.Month && startDate.Day > endDate.Day))
            {
                startDate = startDate.AddYears(endDate.Year - startDate.Year - 1);
            }
            else
            {
                startDate = startDate.AddYears(endDate.Year - startDate.Year);
            }
            if (!nextYear && DateTime.IsLeapYear(endDate.Year) && endDate.Month == 3 && startDate.Day == endDate.Day)
            {
                return new NumberValue((double)(end - context.ToSerial(startDate) - 1));
            }
            return new NumberValue((double)(end - context.ToSerial(startDate)));
        }
        if (unit.Equals(StringPool.Lookup(-187799671)))
        {
            // Days left after whole months: start is moved forward by the whole-month count, with
            // AddMonths clamping its day. So 31 January 2020 to 15 March 2020 moves start to 29
            // February and gives 15.
            DateTime startDate = context.ToDate((double)start);
            DateTime endDate = context.ToDate((double)end);
            int correction = (endDate.Day < startDate.Day) ? -1 : 0;
            int months = (endDate.Year - startDate.Year) * 12 + endDate.Month - startDate.Month + correction;
            startDate = startDate.AddMonths(months);
            return new NumberValue((double)(end - context.ToSerial(startDate)));
        }
        if (unit.Equals(StringPool.Lookup(-187799664)))
        {
            // Months left after whole years, from the month numbers alone. A negative difference
            // wraps by 12, and an equal month with an earlier end day gives 11, so 20 May 2020 to
            // 10 May 2021 gives 11.
            DateTime startDate = context.ToDate((double)start);
            DateTime endDate = context.ToDate((double)end);
            int correction = (endDate.Day < startDate.Day) ? -1 : 0;
            int months = endDate.Month - startDate.Month;
            if (months == 0 && correction < 0)
            {
                return new NumberValue(11.0);
            }
            return new NumberValue((months < 0) ? (months + 12 + correction) : (months + correction));
        }
        return ErrorValue.NumberInvalid;
    }

    /// <summary>
    /// Returns the first date's serial minus the second's, both truncated, after checking that each
    /// is a valid date; a later second date gives a negative count.
    /// </summary>
    internal static Cell2 DaysBetween(Cell2[] args, EvalContext context)
    {
        double[] serials = new double[2];
        Cell2 error = ValueFactory2.FillDoubleArgs(args, context, 0, serials, ArgFlags.Standard);
        if (error != null)
        {
            return error;
        }
        if (!context.IsValidDate(serials[0]) || !context.IsValidDate(serials[1]))
        {
            return ErrorValue.NumberInvalid;
        }
        return new NumberValue((int)serials[0] - (int)serials[1]);
    }

    /// <summary>
    /// Moves a start serial by a signed number of workdays, using the fixed mask 65 (Saturday and
    /// Sunday) and an optional holiday range. Holidays are read and validated before the zero-day
    /// check, so a bad holiday still gives an error when days is 0.
    /// </summary>
    internal static Cell2 WorkdayOffset(Cell2[] args, EvalContext context)
    {
        double[] numbers = new double[2];
        Cell2 error = ValueFactory2.FillDoubleArgs(args, context, 0, numbers, ArgFlags.Standard);
        if (error != null)
        {
            return error;
        }
        if (!context.IsValidDate(numbers[0]))
        {
            return ErrorValue.NumberInvalid;
        }
        int serial = (int)numbers[0];
        int days = (int)numbers[1];
        int[] holidays = null;
        if (args.Length > 2 && args[2] != ArgumentSentinels.Empty2)
        {
            // CollectHolidays returns either an error cell, an int array of holidays on the far
            // side of the start, or null when there are none.
            object collected = DateFunctions.CollectHolidays(serial, days, args[2], context);
            if (collected != null)
            {
                if (collected is Cell2)
                {
                    return (Cell2)collected;
                }
                holidays = (int[])collected;
            }
        }
        if (days == 0)
        {
            return new NumberValue(serial);
        }
        return DateFunctions.AddWorkdays(serial, days, holidays, context, 65);
    }

    /// <summary>
    /// Walks from serial by days workdays, skipping weekend days in weekendMask and the sorted
    /// holiday serials, and returns the landing serial. Whole weeks are jumped first, each worth
    /// workdaysPerWeek workdays, and only the remainder is walked a day at a time. Going back, any
    /// step below serial 0 gives NumberInvalid.
    /// </summary>
    private static Cell2 AddWorkdays(int serial, int days, int[] holidays, EvalContext context, int weekendMask)
    {
        int workdaysPerWeek = 7 - DateFunctions.CountWeekendDays(weekendMask);
        int remaining;
        int dayOfWeek;
        if (days > 0)
        {
            int index = 0;
            if (holidays != null)
            {
                // index is placed at the first holiday not before the start; CollectHolidays keeps
                // only later holidays when going forward, so this is normally 0.
                index = Array.BinarySearch<int>(holidays, serial);
                if (index < 0)
                {
                    index = ~index;
                }
            }
            if (days >= workdaysPerWeek)
            {
                // Example with five workdays a week: 12 days jumps 2 × 7 = 14 calendar days and
                // leaves 2 to walk.
                serial += days / workdaysPerWeek * 7;
                remaining = days % workdaysPerWeek;
                if (holidays != null)
                {
                    // Each holiday passed by the jump that falls on a workday costs one workday
                    // and raises remaining. Once remaining reaches a full week another week is
                    // jumped, which may pass more holidays.
                    while (index < holidays.Length)
                    {
                        if (holidays[index] > serial)
                        {
                            break;
                        }
                        DateTime holiday = context.ToDate((double)holidays[index]);
                        if ((weekendMask & 64 >> (int)holiday.DayOfWeek) == 0)
                        {
                            remaining++;
                        }
                        index++;
                        if (remaining >= workdaysPerWeek)
                        {
                            serial += remaining / workdaysPerWeek * 7;
                            remaining %= workdaysPerWeek;
                        }
                    }
                }
                // A jump with nothing left lands on the start's weekday; if that is a weekend day
                // the result steps back to the nearest earlier workday. From a Saturday, 5 days
                // jumps to the next Saturday and steps back to Friday.
                if (remaining == 0)
                {
                    DateTime landing = context.ToDate((double)serial);
                    if ((weekendMask & 64 >> (int)landing.DayOfWeek) != 0)
                    {
                        do
                        {
                            landing = landing.AddDays(-1.0);
                            serial--;
                        }
                        while ((weekendMask & 64 >> (int)landing.DayOfWeek) != 0);
                    }
                    return new NumberValue(serial);
                }
            }
            else
            {
                remaining = days;
            }
            DateTime current = context.ToDate((double)serial);
            while (true)
            {
                current = current.AddDays(1.0);
                serial++;
                // Holidays are ascending and all after the start, so each one is met exactly when
                // serial reaches it, and that day is skipped without counting.
                if (holidays != null && index < holidays.Length && holidays[index] == serial)
                {
                    index++;
                }
                else
                {
                    dayOfWeek = (int)current.DayOfWeek;
                    // For serials below 59 the day of week used is one day earlier than DateTime
                    // reports, with Sunday becoming 6.
                    if (serial < 59)
                    {
                        if (dayOfWeek == 0)
                        {
                            dayOfWeek = 6;
                        }
                        else
                        {
                            dayOfWeek--;
                        }
                    }
                    if ((weekendMask & 64 >> dayOfWeek) == 0)
                    {
                        remaining--;
                        if (remaining < 1)
                        {
                            break;
                        }
                    }
                }
            }
            return new NumberValue(serial);
        }
        // Going backwards, the count is made positive and backIndex points to the last holiday at
        // or before the start. On a miss BinarySearch returns ~insertionPoint, and -value - 2
        // equals insertionPoint - 1.
        days = -days;
        int backIndex = 0;
        if (holidays != null)
        {
            backIndex = Array.BinarySearch<int>(holidays, serial);
            if (backIndex < 0)
            {
                backIndex = -backIndex - 2;
            }
        }
        if (days >= workdaysPerWeek)
        {
            // Whole weeks back are jumped as in the forward case, failing if the serial goes
            // negative.
            serial -= days / workdaysPerWeek * 7;
            if (serial < 0)
            {
                return ErrorValue.NumberInvalid;
            }
            remaining = days % workdaysPerWeek;
            if (holidays != null && backIndex > -1)
            {
                // Holidays from the newest down to the new serial each add one workday when they
                // are not on a weekend. When that fills a week, another week is jumped back, until
                // no holiday is left in range and less than a week remains.
                while (true)
                {
                    if (backIndex > -1 && holidays[backIndex] >= serial)
                    {
                        DateTime pastHoliday = context.ToDate((double)holidays[backIndex]);
                        if ((weekendMask & 64 >> (int)pastHoliday.DayOfWeek) == 0)
                        {
                            remaining++;
                        }
                        backIndex--;
                    }
                    else if (remaining >= workdaysPerWeek)
                    {
                        serial -= remaining / workdaysPerWeek * 7;
                        if (serial < 0)
                        {
                            return ErrorValue.NumberInvalid;
                        }
                        remaining %= workdaysPerWeek;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // An exact jump onto a weekend day steps forward to the next workday, mirroring the
            // forward case.
            if (remaining == 0)
            {
                DateTime backLanding = context.ToDate((double)serial);
                if ((weekendMask & 64 >> (int)backLanding.DayOfWeek) != 0)
                {
                    do
                    {
                        backLanding = backLanding.AddDays(1.0);
                        serial++;
                    }
                    while ((weekendMask & 64 >> (int)backLanding.DayOfWeek) != 0);
                }
                return new NumberValue(serial);
            }
        }
        else
        {
            remaining = days;
        }
        DateTime previous = context.ToDate((double)serial);
        // The remainder is walked back one day at a time, consuming holidays from backIndex
        // downward without counting them.
        while (remaining > 0)
        {
            previous = previous.AddDays(-1.0);
            serial--;
            if (serial < 0)
            {
                return ErrorValue.NumberInvalid;
            }
            if (holidays != null && backIndex > -1 && holidays[backIndex] == serial)
            {
                backIndex--;
            }
            else
            {
                if ((weekendMask & 64 >> (int)previous.DayOfWeek) == 0)
                {
                    remaining--;
                }
            }
        }
        return new NumberValue(serial);
    }

    /// <summary>
    /// Reads the holiday argument into a sorted array of distinct whole-day serials that lie
    /// strictly after the start when going forward, or strictly before it when going backward.
    /// Every value must be a valid date even when days is 0. The result is an error cell, null when
    /// days is 0 or nothing is kept, or an int array trimmed to the kept count.
    /// </summary>
    private static object CollectHolidays(int serial, int days, Cell2 holidayArg, EvalContext context)
    {
        ICursor cursor = holidayArg.GetCursor(context, CellFlags.ValuesOnly);
        // A cursor whose Context is Error yields its first cell as the result.
        if (cursor.Context() == ValueKind4.Error)
        {
            return cursor.GetValue(0, 0);
        }
        double[] values = new double[cursor.CellCount()];
        cursor.Reset();
        CopyOptions options = new CopyOptions();
        options.Set(ArgFlags.NoBoolean);
        options.Set(ErrorValue.ValueInvalid);
        options.Set(true, null);
        options.Set(true);
        holidayArg = cursor.ConvertFromArray(values, context, options);
        ((ComponentBase)cursor).SetFlag(true);
        cursor = null;
        if (holidayArg.IsFault())
        {
            return holidayArg;
        }
        // Sorting before truncation lets duplicates be dropped by comparing only with the previous
        // truncated value: 45000.2 and 45000.9 both become 45000, and only the first is kept.
        Array.Sort<double>(values);
        int count = 0;
        bool backwards = days < 0;
        bool noDays = days == 0;
        int[] holidays;
        if (noDays)
        {
            holidays = null;
        }
        else
        {
            holidays = new int[values.Length];
        }
        int lastSerial = 0;
        double[] sortedValues = values;
        for (int i = 0; i < sortedValues.Length; i++)
        {
            double value = sortedValues[i];
            if (!context.IsValidDate(value))
            {
                return ErrorValue.NumberInvalid;
            }
            if (!noDays)
            {
                int holiday = (int)value;
                if (holiday != lastSerial)
                {
                    lastSerial = holiday;
                    if (backwards)
                    {
                        // Holidays on the start day itself are excluded in both directions, since
                        // the walk never counts the start day.
                        if (holiday >= serial)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (holiday <= serial)
                        {
                            continue;
                        }
                    }
                    holidays[count] = holiday;
                    count++;
                }
            }
        }
        if (noDays || count < 1)
        {
            return null;
        }
        if (count < holidays.Length)
        {
            int[] trimmed = new int[count];
            Array.Copy(holidays, 0, trimmed, 0, count);
            return trimmed;
        }
        return holidays;
    }

    /// <summary>
    /// Counts the set bits 0 to 6 of the mask and ignores higher bits, so 65 gives 2 and 127 gives
    /// 7.
    /// </summary>
    private static int CountWeekendDays(int weekendMask)
    {
        int count = 0;
        for (int i = 0; i < 7; i++)
        {
            if ((weekendMask & 1 << i) != 0)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Variant of WorkdayOffset that takes a weekend argument parsed by ParseWeekendMask and
    /// holidays as the fourth argument. It returns the start for zero days before reading either
    /// argument, so their errors are not reported then. Holidays are only read when a weekend
    /// argument is present.
    /// </summary>
    internal static Cell2 WorkdayOffsetWithOptions(Cell2[] args, EvalContext context)
    {
        double[] numbers = new double[2];
        Cell2 result = ValueFactory2.FillDoubleArgs(args, context, 0, numbers, ArgFlags.Standard);
        if (result != null)
        {
            return result;
        }
        if (!context.IsValidDate(numbers[0]))
        {
            return ErrorValue.NumberInvalid;
        }
        int serial = (int)numbers[0];
        int days = (int)numbers[1];
        numbers = null;
        if (days == 0)
        {
            return new NumberValue(serial);
        }
        int weekendMask = 65;
        int[] holidays = null;
        if (args.Length > 2)
        {
            result = args[2].Resolve(context);
            // An explicitly empty weekend argument is rejected rather than defaulted to 65.
            if (result == ArgumentSentinels.Empty2)
            {
                return ErrorValue.NumberInvalid;
            }
            result = DateFunctions.ParseWeekendMask(result);
            if (result.IsNumber())
            {
                weekendMask = (int)((NumberValue)result).ToDouble();
                // A mask of 127 marks every day as a weekend day and leaves none to land on, so it
                // gives ValueInvalid.
                if (weekendMask == 127)
                {
                    return ErrorValue.ValueInvalid;
                }
            }
            else
            {
                return result;
            }
            if (args.Length > 3)
            {
                object collected = DateFunctions.CollectHolidays(serial, days, args[3], context);
                if (collected != null)
                {
                    if (collected is Cell2)
                    {
                        return (Cell2)collected;
                    }
                    holidays = (int[])collected;
                }
            }
        }
        return DateFunctions.AddWorkdays(serial, days, holidays, context, weekendMask);
    }

    /// <summary>
    /// Turns a weekend code or a seven-character string into a mask with bit 6 for Sunday down to
    /// bit 0 for Saturday. Other cell types give ValueInvalid; unknown codes and bad strings give
    /// NumberInvalid.
    /// </summary>
    private static Cell2 ParseWeekendMask(Cell2 weekend)
    {
        if (weekend.IsNumber())
        {
            int code = (int)((NumberValue)weekend).ToDouble();
            int mask;
            if (code == 1)
            {
                mask = 65;
            }
            else if (code == 2)
            {
                mask = 96;
            }
            else if (code == 11)
            {
                mask = 64;
            }
            else if (code > 2 && code < 8)
            {
                // Codes 3 to 7 shift the two-day pair 96 (Sunday and Monday) right, so code 3
                // gives 48 (Monday and Tuesday) and code 7 gives 3 (Friday and Saturday).
                mask = 96 >> code - 2;
            }
            else if (code > 11 && code < 18)
            {
                // Codes 12 to 17 shift the single Sunday bit right, so 12 gives Monday (32) and 17
                // gives Saturday (1).
                mask = 64 >> code - 11;
            }
            else
            {
                return ErrorValue.NumberInvalid;
            }
            return new NumberValue(mask);
        }
        if (weekend.IsText())
        {
            string bits = ((SortKey)weekend).Text();
            if (bits.Length != 7)
            {
                return ErrorValue.NumberInvalid;
            }
            // The string lists Monday to Sunday, so its last character is moved to the front to
            // become bit 6; "0000011" becomes "1000001", which parses as binary 65.
            bits = string.Concat(new string[]
            {
                bits[6].ToString(),
                bits.Substring(0, 6)
            });
            bits = BitStringCodec.Normalize(bits);
            // A null from Normalize gives NumberInvalid.
            if (bits == null)
            {
                return ErrorValue.NumberInvalid;
            }
            return new NumberValue(Convert.ToInt32(bits, 2));
        }
        return ErrorValue.ValueInvalid;
    }

    /// <summary>
    /// Counts workdays from start to end inclusive under mask 65, less the distinct holidays in
    /// that range that fall on workdays. Dates given in reverse are swapped and the result negated,
    /// so a span with 10 workdays and 2 such holidays gives 8 forward and -8 reversed.
    /// </summary>
    internal static Cell2 NetworkDays(Cell2[] args, EvalContext context)
    {
        double[] serials = new double[2];
        Cell2 result = ValueFactory2.FillDoubleArgs(args, context, 0, serials, ArgFlags.Standard);
        if (result != null)
        {
            return result;
        }
        if (!context.IsValidDate(serials[0]) || !context.IsValidDate(serials[1]))
        {
            return ErrorValue.NumberInvalid;
        }
        int start = (int)serials[0];
        int end = (int)serials[1];
        bool reversed = false;
        if (start > end)
        {
            reversed = true;
            end = start;
            start = (int)serials[1];
        }
        int holidayCount;
        if (args.Length <= 2 || args[2] == ArgumentSentinels.Empty2)
        {
            holidayCount = 0;
        }
        else
        {
            result = DateFunctions.CountHolidays(start, end, args[2], context, 65);
            if (result.IsFault())
            {
                return result;
            }
            holidayCount = (int)((NumberValue)result).ToDouble();
        }
        int workdays = DateFunctions.CountWorkdays(start, end, context, 65);
        return new NumberValue(reversed ? (holidayCount - workdays) : (workdays - holidayCount));
    }

    /// <summary>
    /// Counts the distinct truncated holiday serials inside [start, end] that are workdays under
    /// weekendMask, so subtracting them from CountWorkdays never removes a weekend day twice. An
    /// invalid date anywhere in the argument gives NumberInvalid, even when it lies outside the
    /// span.
    /// </summary>
    private static Cell2 CountHolidays(int start, int end, Cell2 holidayArg, EvalContext context, int weekendMask)
    {
        ICursor cursor = holidayArg.GetCursor(context, CellFlags.ValuesOnly);
        if (cursor.Context() == ValueKind4.Error)
        {
            return cursor.GetValue(0, 0);
        }
        double[] values = new double[cursor.CellCount()];
        cursor.Reset();
        CopyOptions options = new CopyOptions();
        options.Set(ArgFlags.NoBoolean);
        options.Set(ErrorValue.ValueInvalid);
        options.Set(true, null);
        options.Set(true);
        holidayArg = cursor.ConvertFromArray(values, context, options);
        ((ComponentBase)cursor).SetFlag(true);
        cursor = null;
        if (holidayArg.IsFault())
        {
            return holidayArg;
        }
        Array.Sort<double>(values);
        int count = 0;
        int lastSerial = 0;
        foreach (double value in values)
        {
            if (!context.IsValidDate(value))
            {
                return ErrorValue.NumberInvalid;
            }
            int holiday = (int)value;
            if (holiday >= start && holiday <= end && holiday != lastSerial)
            {
                lastSerial = holiday;
                if ((weekendMask & 64 >> (int)context.ToDate((double)holiday).DayOfWeek) == 0)
                {
                    count++;
                }
            }
        }
        return new NumberValue(count);
    }

    /// <summary>
    /// Works like NetworkDays, with a weekend argument and holidays as the fourth argument. Mask
    /// 127 returns zero only after the holiday argument has been checked, so holiday errors still
    /// surface.
    /// </summary>
    internal static Cell2 NetworkDaysIntl(Cell2[] args, EvalContext context)
    {
        double[] serials = new double[2];
        Cell2 result = ValueFactory2.FillDoubleArgs(args, context, 0, serials, ArgFlags.Standard);
        if (result != null)
        {
            return result;
        }
        if (!context.IsValidDate(serials[0]) || !context.IsValidDate(serials[1]))
        {
            return ErrorValue.NumberInvalid;
        }
        int start = (int)serials[0];
        int end = (int)serials[1];
        bool reversed = false;
        if (start > end)
        {
            reversed = true;
            end = start;
            start = (int)serials[1];
        }
        int weekendMask = 65;
        int holidayCount = 0;
        if (args.Length > 2)
        {
            result = args[2].Resolve(context);
            if (result == ArgumentSentinels.Empty2)
            {
                return ErrorValue.NumberInvalid;
            }
            result = DateFunctions.ParseWeekendMask(result);
            if (result.IsNumber())
            {
                weekendMask = (int)((NumberValue)result).ToDouble();
            }
            else
            {
                return result;
            }
            if (args.Length > 3 && args[3] != ArgumentSentinels.Empty2)
            {
                result = DateFunctions.CountHolidays(start, end, args[3], context, weekendMask);
                if (result.IsFault())
                {
                    return result;
                }
                holidayCount = (int)((NumberValue)result).ToDouble();
            }
        }
        if (weekendMask == 127)
        {
            return NumberValue.Zero;
        }
        int workdays = DateFunctions.CountWorkdays(start, end, context, weekendMask);
        return new NumberValue(reversed ? (holidayCount - workdays) : (workdays - holidayCount));
    }

    /// <summary>
    /// Counts the days in [start, end] whose bit is clear in weekendMask. Full seven-day blocks
    /// contribute workdaysPerWeek each, and only the leftover days at the end of the span are
    /// checked one by one. Ten days from a Monday give one block of 5 plus the last three days,
    /// Monday to Wednesday, for 8.
    /// </summary>
    private static int CountWorkdays(int start, int end, EvalContext context, int weekendMask)
    {
        if (end == start)
        {
            DateTime date = context.ToDate((double)start);
            return (weekendMask & 64 >> (int)date.DayOfWeek) == 0 ? 1 : 0;
        }
        int workdaysPerWeek = 7 - DateFunctions.CountWeekendDays(weekendMask);
        int count = end - start + 1;
        int leftover = count % 7;
        count = count / 7 * workdaysPerWeek;
        if (leftover == 0)
        {
            return count;
        }
        DateTime current = context.ToDate((double)(end - leftover + 1));
        if ((weekendMask & 64 >> (int)current.DayOfWeek) == 0)
        {
            count++;
        }
        leftover--;
        while (leftover > 0)
        {
            current = current.AddDays(1.0);
            if ((weekendMask & 64 >> (int)current.DayOfWeek) == 0)
            {
                count++;
            }
            leftover--;
        }
        return count;
    }

    /// <summary>
    /// Counts the days between two serials on 30-day months, with the optional third argument
    /// choosing the European rules when true. Equal serials return 0 early, and whether either
    /// serial is 60 is passed on, because CountDays360 adjusts those specially.
    /// </summary>
    internal static Cell2 Days360(Cell2[] args, EvalContext context)
    {
        double[] serials = new double[2];
        Cell2 result = ValueFactory2.FillDoubleArgs(args, context, 0, serials, ArgFlags.Standard);
        if (result != null)
        {
            return result;
        }
        if (!context.IsValidDate(serials[0]) || !context.IsValidDate(serials[1]))
        {
            return ErrorValue.NumberInvalid;
        }
        bool european = false;
        if (args.Length > 2)
        {
            bool[] methods = new bool[1];
            result = ValueFactory2.FillBoolArgs(args, context, 2, methods);
            if (result != null)
            {
                return result;
            }
            european = methods[0];
        }
        int start = (int)serials[0];
        int end = (int)serials[1];
        if (start == end)
        {
            return NumberValue.Zero;
        }
        return new NumberValue(DateFunctions.CountDays360(context.ToDate((double)start), context.ToDate((double)end), european, false, start == 60, end == 60));
    }

    /// <summary>
    /// Returns the fraction of a year between two dates by basis, which defaults to 0. Bases 0 and
    /// 4 use CountDays360 over 360 in US and European form, 2 and 3 divide the day difference by
    /// 360 and 365, and 1 divides by an actual year length. The dates are swapped so the result is
    /// never negative; all arguments are read as numbers with booleans refused, and basis is
    /// truncated.
    /// </summary>
    internal static Cell2 YearFraction(Cell2[] args, EvalContext context)
    {
        double[] numbers = new double[args.Length];
        Cell2 result = ValueFactory2.FillDoubleArgs(args, context, 0, numbers, ArgFlags.NoBoolean);
        if (result != null)
        {
            return result;
        }
        if (!context.IsValidDate(numbers[0]) || !context.IsValidDate(numbers[1]))
        {
            return ErrorValue.NumberInvalid;
        }
        int start = (int)numbers[0];
        int end = (int)numbers[1];
        if (start > end)
        {
            end = start;
            start = (int)numbers[1];
        }
        int basis = 0;
        if (numbers.Length > 2)
        {
            basis = (int)numbers[2];
        }
        switch (basis)
        {
            case 0:
                if (start == end)
                {
                    return NumberValue.Zero;
                }
                return new NumberValue((double)DateFunctions.CountDays360(context.ToDate((double)start), context.ToDate((double)end), false, true, start == 60, end == 60) / 360.0);
            case 1:
                {
                    if (start == end)
                    {
                        return NumberValue.Zero;
                    }
                    DateTime startDate = context.ToDate((double)start);
                    DateTime endDate = context.ToDate((double)end);
                    // wholeYears stays true unless the dates are in consecutive years with the
                    // end's month and day before the start's, which is a span under a year that
                    // crosses New Year.
                    bool wholeYears = true;
                    if (startDate.Year + 1 == endDate.Year)
                    {
                        if (startDate.Month == endDate.Month)
                        {
                            if (startDate.Day == endDate.Day)
                            {
                                return NumberValue.One;
                            }
                            if (startDate.Day > endDate.Day)
                            {
                                wholeYears = false;
                            }
                        }
                        else if (startDate.Month > endDate.Month)
                        {
                            wholeYears = false;
                        }
                        // A span like that, ending in January or in February before the 29th of a
                        // leap year, is divided by 365.
                        if (!wholeYears && (endDate.Month == 1 || (endDate.Month == 2 && endDate.Day < 29)) && DateTime.IsLeapYear(endDate.Year))
                        {
                            return new NumberValue((double)(end - start) / 365.0);
                        }
                    }
                    // Whole-year spans divide by the average length of the calendar years they
                    // touch: 1 June 2019 to 1 March 2021 covers 2019 to 2021, which is 1096 days
                    // over 3 years, so the result is 639 / 365.33 ≈ 1.749.
                    if (wholeYears)
                    {
                        startDate = new DateTime(startDate.Year, 1, 1);
                        endDate = new DateTime(endDate.Year + 1, 1, 1);
                    }
                    else
                    {
                        // 29 February rolls over to 1 March, so the leap day stays in the span.
                        endDate = new DateTime(endDate.Year, startDate.Month, 1).AddDays(startDate.Day - 1);
                    }
                    // For a span under a year the denominator is the length from the start to its
                    // anniversary, so 1 June 2019 to 1 March 2020 gives 274 / 366.
                    return new NumberValue((double)(end - start) / ((endDate - startDate).TotalDays / (double)(endDate.Year - startDate.Year)));
                }
            case 2:
                return new NumberValue((double)(end - start) / 360.0);
            case 3:
                return new NumberValue((double)(end - start) / 365.0);
            case 4:
                if (start == end)
                {
                    return NumberValue.Zero;
                }
                return new NumberValue((double)DateFunctions.CountDays360(context.ToDate((double)start), context.ToDate((double)end), true, true, start == 60, end == 60) / 360.0);
            default:
                return ErrorValue.NumberInvalid;
        }
    }

    /// <summary>
    /// Counts the days from start to end as if each month had 30 days. Whole years are worth 360,
    /// and the rest is the month difference × 30 plus the day difference, followed by day-of-month
    /// corrections. european and forYearFraction choose between rule sets for the start and end
    /// days, and the two serial-60 flags replace those corrections with fixed ones.
    /// </summary>
    private static int CountDays360(DateTime start, DateTime end, bool european, bool forYearFraction, bool startIsSerial60, bool endIsSerial60)
    {
        // Read before the end is shifted, since AddYears clamps 29 February to 28 February in a
        // non-leap year.
        bool endIsLeapDay = end.Day == 29 && end.Month == 2 && DateTime.IsLeapYear(end.Year);
        int days = 0;
        int years = end.Year - start.Year;
        end = end.AddYears(-years);
        // The end is moved into the start's year; if it then falls before the start, one year is
        // borrowed and the end is moved forward again.
        if (end < start)
        {
            end = end.AddYears(1);
            days += 360 * (years - 1);
            if (endIsLeapDay)
            {
                days++;
            }
        }
        else
        {
            days += 360 * years;
            // Adds back the day lost when a 29 February end was clamped to 28.
            if (endIsLeapDay && !DateTime.IsLeapYear(end.Year))
            {
                days++;
            }
        }
        // Example in the cross-year branch: 15 November 2020 to 10 February 2021 borrows a year (0
        // days), then (2 - 1) × 30 + 10 + (13 - 11) × 30 - 15 = 85.
        if (end.Year > start.Year)
        {
            days += (end.Month - 1) * 30;
            days += end.Day;
            days += (13 - start.Month) * 30 - start.Day;
        }
        else
        {
            days += (end.Month - start.Month) * 30 + end.Day - start.Day;
        }
        // A serial 60 at the start or end gets fixed corrections in place of the day-of-month
        // rules: at the start it subtracts 1 for year fractions and 2 otherwise, and at the end it
        // adds 2 and 1.
        if (startIsSerial60)
        {
            if (forYearFraction)
            {
                days--;
            }
            else
            {
                days -= 2;
            }
        }
        else
        {
            // A start on the 31st is counted as the 30th by adding one. In US mode a February
            // start on the 29th, or on the 28th of a non-leap year, is pushed up to day 30 by
            // subtracting one or two.
            if (start.Day == 31)
            {
                days++;
            }
            else
            {
                if (!european && start.Month == 2)
                {
                    if (start.Day == 29)
                    {
                        days--;
                    }
                    else
                    {
                        if (start.Day == 28 && (forYearFraction || start.Year != 1900) && !DateTime.IsLeapYear(start.Year))
                        {
                            days -= 2;
                        }
                    }
                }
            }
        }
        if (endIsSerial60)
        {
            if (forYearFraction)
            {
                days += 2;
            }
            else
            {
                days++;
            }
        }
        else
        {
            // An end on the 31st counts as the 30th in European mode, or when the start is on or
            // after the 30th outside 1899: 31 January to 31 March 2021 gives 60 + 1 - 1 = 60.
            // Otherwise, outside year fractions, it counts as the 30th after a February month-end
            // start.
            if (end.Day == 31)
            {
                if (european || (start.Day >= 30 && start.Year != 1899))
                {
                    days--;
                }
                else
                {
                    if (!forYearFraction && start.Month == 2)
                    {
                        if (DateTime.IsLeapYear(start.Year))
                        {
                            if (start.Day == 29)
                            {
                                days--;
                            }
                        }
                        else
                        {
                            if (startIsSerial60 || (start.Day == 28 && start.Year != 1900))
                            {
                                days--;
                            }
                        }
                    }
                }
            }
        }
        return days;
    }
}
