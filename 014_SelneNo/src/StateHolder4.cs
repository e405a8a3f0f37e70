/// <summary>
/// Holds a label, an index, an offset and an enabled flag with plain getters and setters and no
/// checks; until set they are null, 0, 0 and false.
/// </summary>
[Label]
internal sealed class StateHolder4
{
    private string label;
    private int index;
    private int offset;
    private bool enabled;
    public StateHolder4()
    {
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
        return ;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
        return ;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
        return ;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
        return ;
    }
}
