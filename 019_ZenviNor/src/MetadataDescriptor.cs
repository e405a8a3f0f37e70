/// <summary>
/// Returns the constant 65.0 from __n0eedc3885a238fdf3f77b451 and a resource-string label.
/// </summary>
internal sealed class MetadataDescriptor : RegisteredEntity
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 65.0;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452730);
    }
}
