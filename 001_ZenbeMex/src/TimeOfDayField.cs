/// <summary>
/// Asn1UtcTime subclass whose four constructors forward to the base. It supplies hour ranges as
/// BinaryPayload2 objects: 0 to 23, or the caller's min and max, each with cmvi(3).
/// </summary>
internal sealed class TimeOfDayField
    : Asn1UtcTime
{
    public TimeOfDayField(string value)
      : base(value)
    {
    }

    [System.Obsolete("Use `DerUtcTime(DateTime, int)' instead")]
    public TimeOfDayField(System.DateTime time)
      : base(time)
    {
    }

    public TimeOfDayField(System.DateTime time, int precision)
      : base(time, precision)
    {
    }

    internal TimeOfDayField(byte[] contents)
      : base(contents)
    {
    }

    internal override IFrameSink CreateHourRange(int field)
    {
        return new BinaryPayload2(0, 23, cmvi(3));
    }

    internal override IFrameSink CreateBoundedHourRange(int field, int min, int max)
    {
        return new BinaryPayload2(min, max, cmvi(3));
    }
}
