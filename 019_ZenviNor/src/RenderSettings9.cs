/*
 * Holds mode, units and rounding choices, with defaults Standard, Millimeters and None. Each
 * setter compares the value with the lowest and highest accepted members. Outside that range it
 * throws ArgumentOutOfRangeException and leaves the stored value unchanged.
 */
using System;

internal sealed class RenderSettings9
{
    private ModeKind4 mode;

    private UnitsKind units;

    private RoundingKind rounding;

    public RenderSettings9()
    {
        this.units = UnitsKind.Millimeters;
        this.mode = ModeKind4.Standard;
        this.rounding = RoundingKind.None;
    }

    public ModeKind4 GetMode()
    {
        return this.mode;
    }

    public void SetMode(ModeKind4 value)
    {
        // The check is by order, so any underlying value from Standard through Extended passes,
        // including one with no named member.
        if (value < ModeKind4.Standard || value > ModeKind4.Extended)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922959115));
        }
        this.mode = value;
    }

    public UnitsKind GetUnits()
    {
        return this.units;
    }

    public void SetUnits(UnitsKind value)
    {
        if (value < UnitsKind.Inches || value > UnitsKind.Millimeters)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922959110));
        }
        this.units = value;
    }

    public RoundingKind GetRounding()
    {
        return this.rounding;
    }

    public void SetRounding(RoundingKind value)
    {
        if (value < RoundingKind.None || value > RoundingKind.Truncate)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922959153));
        }
        this.rounding = value;
    }
}
