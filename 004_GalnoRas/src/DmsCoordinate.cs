/*
 * Holds a degrees-minutes-seconds coordinate read as three consecutive 8-byte rational values. It
 * renders them either with degree, minute and second marks or with one separator chosen by the
 * caller.
 */
using System;

internal sealed class DmsCoordinate
{
    private Ratio2 mDegrees;
    private Ratio2 mMinutes;
    private Ratio2 mSeconds;

    /// <summary>
    /// data needs at least 24 bytes, or Array.Copy throws ArgumentException. Bytes 0–7 are degrees,
    /// 8–15 minutes and 16–23 seconds.
    /// </summary>
    public DmsCoordinate(byte[] data)
    {
        byte[] degreeBytes = new byte[8];
        byte[] minuteBytes = new byte[8];
        byte[] secondBytes = new byte[8];

        Array.Copy(data, 0, degreeBytes, 0, 8);
        Array.Copy(data, 8, minuteBytes, 0, 8);
        Array.Copy(data, 16, secondBytes, 0, 8);

        Degrees(new Ratio2(degreeBytes));
        Minutes(new Ratio2(minuteBytes));
        Seconds(new Ratio2(secondBytes));
    }

    internal Ratio2 Degrees()
    {
        return this.mDegrees;
    }

    internal void Degrees(Ratio2 value)
    {
        this.mDegrees = value;
    }

    internal Ratio2 Minutes()
    {
        return this.mMinutes;
    }

    internal void Minutes(Ratio2 value)
    {
        this.mMinutes = value;
    }

    internal Ratio2 Seconds()
    {
        return this.mSeconds;
    }

    internal void Seconds(Ratio2 value)
    {
        this.mSeconds = value;
    }

    public override string ToString()
    {
        double[] valToDouble = new double[3];

        valToDouble[0] = this.Degrees().DoubleValue();
        valToDouble[1] = this.Minutes().DoubleValue();
        valToDouble[2] = this.Seconds().DoubleValue();

        string[] firstDotValueItems = new string[6];

        // Numbers use the current culture's formatting, so 12, 30 and 15.5 give 12° 30' 15.5" with
        // a culture-specific decimal mark.
        firstDotValueItems[0] = valToDouble[0].ToString();
        firstDotValueItems[1] = "° ";
        firstDotValueItems[2] = valToDouble[1].ToString();
        firstDotValueItems[3] = "' ";
        firstDotValueItems[4] = valToDouble[2].ToString();
        firstDotValueItems[5] = "\"";

        return string.Concat(firstDotValueItems);
    }

    public string Format(string dot)
    {
        double[] valToDouble = new double[3];

        valToDouble[0] = this.Degrees().DoubleValue();
        valToDouble[1] = this.Minutes().DoubleValue();
        valToDouble[2] = this.Seconds().DoubleValue();

        string[] firstDotValueItems = new string[5];

        firstDotValueItems[0] = valToDouble[0].ToString();
        // No separator follows the seconds: Format(":") on 12, 30 and 15 gives "12:30:15".
        firstDotValueItems[1] = dot;
        firstDotValueItems[2] = valToDouble[1].ToString();
        firstDotValueItems[3] = dot;
        firstDotValueItems[4] = valToDouble[2].ToString();

        return string.Concat(firstDotValueItems);
    }
}
