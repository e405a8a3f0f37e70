/// <summary>
/// Holds a label together with an arbitrary payload.
/// </summary>
internal sealed class ValueHolder4
{
    /// <summary>
    /// Both fields start null and setters accept any value without checks, so callers must handle a
    /// null label or payload.
    /// </summary>
    private string label;
    private object payload;

    /// <summary>
    /// Gets the label.
    /// </summary>
    internal string GetLabel()
    {
        return this.label;
    }

    /// <summary>
    /// Sets the label.
    /// </summary>
    internal void SetLabel(string value)
    {
        this.label = value;
    }

    /// <summary>
    /// Gets the payload.
    /// </summary>
    internal object GetPayload()
    {
        return this.payload;
    }

    /// <summary>
    /// Sets the payload.
    /// </summary>
    internal void SetPayload(object value)
    {
        this.payload = value;
    }
}
