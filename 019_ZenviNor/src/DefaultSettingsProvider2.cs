/// <summary>
/// Fixed entity that reports the constant 29 and takes its label from the resource string table.
/// </summary>
internal sealed class DefaultSettingsProvider2 : RegisteredEntity
{

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override double __n0eedc3885a238fdf3f77b451()
    {
        return 29D;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923453016);
    }
}
