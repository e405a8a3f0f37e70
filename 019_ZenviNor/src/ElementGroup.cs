/// <summary>
/// Returns its child mesh array by reference from GetChildren; ReadValue ignores both arguments and
/// returns 2.
/// </summary>
internal sealed class ElementGroup : ContentBlock, IChildContainer, IMeshElement, IContextFactory, IChildProvider
{
    private IMeshElement[] _children;

    public IMeshElement[] GetChildren()
    {
        return _children;
    }

    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 2;
    }
}
