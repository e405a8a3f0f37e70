using System;

/// <summary>
/// Resolution given as rationals with decimal exponents.
/// </summary>
internal sealed class ResolutionRational
{
    private ushort xNum;
    private ushort xDen;
    private byte xDigits;
    private ushort yNum;
    private ushort yDen;
    private byte yDigits;

    /// <summary>
    /// Initializes a new instance of the <see cref="ResolutionRational"/> class.
    /// </summary>
    public ResolutionRational()
    {
    }

    /// <summary>
    /// Gets the XNum.
    /// </summary>
    public ushort GetXNumerator()
    {
        return xNum;
    }

    /// <summary>
    /// Sets the XNum.
    /// </summary>
    public void SetXNumerator(ushort value)
    {
        xNum = value;
    }

    /// <summary>
    /// Gets the XDen.
    /// </summary>
    public ushort GetXDenominator()
    {
        return xDen;
    }

    /// <summary>
    /// Sets the XDen.
    /// </summary>
    public void SetXDenominator(ushort value)
    {
        xDen = value;
    }

    /// <summary>
    /// Gets the XDigits.
    /// </summary>
    public byte GetXExponent()
    {
        return xDigits;
    }

    /// <summary>
    /// Sets the XDigits.
    /// </summary>
    public void SetXExponent(byte value)
    {
        xDigits = value;
    }

    /// <summary>
    /// Gets the YNum.
    /// </summary>
    public ushort GetYNumerator()
    {
        return yNum;
    }

    /// <summary>
    /// Sets the YNum.
    /// </summary>
    public void SetYNumerator(ushort value)
    {
        yNum = value;
    }

    /// <summary>
    /// Gets the YDen.
    /// </summary>
    public ushort GetYDenominator()
    {
        return yDen;
    }

    /// <summary>
    /// Sets the YDen.
    /// </summary>
    public void SetYDenominator(ushort value)
    {
        yDen = value;
    }

    /// <summary>
    /// Gets the YDigits.
    /// </summary>
    public byte GetYExponent()
    {
        return yDigits;
    }

    /// <summary>
    /// Sets the YDigits.
    /// </summary>
    public void SetYExponent(byte value)
    {
        yDigits = value;
    }

    public uint GetXDistanceMeters()
    {
        return (uint)Math.Round((double)xNum / xDen * Math.Pow(10, xDigits) / 39.3701);
    }

    public uint GetYDistanceMeters()
    {
        return (uint)Math.Round((double)yNum / yDen * Math.Pow(10, yDigits) / 39.3701);
    }
}
