/*
 * Mutable value type that holds a color-space tag and four CMYK components as doubles. The fields
 * are hidden from the debugger and are reached only through getters marked readonly and plain
 * setters. No setter checks a range, so any double, including negative or NaN values, is kept as
 * given.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

internal struct CmykColor {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ColorSpaceKind colorSpace;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double cyan;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double magenta;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double yellow;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double black;

    /// <summary>
    /// Chaining to this() zeroes every field first, so the struct is fully assigned before the
    /// setters run. This overload sets the color space to the default ColorSpaceKind value.
    /// </summary>
    public CmykColor(double c, double m, double y, double k) : this()
    {
        SetColorSpace(default(ColorSpaceKind));
        SetCyan(c);
        SetMagenta(m);
        SetYellow(y);
        SetBlack(k);
    }
    public CmykColor(ColorSpaceKind symbol, double c, double m, double y, double k) : this()
    {
        SetColorSpace(symbol);
        SetCyan(c);
        SetMagenta(m);
        SetYellow(y);
        SetBlack(k);
    }
    public readonly ColorSpaceKind GetColorSpace()
    {
        return colorSpace;
    }

    public void SetColorSpace(ColorSpaceKind value)
    {
        colorSpace = value;
    }
    public readonly double GetCyan()
    {
        return cyan;
    }

    public void SetCyan(double value)
    {
        cyan = value;
    }

    public readonly double GetMagenta()
    {
        return magenta;
    }

    public void SetMagenta(double value)
    {
        magenta = value;
    }

    public readonly double GetYellow()
    {
        return yellow;
    }

    public void SetYellow(double value)
    {
        yellow = value;
    }
    public readonly double GetBlack()
    {
        return black;
    }

    public void SetBlack(double value)
    {
        black = value;
    }
}
