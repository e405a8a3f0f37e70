/// <summary>
/// Registered entity that reports a fixed size of 92 and takes its label from resource strings.
/// </summary>
internal sealed class PlotSizeA : RegisteredEntity
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetSize()
    {
        return 92d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923457776);
    }
}
