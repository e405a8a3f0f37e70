/// <summary>
/// Wraps another locator and inverts its Matches result. Its name is a fixed resource prefix
/// followed by the inner locator's name.
/// </summary>
internal sealed class NegatedFilter : FontSource
{
    private IResourceLocator inner;

    public NegatedFilter(IResourceLocator inner)
    {
        this.inner = inner;
    }

    public override string GetName()
    {
        return ResourceStrings2.GetString(-923508752) + inner.GetName();
    }

    public override bool Matches(RenderOptions4 options)
    {
        return !inner.Matches(options);
    }
}
