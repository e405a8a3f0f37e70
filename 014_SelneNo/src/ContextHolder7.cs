/// <summary>
/// Holds a PlacementInfo fixed at construction, together with an ObjectRecord handler that starts
/// as null and can be read or replaced at any time.
/// </summary>
internal sealed class ContextHolder7
{
    private readonly PlacementInfo context;

    private ObjectRecord handler;

    public ContextHolder7(PlacementInfo context)
    {
        this.context = context;
        this.handler = null;
    }

    public PlacementInfo GetContext()
    {
        return context;
    }

    public ObjectRecord GetHandler()
    {
        return handler;
    }

    public void SetHandler(ObjectRecord value)
    {
        handler = value;
    }
}
