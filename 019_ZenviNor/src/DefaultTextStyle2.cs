/// <summary>
/// Supplies 9999 as the default size and the regular style.
/// </summary>
internal sealed class DefaultTextStyle2 : CommandFactoryBase
{
    internal override double GetDefaultSize()
    {
        return 9999d;
    }

    internal override FontStyle3 CreateUnit()
    {
        return FontStyle3.Regular;
    }
}
