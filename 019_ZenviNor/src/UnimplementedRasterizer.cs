/// <summary>
/// Holds a region filler and a boolean option, both set by the constructor and never reassigned.
/// </summary>
internal sealed class UnimplementedRasterizer : IRenderOptions2
{
    private readonly IRegionFiller regionFiller;
    private readonly bool option;

    public UnimplementedRasterizer(IRegionFiller filler, bool optionValue)
    {
        regionFiller = filler;
        option = optionValue;
    }
}
