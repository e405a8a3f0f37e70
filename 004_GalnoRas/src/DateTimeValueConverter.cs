/*
 * Turns a big-endian 64-bit payload into a UTC DateTime offset from a fixed base date, and labels
 * it in invariant culture.
 */
using System;
using System.Globalization;

internal sealed class DateTimeValueConverter : ValueHolder3<DateTime>
{
    private static readonly DateTime BaseDate = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public override ElementDataType Kind()
    {
        return ElementDataType.Date;
    }

    public override DateTime Compute()
    {
        double ticks = BigEndianConverter.ToInt64BigEndian(Payload());
        // Dividing by 100 treats the raw count as nanoseconds, so 1,000,000,000 becomes 10,000,000
        // ticks, which is one second; the cast then truncates any fraction.
        ticks /= 100.0;
        return BaseDate.AddTicks((long)ticks);
    }

    public override string Label()
    {
        return Compute().ToString(CultureInfo.InvariantCulture);
    }
}
