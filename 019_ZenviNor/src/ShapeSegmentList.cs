/// <summary>
/// Holds a mesh element array that GetChildren returns as it is. ReadValue ignores its arguments
/// and always returns 3.
/// </summary>
internal sealed class ShapeSegmentList : ContentBlock, ISegmentContainer, IChildProvider
{
    private IMeshElement[] children;

    [System.Runtime.CompilerServices.SpecialName]
    public IMeshElement[] GetChildren()
    {
        return children;
    }

    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 3;
    }
}
