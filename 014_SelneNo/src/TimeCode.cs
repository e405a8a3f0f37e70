/*
 * Hours, minutes and seconds held as three ushort fields, convertible from and to a TimeSpan, a
 * six-byte array and a packed byte form. Equality, hashing and copying use only these three
 * fields.
 */
using System;

[Configuration(FormatKind.Binary)]
internal sealed class TimeCode : ICloneable
{
    /// <summary>
    /// Never assigned, so it stays 0: hours come from the first two bytes, minutes from offset 2
    /// and seconds from offset 4.
    /// </summary>
    private readonly int hoursOffset;

    [Serialized]
    private ushort hours;

    [Serialized]
    private ushort minutes;

    [Serialized]
    private ushort seconds;

    private readonly int minutesOffset = 2;
    private readonly int secondsOffset = 4;

    [DefaultConstructor]
    public TimeCode()
    {
    }

    public TimeCode(TimeSpan time)
    {
        // TotalHours is truncated, so days fold into hours and fractions drop: 1 day 2 h 30 min
        // gives 26 hours and 30 minutes, and milliseconds are lost.
        SetHours((ushort)time.TotalHours);
        SetMinutes((ushort)time.Minutes);
        SetSeconds((ushort)time.Seconds);
    }

    public TimeCode(ushort hours, ushort minutes, ushort seconds)
    {
        SetHours(hours);
        SetMinutes(minutes);
        SetSeconds(seconds);
    }

    public TimeCode(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522759091));
        }

        if (data.Length != 6)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522759076) + 6.ToString() + StringTable.GetString(1522932884));
        }

        // BitConverter reads each value in the machine's byte order.
        SetHours(BitConverter.ToUInt16(data, hoursOffset));
        SetMinutes(BitConverter.ToUInt16(data, minutesOffset));
        SetSeconds(BitConverter.ToUInt16(data, secondsOffset));
    }

    public ushort GetHours()
    {
        return hours;
    }

    public void SetHours(ushort value)
    {
        hours = value;
    }

    public ushort GetMinutes()
    {
        return minutes;
    }

    public void SetMinutes(ushort value)
    {
        minutes = value;
    }

    public ushort GetSeconds()
    {
        return seconds;
    }

    public void SetSeconds(ushort value)
    {
        seconds = value;
    }

    /// <summary>
    /// Two null references are equal, and a null and a non-null are not; otherwise the three fields
    /// are compared.
    /// </summary>
    public static bool operator ==(TimeCode left, TimeCode right)
    {
        if ((object)left == null)
        {
            return (object)right == null;
        }

        if ((object)right == null)
        {
            return (object)left == null;
        }

        return left.IsEqualTo(right);
    }

    public static bool operator !=(TimeCode left, TimeCode right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        return obj is TimeCode && IsEqualTo((TimeCode)obj);
    }

    public bool IsEqualTo(TimeCode other)
    {
        return hours == other.hours && minutes == other.minutes && seconds == other.seconds;
    }

    public override int GetHashCode()
    {
        // Combines the fields as ((391 + h) * 23 + m) * 23 + s; 1:02:03 gives (392 * 23 + 2) * 23
        // + 3 = 207417.
        return ((391 + hours.GetHashCode()) * 23 + minutes.GetHashCode()) * 23 + seconds.GetHashCode();
    }

    public TimeCode Copy()
    {
        return new TimeCode(hours, minutes, seconds);
    }

    public byte[] ToBytes()
    {
        return BinaryPacker.PackBytes(new object[] { hours, minutes, seconds });
    }

    public TimeSpan ToTimeSpan()
    {
        // The TimeSpan constructor carries over large values, so 26 hours becomes one day and two
        // hours.
        return new TimeSpan((int)GetHours(), (int)GetMinutes(), (int)GetSeconds());
    }

    object ICloneable.Clone()
    {
        return Copy();
    }
}
