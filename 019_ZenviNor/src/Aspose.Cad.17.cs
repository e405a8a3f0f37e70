/// <summary>
/// Item kind that reports a fixed size of 1611.
/// </summary>
internal sealed class PlotSizeC : ItemKindBase
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override double GetSize()
    {
        return 1611d;
    }
}
