/// <summary>
/// A registered entity that always reports 56.0 and takes its label from a fixed resource string.
/// </summary>
internal sealed class ConstantProvider : RegisteredEntity
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 56.0;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452117);
    }
}
