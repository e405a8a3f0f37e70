/*
 * Holds a date and time as month, day, year, hour, minute and second, each an unsigned 16-bit
 * value, and converts it to and from a 12-byte block and DateTime. The byte-array constructor
 * reads the six fields at two-byte offsets 0 to 10, and ToBytes passes them to BinaryPacker in the
 * same month-first order. Equality, the == operator and the hash all use the six fields, and
 * ToDateTime treats a record of all zeros as having no date.
 */
using System;

/// <summary>
/// Date and time stored as six unsigned 16-bit values.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class TimeStamp : ICloneable
{
    /// <summary>
    /// This field is never assigned, so it stays 0, which puts the month at the start of the block.
    /// </summary>
    private readonly int monthOffset;

    [Serialized]
    private ushort month;

    [Serialized]
    private ushort day;

    [Serialized]
    private ushort year;

    [Serialized]
    private ushort hour;

    [Serialized]
    private ushort minute;

    [Serialized]
    private ushort second;

    /// <summary>
    /// Field initializers run before any constructor body, so these offsets are already set when
    /// the byte-array constructor reads them.
    /// </summary>
    private readonly int dayOffset = 2;
    private readonly int yearOffset = 4;
    private readonly int hourOffset = 6;
    private readonly int minuteOffset = 8;
    private readonly int secondOffset = 10;

    [DefaultConstructor]
    public TimeStamp()
    {
    }

    public TimeStamp(DateTime dateTime)
    {
        // Every DateTime part fits in a ushort because years stop at 9999; fractions of a second
        // are dropped.
        this.SetMonth((ushort)dateTime.Month);
        this.SetDay((ushort)dateTime.Day);
        this.SetYear((ushort)dateTime.Year);
        this.SetHour((ushort)dateTime.Hour);
        this.SetMinute((ushort)dateTime.Minute);
        this.SetSecond((ushort)dateTime.Second);
    }

    public TimeStamp(ushort month, ushort day, ushort year, ushort hour, ushort minute, ushort second)
    {
        this.SetMonth(month);
        this.SetDay(day);
        this.SetYear(year);
        this.SetHour(hour);
        this.SetMinute(minute);
        this.SetSecond(second);
    }

    public TimeStamp(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522758998));
        }

        // Exactly six two-byte values are required, so 11 or 13 bytes throw.
        if (data.Length != 12)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522759003) + 12.ToString() + StringTable.GetString(1522932884));
        }

        // BitConverter uses the machine's byte order, so on little-endian hardware the bytes 01 00
        // read as month 1.
        this.SetMonth(BitConverter.ToUInt16(data, this.monthOffset));
        this.SetDay(BitConverter.ToUInt16(data, this.dayOffset));
        this.SetYear(BitConverter.ToUInt16(data, this.yearOffset));
        this.SetHour(BitConverter.ToUInt16(data, this.hourOffset));
        this.SetMinute(BitConverter.ToUInt16(data, this.minuteOffset));
        this.SetSecond(BitConverter.ToUInt16(data, this.secondOffset));
    }

    public ushort GetMonth()
    {
        return this.month;
    }

    public void SetMonth(ushort value)
    {
        this.month = value;
    }

    public ushort GetDay()
    {
        return this.day;
    }

    public void SetDay(ushort value)
    {
        this.day = value;
    }

    public ushort GetYear()
    {
        return this.year;
    }

    public void SetYear(ushort value)
    {
        this.year = value;
    }

    public ushort GetHour()
    {
        return this.hour;
    }

    public void SetHour(ushort value)
    {
        this.hour = value;
    }

    public ushort GetMinute()
    {
        return this.minute;
    }

    public void SetMinute(ushort value)
    {
        this.minute = value;
    }

    public ushort GetSecond()
    {
        return this.second;
    }

    public void SetSecond(ushort value)
    {
        this.second = value;
    }

    public static bool operator ==(TimeStamp left, TimeStamp right)
    {
        // Casting to object compares references, so these null checks do not call this operator
        // again.
        if ((object)left == null)
        {
            return (object)right == null;
        }

        if ((object)right == null)
        {
            return false;
        }

        return left.IsEqualTo(right);
    }

    public static bool operator !=(TimeStamp left, TimeStamp right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        // A null or non-TimeStamp argument returns false before IsEqualTo is reached; IsEqualTo
        // itself throws when given null.
        return obj is TimeStamp && this.IsEqualTo((TimeStamp)obj);
    }

    public bool IsEqualTo(TimeStamp other)
    {
        return this.month == other.month
            && this.day == other.day
            && this.year == other.year
            && this.hour == other.hour
            && this.minute == other.minute
            && this.second == other.second;
    }

    public override int GetHashCode()
    {
        // Mixes all six fields in an order that differs from the field order; this changes the
        // value but keeps the hash consistent with IsEqualTo.
        int hash = 17;
        hash = hash * 23 + this.month.GetHashCode();
        hash = hash * 23 + this.hour.GetHashCode();
        hash = hash * 23 + this.day.GetHashCode();
        hash = hash * 23 + this.minute.GetHashCode();
        hash = hash * 23 + this.year.GetHashCode();
        hash = hash * 23 + this.second.GetHashCode();
        return hash;
    }

    public TimeStamp CloneRecord()
    {
        return new TimeStamp(this.month, this.day, this.year, this.hour, this.minute, this.second);
    }

    object ICloneable.Clone()
    {
        return this.CloneRecord();
    }

    public byte[] ToBytes()
    {
        return BinaryPacker.PackBytes(new object[] { this.month, this.day, this.year, this.hour, this.minute, this.second });
    }

    public DateTime? ToDateTime()
    {
        // Returns null for an all-zero record. Any other out-of-range field, such as month 0 with
        // a nonzero year, makes the DateTime constructor throw.
        if (this.year == 0 && this.month == 0 && this.day == 0 && this.hour == 0 && this.minute == 0 && this.second == 0)
        {
            return null;
        }

        return new DateTime(this.GetYear(), this.GetMonth(), this.GetDay(), this.GetHour(), this.GetMinute(), this.GetSecond());
    }
}
