/*
 * Record with level 1009 that holds a tolerance between 0 and 0.15 and a mode, defaulting to 0.15
 * and EntityRef.Default. Its body is three big-endian 16-bit values: the tolerance's integer part,
 * its fractional part and the mode.
 */
using System;

[StringValue]
internal sealed class TolerancePresetOptions : BinaryRecord
{
    private FixedPoint tolerance;
    private EntityRef mode;

    public TolerancePresetOptions()
    {
        this.Level = 1009;
        this.SetTolerance(0.15);
        this.SetMode(EntityRef.Default);
    }

    public override int GetBodyLength()
    {
        return 6;
    }

    public override int GetFlags()
    {
        return 5;
    }

    public double GetTolerance()
    {
        return this.tolerance.ToDouble();
    }

    public void SetTolerance(double a)
    {
        // Any value outside 0 to 0.15 throws, and the message ends with the rejected value.
        if (a < 0.0 || a > 0.15)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923771118), ResourceStrings2.GetString(-923774745) + a.ToString());
        this.tolerance = new FixedPoint(a);
    }

    public EntityRef GetMode()
    {
        return this.mode;
    }

    public void SetMode(EntityRef a)
    {
        this.mode = a;
    }

    protected override void WriteBody(ZenviNor.StreamContainer a)
    {
        // These three 2-byte writes make up the 6-byte body length that GetBodyLength reports.
        a.Write(BigEndianConverter.UInt16ToBigEndianBytes((ushort)this.tolerance.GetInteger()));
        a.Write(BigEndianConverter.UInt16ToBigEndianBytes((ushort)this.tolerance.GetFraction()));
        a.Write(BigEndianConverter.UInt16ToBigEndianBytes((ushort)this.GetMode()));
    }
}
