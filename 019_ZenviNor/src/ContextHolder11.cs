/// <summary>
/// Holds one ShapeLayout context value, read and written through internal accessors.
/// </summary>
internal sealed class ContextHolder11 : ShapeRecord5
{
    private ShapeLayout context;

    internal ShapeLayout GetContext()
    {
        return context;
    }

    internal void SetContext(ShapeLayout context)
    {
        this.context = context;
    }
}
