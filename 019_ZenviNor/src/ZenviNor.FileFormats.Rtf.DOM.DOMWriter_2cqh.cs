/// <summary>
/// Command factory that reports a fixed value of 5.0 and always creates the Bold font style.
/// </summary>
internal sealed class BoldThicknessStyle : CommandFactoryBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 5.0;
    }

    internal override FontStyle3 CreateUnit()
    {
        return FontStyle3.Bold;
    }
}
