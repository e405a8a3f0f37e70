/// <summary>
/// Immutable pair that holds an IDrawingSession and an IDrawingDocument, set once in the
/// constructor and returned unchanged by the two getters.
/// </summary>
internal sealed class ResourcePair3
{
    private readonly IDrawingSession primary;
    private readonly IDrawingDocument secondary;

    public ResourcePair3(IDrawingSession primary, IDrawingDocument secondary)
    {
        this.primary = primary;
        this.secondary = secondary;
    }

    public IDrawingSession GetPrimary()
    {
        return primary;
    }

    public IDrawingDocument GetSecondary()
    {
        return secondary;
    }
}
