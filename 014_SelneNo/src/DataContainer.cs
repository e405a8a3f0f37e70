/// <summary>
/// Holds a shape list
/// </summary>
internal sealed class DataContainer
{
    private ShapeList contextData;

    /// <summary>
    /// The list is created here, so GetContextData never returns null.
    /// </summary>
    public DataContainer()
    {
        this.contextData = new ShapeList();
    }

    internal ShapeList GetContextData()
    {
        return this.contextData;
    }
}
