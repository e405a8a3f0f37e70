/// <summary>
/// RegisteredEntity subclass that returns the fixed value 102.0 and a label read from resource
/// strings.
/// </summary>
internal sealed class WideFontMetrics : RegisteredEntity
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 102.0;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452855);
    }
}
