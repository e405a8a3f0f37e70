/// <summary>
/// A RegisteredEntity whose overrides return the constant 20 and a resource-string label.
/// </summary>
internal sealed class DefaultUnit : RegisteredEntity
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 20;
    }
    
    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923453034);
    }
}
