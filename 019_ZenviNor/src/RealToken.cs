/// <summary>
/// Style node tagged BlendMode.Real. Besides the position and data passed to its base, it keeps a
/// scale fixed at construction and exposes it through Scale.
/// </summary>
internal sealed class RealToken : StyleNodeBase
{
    private double scale;
    internal RealToken(long position, byte[] data, double scale) : base(position, data)
    {
        SetScale(scale);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override BlendMode GetPropertyValue()
    {
        return BlendMode.Real;
    }
    internal double Scale()
    {
        return scale;
    }
    private void SetScale(double value)
    {
        scale = value;
    }
}
