/// <summary>
/// Stores a horizontal and a vertical resolution, each as a numerator, a denominator and a base-10
/// exponent, set and read through paired accessors. GetXDpi and GetYDpi take numerator /
/// denominator × 10^exponent as a per-metre value, divide it by 39.3701 inches per metre and round
/// to whole dots per inch. For example, 3780/1 × 10^0 gives 96.01, which is returned as 96.
/// </summary>
internal sealed class DeviceResolution {
    private ushort xNumerator;
    private ushort xDenominator;
    private byte xExponent;
    private ushort yNumerator;
    private ushort yDenominator;
    private byte yExponent;
    public ushort GetXNumerator() => xNumerator;
    public void SetXNumerator(ushort value) {
        xNumerator = value;
    }
    public ushort GetXDenominator() => xDenominator;
    public void SetXDenominator(ushort value) {
        xDenominator = value;
    }
    public byte GetXExponent() => xExponent;
    public void SetXExponent(byte value) {
        xExponent = value;
    }
    public ushort GetYNumerator() => yNumerator;
    public void SetYNumerator(ushort value) {
        yNumerator = value;
    }
    public ushort GetYDenominator() => yDenominator;
    public void SetYDenominator(ushort value) {
        yDenominator = value;
    }
    public byte GetYExponent() => yExponent;
    public void SetYExponent(byte value) {
        yExponent = value;
    }
    public uint GetXDpi() => ((uint)(System.Math.Round(xNumerator/((double)(xDenominator)) * System.Math.Pow(10,(double)(xExponent))/39.3701)));
    public uint GetYDpi() => ((uint)(System.Math.Round(yNumerator/((double)(yDenominator)) * System.Math.Pow(10,(double)(yExponent))/39.3701)));
}
