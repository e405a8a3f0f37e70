using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class FixedPoint
{
    private int integer;
    private int fraction;

    [JsonConstructor]
    public FixedPoint(int integer, int fraction)
    {
        Integer = integer;
        Fraction = fraction;
    }

    public FixedPoint(long value)
    {
        Integer = (int)(value >> 16);
        Fraction = (int)(value & 65535L);
    }

    public FixedPoint(double value)
    {
        if (value >= 65536d)
        {
            throw new OverflowException();
        }
        if (value < 0d)
        {
            throw new OverflowException();
        }
        Integer = (int)value;
        // Adding 0.5 rounds the scaled fraction to the nearest step instead of truncating it.
        Fraction = (int)((value - Integer) * 65536d + 0.5);
    }

    [JsonProperty]
    public int Integer
    {
        get
        {
            return integer;
        }
        set
        {
            integer = value;
        }
    }

    [JsonProperty]
    public int Fraction
    {
        get
        {
            return fraction;
        }
        set
        {
            fraction = value;
        }
    }

    public double ToDouble()
    {
        double whole = Integer;
        return whole + Fraction / 65536d;
    }
}
