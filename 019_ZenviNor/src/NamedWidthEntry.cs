/// <summary>
/// A registered entity that returns the constant 107 and a label taken from resource strings.
/// </summary>
internal sealed class NamedWidthEntry : RegisteredEntity
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 107d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452686);
    }
}
