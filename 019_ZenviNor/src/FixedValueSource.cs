/// <summary>
/// A RegisteredEntity whose overridden numeric member always returns 111.0 and whose label comes
/// from the resource string table.
/// </summary>
internal sealed class FixedValueSource : RegisteredEntity
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 111.0;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923457681);
    }
}
