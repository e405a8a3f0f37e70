/// <summary>
/// Registered entity that reports a fixed size of 10 and takes its label from resource strings.
/// </summary>
internal sealed class PlotSizeB : RegisteredEntity
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetSize()
    {
        return 10d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452318);
    }
}
