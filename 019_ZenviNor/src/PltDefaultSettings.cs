/// <summary>
/// Overrides the default value to return the constant 428 as a double.
/// </summary>
internal sealed class PltDefaultSettings : ItemKindBase
{
    internal override double GetDefaultValue()
    {
        return (double)428;
    }
}
