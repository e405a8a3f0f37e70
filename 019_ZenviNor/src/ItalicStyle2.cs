/// <summary>
/// Command factory with the fixed code -3 whose unit is always FontStyle3.Italic.
/// </summary>
internal sealed class ItalicStyle2 : CommandFactoryBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetCode()
    {
        return -3.0;
    }

    internal override FontStyle3 CreateUnit()
    {
        return FontStyle3.Italic;
    }
}
