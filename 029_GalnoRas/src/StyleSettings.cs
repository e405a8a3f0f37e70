/// <summary>
/// Holds a number, a label and a source entry.
/// </summary>
internal sealed class StyleSettings
{
    /// <summary>
    /// Plain mutable holder: the fields start as zero and null and change only through the setters
    /// below, which apply no validation.
    /// </summary>
    private int number;
    private string label;
    private EntryValue source;

    public StyleSettings()
    {
    }

    public int GetNumber()
    {
        return number;
    }

    public void SetNumber(int value)
    {
        number = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public EntryValue GetSource()
    {
        return source;
    }

    public void SetSource(EntryValue value)
    {
        source = value;
    }
}
