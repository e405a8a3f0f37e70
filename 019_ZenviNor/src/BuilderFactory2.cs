/// <summary>
/// Each CreateElement call returns a fresh BackslashNode instance.
/// </summary>
internal sealed class BuilderFactory2 : NormalGeneratingNode
{
    internal override StyledElement CreateElement()
    {
        return new BackslashNode();
    }
}
