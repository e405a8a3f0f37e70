/// <summary>
/// Registry entry that reports 153 as its number and takes its label from the resource string
/// table.
/// </summary>
internal sealed class RegisteredEntity153 : RegisteredEntity
{
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 153;
    }
    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452875);
    }
}
