/// <summary>
/// __n0eedc3885a238fdf3f77b451 always returns 30, and the label comes from ResourceStrings2.
/// </summary>
internal sealed class DefaultWidthElement : RegisteredEntity
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 30d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452792);
    }
}
