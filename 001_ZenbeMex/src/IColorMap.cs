/// <summary>
/// Empty abstract base whose protected constructor lets only subclasses create instances.
/// </summary>
internal abstract class IColorMap
{
    protected IColorMap()
    {
    }
}
