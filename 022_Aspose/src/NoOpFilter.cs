/// <summary>
/// FilterBase subclass that declares nothing beyond a parameterless constructor.
/// </summary>
internal sealed class NoOpFilter : FilterBase
{
    public NoOpFilter()
    {
    }
}
