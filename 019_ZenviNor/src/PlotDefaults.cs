/// <summary>
/// Item kind whose resolution is always 268.
/// </summary>
internal sealed class PlotDefaults : ItemKindBase
{
    internal override double GetResolution() => 268d;
}
