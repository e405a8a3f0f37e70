/// <summary>
/// Supplies a new CloneableEntity each time CreateElement is called.
/// </summary>
internal sealed class DefaultEngineFactory : NormalGeneratingNode
{
    internal override StyledElement CreateElement()
    {
        return new CloneableEntity();
    }
}
