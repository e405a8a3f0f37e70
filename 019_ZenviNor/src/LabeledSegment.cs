/// <summary>
/// Represents name information tag.
/// </summary>
internal sealed class LabeledSegment : StyledElement
{
    private string name;

    /// <summary>
    /// Gets object name.
    /// </summary>
    /// <returns>Object name.</returns>
    internal string Label()
    {
        return this.name;
    }

    /// <summary>
    /// Sets object name.
    /// </summary>
    /// <param name="value">New object name.</param>
    internal void SetLabel(string value)
    {
        this.name = value;
    }

    /// <summary>
    /// Gets value of object terminator.
    /// </summary>
    /// <returns>Value of object terminator.</returns>
    internal override byte GetKind()
    {
        // A semicolon marks the end of this tag, so the kind value is 59.
        return System.Convert.ToByte(';');
    }
}
