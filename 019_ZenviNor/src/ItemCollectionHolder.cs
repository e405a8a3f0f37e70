/// <summary>
/// Mesh content block that returns its children array as stored; its ReadValue always returns 4 and
/// ignores both arguments.
/// </summary>
internal sealed class ItemCollectionHolder : ContentBlock, IReferenceable, IMeshElement, IContextFactory, IChildProvider
{
    private IMeshElement[] children;

    public IMeshElement[] GetChildren()
    {
        return children;
    }

    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 4;
    }
}
