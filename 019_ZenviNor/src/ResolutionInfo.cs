/*
 * Stores two resolutions, each as an X over Y fraction scaled by a power of ten. Each is turned
 * into a rounded uint by dividing it by UnitConstants.InchesPerMeter.
 */
using System;

internal sealed class ResolutionInfo
{
    private ushort primaryX;
    private ushort primaryY;
    private byte primaryExponent;
    private ushort secondaryX;
    private ushort secondaryY;
    private byte secondaryExponent;

    public ushort GetPrimaryX()
    {
        return this.primaryX;
    }

    public void SetPrimaryX(ushort value)
    {
        this.primaryX = value;
    }

    public ushort GetPrimaryY()
    {
        return this.primaryY;
    }

    public void SetPrimaryY(ushort value)
    {
        this.primaryY = value;
    }

    public byte GetPrimaryExponent()
    {
        return this.primaryExponent;
    }

    public void SetPrimaryExponent(byte value)
    {
        this.primaryExponent = value;
    }

    public ushort GetSecondaryX()
    {
        return this.secondaryX;
    }

    public void SetSecondaryX(ushort value)
    {
        this.secondaryX = value;
    }

    public ushort GetSecondaryY()
    {
        return this.secondaryY;
    }

    public void SetSecondaryY(ushort value)
    {
        this.secondaryY = value;
    }

    public byte GetSecondaryExponent()
    {
        return this.secondaryExponent;
    }

    public void SetSecondaryExponent(byte value)
    {
        this.secondaryExponent = value;
    }

    /// <summary>
    /// Computes X / Y × 10^exponent / InchesPerMeter and rounds to even at midpoints. For example,
    /// X = 3, Y = 2 and exponent 2 give 150 before the division. A Y of 0 makes the quotient
    /// infinite or NaN before the uint cast.
    /// </summary>
    public uint ComputePrimaryRatio()
    {
        return (uint)Math.Round(this.primaryX / (double)this.primaryY * Math.Pow(10, this.primaryExponent) / UnitConstants.InchesPerMeter);
    }

    public uint ComputeSecondaryRatio()
    {
        return (uint)Math.Round(this.secondaryX / (double)this.secondaryY * Math.Pow(10, this.secondaryExponent) / UnitConstants.InchesPerMeter);
    }
}
