/// <summary>
/// Empty abstract base with only a protected parameterless constructor, meant for subclassing.
/// </summary>
internal abstract class AbstractHolderBase
{
    protected AbstractHolderBase()
    {
    }
}
