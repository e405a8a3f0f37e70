/// <summary>
/// Registered entity whose numeric override returns 87 and whose label comes from a resource-string
/// lookup.
/// </summary>
internal sealed class FontMetrics4 : RegisteredEntity
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 87d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923453224);
    }
}
