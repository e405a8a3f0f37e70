/// <summary>
/// Holds an array of child mesh elements that GetChildren hands back as the stored array itself,
/// not a copy. ReadValue returns the constant 5 whatever scope or lookup it is given.
/// </summary>
internal sealed class CompositeNode3 : ContentBlock, ICompositeElement, IMeshElement, IContextFactory, IChildProvider
{
    private IMeshElement[] children;

    [System.Runtime.CompilerServices.SpecialName]
    public IMeshElement[] GetChildren()
    {
        return children;
    }

    protected override int ReadValue(
        ContextScope scope, IStringLookup lookup)
    {
        return 5;
    }
}
