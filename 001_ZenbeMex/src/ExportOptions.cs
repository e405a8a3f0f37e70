/// <summary>
/// Mutable holder for an enabled flag, a label, hidden and read-only flags and a count. Every field
/// starts at its type default (false, null or 0) until set. IsHiddenOrReadOnly is true when either
/// of those two flags is set.
/// </summary>
internal sealed class ExportOptions
{
    private bool enabled;
    private string label;
    private bool hidden;
    private bool readOnly;
    private int count;

    public ExportOptions()
    {
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public bool GetHidden()
    {
        return hidden;
    }

    public void SetHidden(bool value)
    {
        hidden = value;
    }

    public bool GetReadOnly()
    {
        return readOnly;
    }

    public void SetReadOnly(bool value)
    {
        readOnly = value;
    }

    public bool IsHiddenOrReadOnly()
    {
        return GetHidden() || GetReadOnly();
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }
}
