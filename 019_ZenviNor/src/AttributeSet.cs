/// <summary>
/// Content block that exposes its mesh element array as children and always reads its value as 5.
/// </summary>
internal sealed class AttributeSet : ContentBlock, eau, IChildProvider
{
    private IMeshElement[] children;

    public IMeshElement[] GetChildren()
    {


        return children;
    }

    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 5;
    }
}
