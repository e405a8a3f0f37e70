/// <summary>
/// Abstract locator base with a name and an options test; Wrap returns itself inside a
/// NegatedFilter, and Combine pairs itself with another locator in a CadKeyPair.
/// </summary>
internal abstract class FontSource : IResourceLocator
{
    public abstract string GetName();
    public abstract bool Matches(RenderOptions4 options);
    public FontSource Wrap()
    {
        FontSource source = this;
        return new NegatedFilter(source);
    }
    public FontSource Combine(IResourceLocator other)
    {
        FontSource source = this;
        IResourceLocator locator = other;
        return new CadKeyPair(source, locator);
    }
}
