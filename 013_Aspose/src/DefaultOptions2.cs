/// <summary>
/// ColorSpaceOptions subclass that adds only a public parameterless constructor.
/// </summary>
internal sealed class DefaultOptions2 : ColorSpaceOptions
{
    public DefaultOptions2()
    {
    }
}
