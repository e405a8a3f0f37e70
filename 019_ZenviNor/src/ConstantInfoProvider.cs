/// <summary>
/// Provides a constant value and its label.
/// </summary>
internal sealed class ConstantInfoProvider : RegisteredEntity
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 83d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452050);
    }
}
