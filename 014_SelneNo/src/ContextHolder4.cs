internal sealed class ContextHolder4
{
    private DrawingContext context;

    /// <summary>
    /// Creates a new instance of the class
    /// </summary>
    public ContextHolder4()
    {
        // A context is set on construction, so GetContext returns null only after
        // SetContext(null).
        SetContext(new DrawingContext());
    }

    /// <summary>
    /// Gets the drawing context.
    /// </summary>
    public DrawingContext GetContext()
    {
        ContextHolder4 me = this;
        return me.context;
    }

    /// <summary>
    /// Sets the drawing context.
    /// </summary>
    public void SetContext(DrawingContext value)
    {
        this.context = value;
    }
}
