/// <summary>
/// Registered entity that reports the fixed code 33 and takes its label from the resource string
/// table.
/// </summary>
internal sealed class DefaultTextStyle : RegisteredEntity
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetCode()
    {
        return 33.0;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923453262);
    }
}
