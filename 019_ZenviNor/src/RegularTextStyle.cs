/// <summary>
/// A command factory with size 0.0 that creates the Regular font style unit.
/// </summary>
internal sealed class RegularTextStyle : CommandFactoryBase
{
    internal override double GetSize()
    {
        return 0.0;
    }

    internal override FontStyle3 CreateUnit()
    {
        return FontStyle3.Regular;
    }
}
