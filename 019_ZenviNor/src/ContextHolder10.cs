/// <summary>
/// Holds one DrawingState6, and the constructor creates it, so GetContext is non-null until it is
/// replaced.
/// </summary>
sealed class ContextHolder10 : CountSource
{
    private DrawingState6 context;
    public ContextHolder10()
    {
        SetContext(new DrawingState6());
    }
    public DrawingState6 GetContext() => context;
    public void SetContext(DrawingState6 value)
    {
        context = value;
    }
}
