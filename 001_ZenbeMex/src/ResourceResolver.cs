/// <summary>
/// Finds a font by wrapping its name in a StubLayoutHost for NodeFactory.aflu.
/// </summary>
internal sealed class ResourceResolver : IFontLookup
{
    public ResourceResolver()
    {
    }

    public ShapeAttributes FindFont(string fontName)
    {
        return NodeFactory.aflu(new StubLayoutHost(fontName));
    }
}
