/// <summary>
/// RegisteredEntity subclass that returns the fixed value 54.0 and a label read from resource
/// strings.
/// </summary>
internal sealed class NarrowFontMetrics : RegisteredEntity
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 54.0;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452398);
    }
}
