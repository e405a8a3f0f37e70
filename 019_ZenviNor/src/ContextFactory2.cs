/// <summary>
/// Builds a LinkedStateCollection; the cast throws InvalidCastException when the session is not a
/// StyleResolver.
/// </summary>
internal sealed class ContextFactory2 
{
    public IStringList CreateContext(ObjectFlagTable a, IDrawingSession b)
    {
        LinkedStateCollection states = new LinkedStateCollection(a, (StyleResolver)b);
        return states;
    }
}
