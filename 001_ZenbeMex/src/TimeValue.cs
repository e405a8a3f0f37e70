/*
 * Time value built from text, a DateTime with optional precision, or raw bytes. Both range
 * factories return a SingleSegmentIterator over dvjf(3). The hour range spans 0 to 0x17 (23), and
 * the bounded range uses the caller's start and end.
 */
using System;

internal sealed class TimeValue : rya
{
    public TimeValue(string text) : base(text)
    {
    }

    [Obsolete("Use `DerUtcTime(DateTime, int)' instead")]
    public TimeValue(DateTime time) : base(time)
    {
    }

    public TimeValue(DateTime time, int precision) : base(time, precision)
    {
    }

    internal TimeValue(byte[] data) : base(data)
    {
    }

    internal override ByteIterator CreateHourRange(int kind)
    {
        return new SingleSegmentIterator(0, 0x17, this.dvjf(3));
    }

    internal override ByteIterator CreateBoundedRange(int kind, int start, int end)
    {
        return new SingleSegmentIterator(start, end, this.dvjf(3));
    }
}
